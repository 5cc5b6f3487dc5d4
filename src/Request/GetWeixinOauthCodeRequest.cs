using Sellaro.QfPay.Response;
using System.Collections.Generic;
using System.Net.Http;

namespace Sellaro.QfPay.Request
{
    /// <summary>
    /// GET request that sends the app code, redirect URI and merchant id as query parameters. Its
    /// response type does not derive from ResponseBase, so Execute's constraint rejects it and it
    /// can only pass through ExecuteUrl, which returns the signed URL without sending it.
    /// </summary>
    public class GetWeixinOauthCodeRequest : QfPayExecuteRequest<GetWeixinOauthCodeResponse>
    {
        public override string Url => "/tool/v1/get_weixin_oauth_code";
        public override HttpMethod Method => HttpMethod.Get;

        public GetWeixinOauthCodeRequest(string appCode, string redirectUri, string mchId)
        {
            AppCode = appCode;
            RedirectUrl = redirectUri;
            MchId = mchId;
        }

        public string MchId { get; set; }
        public string AppCode { get; set; }
        public string RedirectUrl { get; set; }
        public override IDictionary<string, string> GetParameters()
        {
            return new Dictionary<string, string>()
            {
                ["app_code"] = AppCode,
                ["redirect_uri"] = RedirectUrl,
                ["mchid"] = MchId
            };
        }
    }
}
