using Microsoft.Extensions.DependencyInjection;
using Sellaro.QfPay.Request;
using Sellaro.QfPay.ServiceDependency;
using System;
using System.Threading.Tasks;
using Xunit;

namespace Sellaro.QfPay.Tests
{
    public class UrlTests
    {
        /// <summary>
        /// The configure argument may be null, and the default-environment test relies on that to
        /// get the Test root URL.
        /// </summary>
        public static IQfPayClient CreateClient(Action<IQfPayBuilder> configure, string appCode = "APPCODE1", string key = "KEY1")
        {
            return new ServiceCollection().AddQfPay(configure).BuildServiceProvider()
                .GetRequiredService<IQfPayClientFactory>().GetClient(appCode, key);
        }

        private readonly IQfPayClient _client = CreateClient(b => b.SetEnv(new QfPayEnvironment { RootUrl = "http://127.0.0.1:5080" }));

        [Fact]
        public async Task AddQfPayDefaultsToTestAndSetProdSwitchesToProd()
        {
            var request = new GetWeixinOauthCodeRequest("APPCODE1", "r", "MCH1");

            Assert.StartsWith(QfPayEnvironment.Test.RootUrl + "/", await CreateClient(null).ExecuteUrl(request));
            Assert.StartsWith(QfPayEnvironment.Prod.RootUrl + "/", await CreateClient(b => ServiceDependencyExtensions.SetProd(b)).ExecuteUrl(request));
        }

        [Fact]
        public async Task OauthCodeUrlIsSignedOnTheRootUrl()
        {
            // The redirect URI is escaped as a whole, so its own "?x=1" becomes "%3Fx%3D1" and
            // does not mix with the outer parameters.
            var url = await _client.ExecuteUrl(new GetWeixinOauthCodeRequest("APPCODE1", "https://shop.example/cb?x=1", "MCH1"));

            Assert.Equal("http://127.0.0.1:5080/tool/v1/get_weixin_oauth_code?app_code=APPCODE1"
                + "&redirect_uri=https%3A%2F%2Fshop.example%2Fcb%3Fx%3D1&mchid=MCH1&sign=D9BDDF01A66B9A3EB65ABE80DFBC50F5", url);
        }

        [Fact]
        public async Task QDirectUrlCarriesTheEscapedParametersAndSign()
        {
            var url = await _client.ExecuteUrl(new WeixinQDirectRequest("My Shop", 100, "Tea/Cake", "https://shop.example/done",
                "prepay_id=abc", "1700000000", "MD5", "PS", "wxAPP", "nonce"));
            var olderNameUrl = await _client.ExecuteUrl(new WeixinQRidrect("My Shop", 100, "Tea/Cake", "https://shop.example/done",
                "prepay_id=abc", "1700000000", "MD5", "PS", "wxAPP", "nonce"));

            // This URL uses a fixed host rather than the configured root URL, and escapes a space
            // as %20 and a slash as %2F.
            Assert.Equal("https://o2.qfpay.com/q/direct?mchntnm=My%20Shop&txamt=100&goods_name=Tea%2FCake"
                + "&redirect_url=https%3A%2F%2Fshop.example%2Fdone&package=prepay_id%3Dabc&timeStamp=1700000000"
                + "&signType=MD5&paySign=PS&appId=wxAPP&nonceStr=nonce&sign=69DB6B3E3499E2FA71029896975D8A08", url);
            // The older-named request class must build exactly the same URL, sign included.
            Assert.Equal(url, olderNameUrl);
        }
    }
}
