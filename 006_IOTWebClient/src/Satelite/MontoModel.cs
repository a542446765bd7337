/*
 * Wraps one string property, nil; the voucher-validation error result uses it as monto.
 */
namespace IOTWebClient.Satelite
{
    public class MontoModel
    {
        public string nil { get; set; }

    }
}
