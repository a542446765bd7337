/*
 * Turns the summary data of one fuel-station shift into printable text held in lineasMensaje. The
 * constructor only stores the tables and header values. One of the three print methods must then
 * be called, and each one replaces lineasMensaje with a fresh list. imprimirVentaPanel splits the
 * report into many entries, each opened with an "AT+CP;D1;" or "AT+CP;D3;" prefix and closed with
 * ";#". imprimirPOS and imprimirPOSOffline each add a single plain text entry with "\n" breaks.
 * Totals come from DataTable.Compute aggregates over the stored tables, and the pResultadoLocal
 * flag picks between two sets of column names in the summary tables.
 */
using System;
using System.Collections.Generic;
using System.Data;


namespace IOTMensajes
{
    /// <summary>
    /// Holds every input of the report as a field, so the print methods take at most a boolean
    /// flag; the output list is the only other state.
    /// </summary>
    public class MensajeResumenTurno : Mensaje
    {
        /// <summary>
        /// Per-sale rows of the shift. The print methods sum Dinero and Volumen over it and group
        /// it by IdGrado for hose readings. Depending on the flag they read either Descuento and
        /// IdFamiliaProducto or valorDescuentoCalculado and familiaProducto.
        /// </summary>
        DataTable datosResumen;
        /// <summary>
        /// Payment rows with idFormaPago and valor; each distinct idFormaPago is listed with the
        /// sum of its valor.
        /// </summary>
        DataTable datosResumenFormasPago;
        /// <summary>
        /// Only row 0 is read, and its billetes and monedas are added into the consignment total.
        /// The table needs at least one row with both fields parseable as decimals.
        /// </summary>
        DataTable datosConsignaciones;
        /// <summary>
        /// Output of the last print call. It is null until a print method runs, and it is left
        /// untouched when imprimirVentaPanel returns early.
        /// </summary>
        public List<string> lineasMensaje;
        string nombreEDS;
        string direccion;
        string telefono;
        string nit;
        string nombreIslero;
        DateTime fechaInicioTurno;
        /// <summary>
        /// imprimirVentaPanel and imprimirPOS may overwrite this field, replacing the parsed
        /// "01/01/01" value with the current time, so a later call sees the replaced value.
        /// </summary>
        DateTime fechaFinTurno;
        bool turnoAbierto;
        decimal totalCanastilla;
        /// <summary>
        /// Printed only by imprimirPOS, and only while the shift is open.
        /// </summary>
        string posicionesAbiertas;
        int idTurnoLocalServidor;
        /// <summary>
        /// Meter readings per hose. When it has rows the hose section prints them; otherwise the
        /// readings are derived from datosResumen.
        /// </summary>
        DataTable turnoTotales;
        /// <summary>
        /// When not empty it replaces the four centered nombreEDS, nit, direccion and telefono
        /// lines. It is appended as is, so it must bring its own line breaks.
        /// </summary>
        string encabezadoRecibo;
        /// <summary>
        /// Per-product rows printed with Precio, Volumen and Dinero as given; always read through
        /// IdFamiliaProducto, whatever the flag.
        /// </summary>
        DataTable ResumenProducto;
        /// <summary>
        /// Row 0 gates the whole section: a TipoTransaccion of "0" there hides it, and the check
        /// needs at least one row to read.
        /// </summary>
        DataTable VentasPuntoRed;
        /// <summary>
        /// This table and the next two are printed only by imprimirPOS, each row with Precio,
        /// Volumen, Dinero and an integer Transacciones.
        /// </summary>
        DataTable VentaFacturaElectronica;
        DataTable VentaFacturaContingencia;
        DataTable VentaFacturaPendiente;


        /// <summary>
        /// Stores every argument in its field with no check. The DataTables are references shared
        /// with the caller, so changes made to them before a print call show up in the report.
        /// </summary>
        public MensajeResumenTurno(DataTable pDatosResumen, DataTable pDatosResumenFormasPago, DataTable pDatosConsignaciones, string pNombreEDS, string pDireccion, string pTelefono, string pNit, string pNombreIslero,
            DateTime pFechaInicioTurno, bool pTurnoAbierto, decimal pTotalCanastilla, string pPosicionesAbiertas, int pidTurnoLocalServidor,
            DataTable pturnoTotales, DateTime pfechaFinTurno, string pEncabezadoRecibo,DataTable pResumenProducto, DataTable pVentasPuntoRed,
            DataTable pVentaFacturaElectronica, DataTable pVentaFacturaContingencia, DataTable pVentaFacturaPendiente)
        {

            datosResumen = pDatosResumen;
            datosResumenFormasPago = pDatosResumenFormasPago;
            datosConsignaciones = pDatosConsignaciones;
            ResumenProducto = pResumenProducto;
            VentasPuntoRed = pVentasPuntoRed;
            VentaFacturaElectronica = pVentaFacturaElectronica;
            VentaFacturaContingencia = pVentaFacturaContingencia;
            VentaFacturaPendiente = pVentaFacturaPendiente;

            nombreEDS = pNombreEDS;
            direccion = pDireccion;
            telefono = pTelefono;
            nit = pNit;
            nombreIslero = pNombreIslero;
            fechaInicioTurno = pFechaInicioTurno;
            turnoAbierto = pTurnoAbierto;
            totalCanastilla = pTotalCanastilla;
            posicionesAbiertas = pPosicionesAbiertas;
            idTurnoLocalServidor = pidTurnoLocalServidor;
            turnoTotales = pturnoTotales;
            fechaFinTurno = pfechaFinTurno;
            encabezadoRecibo = pEncabezadoRecibo;
        }

