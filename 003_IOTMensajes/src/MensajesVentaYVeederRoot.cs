/*
 * Parses raw message text into typed objects: fixed-width tank frames whose measurements are IEEE
 * 754 single-precision bit patterns written as eight hex digits, semicolon-separated dispenser
 * sale records, and a comma-separated payment request that builds a comma-separated reply for a
 * sale. Each Mensaje-derived constructor copies the MAC address, command, text and station id from
 * the incoming Mensaje. It then reads fields at fixed offsets or split indexes, so short or
 * malformed text throws from Substring, Parse or an array index. The two tank classes each hold an
 * identical private hex-to-float decoder.
 */
using System;
using System.Collections.Generic;
using Entidades;
namespace IOTMensajes
{
	/// <summary>
	/// Holds an operation id, plus a station code and local position taken from comma-separated
	/// text, and builds the reply for a sale; unlike the other classes it does not derive from
	/// Mensaje.
	/// </summary>
	public class MensajeSolicitudRedeban
	{
		public int idOperacionRedeban;
		public string codigoEstacionRedeban;
		public int numeroPosicionLocal;

		/// <summary>
		/// pDatosDispensador needs at least two comma-separated parts with an integer second part,
		/// e.g. ABC,4 gives code ABC and position 4; with no comma indexing throws
		/// IndexOutOfRangeException, a non-numeric second part throws FormatException, and parts
		/// past the second are ignored.
		/// </summary>
		public MensajeSolicitudRedeban (int pOperacion,string pDatosDispensador)
		{
			idOperacionRedeban = pOperacion;
			string[] partes = pDatosDispensador.Split (',');
			codigoEstacionRedeban = partes [0];
			numeroPosicionLocal = int.Parse (partes [1]);
		}

		/// <summary>
		/// Every error reply starts with 99 and every other reply starts with the operation id. The
		/// transaction type is checked first, so a sale that is not EFEC gets the not-applicable
		/// error whatever its payment state.
		/// </summary>
		public string RespuestaSolicitud(Entidades.Venta pVenta)
		{
			if (pVenta.idTipoTransaccion != "EFEC") {
				return "99,Error: La venta " + pVenta.idVenta.ToString () + " no aplica para pago con datafono";
			}
			if(pVenta.idEstadoTransaccionPago==null || pVenta.idEstadoTransaccionPago=="" || pVenta.idEstadoTransaccionPago=="RECH"){
				// A sale with no payment state, or a rejected one, gets eleven fields: operation,
				// money, 0, 0, sale id, 0, islero id, 0, money, 0, sale id; operation 5, money
				// 20000, sale 77, islero 3 gives 5,20000,0,0,77,0,3,0,20000,0,77.
				return idOperacionRedeban.ToString()+","+pVenta.dinero.ToString()+",0,0,"+pVenta.idVenta.ToString()+",0,"+pVenta.idIslero.ToString()+",0,"+pVenta.dinero.ToString()+",0,"+pVenta.idVenta.ToString();
			}
			else if(pVenta.idEstadoTransaccionPago=="APRO"){
				return "99,Error: La venta "+pVenta.idVenta.ToString()+" ya fue aprobada previamente";
				}
			else if(pVenta.idEstadoTransaccionPago=="PROC"){
				return "99,Error: El pago de la venta "+pVenta.idVenta.ToString()+" esta en proceso";
				}
			else {
				// Any payment state other than empty, RECH, APRO or PROC falls through to this
				// generic error.
				return "99,Error: error en sistema";
			}
		}

	}

