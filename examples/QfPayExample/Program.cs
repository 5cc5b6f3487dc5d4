// Usage: dotnet run --project examples/QfPayExample -- <root url> <app code> <key> <mchid>
using Microsoft.Extensions.DependencyInjection;
using Sellaro.QfPay;
using Sellaro.QfPay.Request;
using Sellaro.QfPay.ServiceDependency;
using System;
using System.Net.Http;

// Exactly four positional arguments are read, and fewer throw IndexOutOfRangeException before any
// request is made.
var (rootUrl, appCode, key, mchId) = (args[0], args[1], args[2], args[3]);
var client = new ServiceCollection().AddQfPay(b => b.SetEnv(new QfPayEnvironment { RootUrl = rootUrl })).BuildServiceProvider()
    .GetRequiredService<IQfPayClientFactory>().GetClient(appCode, key);

var oauthUrl = await client.ExecuteUrl(new GetWeixinOauthCodeRequest(appCode, "https://shop.example/wechat/back", mchId));
Console.WriteLine("OAuth code URL: " + oauthUrl);
// Auto-redirect is off so the redirect answer is kept and its Location header can be read rather
// than followed.
var redirect = await new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }).GetAsync(oauthUrl);
// The code is whatever follows "code=" in the redirect's query, so "?code=abc" gives "abc"; a
// missing Location or a query without "code=" throws here.
var code = redirect.Headers.Location.Query.Split("code=")[1];
var openId = (await client.Execute(new GetWeixinOpenIdRequest(code, mchId))).OpenId;
Console.WriteLine($"code {code} gives openid {openId}");

// The trade number is the local time to the second, so runs at least a second apart get different
// numbers.
var outTradeNo = "order-" + DateTime.Now.ToString("yyyyMMddHHmmss");
// The openid from the OAuth step is sent with the payment so it is bound to that payer.
var payment = await client.Execute(new PaymentRequest(100, Currency.HKD, PayType.Weixin, outTradeNo, DateTime.Now, openId, mchId, "Milk tea"));
Console.WriteLine($"payment {payment.OutTradeNo}: syssn {payment.SysSn}, {payment.Amount} {payment.Currency}");
foreach (var pair in payment.PayParams)
{
    Console.WriteLine($"  {pair.Key} = {pair.Value}");
}

// The Extend values of the payment answer are passed unchanged into the checkout URL.
var checkoutUrl = await client.ExecuteUrl(new WeixinQDirectRequest("Example shop", 100, "Milk tea", "https://shop.example/paid",
    payment.ExtendPackage, payment.ExtendTimeStamp, payment.ExtendSignType, payment.ExtendPaySign, payment.ExtendAppId, payment.ExtendNonceStr));
Console.WriteLine("Checkout URL: " + checkoutUrl);

// Querying by the out_trade_no just used should list the payment made above.
var query = await client.Execute(new QueryRequest(mchId, outTradeNo: new[] { outTradeNo }));
foreach (var trade in query.Data)
{
    Console.WriteLine($"query: {trade.SysSn} {trade.OutTradeNo} {trade.Amount} at {trade.TradeTime}, respcd {trade.RespCode}");
}