        /// <summary>
        /// Builds the report as separate framed entries, added in this order: header, shift data,
        /// fuel totals, payments with canastilla and consignments, products, optional punto red,
        /// hoses, and a closing entry. pResultadoLocal picks the discount column: Descuento when
        /// false, valorDescuentoCalculado when true.
        /// </summary>
        public void imprimirVentaPanel(Boolean pResultadoLocal)
        {
            // Parsed with the current culture. A fechaFinTurno equal to it is treated as unset and
            // replaced by the current time, and that time is what prints as the end date.
            DateTime fechaDefecto = Convert.ToDateTime("01/01/01");

            if (fechaFinTurno == fechaDefecto)
            {
                fechaFinTurno = DateTime.Now;
            }



            decimal vTotalDinero;
            decimal vTotalVolumen;
            decimal vTotalDescuento;

            vTotalDinero = 0;
            vTotalVolumen = 0;
            vTotalDescuento = 0;


            // Compute returns DBNull when no row has a Dinero value, and DBNull prints as an empty
            // string. That case ends the method before lineasMensaje is recreated, so the list
            // keeps whatever the previous call left.
            object sumaDinero = datosResumen.Compute("Sum(Dinero)", "");

            if (sumaDinero.ToString() =="")
            
            {
                return;
            }

            // decimal.Parse reads the sum back through the current culture, the same culture
            // ToString used to write it.
            vTotalDinero = decimal.Parse(sumaDinero.ToString());
            vTotalVolumen = decimal.Parse(datosResumen.Compute("Sum(Volumen)", "").ToString());

            object valorDes;

            // Only the discount column depends on the flag here; money and volume read the same
            // columns in both cases.
            if (!pResultadoLocal)
            {
                 valorDes = datosResumen.Compute("Sum(Descuento)", "");
            }
            else
            {
                 valorDes = datosResumen.Compute("Sum(valorDescuentoCalculado)", "");
            }

            vTotalDescuento = decimal.Parse(valorDes.ToString());

            //Calibraciones
            String[] columnsCali = { "idFormaPago" };
            // ToTable(true, …) keeps one row per distinct idFormaPago, and these rows drive the
            // payment loop below.
            System.Data.DataTable idFormaPagoCalibraciones = datosResumenFormasPago.DefaultView.ToTable(true, columnsCali);

            //Productos
            String[] columns;
            System.Data.DataTable dtProductos;

            if (!pResultadoLocal)
            {
                columns = new String[] { "IdFamiliaProducto" };
                dtProductos = datosResumen.DefaultView.ToTable(true, columns);
            }
            else {
                columns = new String[] { "familiaProducto" };
                dtProductos = datosResumen.DefaultView.ToTable(true, columns);
            }

            //Grados
            String[] columns2 = { "IdGrado" };
            // One row per distinct IdGrado, used only when turnoTotales is empty, to rebuild hose
            // readings from the sales.
            DataTable dtGrados = datosResumen.DefaultView.ToTable(true, columns2);

            lineasMensaje = new List<string>();

            int lenNombreEDS = nombreEDS.Length;
            int lenDireccion = direccion.Length;
            int lenTelefono = telefono.Length;
            int lenNit = nit.Length;

            // First entry, the receipt header. Every entry starts with a prefix like this one and
            // ends with the ";#" mark.
            string txtMensaje = "AT+CP;D1;";
            //inicializa configuracion impresion

            txtMensaje += "_________________________\r\n";

            if (encabezadoRecibo == "")
            {
                // Centers each line in 25 columns by padding on the left. A name of 11 characters
                // gets a width of (25 - 11) / 2 + 11 = 18, so 7 spaces go before it. For a
                // 30-character text the width is (25 - 30) / 2 + 30 = 28, below its length, so
                // PadLeft leaves it unpadded.
                txtMensaje += nombreEDS.ToUpper().PadLeft(((25 - lenNombreEDS) / 2) + lenNombreEDS) + "\r\n";
                txtMensaje += nit.PadLeft(((25 - lenNit) / 2) + lenNit) + "\r\n";
                txtMensaje += direccion.PadLeft(((25 - lenDireccion) / 2) + lenDireccion) + "\r\n";
                txtMensaje += telefono.PadLeft(((25 - lenTelefono) / 2) + lenTelefono) + "\r\n";
            }
            else {
                txtMensaje += encabezadoRecibo;
            }
            
            txtMensaje += "Fecha actual : " + System.DateTime.Now.ToString("dd/MM/yy hh:mm:ss") + "\r\n";
            txtMensaje += ";#";
            
            lineasMensaje.Add(txtMensaje);

            // Configuracion tamaño linea 
            txtMensaje = "AT+CP;D3;";
            txtMensaje += "_________________________\r\n";
            txtMensaje += "  IMPRESION DE TURNO   \r\n";
            txtMensaje += "_________________________\r\n";

            // The second entry carries the vendor, turn number and start date. An open shift shows
            // only its state; a closed one also shows the end date.
            txtMensaje += "Vendedor    : "+nombreIslero.ToString() + "\r\n";
            txtMensaje += "No Turno    : " + idTurnoLocalServidor.ToString() + "\r\n";
            txtMensaje += "Fecha Inicio: " + fechaInicioTurno.ToString("dd/MM/yy HH:mm:ss") + "\r\n";

            if (turnoAbierto)
            {
                txtMensaje += "Estado Turno: Abierto\r\n";
            }
            else 
            {
                txtMensaje += "Fecha Fin: " + fechaFinTurno.ToString("dd/MM/yy HH:mm:ss") + "\r\n";
                txtMensaje += "Estado Turno: Cerrado\r\n";
            }
            txtMensaje += "\r\n";


            // volumen y dinero
            txtMensaje += "\r\n";
            txtMensaje += ";#";
            lineasMensaje.Add(txtMensaje);

            // Fuel totals: volume with three decimals and money with two. TOTAL is money minus
            // discounts, e.g. 1,250,000.00 - 25,000.00 = 1,225,000.00. The N formats use the
            // current culture's separators.
            txtMensaje = "AT+CP;D3;";
            txtMensaje += "______ COMBUSTIBLE _____\r\n";
            txtMensaje += "Volumen : " + vTotalVolumen.ToString("N3") + "\r\n";
            txtMensaje += "Dinero  : " + vTotalDinero.ToString("N2") + "\r\n";
            txtMensaje += "Descuentos : " + vTotalDescuento.ToString("N2") + "\r\n";
            txtMensaje += "TOTAL : " + (vTotalDinero - vTotalDescuento).ToString("N2") + "\r\n";

            txtMensaje += "\r\n";
            txtMensaje += ";#";
            lineasMensaje.Add(txtMensaje);

            txtMensaje = "AT+CP;D3;";
            txtMensaje += " FORMAS PAGO COMBUSTIBLE \r\n";
            decimal vTotalCali = 0;
            // One line per distinct payment id, showing the sum of valor over that id's rows. The
            // id is quoted in the filter, so it is compared as text. Both branches build the same
            // expression.
            for (int i = 0; i < idFormaPagoCalibraciones.Rows.Count; i++)
            {
                object valor;

                if (!pResultadoLocal)
                {
                    valor = datosResumenFormasPago.Compute("Sum(valor)", "idFormaPago = '" + idFormaPagoCalibraciones.Rows[i][0].ToString() + "'");
                }
                else {
                    valor = datosResumenFormasPago.Compute("Sum(valor)", "idFormaPago = '" + idFormaPagoCalibraciones.Rows[i][0].ToString() + "'");
                }

                // vTotalCali holds only the current id's sum; it is not accumulated across ids.
                vTotalCali = decimal.Parse(valor.ToString());
                txtMensaje += idFormaPagoCalibraciones.Rows[i][0].ToString() + " : " + vTotalCali.ToString("N2") + "\r\n";
            }

            txtMensaje += "\n";
            txtMensaje += "______  CANASTILLA  _____\r\n";
            // totalCanastilla is printed as passed in; nothing in this class computes it.
            txtMensaje += "     TOTAL   : " + totalCanastilla.ToString("N2") + "\n";

            txtMensaje += "\n";

            // Adds billetes and monedas of the first row only, e.g. 150000 + 2500 prints as
            // 152,500.00.
            decimal totalConsignacion = decimal.Parse(datosConsignaciones.Rows[0]["billetes"].ToString()) + decimal.Parse(datosConsignaciones.Rows[0]["monedas"].ToString());

            txtMensaje += "_____ CONSIGNACIONES ____\r\n";

            txtMensaje += "     TOTAL   : " +totalConsignacion.ToString("N2") + "\r\n"; 

            // The products header closes this entry; the product lines follow in the next one.
            txtMensaje += "________ PRODUCTOS ______\r\n";
            txtMensaje += ";#";
            lineasMensaje.Add(txtMensaje);

            txtMensaje = "AT+CP;D3;";

            decimal totalDinero;
            decimal totalVolumen;
            decimal ppu;

            totalDinero = 0;
            totalVolumen = 0;
            ppu = 0;
            // Each ResumenProducto row prints as it is; the three variables hold only the current
            // row and are not summed.
            for (int i = 0; i < ResumenProducto.Rows.Count; i++)
            {
                
                txtMensaje += ResumenProducto.Rows[i]["IdFamiliaProducto"].ToString() + ": \r\n";
                ppu = decimal.Parse(ResumenProducto.Rows[i]["Precio"].ToString());
                txtMensaje += "     PPU       : " + ppu.ToString("N2") + "\r\n";
                totalVolumen = decimal.Parse(ResumenProducto.Rows[i]["Volumen"].ToString());
                txtMensaje += "     Volumen   : " + totalVolumen.ToString("N3") + "\r\n";
                totalDinero = decimal.Parse(ResumenProducto.Rows[i]["Dinero"].ToString());
                txtMensaje += "     Dinero    : " + totalDinero.ToString("N2") + "\r\n";
            }

            
            txtMensaje += ";#";

            lineasMensaje.Add(txtMensaje);

            // Unless the first row's TipoTransaccion is "0", the section prints as two entries, a
            // header and the detail. Each detail line shows a row's TipoTransaccion and its
            // Dinero.
            if (VentasPuntoRed.Rows[0]["TipoTransaccion"].ToString() != "0")
            {
                txtMensaje = "AT+CP;D3;";
                txtMensaje += "________ PUNTO RED ______\r\n";
                txtMensaje += ";#";
                lineasMensaje.Add(txtMensaje);

                txtMensaje = "AT+CP;D3;";
                decimal totalPuntoRed = 0;
                for (int i = 0; i < VentasPuntoRed.Rows.Count; i++) {

                    totalPuntoRed = decimal.Parse(VentasPuntoRed.Rows[i]["Dinero"].ToString());
                    txtMensaje += VentasPuntoRed.Rows[i]["TipoTransaccion"].ToString() +": "+ totalPuntoRed.ToString("N2") + "\r\n";
                }
                txtMensaje += ";#";
                lineasMensaje.Add(txtMensaje);
            }


            txtMensaje = "AT+CP;D3;";
            txtMensaje += "_______ MANGUERAS _______\r\n";
            txtMensaje += ";#";
            lineasMensaje.Add(txtMensaje);
            txtMensaje = "AT+CP;D3;";
            // With meter rows, all hose lines share one entry, and each field is joined to the
            // next by its label alone. Without meter rows, each distinct IdGrado gets an entry of
            // its own.
            if (turnoTotales.Rows.Count>0) {
                for (int i = 0; i < turnoTotales.Rows.Count; i++)
                {
                    txtMensaje += "Pos:" + turnoTotales.Rows[i]["Posicion"].ToString() + " Mang: " + turnoTotales.Rows[i]["Grado"].ToString();
                    txtMensaje += "L.Ini :" + turnoTotales.Rows[i]["TotalesIniVolumen"].ToString();
                    txtMensaje += "L.Fin :" + turnoTotales.Rows[i]["TotalesFinVolumen"].ToString();
                    txtMensaje += "Difer :" + turnoTotales.Rows[i]["DiferenciaTotalesVolumen"].ToString();
                    txtMensaje +="\n";
                }
                txtMensaje += ";#";
                lineasMensaje.Add(txtMensaje);
            }
            else {
                decimal valorMaximo;
                decimal valorMinimo;
                valorMaximo = 0;
                valorMinimo = 0;
                for (int i = 0; i < dtGrados.Rows.Count; i++)
                {
                    // Readings come from the sales themselves: the highest VolumenFinal minus the
                    // lowest VolumenInicial of the grade, e.g. 10500.250 - 10320.000 = 180.250.
                    // IdGrado is unquoted in the filter, so it is compared as a number. Compute
                    // yields DBNull when every value is null, and decimal.Parse cannot read that.
                    valorMaximo = decimal.Parse(datosResumen.Compute("MAX(VolumenFinal)", "IdGrado = " + dtGrados.Rows[i][0].ToString()).ToString());
                    valorMinimo = decimal.Parse(datosResumen.Compute("MIN(VolumenInicial)", "IdGrado = " + dtGrados.Rows[i][0].ToString()).ToString());

                    txtMensaje = "AT+CP;D3;";
                    // Position and product are the smallest NumeroPosicionLocal and
                    // IdFamiliaProducto among the grade's rows, so a grade sold at several
                    // positions shows only the lowest one.
                    txtMensaje += "Pos " + datosResumen.Compute("MIN(NumeroPosicionLocal)", "IdGrado = " + dtGrados.Rows[i][0].ToString()).ToString() + " - " + datosResumen.Compute("MIN(IdFamiliaProducto)", "IdGrado = " + dtGrados.Rows[i][0].ToString()).ToString() + " :\r\n";
                    txtMensaje += "     L.Fin : " + valorMaximo.ToString() + "\r\n";
                    txtMensaje += "     L.Ini : " + valorMinimo.ToString() + "\r\n";
                    txtMensaje += "     Difer : " + (valorMaximo - valorMinimo).ToString() + "\r\n";
                    txtMensaje += ";#";
                    lineasMensaje.Add(txtMensaje);
                }
            }

            
            // Closing entry: four empty lines and a fixed control sequence, framed like the other
            // entries.
            txtMensaje = "AT+CP;D3;";
            txtMensaje += "\r\n";
            txtMensaje += "\r\n";
            txtMensaje += "\r\n";
            txtMensaje += "\r\n";
            txtMensaje += "\u001DF" + "\x01" + "\x1Bm";
            txtMensaje += ";#";

            lineasMensaje.Add(txtMensaje);
        }

