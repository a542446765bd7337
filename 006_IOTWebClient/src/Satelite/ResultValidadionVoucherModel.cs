/*
 * Voucher-validation result holding a response context, the estado and mensajePer strings, a
 * failure descriptor, and monto as a plain string.
 */
namespace IOTWebClient.Satelite
{
    public class ResultValidadionVoucherModel
    {
        public ContextoRespuestaTipoValidaVaucherModel contextoRespuestaTipo { get; set; }
        public string estado { get; set; }
        public FalloTipoValidaVoucherModel falloTipo { get; set; }
        public string mensajePer { get; set; }
        public string monto { get; set; }


    }
}
