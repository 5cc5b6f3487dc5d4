/*
 * Creates clients bound to one app code and signing key.
 */
namespace Sellaro.QfPay
{
    public interface IQfPayClientFactory
    {
        IQfPayClient GetClient(string appCode, string key);
    }
}
