using Sellaro.QfPay.Response;
using System.Collections.Generic;
using System.Net.Http;

namespace Sellaro.QfPay.Request
{
    /// <summary>
    /// Base for every request: a URL, an HTTP method and the parameters to sign, with an empty set
    /// by default. The generic subclass ties a request to its response type for Execute.
    /// </summary>
    public abstract class QfPayExecuteRequest
    {
        public abstract string Url { get; }
        public abstract HttpMethod Method { get; }

        public virtual IDictionary<string, string> GetParameters()
        {
            return new Dictionary<string, string>();
        }
    }

    public abstract class QfPayExecuteRequest<TOutput> : QfPayExecuteRequest
    {
    }

}
