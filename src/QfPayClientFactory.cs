/*
 * Builds QfPayClient instances from injected services plus per-merchant credentials, so one
 * registered factory can serve several app codes.
 */
using Microsoft.Extensions.Logging;
using System.Net.Http;

namespace Sellaro.QfPay
{
    public class QfPayClientFactory : IQfPayClientFactory
    {
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly QfPayEnvironment _env;
        private readonly ILogger<QfPayClient> _logger;

        public QfPayClientFactory(IHttpClientFactory httpClientFactory, QfPayEnvironment env, ILogger<QfPayClient> logger)
        {
            _httpClientFactory = httpClientFactory;
            _env = env;
            _logger = logger;
        }

        /// <summary>
        /// Each call creates a new client with an HttpClient from IHttpClientFactory. All clients
        /// share the same environment and logger.
        /// </summary>
        public IQfPayClient GetClient(string appCode, string key)
        {
            return new QfPayClient(_httpClientFactory.CreateClient(), _env, appCode, key, _logger);
        }
    }
}