	/// <summary>
	/// Esta clase define todas los campos que debe tener un mensaje en el momento que se descarga un tanque
	/// </summary>
	public class MensajeVeederRootDescargueTanque:Mensaje
	{
		public string comandoVeeder;
		public int IDEstacion;
		public int idTanqueSolicitado;
		public int yyIni;
		public int mesIni;
		public int diaIni;
		public int horaIni;
		public int minutoIni;
		public DateTime fechaIni;
		public decimal VolumenIni;
		/// <summary>
		/// Kept as raw eight-hex-digit text and never decoded, unlike the other volumes.
		/// </summary>
		string VolumenTcIni;
		public decimal VolumenAguaIni;
		public decimal TemperaturaIni;
		public decimal AlturaIni;
		public int numeroEntregas;
		public int yyFin;
		public int mesFin;
		public int diaFin;
		public int horaFin;
		public int minutoFin;
		public DateTime fechaFin;
		public decimal VolumenFin;
		string VolumenTcFin;
		public decimal VolumenAguaFin;
		public decimal TemperaturaFin;
		public decimal AlturaFin;
		/// <summary>
		/// Two characters read between the end date and the first volume; stored but not
		/// interpreted.
		/// </summary>
		string caracteres;

		/// <summary>
		/// Metodo que genera el mensaje estandar relacionado con la estructura de Una Inventario de la veeder root con los tanques 
		/// </summary>
		/// <param name="pMensaje"> Un mensaje de tipo standar VEEDER ROOT </param>
		public MensajeVeederRootDescargueTanque(Mensaje pMensaje)
		{
			System.Globalization.CultureInfo enUS = new System.Globalization.CultureInfo("en-US");
			// Reading starts at offset 11 of the text; the first 11 characters are not read here.
			int posicionInicial = 11;
			this.direccionMAC = pMensaje.direccionMAC;
			this.comando = pMensaje.comando;
			this.mensaje = pMensaje.mensaje;
			this.idEstacion = pMensaje.idEstacion;
			// The station id is copied as text and also parsed to int, so a non-numeric id throws
			// FormatException.
			this.IDEstacion = int.Parse(pMensaje.idEstacion);
			this.comandoVeeder = this.mensaje.Substring(posicionInicial, 3);
			posicionInicial += 3;
			this.idTanqueSolicitado =int.Parse(this.mensaje.Substring(posicionInicial, 2));
			posicionInicial += 2;
			// These five two-character steps skip ten characters after the tank number without
			// reading them, leaving the offset at 26.
			posicionInicial += 2;
			posicionInicial += 2;
			posicionInicial += 2;
			posicionInicial += 2;
			posicionInicial += 2;
			string restoCadena = this.mensaje.Substring(posicionInicial);
			// Only a remainder longer than 100 characters is parsed further; otherwise every field
			// past the header keeps its default. Inside, offsets restart at 0 of the remainder and
			// the last field ends at character 107.
			if (restoCadena.Length > 100) {
				posicionInicial = 0;
				// The tank number read from the remainder overwrites the one taken from the
				// header.
				this.idTanqueSolicitado =int.Parse(restoCadena.Substring(posicionInicial, 2));
				posicionInicial += 2;
			
				// One character between the tank number and the delivery count is skipped.
				posicionInicial++;

				this.numeroEntregas =int.Parse(restoCadena.Substring(posicionInicial, 2));
				posicionInicial += 2;
				// With zero deliveries the constructor returns here, so dates stay
				// DateTime.MinValue and volumes, temperatures and heights stay 0.
				if (numeroEntregas == 0) {
					return;
				} 
				// Each date is ten digits of year, month, day, hour and minute; 2000 is added to
				// the year, so nn becomes 20nn, and an out-of-range month or day makes the
				// DateTime constructor throw ArgumentOutOfRangeException.
				this.yyIni = int.Parse(restoCadena.Substring (posicionInicial, 2));
				this.yyIni += 2000;
				posicionInicial += 2;
				this.mesIni = int.Parse (restoCadena.Substring (posicionInicial, 2));
				posicionInicial += 2;
				this.diaIni = int.Parse (restoCadena.Substring (posicionInicial, 2));
				posicionInicial += 2;
				this.horaIni = int.Parse (restoCadena.Substring (posicionInicial, 2));
				posicionInicial += 2;
				this.minutoIni = int.Parse (restoCadena.Substring (posicionInicial, 2));
				posicionInicial += 2;
				this.fechaIni = new DateTime (this.yyIni, this.mesIni, this.diaIni, this.horaIni, this.minutoIni, 0);

				this.yyFin =int.Parse(restoCadena.Substring(posicionInicial, 2));
				this.yyFin += 2000;
				posicionInicial += 2;
				this.mesFin =int.Parse(restoCadena.Substring(posicionInicial, 2));
				posicionInicial += 2;
				this.diaFin = int.Parse(restoCadena.Substring(posicionInicial, 2));
				posicionInicial += 2;
				this.horaFin = int.Parse(restoCadena.Substring(posicionInicial, 2));
				posicionInicial += 2;
				this.minutoFin =int.Parse(restoCadena.Substring(posicionInicial, 2));
				posicionInicial += 2;
				this.fechaFin = new DateTime(this.yyFin, this.mesFin, this.diaFin, this.horaFin, this.minutoFin, 0);

				this.caracteres = restoCadena.Substring (posicionInicial, 2);
				posicionInicial += 2;

				// From here each value is eight hex digits: start volume, start TC volume, start
				// water, start temperature, the same four for the end, then start and end heights.
				// Only one delivery record is read, whatever numeroEntregas holds.
				this.VolumenIni = Convert.ToDecimal(Hex32toFloat(restoCadena.Substring(posicionInicial, 8)));
				posicionInicial += 8;
				this.VolumenTcIni = restoCadena.Substring(posicionInicial, 8);
				posicionInicial += 8;
				this.VolumenAguaIni = Convert.ToDecimal(Hex32toFloat(restoCadena.Substring(posicionInicial, 8)));
				posicionInicial += 8;
				this.TemperaturaIni = Convert.ToDecimal(Hex32toFloat(restoCadena.Substring(posicionInicial, 8)));
				posicionInicial += 8;


				this.VolumenFin = Convert.ToDecimal(Hex32toFloat(restoCadena.Substring(posicionInicial, 8)));
				posicionInicial += 8;
				this.VolumenTcFin = restoCadena.Substring(posicionInicial, 8);
				posicionInicial += 8;
				this.VolumenAguaFin = Convert.ToDecimal(Hex32toFloat(restoCadena.Substring(posicionInicial, 8)));
				posicionInicial += 8;
				this.TemperaturaFin = Convert.ToDecimal(Hex32toFloat(restoCadena.Substring(posicionInicial, 8)));
				posicionInicial += 8;

				this.AlturaIni = Convert.ToDecimal(Hex32toFloat(restoCadena.Substring(posicionInicial, 8)));
				posicionInicial += 8;
				this.AlturaFin = Convert.ToDecimal(Hex32toFloat(restoCadena.Substring(posicionInicial, 8)));
				posicionInicial += 8;
			}

		
		}

