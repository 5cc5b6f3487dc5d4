using Microsoft.AspNetCore.Builder;
using Sellaro.QfPay.Request;
using Sellaro.QfPay.Response;
using Sellaro.QfPay.ServiceDependency;
using Sellaro.QfPay.Stubs;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace Sellaro.QfPay.Tests
{
    public class ServerTests : IClassFixture<ServerTests.StandIn>
    {
        public class StandIn : IDisposable
        {
            public WebApplication App { get; } = QfPayServer.Create(new[] { "--urls", "http://127.0.0.1:0", "--AppCode", "APPCODE1", "--Key", "KEY1" });

            public StandIn()
            {
                // Waiting here means the port is bound before any test constructor reads App.Urls.
                App.StartAsync().Wait();
            }

            public void Dispose()
            {
                App.StopAsync().Wait();
            }
        }

        private readonly string _rootUrl;
        private readonly IQfPayClient _client;
        private readonly string _mchId = Guid.NewGuid().ToString("N");

        public ServerTests(StandIn standIn)
        {
            _rootUrl = standIn.App.Urls.First();
            _client = UrlTests.CreateClient(b => b.SetEnv(new QfPayEnvironment { RootUrl = _rootUrl }));
        }

        private Task<PaymentResponse> Pay(IQfPayClient client, string outTradeNo)
        {
            // Every payment in these tests is 150 HKD of the Weixin type for the fixed openid
            // "openid1", so the assertions can compare against those values.
            return client.Execute(new PaymentRequest(150, Currency.HKD, PayType.Weixin, outTradeNo, DateTime.Now, "openid1", _mchId));
        }

        [Fact]
        public async Task PaymentAnswersTheTradeWithWeixinPayParams()
        {
            var payment = await Pay(_client, "T1");

            Assert.Equal(150, payment.Amount);
            Assert.Equal(Currency.HKD, payment.Currency);
            Assert.Equal("T1", payment.OutTradeNo);
            Assert.NotEmpty(payment.SysSn);
            Assert.NotEmpty(payment.ExtendPackage);
        }

        [Fact]
        public async Task QueryFindsTradesByOutTradeNoAndPages()
        {
            var first = await Pay(_client, "Q1");
            // This makes two trades under this test's merchant id, so with page size 1 the stub
            // reports a total of 2 and (2 + 1 - 1) / 1 = 2 pages.
            await Pay(_client, "Q2");

            var byOutTradeNo = await _client.Execute(new QueryRequest(_mchId, outTradeNo: new[] { "Q1" }));
            var paged = await _client.Execute(new QueryRequest(_mchId, pageSize: 1));

            Assert.Equal(first.SysSn, Assert.Single(byOutTradeNo.Data).SysSn);
            Assert.Equal(2, paged.TotalCount);
            Assert.Equal(2, paged.TotalPage);
        }

        [Fact]
        public async Task OpenIdComesFromTheOauthCodeAndNotFromAnUnknownCode()
        {
            var url = await _client.ExecuteUrl(new GetWeixinOauthCodeRequest("APPCODE1", "https://shop.example/cb", _mchId));
            // Auto-redirect is off so the code can be taken from the Location header without
            // requesting the shop URL.
            var redirect = await new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }).GetAsync(url);
            var code = redirect.Headers.Location.Query.Split("code=")[1];

            var openId = await _client.Execute(new GetWeixinOpenIdRequest(code, _mchId));

            Assert.NotEmpty(openId.OpenId);
            // The stub never issued "unknown" and answers respcd 1101, which the test expects the
            // client to raise as ApplicationException.
            await Assert.ThrowsAsync<ApplicationException>(() => _client.Execute(new GetWeixinOpenIdRequest("unknown", _mchId)));
        }

        [Fact]
        public async Task WrongKeyRaisesTheQfPayError()
        {
            // The app code matches but the key does not, so the sign the stub recomputes with KEY1
            // differs and it answers an error.
            var client = UrlTests.CreateClient(b => b.SetEnv(new QfPayEnvironment { RootUrl = _rootUrl }), key: "WRONG");

            await Assert.ThrowsAsync<ApplicationException>(() => Pay(client, "E1"));
        }
    }
}
