/*
 * Top-level wrapper whose single result property holds an accumulation result.
 */
namespace IOTWebClient.Satelite
{
    public class RespuestaAcumularModel
    {
        public ResultAcumulacionModel result { get; set; }
    }
}