		/// <summary>
		/// Leaves all fields at their type defaults.
		/// </summary>
		public MensajeVeederRootDescargueTanque()
		{
		}

		/// <summary>
		/// Metodo que devuelve el valor real de un hexadecimal que viene en 32 bits.
		/// </summary>
		/// <returns>The hex32to float.</returns>
		/// <param name="Hex32Input">Hex32 input.</param>
		private static double Hex32toFloat(string Hex32Input)
		{
			// Decodes sign, 8-bit biased exponent and 23-bit fraction by hand. For 42C80000: sign
			// bit 0, exponent bits 133 minus 127 give 6, fraction 0x480000 is 0.5625 of 2^23, so
			// (1 + 0.5625) * 2^6 = 100. Text that TryParse rejects as hex returns 0.
			double num = 0;
			UInt64 DenormLimit;
			if (UInt64.TryParse(Hex32Input, System.Globalization.NumberStyles.HexNumber, null, out DenormLimit))
			{
				double x = Math.Pow(2, 23);
				int sign = (DenormLimit & 0x80000000) == 0 ? 1 : -1;
				long exponent = ((long)(DenormLimit & 0x7F800000) >> 23) - 127;
				UInt64 mantissa = DenormLimit & 0x007FFFFF;

				// With a zero fraction the value is an exact power of two, the same result the
				// general formula gives.
				if (mantissa == 0)
				{
					num =  sign * Math.Pow(2, exponent);
				}
				else
				{
					// Dividing the UInt64 fraction by the double x is done in floating point, so
					// the fractional part is kept.
					num = sign * (1 + mantissa / x) * Math.Pow(2, exponent);
				}
			}
			return num;
		}


	}

