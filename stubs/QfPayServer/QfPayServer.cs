// A stand-in for the QfPay OpenAPI, written from this library's calls for its tests and example.
// It keeps trades and OAuth codes in memory for one app code and key; no one pays here.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Primitives;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace Sellaro.QfPay.Stubs
{
    public static class QfPayServer
    {
        private const string WaitingForPayer = "1143";

        public static WebApplication Create(string[] args)
        {
            var app = WebApplication.CreateBuilder(args).Build();
            var appCode = app.Configuration["AppCode"];
            var key = app.Configuration["Key"];
            var trades = new List<Dictionary<string, string>>();
            var codes = new ConcurrentDictionary<string, string>();

            async Task Handle(HttpContext context, bool signInParameters, string[] required, Func<Dictionary<string, string>, IResult> answer)
            {
                var request = context.Request;
                var source = request.HasFormContentType ? await request.ReadFormAsync() : (IEnumerable<KeyValuePair<string, StringValues>>)request.Query;
                var fields = source.ToDictionary(x => x.Key, x => x.Value.ToString());
                var givenAppCode = signInParameters ? fields.GetValueOrDefault("app_code") : request.Headers["X-QF-APPCODE"].ToString();
                var givenSign = signInParameters ? fields.GetValueOrDefault("sign") : request.Headers["X-QF-SIGN"].ToString();
                fields.Remove("sign");
                var missing = required.FirstOrDefault(x => string.IsNullOrEmpty(fields.GetValueOrDefault(x)));
                var result = givenAppCode != appCode ? Error("unknown app code")
                    : givenSign != Sign(fields, key) ? Error("wrong sign")
                    : missing != null ? Error("missing " + missing)
                    : answer(fields);
                await result.ExecuteAsync(context);
            }

            app.MapPost("/trade/v1/payment", context => Handle(context, false, new[] { "txamt", "txcurrcd", "pay_type", "out_trade_no", "txdtm" }, p =>
            {
                var trade = new[] { "out_trade_no", "pay_type", "txamt", "txcurrcd", "txdtm", "mchid" }.ToDictionary(x => x, x => p.GetValueOrDefault(x, ""));
                trade["syssn"] = Guid.NewGuid().ToString("N");
                trade["sysdtm"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                trade["order_type"] = "payment";
                trade["cancel"] = "0";
                trade["cardtp"] = "";
                trade["respcd"] = WaitingForPayer;
                trade["errmsg"] = "waiting for the payer";
                lock (trades)
                {
                    if (trades.Any(x => x["mchid"] == trade["mchid"] && x["out_trade_no"] == trade["out_trade_no"]))
                    {
                        return Error("out_trade_no already used");
                    }
                    trades.Add(trade);
                }
                var answer = trade.ToDictionary(x => x.Key, x => (object)x.Value);
                answer["respcd"] = "0000";
                if (trade["pay_type"] == "800207")
                {
                    var payParams = new Dictionary<string, string>
                    {
                        ["appId"] = appCode,
                        ["timeStamp"] = DateTimeOffset.Now.ToUnixTimeSeconds().ToString(),
                        ["nonceStr"] = Guid.NewGuid().ToString("N"),
                        ["package"] = "prepay_id=" + trade["syssn"],
                        ["signType"] = "MD5"
                    };
                    payParams["paySign"] = Sign(payParams, key);
                    answer["pay_params"] = payParams;
                }
                return Results.Json(answer);
            }));

            app.MapPost("/trade/v1/query", context => Handle(context, false, new[] { "mchid" }, p =>
            {
                bool Matches(Dictionary<string, string> trade, string name) =>
                    !p.TryGetValue(name, out var wanted) || wanted.Split(',').Contains(trade[name]);
                List<Dictionary<string, string>> found;
                lock (trades)
                {
                    found = trades.Where(x => x["mchid"] == p["mchid"] && Matches(x, "syssn") && Matches(x, "out_trade_no")
                        && Matches(x, "pay_type") && Matches(x, "respcd")
                        && string.CompareOrdinal(x["txdtm"], p.GetValueOrDefault("start_time", "")) >= 0
                        && (!p.ContainsKey("end_time") || string.CompareOrdinal(x["txdtm"], p["end_time"]) <= 0)).ToList();
                }
                var page = int.Parse(p.GetValueOrDefault("page", "1"));
                var pageSize = int.Parse(p.GetValueOrDefault("page_size", "10"));
                return Results.Json(new Dictionary<string, object>
                {
                    ["respcd"] = "0000",
                    ["total_cnt"] = found.Count,
                    ["page_size"] = pageSize,
                    ["total_page"] = (found.Count + pageSize - 1) / pageSize,
                    ["data"] = found.Skip((page - 1) * pageSize).Take(pageSize)
                });
            }));

            app.MapGet("/tool/v1/get_weixin_oauth_code", context => Handle(context, true, new[] { "redirect_uri", "mchid" }, p =>
            {
                var code = Guid.NewGuid().ToString("N");
                codes[code] = p["mchid"];
                var redirect = p["redirect_uri"];
                // The stub redirects at once with a fresh code and no WeChat sign-in in between,
                // whereas the real service first sends the payer through WeChat's authorization
                // page before returning to redirect_uri.
                return Results.Redirect(redirect + (redirect.Contains('?') ? "&" : "?") + "code=" + code);
            }));

            // Here the openid is "o" plus the MD5 of merchant id and code, and a code stays usable
            // after being redeemed; in the real flow the openid comes from WeChat, identifies the
            // payer, and a code is used only once.
            app.MapGet("/tool/v1/get_weixin_openid", context => Handle(context, false, new[] { "code", "mchid" }, p =>
                codes.TryGetValue(p["code"], out var mchId) && mchId == p["mchid"]
                    ? Results.Json(new Dictionary<string, string> { ["respcd"] = "0000", ["openid"] = "o" + Md5(mchId + p["code"]) })
                    : Error("unknown code")));

            return app;
        }

        private static IResult Error(string message)
        {
            return Results.Json(new Dictionary<string, string> { ["respcd"] = "1101", ["resperr"] = message });
        }

        private static string Sign(IDictionary<string, string> fields, string key)
        {
            return Md5(string.Join("&", fields.OrderBy(x => x.Key).Select(x => x.Key + "=" + x.Value)) + key);
        }

        private static string Md5(string text)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text)));
        }
    }
}
