/*
 * Validates a customer against the Campeón loyalty service. The credentials come from the
 * station's FIDCA module configuration, loaded through EstacionBL, and the web client's answer is
 * reshaped into RespuestaValidarClienteCampeon. No remote call is made unless both credentials are
 * found.
 */
using System;
using System.Collections.Generic;
using Entidades;
using IOTWebClient.Campeon;

namespace IOTControl
{
    public class FidelidadCampeonBL
    {
        /// <summary>
        /// Valida el cliente en Campeón con las credenciales del modulo FIDCA de la estación (Usuario, Contrasena).
        /// </summary>
        public RespuestaValidarClienteCampeon validarCliente(int pIdEstacion, string pTipoDocumento, string pDocumento)
        {
            List<EstacionModuloSKY> ListaModulos = new EstacionBL().traerModulosEstacion(pIdEstacion, "FIDCA");
            string Usuario = "";
            string Contrasena = "";
            if (ListaModulos.Count > 0)
            {
                // ParametrosConfig is a ";;"-separated list of "key::value" pairs; for example,
                // "Usuario::u1;;Contrasena::p1" sets both values. Keys match case-sensitively,
                // later duplicates overwrite earlier ones, and only the first FIDCA module is
                // read.
                string[] strParametros = ListaModulos[0].ParametrosConfig.Split(new[] { ";;" }, StringSplitOptions.RemoveEmptyEntries);
                for (int t = 0; t < strParametros.Length; t++)
                {
                    string[] strParametro = strParametros[t].Split(new[] { "::" }, StringSplitOptions.RemoveEmptyEntries);
                    if (strParametro[0] == "Usuario")
                    {
                        Usuario = strParametro[1];
                    }
                    else if (strParametro[0] == "Contrasena")
                    {
                        Contrasena = strParametro[1];
                    }
                }
            }
            // Covers both a station with no FIDCA module and a configuration missing either key.
            if (Usuario == "" || Contrasena == "")
            {
                return new RespuestaValidarClienteCampeon()
                {
                    Confirm = false,
                    mensajePer = "Estacion no configurada",
                    nombreCliente = ""
                };
            }

            string respuestaJson;
            bool errorComunicacion;
            ClienteCampeonResModel cliente = new FidelidadService().validarCliente(pIdEstacion, pTipoDocumento, pDocumento, Usuario, Contrasena, out respuestaJson, out errorComunicacion);
            return new RespuestaValidarClienteCampeon()
            {
                Confirm = cliente.success,
                errorComunicacion = errorComunicacion,
                mensajePer = cliente.message,
                nombreCliente = (cliente.ClienteNombre + " " + cliente.ClienteApellido).Trim(),
                puntosDisponibles = cliente.puntosdisponibles,
                codigoBarras = cliente.codigobarras
            };
        }
    }
}
