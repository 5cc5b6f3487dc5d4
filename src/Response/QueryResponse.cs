/*
 * Paged query reply with totals and one item per matching transaction; the outer RespCd is what
 * Execute checks.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Sellaro.QfPay.Response
{
    public class QueryResponse : ResponseBase
    {
        [JsonProperty("total_cnt")]
        public int TotalCount { get; set; }
        [JsonProperty("page_size")]
        public int PageSize { get; set; }
        [JsonProperty("total_page")]
        public int TotalPage { get; set; }
        [JsonProperty("data")]
        public List<QueryResponseItem> Data { get; set; }

        /// <summary>
        /// One transaction. Its RespCode is per item and is not checked by CheckSuccess. Amount is
        /// an int here but a decimal in PaymentResponse.
        /// </summary>
        public class QueryResponseItem
        {
            [JsonProperty("syssn")]
            public string SysSn { get; set; }
            [JsonProperty("out_trade_no")]
            public string OutTradeNo { get; set; }
            [JsonProperty("pay_type")]
            public string PayType { get; set; }
            [JsonProperty("order_type")]
            public string OrderType { get; set; }
            [JsonProperty("txdtm")]
            public DateTime TradeTime { get; set; }
            [JsonProperty("txamt")]
            public int Amount { get; set; }
            [JsonProperty("sysdtm")]
            public DateTime SystemTime { get; set; }
            [JsonProperty("cancel")]
            public string Cancel { get; set; }
            [JsonProperty("respcd")]
            public string RespCode { get; set; }
            [JsonProperty("errmsg")]
            public string ErrorMsg { get; set; }
            [JsonProperty("cardtp")]
            public string CardType { get; set; }
        }
    }
}
