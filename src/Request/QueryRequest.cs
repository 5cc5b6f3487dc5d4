using Sellaro.QfPay.Response;
using Sellaro.QfPay.Utility;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace Sellaro.QfPay.Request
{
    /// <summary>
    /// POST query for a merchant's transactions, filtered and paged, with the reply deserialized
    /// into QueryResponse.
    /// </summary>
    public class QueryRequest : QfPayExecuteRequest<QueryResponse>
    {
        public string MerchantId { get; }
        public string SysSn { get; }
        public string[] OutTradeNo { get; }
        public string[] PayType { get; }
        public string RespCd { get; }
        public DateTime? StartTime { get; }
        public DateTime? EndTime { get; }
        public int Page { get; }
        public int PageSize { get; }

        /// <summary>
        /// Paging defaults to page 1 with 10 items per page.
        /// </summary>
        public QueryRequest(string merchantId, string sysSn = null, string[] outTradeNo = null, string[] payType = null, string respCd = null, DateTime? startTime = null, DateTime? endTime = null, int page = 1, int pageSize = 10)
        {
            MerchantId = merchantId;
            SysSn = sysSn;
            OutTradeNo = outTradeNo;
            PayType = payType;
            RespCd = respCd;
            StartTime = startTime;
            EndTime = endTime;
            Page = page;
            PageSize = pageSize;
        }

        /// <summary>
        /// mchid is always sent, and the filters are sent only when they are set. An array is
        /// joined with commas, so {"A1","B2"} becomes "A1,B2", and an empty array is still sent as
        /// an empty string because only null is skipped. A null date turns into a null string
        /// through ?. and is skipped. page and page_size are always sent, since an int's string
        /// form is never blank, and total_mark is always "1".
        /// </summary>
        public override IDictionary<string, string> GetParameters()
        {
            var dict = new Dictionary<string, string>()
            {
                ["mchid"] = MerchantId
            };
            dict.AddIfNotEmpty("syssn", SysSn);
            dict.AddIfNotEmpty("out_trade_no", OutTradeNo);
            dict.AddIfNotEmpty("pay_type", PayType);
            dict.AddIfNotEmpty("respcd", RespCd);
            dict.AddIfNotEmpty("start_time", StartTime?.ToString("yyyy-MM-dd HH:mm:ss"));
            dict.AddIfNotEmpty("end_time", EndTime?.ToString("yyyy-MM-dd HH:mm:ss"));
            dict.AddIfNotEmpty("page", Page.ToString());
            dict.AddIfNotEmpty("page_size", PageSize.ToString());
            dict.AddIfNotEmpty("total_mark", "1");
            return dict;
        }

        public override string Url => "/trade/v1/query";

        public override HttpMethod Method => HttpMethod.Post;
    }
}
