/*
 * Holds a confirm flag, a client name and a message string.
 */
namespace IOTWebClient.Satelite
{
    public class ValidaClienteResModel
    {
        public bool confirm { get; set; }
        public string nombreCliente { get; set; }
        public string mensajePer { get; set; }
    }
}
