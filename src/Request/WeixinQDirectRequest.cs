using System.Collections.Generic;
using System.Net.Http;

namespace Sellaro.QfPay
{
    /// <summary>
    /// Non-generic GET request with an absolute URL, so it goes through ExecuteUrl and
    /// GetAbsoluteUrl keeps its host unchanged and only appends the query. Its package, timeStamp,
    /// signType, paySign, appId and nonceStr keys match the PaymentResponse Extend* keys, so a
    /// payment reply's pay_params can be passed straight into this request.
    /// </summary>
    public class WeixinQDirectRequest : Request.QfPayExecuteRequest
    {
        public string ShopName { get; }
        public int Amount { get; }
        public string GoodsName { get; }
        public string RedirectUrl { get; }
        public string Package { get; }
        public string TimeStamp { get; }
        public string SignType { get; }
        public string PaySign { get; }
        public string AppId { get; }
        public string NonceStr { get; }
        
        public override string Url => "https://o2.qfpay.com/q/direct";
        public override HttpMethod Method => HttpMethod.Get;

        public WeixinQDirectRequest(string shopName, int amount, string goodsName, string redirectUrl, string package, string timeStamp, string signType, string paySign, string appId, string nonceStr)
        {
            ShopName = shopName;
            Amount = amount;
            GoodsName = goodsName;
            RedirectUrl = redirectUrl;
            Package = package;
            TimeStamp = timeStamp;
            SignType = signType;
            PaySign = paySign;
            AppId = appId;
            NonceStr = nonceStr;
        }

        /// <summary>
        /// Every key is always sent, and GET escaping throws on null, so all string properties must
        /// be non-null. The keys are case-sensitive and sorted by key when signing.
        /// </summary>
        public override IDictionary<string, string> GetParameters()
        {
            return new Dictionary<string, string>
            {
                ["mchntnm"] = ShopName,
                ["txamt"] = Amount.ToString(),
                ["goods_name"] = GoodsName,
                ["redirect_url"] = RedirectUrl,
                ["package"] = Package,
                ["timeStamp"] = TimeStamp,
                ["signType"] = SignType,
                ["paySign"] = PaySign,
                ["appId"] = AppId,
                ["nonceStr"] = NonceStr
            };
        }
    }
}
