/*
 * Gives configuration extensions access to the service collection being set up.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Sellaro.QfPay.ServiceDependency
{
    public interface IQfPayBuilder
    {
        IServiceCollection Services { get; set; }
    }
}
