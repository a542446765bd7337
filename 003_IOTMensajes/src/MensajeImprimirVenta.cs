/*
 * Builds the printable text of sale receipts and invoices from a snapshot of sale data held in
 * private fields. One of four constructors fills the fields that a layout needs. The first two
 * carry pump, customer, visit and loyalty data, and the second adds invoice-resolution data. The
 * last two carry electronic-invoice data: pipe-separated header and footer texts plus parallel
 * payment arrays. A caller then runs one of five print methods, each of which replaces
 * lineasMensaje with newly built text, and reads the result from that list; the panel layout
 * yields several framed blocks, the others one string.
 */
using Android.Graphics;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace IOTMensajes
{
    /// <summary>
    /// Holds one sale's print data and turns it into ticket text. The fields are write-once through
    /// the constructors, and each print method reads only the subset it needs, so the constructor
    /// used decides which print methods can run without a NullReferenceException on a string's
    /// Length or Split.
    /// </summary>
    public class MensajeImprimirVenta : Mensaje
    {
        /// <summary>
        /// Output of the last print call. Each print method assigns a new list, so a reader must
        /// take it after the call and must not expect earlier output to survive a second call.
        /// </summary>
        public List<string> lineasMensaje;
        private string nombreEDS;
        private string direccion;
        private string telefono;
        /// <summary>
        /// Pump position printed as "Posicion" in every layout.
        /// </summary>
        private int numeroPosicionLocal;
        private string idEstadoPosicion;
        /// <summary>
        /// Product text printed on the Producto line; the panel, invoice and POS layouts follow it
        /// with the grade in "M(n)".
        /// </summary>
        private string familiaProducto;
        /// <summary>
        /// Sale amount. It is the base of the TOTAL line, where valorDescuentoCalculado is
        /// subtracted from it.
        /// </summary>
        private decimal dinero;
        private decimal volumen;
        private int idVentaLocal;
        private string idTipoProgramacion;
        private decimal valorProgramado;
        /// <summary>
        /// Only fechaFinal is printed in the shown code; fechaInicial is stored but no print method
        /// reads it.
        /// </summary>
        private DateTime fechaInicial;
        /// <summary>
        /// Sale end time. It prints as the ticket date and time, and its MMddHHmmss text is
        /// compared with recibo to spot a temporary consecutive number.
        /// </summary>
        private DateTime fechaFinal;
        private decimal precio;
        private int numeroGradoLocal;
        private int numeroTerminalLocal;
        private string idDispensador;
        /// <summary>
        /// Receipt number. When it equals the integer form of fechaFinal's MMddHHmmss text, the
        /// ticket adds the temporary-consecutive warning.
        /// </summary>
        private int recibo;
        private string nit;
        private string placa;
        private string nombreCliente;
        /// <summary>
        /// Payment code printed as a single line in the panel layout only.
        /// </summary>
        private string idFormaPago;
        private int kilometraje;
        /// <summary>
        /// Discount. It is shown as its own line only when above zero, and it is always subtracted
        /// from dinero for TOTAL.
        /// </summary>
        private decimal valorDescuentoCalculado;
        private string nombreVendedor;
        /// <summary>
        /// Payment rows for the invoice and POS layouts. Each row must have "idFormaPago" and
        /// "valor" columns, and the first row's code decides between a calibration line and a
        /// payment list.
        /// </summary>
        private DataTable pagosVenta;
        /// <summary>
        /// Customer balance. A negative value hides the visit counters in all three pump layouts
        /// and hides the panel's Saldo line.
        /// </summary>
        private decimal saldo;
        /// <summary>
        /// Authorized payment code. Only PREPA, CREDC and AUGAS make the invoice and POS layouts
        /// print the balance.
        /// </summary>
        private string idFormaPagoAutorizada;
        /// <summary>
        /// When true, the invoice and POS layouts print a copy banner between separators instead of
        /// a blank line.
        /// </summary>
        private bool esCopia;
        /// <summary>
        /// The visit counters and the six money and volume totals below print only if at least one
        /// of the nine is non-zero.
        /// </summary>
        private int visitasDia;
        private int visitasSem;
        private int visitasMes;
        private decimal visitasDiaDinero;
        private decimal visitasSemDinero;
        private decimal visitasMesDinero;
        private decimal visitasDiaVolumen;
        private decimal visitasSemVolumen;
        private decimal visitasMesVolumen;
        /// <summary>
        /// Chooses which visit totals print: 1 selects the money totals, and any other value
        /// selects the volume totals.
        /// </summary>
        private int modoControl;
        /// <summary>
        /// Custom header. An empty string makes the invoice and POS layouts build the header from
        /// name, NIT, address and phone. Any other value is printed verbatim, with no newline
        /// added.
        /// </summary>
        private string encabezadoRecibo;
        /// <summary>
        /// Footer appended last in the invoice and POS layouts, with no trailing newline added.
        /// </summary>
        private string pieDePagina;
        private int puntosAcumuladosFidelidad;
        /// <summary>
        /// Loyalty system code. PNCOL prints a masked document with points and expiry, FIDCA prints
        /// one points line, and any other value prints no loyalty block.
        /// </summary>
        private string idTipoSistemaFidelidad;
        /// <summary>
        /// Loyalty error code. PNCOL treats "" or "00" as success, while FIDCA treats null or "" as
        /// success.
        /// </summary>
        private string errorFidelidad;
        /// <summary>
        /// Loyalty document number. The PNCOL block masks it when it is longer than five
        /// characters, and it must be non-null when that block runs.
        /// </summary>
        private string identificacionFidelidad;
        private int puntajeFidelidad;
        private int puntajeExpira;
        private DateTime fechaExpira;
        private int puntosRedimidos;
        /// <summary>
        /// Invoice number appended after NombreTiquete in imprimirFactura.
        /// </summary>
        private int numFactura;
        private string PrefijoFactura;
        /// <summary>
        /// The int invoice range used by imprimirFactura. The electronic layouts use the long
        /// RangoIni and RangoFin fields instead.
        /// </summary>
        private int RangoInicial;
        private int RangoFinal;
        /// <summary>
        /// Resolution text shared by imprimirFactura and the two electronic layouts. Each of them
        /// reads it under its own label.
        /// </summary>
        private string Resolucion;
        /// <summary>
        /// Resolution date printed as dd/MM/yy in imprimirFactura only.
        /// </summary>
        private DateTime FechaResolucion;
        private string NombreResolucion;
        private string DireccionResolucion;
        private string identificacionResolucion;
        /// <summary>
        /// Ticket title for imprimirFactura. If null or empty when printing, it is overwritten with
        /// a default title, and that change persists on the instance.
        /// </summary>
        private string NombreTiquete;
        private int pIdIslero;
        /// <summary>
        /// Second header line of the electronic layouts. It must be non-null because its Length is
        /// read for centering.
        /// </summary>
        private string nombreComercial;
        /// <summary>
        /// Pipe-separated header text for the electronic layouts. Up to eight of its pieces are
        /// printed, one per line.
        /// </summary>
        private string Encabezado;
        /// <summary>
        /// Pipe-separated thanks text for the electronic layouts. Up to three of its pieces are
        /// printed, each centered in 40 columns.
        /// </summary>
        private string PieGracias;
        /// <summary>
        /// Pipe-separated closing text for the electronic layouts. Up to three of its pieces are
        /// printed, left aligned, after the resolution block.
        /// </summary>
        private string PieDecreto;
        /// <summary>
        /// Customer document as an int, so any leading zeros are lost when it is printed.
        /// </summary>
        private int numeroIdentificacion;
        /// <summary>
        /// Long invoice range for the electronic layouts, printed as "RANGO a AL b".
        /// </summary>
        private long RangoIni;
        private long RangoFin;
        /// <summary>
        /// Validity dates for the electronic layouts. FechaFinal differs from the sale time field
        /// fechaFinal only by letter case.
        /// </summary>
        private DateTime FechaIni;
        private DateTime FechaFinal;
        /// <summary>
        /// Electronic invoice number, printed verbatim after the title.
        /// </summary>
        private string NumFac;
        /// <summary>
        /// Register identifier printed on the "CAJA No." line.
        /// </summary>
        private string CajaMakr;
        /// <summary>
        /// Code printed on the last line of the electronic invoice. The contingency layout does not
        /// print it.
        /// </summary>
        private string CUFE;
        /// <summary>
        /// Bitmap given only to the fuller electronic constructor.
        /// </summary>
        private Bitmap Qr;
        /// <summary>
        /// Payment codes, parallel to FPValor. Index i of FPNombre names the payment whose amount
        /// text is at index i of FPValor.
        /// </summary>
        private string[] FPNombre;
        /// <summary>
        /// Payment amounts as text. They are parsed with float.Parse only for codes the electronic
        /// layouts recognize.
        /// </summary>
        private string[] FPValor;

        /// <summary>
        /// Fills the pump-sale fields used by imprimirVentaPanel and imprimirVentaPOS. Resolution
        /// and electronic-invoice fields keep their defaults, so imprimirFactura would print empty
        /// resolution data and a default title, and the electronic layouts would fail on null
        /// header texts.
        /// </summary>
        public MensajeImprimirVenta(string pNombreEDS,
                                    string pDireccion,
                                    string pTelefono,
                                    int pNumeroPosicionLocal,
                                    string pIdEstadoPosicion,
                                    string pFamiliaProducto,
                                    decimal pDinero,
                                    decimal pVolumen,
                                    int pIdVentaLocal,
                                    string pIdTipoProgramacion,
                                    decimal pValorProgramado,
                                    DateTime pFechaInicial,
                                    DateTime pFechaFinal,
                                    decimal pPrecio,
                                    int pNumeroGradoLocal,
                                    int pNumeroTerminalLocal,
                                    string pIdDispensador,
                                    int pRecibo,
                                    string pNit,
                                    string pPlaca,
                                    string pNombreCliente,
                                    string pIdFormaPago,
                                    int pKilometraje,
                                    decimal pValorDescuentoCalculado,
                                    string pNombreVendedor,
                                    DataTable pPagosVenta,
                                    decimal pSaldo,
                                    string pIdFormaPagoAutorizada,
                                    bool pEsCopia,
                                    int pvisitasDia,
                                    int pvisitasSem,
                                    int pvisitasMes,
                                    decimal pvisitasDiaDinero,
                                    decimal pvisitasSemDinero,
                                    decimal pvisitasMesDinero,
                                    decimal pvisitasDiaVolumen,
                                    decimal pvisitasSemVolumen,
                                    decimal pvisitasMesVolumen,
                                    int pmodoControl,
                                    string pEncabezadoRecibo,
                                    string pPieDePaginaRecibo,
                                    int pPuntosAcumuladosFidelidad,
                                    string pIdTipoSistemaFidelidad,
                                    string pErrorFidelidad,
                                    string pIdentificacionFidelidad,
                                    int pPuntajeFidelidad,
                                    int pPuntajeExpira,
                                    DateTime pFechaExpira,
                                    int pPuntosRedimidos)
        {
            this.nombreEDS = pNombreEDS;
            this.direccion = pDireccion;
            this.telefono = pTelefono;
            this.numeroPosicionLocal = pNumeroPosicionLocal;
            this.idEstadoPosicion = pIdEstadoPosicion;
            this.familiaProducto = pFamiliaProducto;
            this.dinero = pDinero;
            this.volumen = pVolumen;
            this.idVentaLocal = pIdVentaLocal;
            this.idTipoProgramacion = pIdTipoProgramacion;
            this.valorProgramado = pValorProgramado;
            this.fechaInicial = pFechaInicial;
            this.fechaFinal = pFechaFinal;
            this.precio = pPrecio;
            this.numeroGradoLocal = pNumeroGradoLocal;
            this.numeroTerminalLocal = pNumeroTerminalLocal;
            this.idDispensador = pIdDispensador;
            this.recibo = pRecibo;
            this.nit = pNit;
            this.placa = pPlaca;
            this.nombreCliente = pNombreCliente;
            this.idFormaPago = pIdFormaPago;
            this.kilometraje = pKilometraje;
            this.valorDescuentoCalculado = pValorDescuentoCalculado;
            this.nombreVendedor = pNombreVendedor;
            // Only the reference is kept, so rows added to the table by the caller before printing
            // appear on the ticket.
            this.pagosVenta = pPagosVenta;
            this.saldo = pSaldo;
            this.idFormaPagoAutorizada = pIdFormaPagoAutorizada;
            this.esCopia = pEsCopia;
            this.visitasDia = pvisitasDia;
            this.visitasSem = pvisitasSem;
            this.visitasMes = pvisitasMes;
            this.visitasDiaDinero = pvisitasDiaDinero;
            this.visitasSemDinero = pvisitasSemDinero;
            this.visitasMesDinero = pvisitasMesDinero;
            this.visitasDiaVolumen = pvisitasDiaVolumen;
            this.visitasSemVolumen = pvisitasSemVolumen;
            this.visitasMesVolumen = pvisitasMesVolumen;
            this.modoControl = pmodoControl;
            this.encabezadoRecibo = pEncabezadoRecibo;
            this.pieDePagina = pPieDePaginaRecibo;
            this.puntosAcumuladosFidelidad = pPuntosAcumuladosFidelidad;
            this.idTipoSistemaFidelidad = pIdTipoSistemaFidelidad;
            this.errorFidelidad = pErrorFidelidad;
            this.identificacionFidelidad = pIdentificacionFidelidad;
            this.puntajeFidelidad = pPuntajeFidelidad;
            this.puntajeExpira = pPuntajeExpira;
            this.fechaExpira = pFechaExpira;
            this.puntosRedimidos = pPuntosRedimidos;
        }

        /// <summary>
        /// Same pump-sale data as the first constructor plus the resolution fields that
        /// imprimirFactura prints. The copies of the shared assignments must stay in step with the
        /// first constructor, because this one does not chain to it.
        /// </summary>
        public MensajeImprimirVenta(string pNombreEDS,
                                    string pDireccion,
                                    string pTelefono,
                                    int pNumeroPosicionLocal,
                                    string pIdEstadoPosicion,
                                    string pFamiliaProducto,
                                    decimal pDinero,
                                    decimal pVolumen,
                                    int pIdVentaLocal,
                                    string pIdTipoProgramacion,
                                    decimal pValorProgramado,
                                    DateTime pFechaInicial,
                                    DateTime pFechaFinal,
                                    decimal pPrecio,
                                    int pNumeroGradoLocal,
                                    int pNumeroTerminalLocal,
                                    string pIdDispensador,
                                    int pRecibo,
                                    string pNit,
                                    string pPlaca,
                                    string pNombreCliente,
                                    string pIdFormaPago,
                                    int pKilometraje,
                                    decimal pValorDescuentoCalculado,
                                    string pNombreVendedor,
                                    DataTable pPagosVenta,
                                    decimal pSaldo,
                                    string pIdFormaPagoAutorizada,
                                    bool pEsCopia,
                                    int pvisitasDia,
                                    int pvisitasSem,
                                    int pvisitasMes,
                                    decimal pvisitasDiaDinero,
                                    decimal pvisitasSemDinero,
                                    decimal pvisitasMesDinero,
                                    decimal pvisitasDiaVolumen,
                                    decimal pvisitasSemVolumen,
                                    decimal pvisitasMesVolumen,
                                    int pmodoControl,
                                    string pEncabezadoRecibo,
                                    string pPieDePaginaRecibo,
                                    int pPuntosAcumuladosFidelidad,
                                    string pIdTipoSistemaFidelidad,
                                    string pErrorFidelidad,
                                    string pIdentificacionFidelidad,
                                    int pPuntajeFidelidad,
                                    int pPuntajeExpira,
                                    DateTime pFechaExpira,
                                    int pPuntosRedimidos,
                                    int pnumFactura,
                                    string pPrefijoFactura,
                                    int pRangoInicial,
                                    int pRangoFinal,
                                    string pResolucion,
                                    DateTime pFechaResolucion,
                                    string pNombreResolucion,
                                    string pDireccionResolucion,
                                    string pidentificacionResolucion,
                                    string pNombreTiquete)
        {
            this.nombreEDS = pNombreEDS;
            this.direccion = pDireccion;
            this.telefono = pTelefono;
            this.numeroPosicionLocal = pNumeroPosicionLocal;
            this.idEstadoPosicion = pIdEstadoPosicion;
            this.familiaProducto = pFamiliaProducto;
            this.dinero = pDinero;
            this.volumen = pVolumen;
            this.idVentaLocal = pIdVentaLocal;
            this.idTipoProgramacion = pIdTipoProgramacion;
            this.valorProgramado = pValorProgramado;
            this.fechaInicial = pFechaInicial;
            this.fechaFinal = pFechaFinal;
            this.precio = pPrecio;
            this.numeroGradoLocal = pNumeroGradoLocal;
            this.numeroTerminalLocal = pNumeroTerminalLocal;
            this.idDispensador = pIdDispensador;
            this.recibo = pRecibo;
            this.nit = pNit;
            this.placa = pPlaca;
            this.nombreCliente = pNombreCliente;
            this.idFormaPago = pIdFormaPago;
            this.kilometraje = pKilometraje;
            this.valorDescuentoCalculado = pValorDescuentoCalculado;
            this.nombreVendedor = pNombreVendedor;
            this.pagosVenta = pPagosVenta;
            this.saldo = pSaldo;
            this.idFormaPagoAutorizada = pIdFormaPagoAutorizada;
            this.esCopia = pEsCopia;
            this.visitasDia = pvisitasDia;
            this.visitasSem = pvisitasSem;
            this.visitasMes = pvisitasMes;
            this.visitasDiaDinero = pvisitasDiaDinero;
            this.visitasSemDinero = pvisitasSemDinero;
            this.visitasMesDinero = pvisitasMesDinero;
            this.visitasDiaVolumen = pvisitasDiaVolumen;
            this.visitasSemVolumen = pvisitasSemVolumen;
            this.visitasMesVolumen = pvisitasMesVolumen;
            this.modoControl = pmodoControl;
            this.encabezadoRecibo = pEncabezadoRecibo;
            this.pieDePagina = pPieDePaginaRecibo;
            this.puntosAcumuladosFidelidad = pPuntosAcumuladosFidelidad;
            this.idTipoSistemaFidelidad = pIdTipoSistemaFidelidad;
            this.errorFidelidad = pErrorFidelidad;
            this.identificacionFidelidad = pIdentificacionFidelidad;
            this.puntajeFidelidad = pPuntajeFidelidad;
            this.puntajeExpira = pPuntajeExpira;
            this.fechaExpira = pFechaExpira;
            this.puntosRedimidos = pPuntosRedimidos;
            // From here on the assignments are the resolution data that only imprimirFactura
            // reads.
            this.numFactura = pnumFactura;
            this.PrefijoFactura = pPrefijoFactura;
            this.RangoInicial = pRangoInicial;
            this.RangoFinal = pRangoFinal;
            this.Resolucion = pResolucion;
            this.FechaResolucion = pFechaResolucion;
            this.NombreResolucion = pNombreResolucion;
            this.DireccionResolucion = pDireccionResolucion;
            this.identificacionResolucion = pidentificacionResolucion;
            this.NombreTiquete = pNombreTiquete;
        }

        /// <summary>
        /// Fills the fields for imprimirFacturaElectronica and imprimirFacturaContingencia.
        /// telefono, recibo and the visit and loyalty fields are left at defaults, so
        /// imprimirVentaPanel, imprimirFactura and imprimirVentaPOS would fail on telefono.Length
        /// with this data.
        /// </summary>
        public MensajeImprimirVenta(string RazonSocial,
                                    string NombreComercial,
                                    string Direccion,
                                    string Nit,
                                    string Mensaje1,
                                    string Mensaje2,
                                    string Mensaje3,
                                    int Posicion,
                                    string Producto,
                                    float Cantidad,
                                    float Dinero,
                                    decimal Precio,
                                    string NombreCliente,
                                    int NumeroDocumento,
                                    string NumeroResolucion,
                                    string Prefijo,
                                    DateTime FechaInicio,
                                    DateTime FechaFin,
                                    long RangoInicial,
                                    long RangoFinal,
                                    string NumeroFactura,
                                    string CajaTelrero,
                                    Bitmap bitmap,
                                     string Cufe,
                                    String[] FormaPagoNombre,
                                    String[] FormaPagoValor)
        {
            // RazonSocial goes into nombreEDS, so it becomes the first centered line of the
            // electronic header.
            this.nombreEDS = RazonSocial;
            this.nombreComercial = NombreComercial;
            this.direccion = Direccion;
            this.nit = Nit;
            this.Encabezado = Mensaje1;
            this.PieGracias = Mensaje2;
            this.PieDecreto = Mensaje3;
            this.numeroPosicionLocal = Posicion;
            this.familiaProducto = Producto;
            // Convert.ToDecimal(float) keeps at most seven significant digits. For example,
            // 40.123f becomes 40.123m, so the float inputs are widened without adding spurious
            // binary digits.
            this.volumen = Convert.ToDecimal(Cantidad);
            this.dinero = Convert.ToDecimal(Dinero);
            this.precio = Precio;
            this.nombreCliente = NombreCliente;
            this.numeroIdentificacion = NumeroDocumento;
            this.Resolucion = NumeroResolucion;
            this.PrefijoFactura = Prefijo;
            this.FechaIni = FechaInicio;
            this.FechaFinal = FechaFin;
            this.RangoIni = RangoInicial;
            this.RangoFin = RangoFinal;
            this.NumFac = NumeroFactura;
            this.CajaMakr = CajaTelrero;
            // The bitmap is the only input this constructor has beyond the next one.
            this.Qr = bitmap;
            this.CUFE = Cufe;
            // The two arrays are stored as given and not copied. Both must be non-null when an
            // electronic layout runs, because their lengths and items are read.
            this.FPNombre = FormaPagoNombre;
            this.FPValor = FormaPagoValor;
        }

        /// <summary>
        /// Same as the previous constructor but without the bitmap, so Qr stays null. Both
        /// electronic layouts work with either constructor.
        /// </summary>
        public MensajeImprimirVenta(string RazonSocial,
                                    string NombreComercial,
                                    string Direccion,
                                    string Nit,
                                    string Mensaje1,
                                    string Mensaje2,
                                    string Mensaje3,
                                    int Posicion,
                                    string Producto,
                                    float Cantidad,
                                    float Dinero,
                                    decimal Precio,
                                    string NombreCliente,
                                    int NumeroDocumento,
                                    string NumeroResolucion,
                                    string Prefijo,
                                    DateTime FechaInicio,
                                    DateTime FechaFin,
                                    long RangoInicial,
                                    long RangoFinal,
                                    string NumeroFactura,
                                    string CajaTelrero,
                                    String[] FormaPagoNombre,
                                    String[] FormaPagoValor)
        {
            this.nombreEDS = RazonSocial;
            this.nombreComercial = NombreComercial;
            this.direccion = Direccion;
            this.nit = Nit;
            this.Encabezado = Mensaje1;
            this.PieGracias = Mensaje2;
            this.PieDecreto = Mensaje3;
            this.numeroPosicionLocal = Posicion;
            this.familiaProducto = Producto;
            // Same float-to-decimal widening as in the previous constructor.
            this.volumen = Convert.ToDecimal(Cantidad);
            this.dinero = Convert.ToDecimal(Dinero);
            this.precio = Precio;
            this.nombreCliente = NombreCliente;
            this.numeroIdentificacion = NumeroDocumento;
            this.Resolucion = NumeroResolucion;
            this.PrefijoFactura = Prefijo;
            this.FechaIni = FechaInicio;
            this.FechaFinal = FechaFin;
            this.RangoIni = RangoInicial;
            this.RangoFin = RangoFinal;
            this.NumFac = NumeroFactura;
            this.CajaMakr = CajaTelrero;
            this.FPNombre = FormaPagoNombre;
            this.FPValor = FormaPagoValor;
        }


        /// <summary>
        /// Builds the panel ticket as six separate framed blocks: station data, receipt data, sale
        /// data, customer data, totals with signature space, and a control-character block. Each
        /// block is one lineasMensaje entry, so a consumer can send them one at a time in this
        /// order.
        /// </summary>
        public void imprimirVentaPanel()
        {
            // Replaces any earlier output, so repeated calls do not pile up blocks.
            lineasMensaje = new List<string>();
            // These lengths drive the 25-column centering below, so nombreEDS, direccion, telefono
            // and nit must all be non-null.
            int numeroCaracteresNombreEDS = nombreEDS.Length;
            int numeroCaracteresDireccion = direccion.Length;
            int numeroCaracteresTelefono = telefono.Length;
            int numeroCaracteresNIT = nit.Length;
            // Each block starts with this prefix and ends with ";#", and the text between them
            // uses \r\n line ends.
            String datosEDS = "AT+CP;D1;";
            datosEDS += "_________________________\r\n";
            // Centers in 25 columns by padding on the left to half the spare width plus the text
            // length. A 9-character name pads to (16/2)+9 = 17, giving 8 leading spaces. Text
            // longer than 25 gives a width below its length, so PadLeft returns it unchanged.
            datosEDS += nombreEDS.ToUpper().PadLeft(((25 - numeroCaracteresNombreEDS) / 2) + numeroCaracteresNombreEDS) + "\r\n";
            datosEDS += nit.PadLeft(((25 - numeroCaracteresNIT) / 2) + numeroCaracteresNIT) + "\r\n";
            datosEDS += direccion.PadLeft(((25 - numeroCaracteresDireccion) / 2) + numeroCaracteresDireccion) + "\r\n";
            datosEDS += telefono.PadLeft(((25 - numeroCaracteresTelefono) / 2) + numeroCaracteresTelefono) + "\r\n";
            datosEDS += ";#";
            lineasMensaje.Add(datosEDS);

            // The receipt block starts a new framed entry, so it also starts with the block
            // prefix.
            String datosKiosko = "AT+CP;D3;";
            datosKiosko += "_________________________\r\n";
            datosKiosko += "Recibo    : " + this.recibo.ToString() + "\r\n";
            // MMddHHmmss text parsed as int: a sale ending in month 03, day 05 at 14:07:09 gives
            // "0305140709", that is 305140709. The largest possible value, 1231235959, still fits
            // in an int. A receipt equal to that number is treated as a temporary consecutive.
            if (Int32.Parse(this.fechaFinal.ToString("MMddHHmmss")) == this.recibo)
            {
                datosKiosko += "Este es un consecutivo temporal, por favor verifiquelo en la plataforma \n";
                datosKiosko += "por favor verifiquelo en la plataforma \n";
            }
            // Date and time come from the sale end time, not from the moment of printing.
            datosKiosko += "Fecha     : " + this.fechaFinal.ToString("dd/MM/yy") + "\r\n";
            datosKiosko += "Hora      : " + this.fechaFinal.ToString("HH:mm:ss") + "\r\n";
            datosKiosko += "Vendedor  : " + this.nombreVendedor + "\r\n";
            datosKiosko += "_________________________\r\n";
            datosKiosko += ";#";
            lineasMensaje.Add(datosKiosko);

            // Sale block: position, product with grade, unit price, volume and money, with N0 for
            // money and N3 for volume.
            String datosVenta = "AT+CP;D3;";
            datosVenta += "Posicion  : " + this.numeroPosicionLocal.ToString() + "\r\n";
            // The grade number follows the product inside "M(...)", for example "DIESEL- M(2)" for
            // grade 2.
            datosVenta += "Producto  : " + this.familiaProducto + "- M(" + this.numeroGradoLocal.ToString() + ")\r\n";
            datosVenta += "Ppu       : " + this.precio.ToString("N0") + "\r\n";
            datosVenta += "Volumen   : " + this.volumen.ToString("N3") + "\r\n";
            datosVenta += "Dinero    : " + this.dinero.ToString("N0") + "\r\n";
            datosVenta += "_________________________\r\n";
            datosVenta += ";#";
            lineasMensaje.Add(datosVenta);

            // Customer block. Plate, client and mileage always print, even when empty or zero.
            String datosClientes = "AT+CP;D3;";
            datosClientes += "Placa   : " + this.placa + "\r\n";
            datosClientes += "Cliente : " + this.nombreCliente + "\r\n";
            datosClientes += "Kilometraje : " + this.kilometraje.ToString() + "\r\n";
            // A non-negative balance prints with two decimals and opens the visit section. A
            // negative balance skips both, going straight to the payment line.
            if (this.saldo >= 0)
            {
                datosClientes += "Saldo   : " + this.saldo.ToString("N2") + "\r\n";


                // The visit section appears only if any of the nine counters or totals is
                // non-zero. For example, all zeros except visitasMes = 1 still prints every
                // counter line.
                if (this.visitasDia != 0 || this.visitasSem != 0 || this.visitasMes != 0 || this.visitasDiaDinero != 0 || this.visitasSemDinero != 0 || this.visitasMesDinero != 0 || this.visitasDiaVolumen != 0 || this.visitasSemVolumen != 0 || this.visitasMesVolumen != 0)
                {
                    datosClientes += "Visitas Dia : " + this.visitasDia.ToString() + "\r\n";
                    datosClientes += "Visitas Sem : " + this.visitasSem.ToString() + "\r\n";
                    datosClientes += "Visitas Mes : " + this.visitasMes.ToString() + "\r\n";
                    // With modoControl 1 the money totals print; any other value prints the volume
                    // totals, each with two decimals.
                    if (this.modoControl == 1)
                    {
                        datosClientes += "Din.Dia : " + this.visitasDiaDinero.ToString("N2") + "\r\n";
                        datosClientes += "Din.Sem : " + this.visitasSemDinero.ToString("N2") + "\r\n";
                        datosClientes += "Din.Mes : " + this.visitasMesDinero.ToString("N2") + "\r\n";
                    }
                    else
                    {
                        datosClientes += "Vol.Dia : " + this.visitasDiaVolumen.ToString("N2") + "\r\n";
                        datosClientes += "Vol.Sem : " + this.visitasSemVolumen.ToString("N2") + "\r\n";
                        datosClientes += "Vol.Mes : " + this.visitasMesVolumen.ToString("N2") + "\r\n";
                    }
                }
            }
            datosClientes += "_________________________\r\n";
            // The payment code is printed raw, as stored in idFormaPago, not translated to a name.
            datosClientes += "Forma Pago : " + this.idFormaPago + "\r\n";
            datosClientes += "_________________________\r\n";
            datosClientes += ";#";
            lineasMensaje.Add(datosClientes);

            // Totals block, formatted with two decimals, unlike the N0 money in the sale block.
            String datosTotal = "AT+CP;D3;";
            datosTotal += "Valor venta : " + this.dinero.ToString("N2") + "\r\n";
            // A zero or negative discount prints no discount line, but it is still subtracted in
            // TOTAL below.
            if (this.valorDescuentoCalculado > 0)
            {
                datosTotal += "Descuento   : " + this.valorDescuentoCalculado.ToString("N2") + "\r\n";
            }
            // TOTAL is dinero minus the discount: 50,000 with a 2,000 discount prints 48,000.00.
            datosTotal += "TOTAL       : " + (this.dinero - this.valorDescuentoCalculado).ToString("N2") + "\r\n";
            datosTotal += "_________________________\r\n";
            // Blank lines leave room for a handwritten signature and ID number before the block
            // ends.
            datosTotal += "\r\n\r\n";
            datosTotal += "Firma     : ";
            datosTotal += "\r\n\r\n";
            datosTotal += "Cedula    : ";
            datosTotal += "\r\n\r\n\r\n\r\n\r\n";
            datosTotal += ";#";
            lineasMensaje.Add(datosTotal);

            // The last block holds only raw control characters and no text. Because it is added
            // last, it is sent after every text block.
            String datosCorte = "AT+CP;D3;";
            datosCorte += "\x1D" + "F" + "\x01" + "\x1B" + "m";
            datosCorte += ";#";
            lineasMensaje.Add(datosCorte);

        }

        /// <summary>
        /// Builds the invoice ticket as one string in lineasMensaje. It adds the resolution and
        /// range data from the second constructor, the internal receipt number, payments, totals
        /// and loyalty points to the sale details, then the print time, fixed credit lines and the
        /// custom footer.
        /// </summary>
        public void imprimirFactura()
        {
            lineasMensaje = new List<string>();            
            // The header lengths are read before the custom-header check, so all four strings must
            // be non-null even when encabezadoRecibo is used.
            int numeroCaracteresNombreEDS = this.nombreEDS.Length;
            int numeroCaracteresDireccion = this.direccion.Length;
            int numeroCaracteresTelefono = this.telefono.Length;
            int numeroCaracteresNIT = this.nit.Length;
            // Unlike the panel layout, everything goes into a single string with \n line ends and
            // no block framing.
            String datosEDS = "";
            datosEDS += "________________________\n";

            // An empty custom header switches to the built header of centered name, NIT, address
            // and phone. A null header is not equal to "", so it takes the custom branch and
            // appends nothing.
            if (this.encabezadoRecibo == "")
            {
                datosEDS += this.nombreEDS.ToUpper().PadLeft(((25 - numeroCaracteresNombreEDS) / 2) + numeroCaracteresNombreEDS) + "\n";
                datosEDS += "NIT: " + this.nit.PadLeft(((25 - numeroCaracteresNIT) / 2) + numeroCaracteresNIT) + "\n";
                datosEDS += "Dirección: " + this.direccion.PadLeft(((25 - numeroCaracteresDireccion) / 2) + numeroCaracteresDireccion) + "\n";
                datosEDS += "Teléfono: " + this.telefono.PadLeft(((25 - numeroCaracteresTelefono) / 2) + numeroCaracteresTelefono) + "\n";
            }
            else
            {
                // A custom header is appended exactly as given, so it must carry its own line
                // breaks.
                datosEDS += this.encabezadoRecibo;
            }

            // The original gets a separator and a blank line, and a copy gets a banner framed by
            // separators, so the copy ticket is one line longer.
            if (!(this.esCopia))
            {
                datosEDS += "________________________\n";
                datosEDS += "                        \n";
            }
            else
            {
                datosEDS += "________________________\n";
                datosEDS += "        C O P I A       \n";
                datosEDS += "________________________\n";
            }

            // Resolution data from the second constructor. With the first constructor these print
            // as null text, a default date and zeros.
            datosEDS += "RES.DIAN: " + this.Resolucion + "\n";
            datosEDS += "FECHA RESOL: " + this.FechaResolucion.ToString("dd/MM/yy") + "\n";
            // The range prints as "DESDE a HASTA b" using the int fields RangoInicial and
            // RangoFinal.
            datosEDS += "DESDE: " + this.RangoInicial.ToString() + " HASTA: " + this.RangoFinal.ToString() + "\n";
            datosEDS += "PREFIJO: " + this.PrefijoFactura + "\n";

            datosEDS += "________________________\n";

            // A missing title falls back to a default invoice title. Because the field is
            // assigned, later calls also see the default.
            if (string.IsNullOrEmpty(NombreTiquete))
            {
                NombreTiquete = "FACTURA DE VENTA POS No. ";
            }

            // The title is followed directly by the invoice number, so a custom title needs its
            // own trailing space.
            datosEDS += NombreTiquete + this.numFactura.ToString() + "\n";

            datosEDS += "________________________\n";
            // The internal receipt number is printed next to the invoice data that comes from the
            // resolution fields.
            datosEDS += "No. Interno    : " + this.recibo.ToString() + "\n";
            // These customer lines come from the resolution fields, not from nombreCliente, which
            // prints later beside the plate.
            datosEDS += "Nit/CC: " + this.identificacionResolucion + "\n";
            datosEDS += "Cliente: " + this.NombreResolucion + "\n";
            datosEDS += "Direccion: " + this.DireccionResolucion + "\n";
            datosEDS += "_________________________\n";


            // Same temporary-consecutive test as the panel layout: recibo is compared with
            // fechaFinal's MMddHHmmss text parsed as int.
            if (Int32.Parse(this.fechaFinal.ToString("MMddHHmmss")) == this.recibo)
            {
                datosEDS += "Este  es  un  consecutivo  temporal,\n";
                datosEDS += "por favor verifiquelo en la plataforma \n";
            }

            // Sale date and time come from fechaFinal, while the "Fecha Impr." line later uses the
            // current clock.
            datosEDS += "Fecha     : " + this.fechaFinal.ToString("dd/MM/yy") + "\n";
            datosEDS += "Hora      : " + this.fechaFinal.ToString("HH:mm:ss") + "\n";
            datosEDS += "Vendedor  : " + this.nombreVendedor + "\n";
            datosEDS += "________________________\n";
            datosEDS += "Posicion  : " + this.numeroPosicionLocal.ToString() + "\n";
            datosEDS += "Producto  : " + this.familiaProducto + "- M(" + this.numeroGradoLocal.ToString() + ")\n";
            datosEDS += "Ppu       : " + this.precio.ToString("N0") + "\n";
            datosEDS += "Volumen   : " + this.volumen.ToString("N3") + "\n";
            datosEDS += "Dinero    : " + this.dinero.ToString("N0") + "\n";
            datosEDS += "________________________\n";

            datosEDS += "Placa   : " + this.placa + "\n";
            // The client line is skipped for a null or empty name. The null check runs first, so
            // Length is never read on null.
            if (!(nombreCliente == null) && this.nombreCliente.Length > 0)
            {
                datosEDS += "Cliente : " + this.nombreCliente + "\n";
            }
            datosEDS += "Kilometraje : " + this.kilometraje.ToString() + "\n";

            // Same visit section as the panel layout, gated on a non-negative balance and any
            // non-zero counter. Its lines end in \r\n while the rest of this ticket uses \n.
            if (this.saldo >= 0)
            {
                if (this.visitasDia != 0 || this.visitasSem != 0 || this.visitasMes != 0 || this.visitasDiaDinero != 0 || this.visitasSemDinero != 0 || this.visitasMesDinero != 0 || this.visitasDiaVolumen != 0 || this.visitasSemVolumen != 0 || this.visitasMesVolumen != 0)
                {
                    datosEDS += "Visitas Dia : " + this.visitasDia.ToString() + "\r\n";
                    datosEDS += "Visitas Sem : " + this.visitasSem.ToString() + "\r\n";
                    datosEDS += "Visitas Mes : " + this.visitasMes.ToString() + "\r\n";
                    if (this.modoControl == 1)
                    {
                        datosEDS += "Din.Dia : " + this.visitasDiaDinero.ToString("N2") + "\r\n";
                        datosEDS += "Din.Sem : " + this.visitasSemDinero.ToString("N2") + "\r\n";
                        datosEDS += "Din.Mes : " + this.visitasMesDinero.ToString("N2") + "\r\n";
                    }
                    else
                    {
                        datosEDS += "Vol.Dia : " + this.visitasDiaVolumen.ToString("N2") + "\r\n";
                        datosEDS += "Vol.Sem : " + this.visitasSemVolumen.ToString("N2") + "\r\n";
                        datosEDS += "Vol.Mes : " + this.visitasMesVolumen.ToString("N2") + "\r\n";
                    }
                }
            }

            // The balance prints only for a named client whose authorized payment code is PREPA,
            // CREDC or AUGAS, whatever its sign.
            if (!(nombreCliente == null) && this.nombreCliente.Length > 0)
            {
                if (this.idFormaPagoAutorizada == "PREPA" || this.idFormaPagoAutorizada == "CREDC" || this.idFormaPagoAutorizada == "AUGAS")
                {
                    datosEDS += "Saldo : " + this.saldo.ToString("N2") + "\n";
                }
            }
            // A null table and an empty table both skip the payment section, separator included.
            if (!(pagosVenta == null))
            {
                if (this.pagosVenta.Rows.Count != 0)
                {
                    datosEDS += "________________________\n";
                    // Only the first row is checked. If its code is CALIB, one calibration line
                    // replaces the whole payment list, even when later rows have other codes.
                    if (pagosVenta.Rows[0]["idFormaPago"].ToString() == "CALIB")
                    {
                        datosEDS += "Tipo Transaccion : CALIBRACION\n";
                    }
                    else
                    {
                        datosEDS += "Forma Pago\n";
                        // Otherwise every row prints as "code: value" using the cells' own
                        // ToString, so amounts are not reformatted.
                        for (int i = 0; i < this.pagosVenta.Rows.Count; i++)
                        {
                            datosEDS += "   " + pagosVenta.Rows[i]["idFormaPago"].ToString() + ": " + pagosVenta.Rows[i]["valor"].ToString() + "\n";
                        }
                    }

                }
            }
            // Totals print with N0, so no decimals, unlike the two-decimal panel totals.
            datosEDS += "________________________\n";
            datosEDS += "Valor venta : " + this.dinero.ToString("N0") + "\n";
            if (this.valorDescuentoCalculado > 0)
            {
                datosEDS += "Descuento   : " + this.valorDescuentoCalculado.ToString("N0") + "\n";
            }
            // TOTAL is dinero minus the discount, for example 80,000 - 5,000 = 75,000.
            datosEDS += "TOTAL       : " + (this.dinero - this.valorDescuentoCalculado).ToString("N0") + "\n";
            datosEDS += "________________________\n";

            // The PNCOL block prints only on a success code of "" or "00". A null error code makes
            // both comparisons false, so nothing prints.
            if (this.idTipoSistemaFidelidad == "PNCOL")
            {
                if (this.errorFidelidad == "" || this.errorFidelidad == "00")
                {
                    datosEDS += "____ PUNTOS COLOMBIA ___\n";
                    // The masked copy is built locally, and the stored document number stays
                    // unchanged.
                    string identificacionOculta = this.identificacionFidelidad;
                    string desde6 = "";
                    // Masking keeps the first two and last three characters: "1234567890" becomes
                    // "12***890". Six characters is the shortest masked length, and five or fewer
                    // characters print unmasked.
                    if (identificacionOculta.Length > 5)
                    {
                        string desde5 = identificacionOculta.Substring(0, 2);
                        desde6 = identificacionOculta.Substring(identificacionOculta.Length - 3, 3);
                        identificacionOculta = desde5 + "***" + desde6;
                    }
                    // There is no space after the colon, so the document follows the label
                    // directly.
                    datosEDS += "Documento :" + identificacionOculta + " \n";
                    datosEDS += "Puntos Totales : " + this.puntajeFidelidad.ToString() + " \n";
                    datosEDS += "Acumula : " + this.puntosAcumuladosFidelidad.ToString() + " puntos \n";
                    datosEDS += "Puntaje Expira : " + this.puntajeExpira.ToString() + " \n";
                    datosEDS += "Fecha  Expira : " + this.fechaExpira.ToString("dd/MM/yy") + " \n";
                    // Redeemed points appear only when above zero, so a plain accrual ticket omits
                    // the line.
                    if (this.puntosRedimidos > 0)
                    {
                        datosEDS += "Puntos Redimidos : " + this.puntosRedimidos.ToString() + " \n";
                    }
                    datosEDS += "________________________\n";
                }
            }

            // The FIDCA block is one points line, shown when the error code is null or empty. "00"
            // does not count as success here.
            if (this.idTipoSistemaFidelidad == "FIDCA")
            {
                if (this.errorFidelidad == null || this.errorFidelidad == "")
                {
                    datosEDS += "Puntaje Fidelidad : " + this.puntosAcumuladosFidelidad.ToString() + " puntos \n";
                    datosEDS += "________________________\n";
                }
            }

            // Print time is taken from the device clock at build time, so a reprint shows a new
            // time while the sale date stays the same.
            datosEDS += "Fecha Impr.: " + DateTime.Now.ToString("dd/MM/yy HH:mm:ss");
            datosEDS += "\n";
            // A signature line is added only for a named client.
            if (!(nombreCliente == null) && this.nombreCliente.Length > 0)
            {
                datosEDS += "Firma: ";
                datosEDS += "\n";
            }

            // Fixed credit lines always precede the custom footer on this layout.
            datosEDS += "Sistema POS SKY elaborado por \n";
            datosEDS += "Sistemas Pritalio Ltda. \n";
            datosEDS += "Nit: 000.000.000-0\n";
            // The footer is appended last with no newline after it. A null footer appends nothing.
            datosEDS += this.pieDePagina;            
            // The whole invoice is one list entry.
            lineasMensaje.Add(datosEDS);
        }

        /// <summary>
        /// Builds the POS receipt as one string in lineasMensaje. It matches imprimirFactura except
        /// that the resolution block, invoice title and customer resolution lines are absent, the
        /// copy banner text differs, the receipt number leads the body, and no fixed credit lines
        /// precede the footer.
        /// </summary>
        public void imprimirVentaPOS()
        {
            // Replaces earlier output, as in every print method.
            lineasMensaje = new List<string>();
            int numeroCaracteresNombreEDS = this.nombreEDS.Length;
            int numeroCaracteresDireccion = this.direccion.Length;
            int numeroCaracteresTelefono = this.telefono.Length;
            int numeroCaracteresNIT = this.nit.Length;
            String datosEDS = "";
            datosEDS += "________________________\n";

            // Same header choice as imprimirFactura: an empty custom header builds the centered
            // four-line header, and anything else is appended verbatim.
            if (this.encabezadoRecibo == "")
            {
                datosEDS += this.nombreEDS.ToUpper().PadLeft(((25 - numeroCaracteresNombreEDS) / 2) + numeroCaracteresNombreEDS) + "\n";
                datosEDS += "NIT: " + this.nit.PadLeft(((25 - numeroCaracteresNIT) / 2) + numeroCaracteresNIT) + "\n";
                datosEDS += "Dirección: " + this.direccion.PadLeft(((25 - numeroCaracteresDireccion) / 2) + numeroCaracteresDireccion) + "\n";
                datosEDS += "Teléfono: " + this.telefono.PadLeft(((25 - numeroCaracteresTelefono) / 2) + numeroCaracteresTelefono) + "\n";
            }
            else
            {
                datosEDS += this.encabezadoRecibo;
            }

            // The copy banner here marks a copied receipt rather than a copied invoice.
            if (!(this.esCopia))
            {
                datosEDS += "________________________\n";
                datosEDS += "                        \n";
            }
            else
            {
                // A copy gets a separator, the banner and another separator, one line more than an
                // original.
                datosEDS += "________________________\n";
                datosEDS += "C O P I A   R E C I B O \n";
                datosEDS += "________________________\n";
            }


            // The receipt number is the first body line, since this layout has no invoice number.
            datosEDS += "Recibo    : " + this.recibo.ToString() + "\n";


            // Temporary-consecutive test shared with the other pump layouts: recibo against
            // fechaFinal's MMddHHmmss value.
            if (Int32.Parse(this.fechaFinal.ToString("MMddHHmmss")) == this.recibo)
            {
                datosEDS += "Este  es  un  consecutivo  temporal,\n";
                datosEDS += "por favor verifiquelo en la plataforma \n";
            }

            // The sale date, time and vendor come before the pump details, as in the invoice
            // layout.
            datosEDS += "Fecha     : " + this.fechaFinal.ToString("dd/MM/yy") + "\n";
            datosEDS += "Hora      : " + this.fechaFinal.ToString("HH:mm:ss") + "\n";
            datosEDS += "Vendedor  : " + this.nombreVendedor + "\n";
            datosEDS += "________________________\n";
            datosEDS += "Posicion  : " + this.numeroPosicionLocal.ToString() + "\n";
            datosEDS += "Producto  : " + this.familiaProducto + "- M(" + this.numeroGradoLocal.ToString() + ")\n";
            datosEDS += "Ppu       : " + this.precio.ToString("N0") + "\n";
            datosEDS += "Volumen   : " + this.volumen.ToString("N3") + "\n";
            datosEDS += "Dinero    : " + this.dinero.ToString("N0") + "\n";
            datosEDS += "________________________\n";
            // The plate prints here before the optional client line, and again after the mileage
            // line.
            datosEDS += "Placa   : " + this.placa + "\n";
            if(!(nombreCliente == null) && this.nombreCliente.Length > 0)
            {
                datosEDS += "Cliente : " + this.nombreCliente + "\n";
            }
            // Mileage prints even when zero.
            datosEDS += "Kilometraje : " + this.kilometraje.ToString() + "\n";
            datosEDS += "Placa   : " + this.placa + "\r\n";

            // Visit section with the same gating as the other layouts: a non-negative balance and
            // any non-zero counter.
            if (this.saldo >= 0)
            {
                if (this.visitasDia != 0 || this.visitasSem != 0 || this.visitasMes != 0 || this.visitasDiaDinero != 0 || this.visitasSemDinero != 0 || this.visitasMesDinero != 0 || this.visitasDiaVolumen != 0 || this.visitasSemVolumen != 0 || this.visitasMesVolumen != 0)
                {
                    datosEDS += "Visitas Dia : " + this.visitasDia.ToString() + "\r\n";
                    datosEDS += "Visitas Sem : " + this.visitasSem.ToString() + "\r\n";
                    datosEDS += "Visitas Mes : " + this.visitasMes.ToString() + "\r\n";
                    if (this.modoControl == 1)
                    {
                        datosEDS += "Din.Dia : " + this.visitasDiaDinero.ToString("N2") + "\r\n";
                        datosEDS += "Din.Sem : " + this.visitasSemDinero.ToString("N2") + "\r\n";
                        datosEDS += "Din.Mes : " + this.visitasMesDinero.ToString("N2") + "\r\n";
                    }
                    else
                    {
                        datosEDS += "Vol.Dia : " + this.visitasDiaVolumen.ToString("N2") + "\r\n";
                        datosEDS += "Vol.Sem : " + this.visitasSemVolumen.ToString("N2") + "\r\n";
                        datosEDS += "Vol.Mes : " + this.visitasMesVolumen.ToString("N2") + "\r\n";
                    }
                }
            }

            // The balance prints only for a named client whose authorized code is one of PREPA,
            // CREDC or AUGAS.
            if (!(nombreCliente == null) && nombreCliente.Length > 0)
            {
                if (this.idFormaPagoAutorizada == "PREPA" || this.idFormaPagoAutorizada == "CREDC" || this.idFormaPagoAutorizada == "AUGAS")
                {
                    datosEDS += "Saldo : " + this.saldo.ToString("N2") + "\n";
                }
            }
            // Null and empty checks are combined in one condition. Short-circuit && keeps Rows
            // from being read on a null table.
            if (!(pagosVenta == null) && this.pagosVenta.Rows.Count != 0)
            {
                datosEDS += "________________________\n";
                // A first row coded CALIB marks a calibration and suppresses the payment list.
                if (pagosVenta.Rows[0]["idFormaPago"].ToString() == "CALIB")
                {
                    datosEDS += "Tipo Transaccion : CALIBRACION\n";
                }
                else
                {
                    datosEDS += "Forma Pago\n";
                    for (int i = 0; i < this.pagosVenta.Rows.Count; i++)
                    {
                        datosEDS += "   " + pagosVenta.Rows[i]["idFormaPago"].ToString() + ": " + pagosVenta.Rows[i]["valor"].ToString() + "\n";
                    }
                }

            }

            // Totals with N0 formatting and the same discount rule as the invoice layout.
            datosEDS += "________________________\n";
            datosEDS += "Valor venta : " + this.dinero.ToString("N0") + "\n";
            if (this.valorDescuentoCalculado > 0)
            {
                datosEDS += "Descuento   : " + this.valorDescuentoCalculado.ToString("N0") + "\n";
            }
            datosEDS += "TOTAL       : " + (this.dinero - this.valorDescuentoCalculado).ToString("N0") + "\n";
            datosEDS += "________________________\n";

            // Same PNCOL loyalty block as imprimirFactura, with the same success codes and
            // masking.
            if (this.idTipoSistemaFidelidad == "PNCOL")
            {
                // Success means an error code of "" or "00"; a null code prints no block.
                if (this.errorFidelidad == "" || this.errorFidelidad == "00")
                {
                    datosEDS += "____ PUNTOS COLOMBIA ___\n";
                    string identificacionOculta = this.identificacionFidelidad;
                    string desde6 = "";
                    // IDs longer than five characters keep two leading and three trailing
                    // characters, for example "87654321" becomes "87***321".
                    if (identificacionOculta.Length > 5)
                    {
                        string desde5 = identificacionOculta.Substring(0, 2);
                        desde6 = identificacionOculta.Substring(identificacionOculta.Length - 3, 3);
                        identificacionOculta = desde5 + "***" + desde6;
                    }
                    datosEDS += "Documento :" + identificacionOculta + " \n";
                    datosEDS += "Puntos Totales : " + this.puntajeFidelidad.ToString() + " \n";
                    datosEDS += "Acumula : " + this.puntosAcumuladosFidelidad.ToString() + " puntos \n";
                    datosEDS += "Puntaje Expira : " + this.puntajeExpira.ToString() + " \n";
                    datosEDS += "Fecha  Expira : " + this.fechaExpira.ToString("dd/MM/yy") + " \n";
                    if (this.puntosRedimidos > 0)
                    {
                        datosEDS += "Puntos Redimidos : " + this.puntosRedimidos.ToString() + " \n";
                    }
                    datosEDS += "________________________\n";
                }
            }

            // FIDCA accrual line, printed when the error code is null or empty.
            if (this.idTipoSistemaFidelidad == "FIDCA")
            {
                if (this.errorFidelidad == null || this.errorFidelidad == "")
                {
                    datosEDS += "Puntaje Fidelidad : " + this.puntosAcumuladosFidelidad.ToString() + " puntos \n";
                    datosEDS += "________________________\n";
                }
            }

            // Print timestamp from the current clock, separate from the sale time above.
            datosEDS += "Fecha Impr.: " + DateTime.Now.ToString("dd/MM/yy HH:mm:ss");
            datosEDS += "\n";
            // Signature line only when a client name exists.
            if (!(nombreCliente == null) && nombreCliente.Length > 0)
            {
                datosEDS += "Firma: ";
                datosEDS += "\n";
            }
            // Footer appended directly after the optional signature, with no fixed credit lines
            // before it.
            datosEDS += this.pieDePagina;

            // The receipt goes into the list as a single entry.
            lineasMensaje.Add(datosEDS);
        }

        /// <summary>
        /// Builds the electronic invoice as one 40-column string in lineasMensaje from the third or
        /// fourth constructor's data. The pipe-separated header, thanks and closing texts are split
        /// into fixed slot arrays, and payments are grouped into four totals. The ticket ends with
        /// the resolution data, closing lines and CUFE.
        /// </summary>
        public void imprimirFacturaElectronica()
        {

            // Replaces earlier output before any step that can throw, so a failed call leaves an
            // empty list rather than old text.
            lineasMensaje = new List<string>();


            // Split always returns at least one piece, so index 0 of each array below always gets
            // a value. All three texts must be non-null.
            string[] Encabezado1 = this.Encabezado.Split('|');
            string[] Gracias2 = this.PieGracias.Split('|');
            string[] Decreto3 = this.PieDecreto.Split('|');
            // Fixed slots: eight header lines, three thanks lines and three closing lines always
            // print, empty or not.
            string[] encabezado = new string[8];
            string[] gracias = new string[3];
            string[] decreto = new string[3];


            // OfType<string> copies the split pieces into editable lists. Null pieces would be
            // dropped, but Split does not produce them.
            List<string> encabezado2 = Encabezado1.OfType<string>().ToList();
            List<string> encabezado4 = Gracias2.OfType<string>().ToList();
            List<string> encabezado6 = Decreto3.OfType<string>().ToList();


            // RemoveAt is called for indexes past the slot counts (7 for the header, 2 for the
            // other two). The copy loops below only fill slots that exist, so text past those
            // counts never reaches the ticket either way.
            for (int x = 0; x < encabezado2.Count; x++)
            {
                if (x > 7)
                {
                    encabezado2.RemoveAt(x);
                }
            }

            for (int y = 0; y < encabezado4.Count; y++)
            {
                if (y > 2)
                {
                    encabezado4.RemoveAt(y);
                }
            }
            for (int z = 0; z < encabezado6.Count; z++)
            {
                if (z > 2)
                {
                    encabezado6.RemoveAt(z);
                }
            }

            // Copies piece i into slot i whenever i is within the array. "A|B" fills slots 0 and 1
            // and leaves 2 to 7 null until the next step.
            for (int i = 0; i < encabezado2.Count; i++)
            {
                for (int or = 0; or < encabezado.Length; or++)
                {
                    if (i == or)
                    {
                        encabezado[or] = encabezado2[i];
                    }
                }
            }

            // Same slot copy for the three thanks lines.
            for (int i = 0; i < encabezado4.Count; i++)
            {
                for (int or = 0; or < gracias.Length; or++)
                {
                    if (i == or)
                    {
                        gracias[or] = encabezado4[i];
                    }
                }
            }

            // Same slot copy for the three closing lines.
            for (int i = 0; i < encabezado6.Count; i++)
            {
                for (int or = 0; or < decreto.Length; or++)
                {
                    if (i == or)
                    {
                        decreto[or] = encabezado6[i];
                    }
                }
            }



            // Null slots become "", so the concatenations below print empty lines instead of null
            // text. Slot 0 needs no check because Split always fills it.
            encabezado[1] = (!string.IsNullOrEmpty(encabezado[1]) ? encabezado[1] : "");
            encabezado[2] = (!string.IsNullOrEmpty(encabezado[2]) ? encabezado[2] : "");
            encabezado[3] = (!string.IsNullOrEmpty(encabezado[3]) ? encabezado[3] : "");
            encabezado[4] = (!string.IsNullOrEmpty(encabezado[4]) ? encabezado[4] : "");
            encabezado[5] = (!string.IsNullOrEmpty(encabezado[5]) ? encabezado[5] : "");
            encabezado[6] = (!string.IsNullOrEmpty(encabezado[6]) ? encabezado[6] : "");
            encabezado[7] = (!string.IsNullOrEmpty(encabezado[7]) ? encabezado[7] : "");


            // Thanks slots 1 and 2 must be non-null because their Length is read for centering.
            // Closing slots print as plain lines.
            gracias[1] = (!string.IsNullOrEmpty(gracias[1]) ? gracias[1] : "");
            gracias[2] = (!string.IsNullOrEmpty(gracias[2]) ? gracias[2] : "");
            decreto[1] = (!string.IsNullOrEmpty(decreto[1]) ? decreto[1] : "");
            decreto[2] = (!string.IsNullOrEmpty(decreto[2]) ? decreto[2] : "");



            // Lengths for 40-column centering. nombreEDS, nombreComercial, direccion and nit must
            // be non-null.
            int numeroCaracteresNombreEDS = this.nombreEDS.Length;
            int numeroCaracteresNombreComercial = this.nombreComercial.Length;
            int numeroCaracteresDireccion = this.direccion.Length;
            int numeroCaracteresNIT = this.nit.Length;
            String datosEDS = "";


            // Centering on 40 columns: a 10-character name pads to (30/2)+10 = 25, giving 15
            // leading spaces. Names over 40 characters print unpadded.
            datosEDS += this.nombreEDS.ToUpper().PadLeft(((40 - numeroCaracteresNombreEDS) / 2) + numeroCaracteresNombreEDS) + "\n";
            datosEDS += this.nombreComercial.ToUpper().PadLeft(((40 - numeroCaracteresNombreComercial) / 2) + numeroCaracteresNombreComercial) + "\n";
            datosEDS += this.direccion.ToUpper().PadLeft(((40 - numeroCaracteresDireccion) / 2) + numeroCaracteresDireccion) + "\n";
            datosEDS += this.nit.ToUpper().PadLeft(((40 - numeroCaracteresNIT) / 2) + numeroCaracteresNIT) + "\n";
            // All eight header slots print, so unused slots show up as blank lines and keep the
            // ticket layout fixed.
            datosEDS += encabezado[0] + "\n";
            datosEDS += encabezado[1] + "\n";
            datosEDS += encabezado[2] + "\n";
            datosEDS += encabezado[3] + "\n";
            datosEDS += encabezado[4] + "\n";
            datosEDS += encabezado[5] + "\n";
            datosEDS += encabezado[6] + "\n";
            datosEDS += encabezado[7] + "\n";
            datosEDS += "\n";

            // The invoice number is printed verbatim, since NumFac is already text.
            datosEDS += "FACTURA ELECTRONICA DE VENTA No." + this.NumFac + "\n";
            datosEDS += "\n";

            // Generation time is the device clock at build time, with a four-digit year, not the
            // sale time.
            datosEDS += "FECHA Y HORA DE GENERACION " + DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss") + "\n";
            datosEDS += "\n";
            datosEDS += "----------------------------------------\n";

            // Pump details for the 40-column layout. The product shows no grade suffix here.
            datosEDS += "Posicion : " + this.numeroPosicionLocal.ToString() + "\n";
            datosEDS += "Producto : " + this.familiaProducto + "\n";
            // Decimals use plain ToString, not N0 or N3, so no digit grouping is applied and the
            // current culture's decimal separator appears.
            datosEDS += "Ppu      : " + this.precio.ToString() + "\n";
            datosEDS += "Volumen  : " + this.volumen.ToString() + "\n";
            datosEDS += "Dinero   : " + this.dinero.ToString() + "\n";
            datosEDS += "----------------------------------------\n";

            // The total is dinero alone, since this layout has no discount field.
            datosEDS += "TOTAL VENTA " + this.dinero.ToString() + "\n";
            datosEDS += "----------------------------------------\n";

            // Client name and document number print even when empty or zero.
            datosEDS += "CLIENTE   " + nombreCliente + "\n";
            datosEDS += "NIT o CC. " + numeroIdentificacion.ToString() + "\n";
            datosEDS += "\n";
            // Register identifier from CajaTelrero, printed as given.
            datosEDS += "CAJA No. " + CajaMakr + "\n";

            // Running float totals for the four payment groups, all starting at zero so absent
            // groups stay hidden.
            float pagoConBono = 0;
            float pagotdCedito = 0;
            float pagoEfectivo = 0;
            float pagotDebito = 0;
            // Walks FPNombre by index and reads FPValor at the same index, so FPValor must be at
            // least as long as FPNombre for every recognized code.
            for (int i = 0; i < FPNombre.Length; i++)
            {

                // Each recognized code adds its parsed amount to one group.
                // ["EFECT","TDEBI","EFECT"] with ["10000","5000","2500"] gives cash 12500 and
                // debit 5000.
                if (FPNombre[i] == "EFECT")
                    pagoEfectivo = pagoEfectivo + float.Parse(FPValor[i]);

                // float.Parse uses the current culture and throws FormatException on non-numeric
                // text, but only for codes that match a group.
                if (FPNombre[i] == "TDEBI")
                    pagotDebito = pagotDebito + float.Parse(FPValor[i]);

                // Two codes, TCRED and CRBAN, both add to the credit total.
                if (FPNombre[i] == "TCRED" || FPNombre[i] == "CRBAN")
                    pagotdCedito = pagotdCedito + float.Parse(FPValor[i]);

                // Seven codes add to the bonus total. Any code not listed in the four groups is
                // skipped without parsing its value.
                if (FPNombre[i] == "BIGPA" || FPNombre[i] == "BONOB" || FPNombre[i] == "BONOL" || FPNombre[i] == "SODEX" || FPNombre[i] == "PNCOL" || FPNombre[i] == "LIFEM" || FPNombre[i] == "VOULM")
                    pagoConBono = pagoConBono + float.Parse(FPValor[i]);
            }

            // The payment heading always prints, even if every group is zero.
            datosEDS += "FORMA PAGO \n";

            // Each group line prints only when its total is positive. Zero totals, and negative
            // ones from negative amounts, are hidden.
            if (pagoEfectivo > 0)
            {
                datosEDS += "EFECTIVO : " + pagoEfectivo.ToString();
                datosEDS += "\n";
            }

            if (pagotDebito > 0)
            {
                datosEDS += "TDEBITO  : " + pagotDebito.ToString();
                datosEDS += "\n";
            }

            if (pagotdCedito > 0)
            {
                datosEDS += "TCREDITO : " + pagotdCedito.ToString();
                datosEDS += "\n";
            }

            // Bonus-type payments appear as a single combined line, not one line per code.
            if (pagoConBono > 0)
            {
                datosEDS += "BONOS    : " + pagoConBono.ToString();
                datosEDS += "\n";
            }


            // A blank line separates the payments from the centered thanks lines.
            datosEDS += "\n";
            // Thanks lines centered on 40 columns like the header, for example a 20-character line
            // gets 10 leading spaces.
            datosEDS += gracias[0].PadLeft(((40 - gracias[0].Length) / 2) + gracias[0].Length) + "\n";
            datosEDS += gracias[1].PadLeft(((40 - gracias[1].Length) / 2) + gracias[1].Length) + "\n";
            datosEDS += gracias[2].PadLeft(((40 - gracias[2].Length) / 2) + gracias[2].Length) + "\n";

            datosEDS += "\n";
            // Resolution and prefix share one line here, unlike the separate lines in
            // imprimirFactura.
            datosEDS += "RESOLUCION: " + this.Resolucion + "  PREF: " + this.PrefijoFactura + "\n";
            // Validity range uses FechaIni and FechaFinal in yyyy-MM-dd form, not the sale time
            // fechaFinal.
            datosEDS += "VIGENCIA  : " + this.FechaIni.ToString("yyyy-MM-dd") + " AL " + this.FechaFinal.ToString("yyyy-MM-dd") + "\n";
            // The range uses the long fields RangoIni and RangoFin.
            datosEDS += "RANGO     : " + this.RangoIni.ToString() + " AL " + this.RangoFin.ToString() + "\n";
            datosEDS += "\n";
            // Closing lines print left aligned, with empty slots giving blank lines.
            datosEDS += decreto[0] + "\n";
            datosEDS += decreto[1] + "\n";
            datosEDS += decreto[2] + "\n";

            // The CUFE after this separator is the only ending that differs from the contingency
            // layout.
            datosEDS += "----------------------------------------\n";
            // The CUFE is printed as a whole line with no wrapping, so long values rely on the
            // printer's own line breaks.
            datosEDS += "CUFE: " + this.CUFE + "\n";
            // The whole electronic invoice is one list entry.
            lineasMensaje.Add(datosEDS);

        }

        /// <summary>
        /// Builds the contingency invoice with the same steps as imprimirFacturaElectronica: slot
        /// splitting, 40-column header, payment grouping and resolution block. Only the title
        /// differs, and it ends at the separator without the CUFE line. Changes to one of the two
        /// layouts usually need the same change in the other.
        /// </summary>
        public void imprimirFacturaContingencia()
        {


            // Replaces earlier output before the splitting steps that can throw.
            lineasMensaje = new List<string>();


            // The same Split precondition applies here: Encabezado, PieGracias and PieDecreto must
            // be non-null.
            string[] Encabezado1 = this.Encabezado.Split('|');
            string[] Gracias2 = this.PieGracias.Split('|');
            string[] Decreto3 = this.PieDecreto.Split('|');
            string[] encabezado = new string[8];
            string[] gracias = new string[3];
            string[] decreto = new string[3];


            List<string> encabezado2 = Encabezado1.OfType<string>().ToList();
            List<string> encabezado4 = Gracias2.OfType<string>().ToList();
            List<string> encabezado6 = Decreto3.OfType<string>().ToList();


            // RemoveAt calls for indexes past the slot counts, as in the electronic layout, with
            // the copy loops limiting output to 8, 3 and 3 lines.
            for (int x = 0; x < encabezado2.Count; x++)
            {
                if (x > 7)
                {
                    encabezado2.RemoveAt(x);
                }
            }

            for (int y = 0; y < encabezado4.Count; y++)
            {
                if (y > 2)
                {
                    encabezado4.RemoveAt(y);
                }
            }
            for (int z = 0; z < encabezado6.Count; z++)
            {
                if (z > 2)
                {
                    encabezado6.RemoveAt(z);
                }
            }

            // Piece i goes into slot i only while i fits the array; later pieces are ignored.
            for (int i = 0; i < encabezado2.Count; i++)
            {
                for (int or = 0; or < encabezado.Length; or++)
                {
                    if (i == or)
                    {
                        encabezado[or] = encabezado2[i];
                    }
                }
            }

            for (int i = 0; i < encabezado4.Count; i++)
            {
                for (int or = 0; or < gracias.Length; or++)
                {
                    if (i == or)
                    {
                        gracias[or] = encabezado4[i];
                    }
                }
            }

            for (int i = 0; i < encabezado6.Count; i++)
            {
                for (int or = 0; or < decreto.Length; or++)
                {
                    if (i == or)
                    {
                        decreto[or] = encabezado6[i];
                    }
                }
            }



            // Empty-string fill for null slots so concatenation and centering work; slot 0 is
            // always set by Split.
            encabezado[1] = (!string.IsNullOrEmpty(encabezado[1]) ? encabezado[1] : "");
            encabezado[2] = (!string.IsNullOrEmpty(encabezado[2]) ? encabezado[2] : "");
            encabezado[3] = (!string.IsNullOrEmpty(encabezado[3]) ? encabezado[3] : "");
            encabezado[4] = (!string.IsNullOrEmpty(encabezado[4]) ? encabezado[4] : "");
            encabezado[5] = (!string.IsNullOrEmpty(encabezado[5]) ? encabezado[5] : "");
            encabezado[6] = (!string.IsNullOrEmpty(encabezado[6]) ? encabezado[6] : "");
            encabezado[7] = (!string.IsNullOrEmpty(encabezado[7]) ? encabezado[7] : "");


            gracias[1] = (!string.IsNullOrEmpty(gracias[1]) ? gracias[1] : "");
            gracias[2] = (!string.IsNullOrEmpty(gracias[2]) ? gracias[2] : "");
            decreto[1] = (!string.IsNullOrEmpty(decreto[1]) ? decreto[1] : "");
            decreto[2] = (!string.IsNullOrEmpty(decreto[2]) ? decreto[2] : "");



            // Same 40-column centering inputs, so the four header strings must be non-null.
            int numeroCaracteresNombreEDS = this.nombreEDS.Length;
            int numeroCaracteresNombreComercial = this.nombreComercial.Length;
            int numeroCaracteresDireccion = this.direccion.Length;
            int numeroCaracteresNIT = this.nit.Length;
            String datosEDS = "";


            // Same centered four-line header followed by the eight header slots.
            datosEDS += this.nombreEDS.ToUpper().PadLeft(((40 - numeroCaracteresNombreEDS) / 2) + numeroCaracteresNombreEDS) + "\n";
            datosEDS += this.nombreComercial.ToUpper().PadLeft(((40 - numeroCaracteresNombreComercial) / 2) + numeroCaracteresNombreComercial) + "\n";
            datosEDS += this.direccion.ToUpper().PadLeft(((40 - numeroCaracteresDireccion) / 2) + numeroCaracteresDireccion) + "\n";
            datosEDS += this.nit.ToUpper().PadLeft(((40 - numeroCaracteresNIT) / 2) + numeroCaracteresNIT) + "\n";
            datosEDS += encabezado[0] + "\n";
            datosEDS += encabezado[1] + "\n";
            datosEDS += encabezado[2] + "\n";
            datosEDS += encabezado[3] + "\n";
            datosEDS += encabezado[4] + "\n";
            datosEDS += encabezado[5] + "\n";
            datosEDS += encabezado[6] + "\n";
            datosEDS += encabezado[7] + "\n";
            datosEDS += "\n";

            // The only title difference from the electronic invoice. The number is still NumFac.
            datosEDS += "FACTURA CONTINGENCIA DE VENTA No." + this.NumFac + "\n";
            datosEDS += "\n";

            // Generation time comes from the current clock, as in the electronic layout.
            datosEDS += "FECHA Y HORA DE GENERACION " + DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss") + "\n";
            datosEDS += "\n";
            datosEDS += "----------------------------------------\n";

            datosEDS += "Posicion : " + this.numeroPosicionLocal.ToString() + "\n";
            datosEDS += "Producto : " + this.familiaProducto + "\n";
            datosEDS += "Ppu      : " + this.precio.ToString() + "\n";
            datosEDS += "Volumen  : " + this.volumen.ToString() + "\n";
            datosEDS += "Dinero   : " + this.dinero.ToString() + "\n";
            datosEDS += "----------------------------------------\n";

            // The total equals dinero, with no discount applied.
            datosEDS += "TOTAL VENTA " + this.dinero.ToString() + "\n";
            datosEDS += "----------------------------------------\n";

            // Client and document lines print unconditionally.
            datosEDS += "CLIENTE   " + nombreCliente + "\n";
            datosEDS += "NIT o CC. " + numeroIdentificacion.ToString() + "\n";
            datosEDS += "\n";
            datosEDS += "CAJA No. " + CajaMakr + "\n";

            // Same four float payment totals, starting at zero.
            float pagoConBono = 0;
            float pagotdCedito = 0;
            float pagoEfectivo = 0;
            float pagotDebito = 0;
            // Same grouping: cash EFECT, debit TDEBI, credit TCRED or CRBAN, and seven bonus
            // codes, parsed with the current culture only when recognized.
            for (int i = 0; i < FPNombre.Length; i++)
            {

                if (FPNombre[i] == "EFECT")
                    pagoEfectivo = pagoEfectivo + float.Parse(FPValor[i]);

                if (FPNombre[i] == "TDEBI")
                    pagotDebito = pagotDebito + float.Parse(FPValor[i]);

                if (FPNombre[i] == "TCRED" || FPNombre[i] == "CRBAN")
                    pagotdCedito = pagotdCedito + float.Parse(FPValor[i]);

                if (FPNombre[i] == "BIGPA" || FPNombre[i] == "BONOB" || FPNombre[i] == "BONOL" || FPNombre[i] == "SODEX" || FPNombre[i] == "PNCOL" || FPNombre[i] == "LIFEM" || FPNombre[i] == "VOULM")
                    pagoConBono = pagoConBono + float.Parse(FPValor[i]);
            }

            // The heading always prints, and group lines only for positive totals.
            datosEDS += "FORMA PAGO \n";

            if (pagoEfectivo > 0)
            {
                datosEDS += "EFECTIVO : " + pagoEfectivo.ToString();
                datosEDS += "\n";
            }

            if (pagotDebito > 0)
            {
                datosEDS += "TDEBITO  : " + pagotDebito.ToString();
                datosEDS += "\n";
            }

            if (pagotdCedito > 0)
            {
                datosEDS += "TCREDITO : " + pagotdCedito.ToString();
                datosEDS += "\n";
            }

            if (pagoConBono > 0)
            {
                datosEDS += "BONOS    : " + pagoConBono.ToString();
                datosEDS += "\n";
            }


            // Thanks lines centered on 40 columns after a blank line.
            datosEDS += "\n";
            // gracias[0] always holds the first piece of PieGracias, so its Length is safe to
            // read.
            datosEDS += gracias[0].PadLeft(((40 - gracias[0].Length) / 2) + gracias[0].Length) + "\n";
            datosEDS += gracias[1].PadLeft(((40 - gracias[1].Length) / 2) + gracias[1].Length) + "\n";
            datosEDS += gracias[2].PadLeft(((40 - gracias[2].Length) / 2) + gracias[2].Length) + "\n";

            datosEDS += "\n";
            // Resolution, validity dates and long range printed exactly as in the electronic
            // layout.
            datosEDS += "RESOLUCION: " + this.Resolucion + "  PREF: " + this.PrefijoFactura + "\n";
            datosEDS += "VIGENCIA  : " + this.FechaIni.ToString("yyyy-MM-dd") + " AL " + this.FechaFinal.ToString("yyyy-MM-dd") + "\n";
            datosEDS += "RANGO     : " + this.RangoIni.ToString() + " AL " + this.RangoFin.ToString() + "\n";
            datosEDS += "\n";
            // Closing slots print left aligned, one per line.
            datosEDS += decreto[0] + "\n";
            datosEDS += decreto[1] + "\n";
            datosEDS += decreto[2] + "\n";

            // The ticket ends at this separator, with no CUFE line.
            datosEDS += "----------------------------------------\n";


            // The contingency invoice is stored as one list entry.
            lineasMensaje.Add(datosEDS);
        }
    }

}
