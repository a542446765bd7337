/*
 * Top-level wrapper whose single result property holds a redemption result.
 */
namespace IOTWebClient.Satelite
{
    public class RespuestaRedencionLifeMilesModel
    {
        public ResultRedencionLifeMilesModel result { get; set; }
    }
}
