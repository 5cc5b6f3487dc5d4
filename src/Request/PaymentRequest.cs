using Sellaro.QfPay.Response;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace Sellaro.QfPay
{
    /// <summary>
    /// POST payment request whose parameters are form-encoded and signed by QfPayClient, with the
    /// reply deserialized into PaymentResponse.
    /// </summary>
    public class PaymentRequest : Request.QfPayExecuteRequest<PaymentResponse>
    {
        /// <summary>
        /// Sent unchanged as the integer txamt.
        /// </summary>
        public int Amount { get; }
        public Currency Currency { get; }
        public string PayType { get; }
        public string OutTradeNo { get; }
        public DateTime TradeTime { get; }
        public string OpenId { get; }
        public string GoodsName { get; }
        public string MchId { get; }
        public bool LimitPay { get; }
        public string Udid { get; }
        public string GoodsInfo { get; }
        public string StoreId { get; }

        public PaymentRequest(int amount, Currency currency, string payType, string outTradeNo, DateTime tradeTime,
            string openId, string mchId, string goodsName = null, bool limitPay = false, string udid = null,
            string goodsInfo = null, string storeId = null)
        {
            Amount = amount;
            Currency = currency;
            PayType = payType;
            OutTradeNo = outTradeNo;
            TradeTime = tradeTime;
            OpenId = openId;
            GoodsName = goodsName;
            MchId = mchId;
            LimitPay = limitPay;
            Udid = udid;
            GoodsInfo = goodsInfo;
            StoreId = storeId;
        }

        public override string Url => "/trade/v1/payment";
        public override HttpMethod Method => HttpMethod.Post;

        /// <summary>
        /// Six keys are always sent. The open id is sent as sub_openid for Weixin, as openid for
        /// Alipay, and not at all for any other pay type. Optional strings are added only when they
        /// are not null or whitespace, and limit_pay is sent only when LimitPay is true. For
        /// example, Currency.HKD becomes txcurrcd "HKD", and TradeTime is written as "yyyy-MM-dd
        /// HH:mm:ss" with a 24-hour clock and no time zone conversion.
        /// </summary>
        public override IDictionary<string, string> GetParameters()
        {
            var dict = new Dictionary<string, string>()
            {
                ["txamt"] = Amount.ToString(),
                ["txcurrcd"] = Currency.ToString().ToUpperInvariant(),
                ["pay_type"] = PayType,
                ["out_trade_no"] = OutTradeNo,
                ["txdtm"] = TradeTime.ToString("yyyy-MM-dd HH:mm:ss"),
                ["mchid"] = MchId
            };
            if (PayType == Sellaro.QfPay.PayType.Weixin)
            {
                dict["sub_openid"] = OpenId;
            }

            if (PayType == Sellaro.QfPay.PayType.Alipay)
            {
                dict["openid"] = OpenId;
            }

            if (!string.IsNullOrWhiteSpace(GoodsName))
            {
                dict["goods_name"] = GoodsName;
            }

            if (!string.IsNullOrWhiteSpace(Udid))
            {
                dict["udid"] = Udid;
            }

            if (!string.IsNullOrWhiteSpace(GoodsInfo))
            {
                dict["goods_info"] = GoodsInfo;
            }

            if (!string.IsNullOrWhiteSpace(StoreId))
            {
                dict["store_id"] = StoreId;
            }

            if (LimitPay)
            {
                dict["limit_pay"] = "no_credit";
            }
            return dict;
        }
    }
}