        /// <summary>
        /// Builds the whole report as one plain text entry centered in 30 columns. Compared with
        /// the panel version it adds the open positions, a separate calibration total, three
        /// invoicing summaries and a check of hose meters against sold volume. It does not stop on
        /// an empty datosResumen: the totals stay 0 and the report is still built.
        /// </summary>
        public void imprimirPOS(Boolean pResultadoLocal)
        {
            DateTime fechaDefecto = Convert.ToDateTime("01/01/01");

            if (fechaFinTurno == fechaDefecto)
            {
                fechaFinTurno = DateTime.Now;
            }
            int contadorMax = 30;

            decimal vTotalDinero;
            decimal vTotalVolumen;
            decimal vTotalDescuento;
            vTotalDinero = 0;
            vTotalVolumen = 0;
            vTotalDescuento = 0;
            // The row check keeps Compute from returning DBNull on an empty table. With rows
            // present, each Sum must still give a value that decimal.Parse accepts.
            if (datosResumen.Rows.Count > 0)
            {
                vTotalDinero = decimal.Parse(datosResumen.Compute("Sum(Dinero)", "").ToString());
                vTotalVolumen = decimal.Parse(datosResumen.Compute("Sum(Volumen)", "").ToString());
                
                object valorDes;

                if (!pResultadoLocal)
                {
                    valorDes = datosResumen.Compute("Sum(Descuento)", "");
                }
                else
                {
                    valorDes = datosResumen.Compute("Sum(valorDescuentoCalculado)", "");
                }
                vTotalDescuento = decimal.Parse(valorDes.ToString());
            }

            //Calibraciones
            String[] columnsCali = { "idFormaPago" };
            // Distinct idFormaPago values. "CALIB" is held back from the payment list and printed
            // later in its own section.
            System.Data.DataTable idFormaPagoCalibraciones = datosResumenFormasPago.DefaultView.ToTable(true, columnsCali);

            //Productos
            if (!pResultadoLocal)
            {
                string[] columns = new String[] { "IdFamiliaProducto" };
                datosResumen.DefaultView.ToTable(true, columns);
            }
            else
            {
                string[] columns = new String[] { "familiaProducto" };
                 datosResumen.DefaultView.ToTable(true, columns);
            }


            //Grados
            String[] columns2 = { "IdGrado" };
            // Distinct grades, used for hose readings only when turnoTotales is empty.
            DataTable dtGrados = datosResumen.DefaultView.ToTable(true, columns2);

            lineasMensaje = new List<string>();
            int lenNombreEDS = nombreEDS.Length;
            int lenDireccion = direccion.Length;
            int lenTelefono = telefono.Length;
            int lenNit = nit.Length;

            string txtMensaje = "";
            //inicializa configuracion impresion

            txtMensaje += "________________________\n";


            if (encabezadoRecibo == "")
            {
                // Same centering as the panel but in 30 columns: a name of 11 characters gets a
                // width of (30 - 11) / 2 + 11 = 20, so 9 spaces go before it.
                txtMensaje += nombreEDS.ToUpper().PadLeft(((contadorMax - lenNombreEDS) / 2) + lenNombreEDS) + "\n";
                txtMensaje += nit.PadLeft(((contadorMax - lenNit) / 2) + lenNit) + "\n";
                txtMensaje += direccion.PadLeft(((contadorMax - lenDireccion) / 2) + lenDireccion) + "\n";
                txtMensaje += telefono.PadLeft(((contadorMax - lenTelefono) / 2) + lenTelefono) + "\n";
            }
            else
            {
                txtMensaje += encabezadoRecibo;
            }

            txtMensaje += "Fecha actual : " + System.DateTime.Now.ToString("dd/MM/yy HH:mm:ss") + "\n";
            txtMensaje += "\n";
            txtMensaje += "      _________________________\n";
            txtMensaje += "         -IMPRESION DE TURNO-    \n";
            txtMensaje += "      _________________________\n";
            txtMensaje += "\n";

            txtMensaje += "Vendedor    : "+ nombreIslero.ToString() + "\n";
            txtMensaje += "No Turno    : " + idTurnoLocalServidor.ToString() + "\r\n";
            txtMensaje += "Fecha Inicio: " + fechaInicioTurno.ToString("dd/MM/yy HH:mm:ss") + "\n";

            // An open shift shows posicionesAbiertas as given. A closed one shows the end date,
            // which may be the time substituted above.
            if (turnoAbierto)
            {
                txtMensaje += "Posiciones  : " + posicionesAbiertas + "\n";
                txtMensaje += "Estado Turno: Abierto\n";
            }
            else
            {
                txtMensaje += "Fecha Fin   : " + fechaFinTurno.ToString("dd/MM/yy HH:mm:ss") + "\n";
                txtMensaje += "Estado Turno: Cerrado\n";
            }

            txtMensaje += "\n";


            txtMensaje += "______ COMBUSTIBLE _____\n";
            // Volume uses N2 here, where the panel and the product lines use N3.
            txtMensaje += "Volumen : " + vTotalVolumen.ToString("N2") + "\n";
            txtMensaje += "Dinero  : " + vTotalDinero.ToString("N2") + "\n";
            txtMensaje += "Descuentos : " + vTotalDescuento.ToString("N2") + "\n";
            txtMensaje += "TOTAL : " + (vTotalDinero - vTotalDescuento).ToString("N2") + "\n";

            txtMensaje += "\n";
            txtMensaje += "___ FORMAS DE PAGOS __\n";
            decimal vTotalCali = 0;
            string calibVal = "";
            for (int i = 0; i < idFormaPagoCalibraciones.Rows.Count; i++)
            {
                object valor;

                if (!pResultadoLocal)
                {
                     valor = datosResumenFormasPago.Compute("Sum(valor)", "idFormaPago = '" + idFormaPagoCalibraciones.Rows[i][0].ToString() + "'");
                }
                else {
                    valor = datosResumenFormasPago.Compute("Sum(valor)", "idFormaPago = '" + idFormaPagoCalibraciones.Rows[i][0].ToString() + "'");
                }


                vTotalCali = decimal.Parse(valor.ToString());

                // The id list is distinct, so calibVal is set at most once. When "CALIB" is absent
                // it stays empty and the calibration section is skipped.
                if (idFormaPagoCalibraciones.Rows[i][0].ToString() != "CALIB")
                {
                    txtMensaje += idFormaPagoCalibraciones.Rows[i][0].ToString() + " : " + vTotalCali.ToString("N2") + "\n";
                }
                else
                {
                    calibVal = idFormaPagoCalibraciones.Rows[i][0].ToString() + " : " + vTotalCali.ToString("N2");

                }
            }

            txtMensaje += "\n";

            //Aqui debe ir productos
            txtMensaje += "________ PRODUCTOS ______\r\n";

            decimal totalDinero;
            decimal totalVolumen;
            decimal ppu;
            totalDinero = 0;
            totalVolumen = 0;
            ppu = 0;
            // Same per-row product listing as the panel, appended to the single text.
            for (int i = 0; i < ResumenProducto.Rows.Count; i++)
            {
                txtMensaje += ResumenProducto.Rows[i]["IdFamiliaProducto"].ToString() + ": \r\n";
                ppu = decimal.Parse(ResumenProducto.Rows[i]["Precio"].ToString());
                txtMensaje += "     PPU       : " + ppu.ToString("N2") + "\r\n";
                totalVolumen = decimal.Parse(ResumenProducto.Rows[i]["Volumen"].ToString());
                txtMensaje += "     Volumen   : " + totalVolumen.ToString("N3") + "\r\n";
                totalDinero = decimal.Parse(ResumenProducto.Rows[i]["Dinero"].ToString());
                txtMensaje += "     Dinero    : " + totalDinero.ToString("N2") + "\r\n";
            }

            // Same row-0 gate as the panel, but here the section stays within the one text.
            if (VentasPuntoRed.Rows[0]["TipoTransaccion"].ToString() != "0")
            {
                txtMensaje += "________ PUNTO RED ______\r\n";

                decimal totalPuntoRed = 0;
                for (int i = 0; i < VentasPuntoRed.Rows.Count; i++)
                {

                    totalPuntoRed = decimal.Parse(VentasPuntoRed.Rows[i]["Dinero"].ToString());
                    txtMensaje += VentasPuntoRed.Rows[i]["TipoTransaccion"].ToString() + ": " + totalPuntoRed.ToString("N2") + "\r\n";
                }
            }
            txtMensaje += "\n";


            decimal totalDineroRes;
            decimal totalVolumenRes;
            decimal ppuRes;
            int transacciones;


            totalDineroRes = 0;
            totalVolumenRes = 0;
            ppuRes = 0;
            transacciones = 0;

            txtMensaje += "________RESUMEN FACTURACION ELECTRONICA ______\r\n";
            // Electronic invoice summary: one block per row with PPU, volume, money, and an
            // integer Transacciones shown with N0. An empty table leaves just the header.
            for (int i = 0; i < VentaFacturaElectronica.Rows.Count; i++)
            {
                txtMensaje += VentaFacturaElectronica.Rows[i]["IdFamiliaProducto"].ToString() + ": \r\n";
                ppuRes = decimal.Parse(VentaFacturaElectronica.Rows[i]["Precio"].ToString());
                txtMensaje += "     PPU       : " + ppuRes.ToString("N2") + "\r\n";
                totalVolumenRes = decimal.Parse(VentaFacturaElectronica.Rows[i]["Volumen"].ToString());
                txtMensaje += "     Volumen   : " + totalVolumenRes.ToString("N3") + "\r\n";
                totalDineroRes = decimal.Parse(VentaFacturaElectronica.Rows[i]["Dinero"].ToString());
                txtMensaje += "     Dinero    : " + totalDineroRes.ToString("N2") + "\r\n";
                transacciones = int.Parse(VentaFacturaElectronica.Rows[i]["Transacciones"].ToString());
                txtMensaje += "     Transac   : " + transacciones.ToString("N0") + "\r\n";
            }
            txtMensaje += "\n";

            decimal totalDineroResC;
            decimal totalVolumenResC;
            decimal ppuResC;
            int transaccionesC;
            totalDineroResC = 0;
            totalVolumenResC = 0;
            ppuResC = 0;
            transaccionesC = 0;

            txtMensaje += "________RESUMEN FACTURACION CONTINGENCIA ______\r\n";
            // Contingency summary, with the same layout and column names as the electronic one.
            for (int i = 0; i < VentaFacturaContingencia.Rows.Count; i++)
            {
                txtMensaje += VentaFacturaContingencia.Rows[i]["IdFamiliaProducto"].ToString() + ": \r\n";
                ppuResC = decimal.Parse(VentaFacturaContingencia.Rows[i]["Precio"].ToString());
                txtMensaje += "     PPU       : " + ppuResC.ToString("N2") + "\r\n";
                totalVolumenResC = decimal.Parse(VentaFacturaContingencia.Rows[i]["Volumen"].ToString());
                txtMensaje += "     Volumen   : " + totalVolumenResC.ToString("N3") + "\r\n";
                totalDineroResC = decimal.Parse(VentaFacturaContingencia.Rows[i]["Dinero"].ToString());
                txtMensaje += "     Dinero    : " + totalDineroResC.ToString("N2") + "\r\n";
                transaccionesC = int.Parse(VentaFacturaContingencia.Rows[i]["Transacciones"].ToString());
                txtMensaje += "     Transac   : " + transaccionesC.ToString("N0") + "\r\n";
            }
            txtMensaje += "\n";

            
            decimal totalDineroResP;
            decimal totalVolumenResP;
            decimal ppuResP;
            int transaccionesP;
            totalDineroResP = 0;
            totalVolumenResP = 0;
            ppuResP = 0;
            transaccionesP = 0;

            txtMensaje += "________RESUMEN FACTURACION PENDIENTE ______\r\n";
            // Pending summary, same layout again; the three loops differ only in the table they
            // read.
            for (int i = 0; i < VentaFacturaPendiente.Rows.Count; i++)
            {
                txtMensaje += VentaFacturaPendiente.Rows[i]["IdFamiliaProducto"].ToString() + ": \r\n";
                ppuResP = decimal.Parse(VentaFacturaPendiente.Rows[i]["Precio"].ToString());
                txtMensaje += "     PPU       : " + ppuResP.ToString("N2") + "\r\n";
                totalVolumenResP = decimal.Parse(VentaFacturaPendiente.Rows[i]["Volumen"].ToString());
                txtMensaje += "     Volumen   : " + totalVolumenResP.ToString("N3") + "\r\n";
                totalDineroResP = decimal.Parse(VentaFacturaPendiente.Rows[i]["Dinero"].ToString());
                txtMensaje += "     Dinero    : " + totalDineroResP.ToString("N2") + "\r\n";
                transaccionesP = int.Parse(VentaFacturaPendiente.Rows[i]["Transacciones"].ToString());
                txtMensaje += "     Transac   : " + transaccionesP.ToString("N0") + "\r\n";
            }
            txtMensaje += "\n";

            // calibVal already holds "CALIB : amount", so the line reads TOTAL   : CALIB :
            // 1,234.00 when that id sums to 1234.
            if (calibVal != "")
            {
                txtMensaje += "\n";
                txtMensaje += "______ CALIBRACION  _____\n";
                txtMensaje += "TOTAL   : " + calibVal+"\n";
                txtMensaje += "\n";
            }

            txtMensaje += "\n";

            txtMensaje += "______ CANASTILLA  _____\n";
            txtMensaje += "TOTAL   : " + totalCanastilla.ToString("N2") + "\n";

            txtMensaje += "\n";

            // Same single-row consignment total as the panel.
            decimal totalConsignacion = decimal.Parse(datosConsignaciones.Rows[0]["billetes"].ToString()) + decimal.Parse(datosConsignaciones.Rows[0]["monedas"].ToString());

            txtMensaje += "____ CONSIGNACIONES ____\n";

            txtMensaje += "TOTAL   : " + totalConsignacion.ToString("N2")+ "\n"; ;
            
            txtMensaje += "\n";

            decimal diferTotales;
            diferTotales = 0;

            txtMensaje += "______ MANGUERAS _______\n";

            // When meter rows exist, each hose prints its start and end readings as stored and its
            // difference with N2. The differences are summed for the check below.
            if (turnoTotales.Rows.Count > 0)
            {
                for (int i = 0; i < turnoTotales.Rows.Count; i++)
                {
                    txtMensaje += "Pos:" + turnoTotales.Rows[i]["Posicion"].ToString() + " - " + turnoTotales.Rows[i]["Producto"].ToString() + "\n";
                    txtMensaje += "L.Ini : " + turnoTotales.Rows[i]["TotalesIniVolumen"].ToString()+"  ";
                    txtMensaje += "L.Fin : " + turnoTotales.Rows[i]["TotalesFinVolumen"].ToString()+"\n";
                    decimal mangueraDifer = decimal.Parse(turnoTotales.Rows[i]["DiferenciaTotalesVolumen"].ToString());
                    txtMensaje += "Difer : " + mangueraDifer.ToString("N2") + "\n";
                    txtMensaje += "\n";
                    diferTotales = diferTotales + decimal.Parse(turnoTotales.Rows[i]["DiferenciaTotalesVolumen"].ToString());
                }

                // Meter volume minus sold volume. For example, differences of 800.5 and 450 give
                // 1250.5, minus 1200 sold leaves 50.50, which is printed. Any result below 1,
                // negative ones included, prints nothing.
                diferTotales = diferTotales - vTotalVolumen;

                if (diferTotales >= 1)
                {
                    txtMensaje += "Volumen suministrado con";
                    txtMensaje += "otro POS durante turno: " + diferTotales.ToString("N2")+"\n";
                }
            }
            else {
                decimal valorMaximo;
                decimal valorMinimo;
                valorMaximo = 0;
                valorMinimo = 0;

               
                for (int i = 0; i < dtGrados.Rows.Count; i++)
                {
                    // Same sales-based readings as the panel, one block per grade in the single
                    // text; here the product column follows pResultadoLocal.
                    valorMaximo = decimal.Parse(datosResumen.Compute("MAX(VolumenFinal)", "IdGrado = " + dtGrados.Rows[i][0].ToString()).ToString());
                    valorMinimo = decimal.Parse(datosResumen.Compute("MIN(VolumenInicial)", "IdGrado = " + dtGrados.Rows[i][0].ToString()).ToString());
                    object posicion = datosResumen.Compute("MIN(NumeroPosicionLocal)", "IdGrado = " + dtGrados.Rows[i][0].ToString());
                    object producto;

                    if (!pResultadoLocal)
                    {
                        producto = datosResumen.Compute("MIN(IdFamiliaProducto)", "IdGrado = " + dtGrados.Rows[i][0].ToString());
                    }
                    else
                    {
                        producto = datosResumen.Compute("MIN(familiaProducto)", "IdGrado = " + dtGrados.Rows[i][0].ToString());
                    }

                    txtMensaje += "Pos " + posicion.ToString() + " - " + producto.ToString() + " :\n";
                    txtMensaje += "L.F: " + valorMaximo.ToString() + " L.I: " + valorMinimo.ToString() + "\n";
                    txtMensaje += " Dif:" + (valorMaximo - valorMinimo).ToString() + "\n";
                }

            }
            txtMensaje += "\n";

            txtMensaje += "\n";
            // The whole report goes in as one entry, where the panel method adds many framed
            // entries.
            lineasMensaje.Add(txtMensaje);
        }
        /// <summary>
        /// Builds an offline report marked as pending validation, as one plain text entry. It
        /// always reads the familiaProducto and valorDescuentoCalculado columns. It leaves out
        /// payments, canastilla, punto red and invoicing, and it derives hose readings from
        /// datosResumen only. Numbers use plain ToString, so decimals keep the scale they carry:
        /// 12.500 prints as 12.500, with no grouping.
        /// </summary>
        public void imprimirPOSOffline() {
            int contadorMax = 30;

            decimal vTotalDinero;
            decimal vTotalVolumen;
            decimal vTotalDescuento;

            vTotalDinero = 0;
            vTotalVolumen = 0;
            vTotalDescuento = 0;

            // Totals stay 0 for an empty table, and the grade and product loops below then add
            // nothing; the consignment row is still required.
            if (datosResumen.Rows.Count > 0) {

                vTotalDinero = decimal.Parse(datosResumen.Compute("Sum(Dinero)", "").ToString());
                vTotalVolumen = decimal.Parse(datosResumen.Compute("Sum(Volumen)", "").ToString());
                vTotalDescuento = decimal.Parse(datosResumen.Compute("Sum(valorDescuentoCalculado)", "").ToString());
            }



            //Productos
            String[] columns = {"familiaProducto"};
            // Distinct product families, one block each, with their own sums computed below.
            System.Data.DataTable dtProductos = datosResumen.DefaultView.ToTable(true, columns);

            //Grados
            String[] columns2 = { "IdGrado" };
            DataTable dtGrados = datosResumen.DefaultView.ToTable(true, columns2);

            lineasMensaje = new List<string>();

            int lenNombreEDS = nombreEDS.Length;
            int lenDireccion = direccion.Length;
            int lenTelefono = telefono.Length;
            int lenNit = nit.Length;

            string txtMensaje = "";
            //inicializa configuracion impresion
            txtMensaje += "___ REPORTE OFFLINE ____\n";
            txtMensaje += "_ PENDIENTE VALIDACION _\n";
            txtMensaje += "________________________\n";


            if (encabezadoRecibo == "")
            {
                txtMensaje += nombreEDS.ToUpper().PadLeft(((contadorMax - lenNombreEDS) / 2) + lenNombreEDS) + "\n";
                txtMensaje += nit.PadLeft(((contadorMax - lenNit) / 2) + lenNit) + "\n";
                txtMensaje += direccion.PadLeft(((contadorMax - lenDireccion) / 2) + lenDireccion) + "\n";
                txtMensaje += telefono.PadLeft(((contadorMax - lenTelefono) / 2) + lenTelefono) + "\n";
            }
            else
            {
                txtMensaje += encabezadoRecibo;
            }
            txtMensaje += "Fecha actual : " + System.DateTime.Now.ToString("dd/MM/yy HH:mm:ss") + "\n";
            txtMensaje += "_________________________\r\n";
            txtMensaje += "   IMPRESION DE TURNO    \r\n";
            txtMensaje += "_________________________\r\n";

            txtMensaje += "Vendedor    : " + nombreIslero.ToString() + "\n";
            txtMensaje += "No Turno    : " + idTurnoLocalServidor.ToString() + "\r\n";
            txtMensaje += "Fecha Inicio: " + fechaInicioTurno.ToString("dd/MM/yy HH:mm:ss") + "\n";

            if (turnoAbierto)
            {
                txtMensaje += "Estado Turno: Abierto\n";
            }
            else
            {
                // fechaFinTurno is not checked against the parsed "01/01/01" value here. A closed
                // shift prints the stored end date unless an earlier print call already replaced
                // it.
                txtMensaje += "Fecha Fin   : " + fechaFinTurno.ToString("dd/MM/yy HH:mm:ss") + "\n";
                txtMensaje += "Estado Turno: Cerrado\n";
            }

            txtMensaje += "\n";



            // volumen y dinero
            txtMensaje += "______ COMBUSTIBLE _____\n";
            txtMensaje += "Volumen : " + vTotalVolumen.ToString() + "\n";
            txtMensaje += "Dinero  : " + vTotalDinero.ToString() + "\n";
            
            txtMensaje += "Descuentos : " + vTotalDescuento.ToString() + "\n";
            txtMensaje += "TOTAL : " + (vTotalDinero - vTotalDescuento).ToString() + "\n";

            txtMensaje += "\n";


            decimal totalConsignacion = decimal.Parse(datosConsignaciones.Rows[0]["billetes"].ToString()) + decimal.Parse(datosConsignaciones.Rows[0]["monedas"].ToString());

            txtMensaje += "____ CONSIGNACIONES ____\n";

            txtMensaje += "TOTAL   : " + totalConsignacion.ToString() + "\n"; ;



            txtMensaje += "\n";


            //Aqui debe ir productos
            txtMensaje += "_______ PRODUCTOS ______\n";

            decimal totalDinero;
            decimal totalVolumen;
            decimal vdescuento;


            totalDinero = 0;
            totalVolumen = 0;
            vdescuento = 0;

            for (int i = 0; i < dtProductos.Rows.Count; i++)
            {
                // Filters by the family quoted as text, so each sum covers only that family's
                // rows; e.g. two sales of 60000 and 40000 give Dinero 100000.
                object dinero = datosResumen.Compute("Sum(Dinero)", "familiaProducto = '" + dtProductos.Rows[i][0].ToString() + "'");
                object volumen = datosResumen.Compute("Sum(Volumen)", "familiaProducto = '" + dtProductos.Rows[i][0].ToString() + "'");
                object valorDescuento = datosResumen.Compute("Sum(valorDescuentoCalculado)", "familiaProducto = '" + dtProductos.Rows[i][0].ToString() + "'");
                totalDinero = decimal.Parse(dinero.ToString());
                totalVolumen = decimal.Parse(volumen.ToString());
                vdescuento = decimal.Parse(valorDescuento.ToString());

                txtMensaje += dtProductos.Rows[i][0].ToString() + " :\n";
                txtMensaje += "     Volumen   : " + totalVolumen.ToString() + "\n";
                txtMensaje += "     Dinero    : " + totalDinero.ToString() + "\n";
                txtMensaje += "     Descuento : " + vdescuento.ToString() + "\n";
            }

            txtMensaje += "\n";

            // The offline mark is repeated above the hose section.
            txtMensaje += "___ REPORTE OFFLINE ____\n";
            txtMensaje += "______ MANGUERAS _______\n";

            decimal valorMaximo;
            decimal valorMinimo;
            valorMaximo = 0;
            valorMinimo = 0;
            for (int i = 0; i < dtGrados.Rows.Count; i++)
            {
                // Same reading as the other methods, highest final minus lowest initial per grade,
                // printed with plain ToString.
                valorMaximo = decimal.Parse(datosResumen.Compute("MAX(VolumenFinal)", "IdGrado = " + dtGrados.Rows[i][0].ToString()).ToString());
                valorMinimo = decimal.Parse(datosResumen.Compute("MIN(VolumenInicial)", "IdGrado = " + dtGrados.Rows[i][0].ToString()).ToString());
                object posicion = datosResumen.Compute("MIN(NumeroPosicionLocal)", "IdGrado = " + dtGrados.Rows[i][0].ToString());
                object producto = datosResumen.Compute("MIN(familiaProducto)", "IdGrado = " + dtGrados.Rows[i][0].ToString());

                txtMensaje += "Pos " + posicion.ToString() + " - " + producto.ToString() + " :\n";
                txtMensaje += "L.F: " + valorMaximo.ToString() + " L.I: " + valorMinimo.ToString() + "\n";
                txtMensaje += "Dif:" + (valorMaximo - valorMinimo).ToString();
                txtMensaje += "\n";
            }
            txtMensaje += "\n";



            txtMensaje += "\n";
            txtMensaje += "\n";
            txtMensaje += "\n";

            // Three empty lines end the text, which is added as the only entry.
            lineasMensaje.Add(txtMensaje);



        }
    }
}
