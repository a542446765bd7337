using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Hosting;
using IOTWebService;

// El sistema de configuracion y la base de datos son de todo el proceso: las pruebas corren una a una.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Petición HTTP de un POS: EllaLix.validarToken lee el user agent de HttpContext.Current.
    public class PosContext : SimpleWorkerRequest
    {
        public const string AgentePos = "Mono Web Services Client Protocol 4.0.30319.42000";
        readonly string agente;

        /// <summary>
        /// The application path is "/" and the physical directory is the test output folder. The
        /// response output is discarded.
        /// </summary>
        PosContext(string agente) : base("/", AppDomain.CurrentDomain.BaseDirectory, "EllaLix.asmx", "", TextWriter.Null)
        {
            this.agente = agente;
        }

        public override string GetKnownRequestHeader(int index)
        {
            // Only the user agent is replaced; every other known header keeps the base behaviour.
            return index == HeaderUserAgent ? agente : base.GetKnownRequestHeader(index);
        }

        // EllaLix con el AuthHeader que calcula un POS (dato1 = hora UTC-5, Password = Encriptar(UserName + dato1 + sal)),
        // dentro de una petición con el user agent dado; los parámetros cambian una parte para los casos de rechazo.
        public static EllaLix Servicio(string usuario = "POS1", DateTime? hora = null, string password = null, string agente = AgentePos)
        {
            // Al leer la peticion, System.Web de Mono cambia el sistema de configuracion por el de un sitio web, que fuera de
            // un host no encuentra los AppSettings de la prueba: se deja el de la prueba (App.config).
            FieldInfo sistema = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            // The configuration system is saved before the request is read, because reading it
            // replaces that system.
            object configuracion = sistema.GetValue(null);
            HttpContext.Current = new HttpContext(new PosContext(agente));
            // The value is not used; the read itself triggers the swap that the next line undoes.
            string leido = HttpContext.Current.Request.ServerVariables["HTTP_USER_AGENT"];
            sistema.SetValue(null, configuracion);
            // The default is the current time at UTC-5, so 2026-03-02 06:00 becomes
            // "20260302060000".
            string dato1 = (hora ?? DateTime.UtcNow.AddHours(-5)).ToString("yyyyMMddHHmmss");
            return new EllaLix
            {
                Credentials = new AuthHeader { UserName = usuario, dato1 = dato1, Password = password ?? EllaLix.Encriptar(usuario + dato1 + "<TOKEN_SALT>") }
            };
        }
    }
}
