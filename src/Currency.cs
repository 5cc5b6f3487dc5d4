/*
 * Currencies a payment can use, sent upper-cased as txcurrcd.
 */
namespace Sellaro.QfPay
{
    public enum Currency
    {
        HKD,
        CNY
    }
}
