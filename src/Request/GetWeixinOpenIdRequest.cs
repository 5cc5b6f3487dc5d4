/*
 * GET request that exchanges a code and merchant id for an open id, which is read back through
 * GetWeixinOpenIdResponse.
 */
using Sellaro.QfPay.Response;
using System.Collections.Generic;
using System.Net.Http;

namespace Sellaro.QfPay.Request
{
    public class GetWeixinOpenIdRequest : QfPayExecuteRequest<GetWeixinOpenIdResponse>
    {
        public string Code { get; }
        public string MchId { get; }

        public GetWeixinOpenIdRequest(string code, string mchId)
        {
            Code = code;
            MchId = mchId;
        }

        public override string Url => "/tool/v1/get_weixin_openid";
        public override HttpMethod Method => HttpMethod.Get;
        
        /// <summary>
        /// Both values go escaped into the query string, and the sign is computed over the raw
        /// values.
        /// </summary>
        public override IDictionary<string, string> GetParameters()
        {
            return new Dictionary<string, string>()
            {
                ["code"] = Code,
                ["mchid"] = MchId
            };
        }
    }
}
