/*
 * Common result fields plus OpenId, which PaymentResponse also inherits.
 */
namespace Sellaro.QfPay.Response
{
    public class GetWeixinOpenIdResponse : ResponseBase
    {
        public string OpenId { get; set; }
    }
}
