/*
 * Top-level wrapper whose single result property holds a client-validation result.
 */
namespace IOTWebClient.Satelite
{
    public class RespuestaValidarClienteModel
    {
        public ResultModel result { get; set; }
    }
}
