/*
 * Base URL used to resolve relative request paths, with preset test and production instances.
 */
namespace Sellaro.QfPay
{
    public class QfPayEnvironment
    {
        public string RootUrl { get; set; }
        public static QfPayEnvironment Test = new QfPayEnvironment() { RootUrl = "https://openapi-test.qfpay.com" };
        public static QfPayEnvironment Prod = new QfPayEnvironment() { RootUrl = "https://openapi.qfpay.com" };
    }
}
