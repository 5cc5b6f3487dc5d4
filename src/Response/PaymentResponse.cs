/*
 * Payment reply: trade details plus pay_params, whose entries are exposed through the Extend*
 * properties and can be used to build a WeixinQDirectRequest.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Sellaro.QfPay.Response
{
    public class PaymentResponse : GetWeixinOpenIdResponse
    {
        [JsonProperty("pay_type")]
        public string PayType { get; set; }
        [JsonProperty("sysdtm")]
        public DateTime SystemTime { get; set; }
        [JsonProperty("txdtm")]
        public DateTime TradeTime { get; set; }
        [JsonProperty("txamt")]
        public decimal Amount { get; set; }
        [JsonProperty("out_trade_no")]
        public string OutTradeNo { get; set; }
        [JsonProperty("syssn")]
        public string SysSn { get; set; }
        [JsonProperty("pay_params")]
        public Dictionary<string, string> PayParams { get; set; }
        [JsonProperty("txcurrcd")]
        public Currency Currency { get; set; }

        public string ExtendPackage => GetExtend("package");
        public string ExtendTimeStamp => GetExtend("timeStamp");
        public string ExtendSignType => GetExtend("signType");
        public string ExtendPaySign => GetExtend("paySign");
        public string ExtendAppId => GetExtend("appId");
        public string ExtendNonceStr => GetExtend("nonceStr");
        /// <summary>
        /// A missing key returns an empty string rather than null. PayParams itself must be
        /// present, because TryGetValue is called on it directly.
        /// </summary>
        public string GetExtend(string key)
        {
            if (PayParams.TryGetValue(key, out var value))
            {
                return value;
            }

            return "";
        }

    }
}
