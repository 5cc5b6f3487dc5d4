/*
 * Registers QfPay services with dependency injection. The order in AddQfPay matters:
 * TryAddSingleton registers the test environment first, so a SetEnv inside configure can Replace
 * it. If a QfPayEnvironment was registered before AddQfPay, that earlier registration is kept.
 * SetProd has no this modifier, so it is called as a plain static method.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using System;

namespace Sellaro.QfPay.ServiceDependency
{

    public static class ServiceDependencyExtensions
    {
        public static IQfPayBuilder SetProd(IQfPayBuilder builder)
        {
            return SetEnv(builder, QfPayEnvironment.Prod);
        }
        public static IQfPayBuilder SetEnv(this IQfPayBuilder builder, QfPayEnvironment env)
        {
            // Replace swaps out the first QfPayEnvironment registration for this instance, or adds
            // it if none exists.
            builder.Services.Replace(ServiceDescriptor.Singleton(env));
            return builder;
        }

        public static IServiceCollection AddQfPay(this IServiceCollection services, Action<IQfPayBuilder> configure = null)
        {
            services.AddHttpClient();
            services.AddScoped<IQfPayClientFactory, QfPayClientFactory>();
            services.TryAddSingleton(QfPayEnvironment.Test);
            configure?.Invoke(new QfPayBuilder() { Services = services });
            return services;
        }
        
    }
}
