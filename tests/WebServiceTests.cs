/*
 * Tests validarToken through echoT. A fresh AuthHeader passes with either of two user agents,
 * while a stale dato1, a wrong password or any other user agent gets a SoapException whose message
 * is "Unauthorized".
 */
using System;
using System.Web.Services.Protocols;
using Xunit;

namespace Tests
{
    // W0: el AuthHeader de EllaLix (validarToken) a través de echoT.
    public class WebServiceTests
    {
        [Theory]
        [InlineData(PosContext.AgentePos)]
        [InlineData("UserAgentINS/1.0")]
        public void W0_echoT_TokenFrescoPasa(string agente)
        {
            Assert.True(PosContext.Servicio(agente: agente).echoT());
        }

        [Theory]
        [InlineData("dato1 viejo")]
        [InlineData("password errado")]
        [InlineData("otro user agent")]
        public void W0_echoT_Rechaza(string caso)
        {
            // The stale case signs the header with a time three minutes in the past, in the same
            // UTC-5 clock that PosContext uses.
            IOTWebService.EllaLix ws = caso == "dato1 viejo" ? PosContext.Servicio(hora: DateTime.UtcNow.AddHours(-5).AddMinutes(-3))
                : caso == "password errado" ? PosContext.Servicio(password: "clave-errada")
                : PosContext.Servicio(agente: "curl/7.88.1");
            SoapException e = Assert.Throws<SoapException>(() => ws.echoT());
            Assert.Equal("Unauthorized", e.Message);
        }
    }
}