	/// <summary>
	/// Esta clase define todas los campos que debe tener un mensaje en el momento que se hace un inventario
	/// </summary>
	public class MensajeVeederRootInventario:Mensaje
	{
		string comandoVeeder;
		int idTanqueSolicitado;
		int yy;
		int mes;
		int dia;
		int hora;
		int minuto;
		DateTime fechaMedidcion;
		/// <summary>
		/// One entry per 65-character tank record, in the order the records appear.
		/// </summary>
		public List<MensajeAlturaTanque> lstAlturasTanque;
		/// <summary>
		/// idProducto, tankStatus, caracteres, volumenTC and porLlenar are overwritten by each
		/// record, so after the loop they hold the last record's values.
		/// </summary>
		int idProducto;
		string tankStatus;
		string caracteres;
		string volumenTC;
		decimal porLlenar;

		/// <summary>
		/// Metodo que genera el mensaje estandar relacionado con la estructura de Una Inventario de la veeder root con los tanques 
		/// </summary>
		/// <param name="pMensaje"> Un mensaje de tipo standar VEEDER ROOT </param>
		public MensajeVeederRootInventario(Mensaje pMensaje)
		{
			System.Globalization.CultureInfo enUS = new System.Globalization.CultureInfo("en-US");
			lstAlturasTanque= new List<MensajeAlturaTanque>();	 
			// The header is a 3-character command at offset 11, a 2-digit tank number, then ten
			// digits of year, month, day, hour and minute; tank records start at offset 26.
			int posicionInicial = 11;
			this.direccionMAC = pMensaje.direccionMAC;
			this.comando = pMensaje.comando;
			this.mensaje=pMensaje.mensaje;
			this.idEstacion = pMensaje.idEstacion;
			this.comandoVeeder = this.mensaje.Substring (posicionInicial, 3);
			posicionInicial += 3;
			this.idTanqueSolicitado =int.Parse(this.mensaje.Substring (posicionInicial, 2));
			posicionInicial += 2;
			this.yy =int.Parse(this.mensaje.Substring (posicionInicial, 2));
			this.yy += 2000;
			posicionInicial += 2;
			this.mes = int.Parse (this.mensaje.Substring (posicionInicial, 2));
			posicionInicial += 2;
			this.dia =int.Parse(this.mensaje.Substring (posicionInicial, 2));
			posicionInicial += 2;
			this.hora = int.Parse (this.mensaje.Substring (posicionInicial, 2));
			posicionInicial += 2;
			this.minuto =int.Parse(this.mensaje.Substring (posicionInicial, 2));
			posicionInicial += 2;

			// This single timestamp is copied into every tank record; a bad month or day throws.
			this.fechaMedidcion = new DateTime(this.yy, this.mes, this.dia, this.hora, this.minuto, 0);
				
			string restoCadena = this.mensaje.Substring (posicionInicial);
			// Integer division drops a trailing partial record: a 140-character remainder gives 2
			// records and its last 10 characters are ignored; an empty remainder gives an empty
			// list.
			int cantidadElementos = restoCadena.Length / 65;

			for (int i = 0; i < cantidadElementos; i++){
				// Each record is read from offset 0 because restoCadena is cut by 65 characters at
				// the end of each pass.
				posicionInicial=0;

				MensajeAlturaTanque alturaTanque= new MensajeAlturaTanque();
				alturaTanque.FechaMedicion = this.fechaMedidcion;
				// Record layout: 2-digit tank, 1-digit product, 4-character status, 2 characters,
				// then seven eight-hex-digit values (volume, TC volume, amount to fill, height,
				// water height, temperature, water volume), 65 characters in all.
				alturaTanque.IdTanque= int.Parse(restoCadena.Substring (posicionInicial, 2));
				posicionInicial += 2;
				this.idProducto = int.Parse(restoCadena.Substring (posicionInicial, 1));
				posicionInicial ++;
				this.tankStatus = restoCadena.Substring (posicionInicial, 4);
				posicionInicial += 4;
				this.caracteres = restoCadena.Substring (posicionInicial, 2);
				posicionInicial += 2;
				alturaTanque.VolumenCalculado = Convert.ToDecimal(Hex32toFloat(restoCadena.Substring(posicionInicial, 8)));
				posicionInicial += 8;
				this.volumenTC= restoCadena.Substring(posicionInicial, 8);
				posicionInicial += 8;
				this.porLlenar = Convert.ToDecimal(Hex32toFloat(restoCadena.Substring(posicionInicial, 8)));
				// Total capacity is the current volume plus the amount still to fill, e.g. 1200
				// plus 800 gives 2000.
				alturaTanque.CapacidadTotal = alturaTanque.VolumenCalculado + this.porLlenar;
				posicionInicial += 8;
				alturaTanque.Altura = Convert.ToDecimal(Hex32toFloat(restoCadena.Substring(posicionInicial, 8)));
				posicionInicial += 8;
				alturaTanque.AlturaAgua = Convert.ToDecimal(Hex32toFloat(restoCadena.Substring(posicionInicial, 8)));
				posicionInicial += 8;
				alturaTanque.Temperatura = Convert.ToDecimal(Hex32toFloat(restoCadena.Substring(posicionInicial, 8)));
				posicionInicial += 8;
				alturaTanque.VolumenAgua = Convert.ToDecimal(Hex32toFloat(restoCadena.Substring(posicionInicial, 8)));
				posicionInicial += 8;
				lstAlturasTanque.Add (alturaTanque);
			    if (i < cantidadElementos - 1) { restoCadena = restoCadena.Substring (65);}
			}
		
		}

