using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using IOTWebService;

namespace Tests
{
    // Petición HTTP de un POS: EllaLix.validarToken lee el user agent de HttpContext.Current.
    public class PosContext : SimpleWorkerRequest
    {
        public const string AgentePos = "Mono Web Services Client Protocol 4.0.30319.42000";
        readonly string agente;

        PosContext(string agente) : base("/", AppDomain.CurrentDomain.BaseDirectory, "EllaLix.asmx", "", TextWriter.Null)
        {
            this.agente = agente;
        }

        public override string GetKnownRequestHeader(int index)
        {
            return index == HeaderUserAgent ? agente : base.GetKnownRequestHeader(index);
        }

        // EllaLix con el AuthHeader que calcula un POS (dato1 = hora UTC-5, Password = Encriptar(UserName + dato1 + sal)),
        // dentro de una petición con el user agent dado; los parámetros cambian una parte para los casos de rechazo.
        public static EllaLix Servicio(string usuario = "POS1", DateTime? hora = null, string password = null, string agente = AgentePos)
        {
            HttpContext.Current = new HttpContext(new PosContext(agente));
            string dato1 = (hora ?? DateTime.UtcNow.AddHours(-5)).ToString("yyyyMMddHHmmss");
            return new EllaLix
            {
                Credentials = new AuthHeader { UserName = usuario, dato1 = dato1, Password = password ?? EllaLix.Encriptar(usuario + dato1 + "<TOKEN_SALT>") }
            };
        }
    }
}
