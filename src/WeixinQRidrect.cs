/*
 * Describes an HTTP GET request to a fixed URL, holding shop, amount, goods, redirect and signing
 * values that are set once in the constructor and never change afterwards. The query parameters
 * come from handing those same values to WeixinQDirectRequest.
 */
using System.Collections.Generic;
using System.Net.Http;

namespace Sellaro.QfPay
{
    public class WeixinQRidrect : Request.QfPayExecuteRequest
    {
        /// <summary>
        /// No argument is checked, so null strings or a zero or negative amount are stored as
        /// given.
        /// </summary>
        public WeixinQRidrect(string shopName, int amount, string goodsName, string redirectUrl, string package, string timeStamp, string signType, string paySign, string appId, string nonceStr)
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

        public override string Url
        {
            get { return "https://o2.qfpay.com/q/direct"; }
        }

        public override HttpMethod Method
        {
            get { return HttpMethod.Get; }
        }

        /// <summary>
        /// Each call builds a new WeixinQDirectRequest from all ten stored values, in constructor
        /// order, and returns its dictionary.
        /// </summary>
        public override IDictionary<string, string> GetParameters()
        {
            return new WeixinQDirectRequest(ShopName, Amount, GoodsName, RedirectUrl, Package, TimeStamp, SignType, PaySign, AppId, NonceStr).GetParameters();
        }
    }
}
