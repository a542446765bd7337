/*
 * Top-level wrapper whose single result property holds a voucher claim result.
 */
namespace IOTWebClient.Satelite
{
    public class RespuestaReclamarVoucher
    {
        public ResultReclamaVoucherModel result { get; set; }
    }
}
