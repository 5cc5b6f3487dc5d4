/*
 * Contract for a client bound to one app code and key, which either sends a signed request or
 * returns a signed URL.
 */
using Sellaro.QfPay.Request;
using Sellaro.QfPay.Response;
using System.Threading.Tasks;

namespace Sellaro.QfPay
{
    public interface IQfPayClient
    {
        string GetAppCode();
        Task<TOutput> Execute<TOutput>(QfPayExecuteRequest<TOutput> request) where TOutput : ResponseBase;
        Task<string> ExecuteUrl(QfPayExecuteRequest request);
    }
}
