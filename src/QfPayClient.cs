/*
 * Sends signed requests to the QfPay open API and builds signed URLs. Both paths resolve the
 * request URL against the configured environment, then sign the request's parameters with the
 * merchant key. Execute sends the app code and sign as headers, puts the parameters in the query
 * string for GET or in a form body otherwise, then deserializes the JSON reply and checks its
 * response code. ExecuteUrl sends nothing and returns the URL with the sign appended.
 * GetParameters is called separately for the URL or body and for the sign, so it must return the
 * same values on every call.
 */
using Microsoft.Extensions.Logging;
using Sellaro.QfPay.Request;
using Sellaro.QfPay.Response;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace Sellaro.QfPay
{
    public class QfPayClient : IQfPayClient
    {
        private readonly HttpClient _httpClient;
        private readonly QfPayEnvironment _env;
        private readonly string _appCode;
        private readonly string _key;
        private readonly ILogger _logger;

        public QfPayClient(HttpClient httpClient, QfPayEnvironment env, string appCode, string key, ILogger logger)
        {
            _httpClient = httpClient;
            _env = env;
            _appCode = appCode;
            _key = key;
            _logger = logger;
        }

        public string GetAppCode()
        {
            return _appCode;
        }

        /// <summary>
        /// The sign covers the raw parameter values, while the URL or form body carries them
        /// encoded.
        /// </summary>
        public async Task<TOutput> Execute<TOutput>(QfPayExecuteRequest<TOutput> request) where TOutput : ResponseBase
        {
            var url = GetAbsoluteUrl(request);
            var message = new HttpRequestMessage(request.Method, url);
            var sign = GetSign(request, _key);
            message.Headers.Add("X-QF-APPCODE", _appCode);
            message.Headers.Add("X-QF-SIGN", sign);
            if (request.Method != HttpMethod.Get)
            {
                message.Headers.Add("ContentType", "application/x-www-form-urlencoded");
                message.Content = new FormUrlEncodedContent(request.GetParameters());
                var parameterString = await message.Content.ReadAsStringAsync();
                _logger.LogInformation($"{request.Method} {url}: {parameterString}");
            }
            else
            {
                _logger.LogInformation($"{request.Method} {url}");
            }
            // EnsureSuccessStatusCode throws on a non-2xx status before the body is read, and
            // CheckSuccess throws unless RespCd is "0000", so any returned output has passed both
            // checks.
            var response = await _httpClient.SendAsync(message);
            response.EnsureSuccessStatusCode();
            var output = JsonConvert.DeserializeObject<TOutput>(await response.Content.ReadAsStringAsync());
            output.CheckSuccess();
            return output;
        }

        public async Task<string> ExecuteUrl(QfPayExecuteRequest request)
        {
            var url = GetAbsoluteUrl(request);
            var sign = GetSign(request, _key);
            // The sign is joined with '&', so the URL is expected to already carry a query string,
            // which GetAbsoluteUrl adds for GET requests.
            url = url + "&sign=" + sign;
            _logger.LogInformation("ExecuteUrl url " + url);
            return url;
        }
        private string GetSign(QfPayExecuteRequest request, string key)
        {
            var parameters = request.GetParameters();
            // Pairs are sorted by key and the key is appended with no separator. For example,
            // {mchid=M1, code=C1} with key K gives "code=C1&mchid=M1K".
            var parameterString = string.Join("&", parameters.OrderBy(x => x.Key).Select(x => x.Key + "=" + x.Value)) + key;
            // BitConverter yields upper-case hex pairs joined by dashes; removing the dashes
            // leaves a 32-character MD5 string.
            return BitConverter.ToString(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(parameterString))).Replace("-", "");
        }

        private string GetAbsoluteUrl(QfPayExecuteRequest request)
        {
            var url = request.Url;
            // Absolute URLs are kept as they are, and relative paths are joined to RootUrl with
            // exactly one slash.
            if (!new Uri(url, UriKind.RelativeOrAbsolute).IsAbsoluteUri)
            {
                url = _env.RootUrl.TrimEnd('/') + "/" + request.Url.TrimStart('/');
            }
            if (request.Method == HttpMethod.Get)
            {
                // Keys are not escaped but values are, so "a b&c" becomes "a%20b%26c".
                // Uri.EscapeDataString throws on null, so every GET parameter value must be
                // non-null.
                var pairs = request.GetParameters().Select(x => x.Key + "=" + Uri.EscapeDataString(x.Value));
                url = url + "?" + string.Join("&", pairs);
            }
            return url;
        }
    }
}
