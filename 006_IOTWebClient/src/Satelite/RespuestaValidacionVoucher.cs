/*
 * Top-level wrapper whose result property holds a successful voucher-validation result.
 */
namespace IOTWebClient.Satelite
{
    public class RespuestaValidacionVoucher
    {
        public ResultValidadionVoucherModel result{ get; set; }
    }
}