		/// <summary>
		/// Metodo que devuelve el valor real de un hexadecimal que viene en 32 bits.
		/// </summary>
		/// <returns>The hex32to float.</returns>
		/// <param name="Hex32Input">Hex32 input.</param>
		private static double Hex32toFloat(string Hex32Input)
		{
			// Same single-precision decoding as the tank-discharge class, returning 0 for text
			// that is not hex.
			double num = 0;
			UInt64 DenormLimit;
			if (UInt64.TryParse(Hex32Input, System.Globalization.NumberStyles.HexNumber, null, out DenormLimit))
			{
				double x = Math.Pow(2, 23);
				int sign = (DenormLimit & 0x80000000) == 0 ? 1 : -1;
				long exponent = ((long)(DenormLimit & 0x7F800000) >> 23) - 127;
				UInt64 mantissa = DenormLimit & 0x007FFFFF;

				if (mantissa == 0)
				{
					num =  sign * Math.Pow(2, exponent);
				}
				else
				{
					num = sign * (1 + mantissa / x) * Math.Pow(2, exponent);
				}
			}
			return num;
		}


	
		}

	/// <summary>
	/// Parses a semicolon-separated sale record that needs at least 22 parts; part 0 and parts 11
	/// to 13 are not read.
	/// </summary>
	public class MensajeVenta:Mensaje
	{
	public DateTime fechaFinVenta;
	public decimal cantidad;
	public decimal valor;
	public decimal cantidadFinal;
	public decimal valorFinal;
	public decimal cantidadInicial;
	public decimal valorInicial;
	public decimal precio;
	public int posicion;
	public int manguera;
	public string tipoPreset;
	public decimal valorPreset;
	public string placa;
	public int kilometraje;
	public string nit;
	public DateTime fechaIniVenta;
	public int numeroTerminalLocal;//Parametrizado por Software
	public int idProgramacion;
	public string numeroAutorizacionOnLine;
	public int idVentaLocal;//Para enviar al Servidor java
	public int numFactura;//RETORNAR EN LA FISCAL
		public MensajeVenta(Mensaje pMensaje){
			System.Globalization.CultureInfo enUS = new System.Globalization.CultureInfo("en-US");


			this.direccionMAC = pMensaje.direccionMAC;
			this.comando = pMensaje.comando;
			this.mensaje = pMensaje.mensaje;
			this.idEstacion = pMensaje.idEstacion;

			string[] varPartes = pMensaje.mensaje.Split(';');
			// The position is hexadecimal once P is removed, so P0A gives 10 and P10 gives 16.
			this.posicion = Convert.ToInt32(varPartes[1].Replace("P","")	,16);
			// Date and time parts are joined and parsed with the invariant culture as dd/MM/yy
			// HH:mm:ss; any other layout throws FormatException.
			this.fechaFinVenta =  DateTime.ParseExact((varPartes[2]+" "+varPartes[3]),"dd/MM/yy HH:mm:ss",System.Globalization.CultureInfo.InvariantCulture);
			// The hose number is decimal once G is removed, unlike the hex position.
			this.manguera = int.Parse(varPartes[4].Replace("G",""));

			// Numeric parts lose every D and are parsed with en-US rules, so a period is the
			// decimal separator and commas are accepted as group separators.
			this.precio = decimal.Parse(varPartes[5].Replace("D",""), enUS);
			// The preset code left after removing T maps 1 to D, 2 to V and 3 to F; any other code
			// gives an empty string.
			switch (varPartes[6].Replace("T",""))
			{
				case "1":
					this.tipoPreset="D";
					break;
				case "2":
					this.tipoPreset="V";
					break;
				case "3":
					this.tipoPreset="F";
					break;
				default:
					this.tipoPreset="";
					break;
			}
			this.valorPreset = decimal.Parse(varPartes[7].Replace("D",""), enUS);
			this.cantidad = decimal.Parse(varPartes[8].Replace("D",""), enUS);
			this.valor = decimal.Parse(varPartes[9].Replace("D",""), enUS);
			this.placa=varPartes[10];

			this.fechaIniVenta = DateTime.ParseExact((varPartes[14]+" "+varPartes[15]),"dd/MM/yy HH:mm:ss",System.Globalization.CultureInfo.InvariantCulture);
			// Parts 16 to 19 hold value before quantity, first for the start reading and then for
			// the end reading.
			this.valorInicial =  decimal.Parse(varPartes[16].Replace("D",""), enUS);
			this.cantidadInicial =  decimal.Parse(varPartes[17].Replace("D",""), enUS);
			this.valorFinal =  decimal.Parse(varPartes[18].Replace("D",""), enUS);
			this.cantidadFinal =  decimal.Parse(varPartes[19].Replace("D",""), enUS);
			// Part 20 is terminal-programming with the programming id in hex, e.g. 3-1F gives
			// terminal 3 and programming 31; with no dash or more than one, both become 0.
			string[] cadenaTerminal = varPartes[20].Split(new char[]{'-'});
			if (cadenaTerminal.Length ==2) {
				this.idProgramacion =Convert.ToInt32 (cadenaTerminal [1],16);
				this.numeroTerminalLocal = int.Parse (cadenaTerminal [0]);
			} else {
				this.idProgramacion = 0;
				this.numeroTerminalLocal = 0;
			}
			this.numeroAutorizacionOnLine = varPartes[21];
			// Set to 0 whatever the text contains.
			this.idVentaLocal = 0;
		}

		/// <summary>
		/// Leaves all fields at their type defaults.
		/// </summary>
		public MensajeVenta(){
		}
		}

	/// <summary>
	/// Adds no members of its own, so it differs from Mensaje only by its type.
	/// </summary>
	public class MensajeSolicitudEstadoActual:Mensaje
	{

	}
}
