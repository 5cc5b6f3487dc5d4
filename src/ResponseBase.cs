/*
 * Result fields common to all replies. Execute calls CheckSuccess after deserializing, which
 * throws ApplicationException carrying RespErr unless RespCd is "0000".
 */
using System;

namespace Sellaro.QfPay.Response
{
    public class ResponseBase
    {
        public string RespMsg { get; set; }
        public string RespErr { get; set; }
        public string RespCd { get; set; }
        public virtual void CheckSuccess()
        {
            if (RespCd == "0000")
            {
                return;
            }
            throw new ApplicationException("验证出错: " + RespErr);
        }
    }
}
