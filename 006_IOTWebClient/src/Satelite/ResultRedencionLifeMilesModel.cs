/*
 * Redemption result laid out like the accumulation result, with its own payload type under the
 * same acumulaRedimeClienteRes property name.
 */
namespace IOTWebClient.Satelite
{
    public class ResultRedencionLifeMilesModel
    {
        public AcumulaRedimeClienteResLifeMilesModel acumulaRedimeClienteRes { get; set; }
        public ContextoRespuestaTipoAcumularModel contextoRespuestaTipo { get; set; }
        public FalloTipoModel falloTipo { get; set; }
    }
}
