/*
 * Error form of the voucher-validation result: it has the same member names as the success form,
 * but falloTipo uses an error-specific type and monto is a MontoModel object instead of a string.
 */
namespace IOTWebClient.Satelite
{
    public class ResultValidadionVoucherErrorModel
    {
        public ContextoRespuestaTipoValidaVaucherModel contextoRespuestaTipo { get; set; }
        public string estado { get; set; }
        public FalloTipoValidaVoucherErrorModel falloTipo { get; set; }
        public string mensajePer { get; set; }
        public MontoModel monto { get; set; }


    }
}
