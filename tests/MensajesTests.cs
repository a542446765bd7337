/*
 * Tests two IOTMensajes types by building a message and checking its output:
 * MensajeImprimirVenta.imprimirVentaPOS, which writes a printed receipt, and Mensaje, which splits
 * an MQTT topic and payload into fields. The Venta helper fixes every sale value and varies only
 * four things: the copy flag, the payments table, the discount and the custom header. The receipt
 * test sets the invariant culture before printing, then looks for expected substrings in the
 * single receipt text.
 */
using System;
using System.Data;
using System.Globalization;
using System.Threading;
using IOTMensajes;
using Xunit;

namespace Tests
{
    // L15 textos impresos y el paquete MQTT base (IOTMensajes).
    public class MensajesTests
    {
        /// <summary>
        /// Passes every argument by position, so the receipt expectations below depend on these
        /// fixed values: 125000m prints as Dinero 125,000, 10.5m as Volumen 10.500, 11905m as Ppu
        /// 11,905, 4512 as the receipt number and 45210 as the mileage; the start time is two
        /// minutes before the end.
        /// </summary>
        static MensajeImprimirVenta Venta(bool copia, DataTable pagos, decimal descuento, string encabezado)
        {
            DateTime fin = new DateTime(2026, 12, 10, 14, 5, 9);
            return new MensajeImprimirVenta("EDS La Pradera", "Calle 10 # 5-20", "6015551234", 3, "", "ACPM", 125000m, 10.5m,
                77, "D", 0m, fin.AddMinutes(-2), fin, 11905m, 2, 1, "A1B2C3D4E5F6", 4512, "900123456", "ABC123", "Transportes Sur",
                "EFE", 45210, descuento, "Ana Tienda", pagos, 0m, "", copia, 0, 0, 0, 0m, 0m, 0m, 0m, 0m, 0m, 0,
                encabezado, "Gracias por su compra", 0, "", "", "", 0, 0, DateTime.MinValue, 0);
        }

        [Fact]
        public void L15_ReciboPOS_ConPagosDescuentoYCopia()
        {
            // Sets the culture for the whole thread, so amounts print with a comma for thousands
            // and a dot for decimals; under another culture strings such as "125,000" would not
            // match.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            // Columns added by name only are string columns, so payment values print as given ("
            // EFE: 100000") with no thousands separator.
            DataTable pagos = new DataTable();
            pagos.Columns.Add("idFormaPago");
            pagos.Columns.Add("valor");
            pagos.Rows.Add("EFE", "100000");
            pagos.Rows.Add("TDEB", "25000");
            MensajeImprimirVenta m = Venta(true, pagos, 5000m, "");
            m.imprimirVentaPOS();
            // The whole receipt must come back as one entry of lineasMensaje.
            string texto = Assert.Single(m.lineasMensaje);
            // The total traces as 125,000 money minus the 5,000 discount, giving 120,000; copia =
            // true adds the spaced copy banner.
            foreach (string linea in new[] { "EDS LA PRADERA", "C O P I A   R E C I B O", "Recibo    : 4512", "Fecha     : 10/12/26",
                "Vendedor  : Ana Tienda", "Posicion  : 3", "Producto  : ACPM- M(2)", "Ppu       : 11,905", "Volumen   : 10.500",
                "Dinero    : 125,000", "Placa   : ABC123", "Cliente : Transportes Sur", "Kilometraje : 45210", "   EFE: 100000",
                "   TDEB: 25000", "Descuento   : 5,000", "TOTAL       : 120,000", "Firma: " })
                Assert.Contains(linea, texto);
            Assert.EndsWith("Gracias por su compra", texto);

            // Encabezado propio en lugar de los datos de la EDS; calibracion en lugar de formas de pago; sin descuento.
            pagos.Rows.Clear();
            pagos.Rows.Add("CALIB", "125000");
            // A header that is not empty replaces the station block, so no "NIT:" line appears;
            // copia = false drops the banner.
            m = Venta(false, pagos, 0m, "MI ENCABEZADO\n");
            m.imprimirVentaPOS();
            texto = m.lineasMensaje[0];
            Assert.Contains("MI ENCABEZADO", texto);
            Assert.DoesNotContain("NIT:", texto);
            Assert.DoesNotContain("C O P I A", texto);
            Assert.Contains("Tipo Transaccion : CALIBRACION", texto);
            Assert.DoesNotContain("Descuento", texto);
            // With a zero discount no Descuento line is printed, and the total equals the money
            // amount.
            Assert.Contains("TOTAL       : 125,000", texto);
        }

        /// <summary>
        /// The cases expect the station id from the second topic segment with "br" removed ("br25"
        /// gives "25") and the MAC from the third. The command is the payload text before the first
        /// ';', and a payload with no ';' gives an empty command.
        /// </summary>
        [Theory]
        [InlineData("EDS/br25/A1B2C3D4E5F6", "AT+R0;P1;D3;#", "25", "AT+R0")]
        [InlineData("EDS/7/A1B2C3D4E5F6", "AT", "7", "")]
        public void Mensaje_LeeEstacionMacYComando(string topic, string payload, string estacion, string comando)
        {
            Mensaje m = new Mensaje(topic, payload);
            Assert.Equal(estacion, m.idEstacion);
            Assert.Equal("A1B2C3D4E5F6", m.direccionMAC);
            Assert.Equal(comando, m.comando);
            Assert.Equal(payload, m.mensaje);
        }
    }
}
