/*
 * Accumulation result grouping the payload, a response context and a failure descriptor as
 * separately settable parts.
 */
namespace IOTWebClient.Satelite
{
    public class ResultAcumulacionModel
    {
        public AcumulaRedimeClienteResModel acumulaRedimeClienteRes { get; set; }
        public ContextoRespuestaTipoAcumularModel contextoRespuestaTipo { get; set; }
        public FalloTipoModel falloTipo { get; set; }

    }
}
