/*
 * Top-level wrapper whose result property holds a voucher-validation error result.
 */
namespace IOTWebClient.Satelite
{
    public class RespuestaValidacionVoucherError
    {
        public ResultValidadionVoucherErrorModel result { get; set; }
    }
}
