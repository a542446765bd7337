/*
 * Client-validation result combining the validation payload, a response context and a failure
 * descriptor.
 */
namespace IOTWebClient.Satelite
{
    public class ResultModel
    {
        public ValidaClienteResModel validaClienteRes { get; set; }
        public ContextoRespuestaTipoModel contextoRespuestaTipo { get; set; }
        public FalloTipoModel falloTipo { get; set; }
    }
}
