/*
 * Voucher claim result: its property keeps the name acumulaRedimeClienteRes but has type
 * AcumulaReclamClienteResModel, and it shares the accumulation context type.
 */
namespace IOTWebClient.Satelite
{
    public class ResultReclamaVoucherModel

    {
        public AcumulaReclamClienteResModel acumulaRedimeClienteRes { get; set; }
        public ContextoRespuestaTipoAcumularModel contextoRespuestaTipo { get; set; }
        public FalloTipoModel falloTipo { get; set; }


    }
}
