/*
 * Empty response type with no ResponseBase, used only with ExecuteUrl.
 */
namespace Sellaro.QfPay.Response
{
    public class GetWeixinOauthCodeResponse
    {
    }
}
