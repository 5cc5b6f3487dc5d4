/*
 * Pay type codes that PaymentRequest checks to choose which open id key to send.
 */
namespace Sellaro.QfPay
{
    public class PayType
    {
        public const string Alipay = "800107";
        public const string Weixin = "800207";
    }
}
