/*
 * Carrier that AddQfPay passes to its configure callback.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Sellaro.QfPay.ServiceDependency
{
    class QfPayBuilder : IQfPayBuilder
    {
        public IServiceCollection Services { get; set; }
    }
}
