/*
 * Wraps an incoming message text and topic in a parsed Mensaje, then stores and dispatches it by
 * command. The command can set a position state, add a sale, store tank heights or store a tank
 * delivery.
 */
using System;
using System.Data;
using TelleVo;
using IOTMensajes;
namespace IOTControl
{
	public class MensajeBL
	{
		public Mensaje paquete;
		public string mensaje;
		public string topic;
		/// <summary>
		/// Mensaje parses the topic and text in its constructor, and any parse error reaches the
		/// caller.
		/// </summary>
		public MensajeBL(string pMensaje, string pTopic)
		{
			try
			{
				this.mensaje = pMensaje;
				this.topic = pTopic;
				this.paquete = new Mensaje(pTopic, pMensaje);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		public void insertarPaquete(string pLogMsg)
		{
			MensajeDA mensajeDA = new MensajeDA();
			// A pLogMsg of "1" stores every raw packet, and "0" stores only AT+RA packets. Any
			// other value stores no raw packet.
			if (pLogMsg == "1")
			{
				mensajeDA.insertarPaquete(this.paquete);
			}
			else
			{
				if (pLogMsg == "0" && this.paquete.comando == "AT+RA")
				{
					mensajeDA.insertarPaquete(this.paquete);
				}
			}
			// The commands are checked in order and the first match returns. Other commands are
			// only logged by the branch above.
			if (this.paquete.comando == "AT+R0")
			{
				MensajeEstado mensaje = new MensajeEstado(this.paquete);
				mensajeDA.insertarEstadoPosicion(mensaje);
				return;
			}
			if (this.paquete.comando == "AT+RA")
			{
				MensajeVenta mensaje2 = new MensajeVenta(this.paquete);
				VentaBL ventaBL = new VentaBL();
				ventaBL.insertarVenta(mensaje2);
				Console.Write("Ingresa Venta" + DateTime.Now.ToString());
				return;
			}
			// AT+RV packets are told apart by content: Di201 carries tank heights, and Di20C
			// carries deliveries.
			if (this.paquete.comando == "AT+RV" && this.paquete.mensaje.StartsWith("AT+RV;") && this.paquete.mensaje.Contains("Di201"))
			{
				try
				{
					MensajeVeederRootInventario mensajeVeederRootInventario = new MensajeVeederRootInventario(this.paquete);
					EstacionBL estacionBL = new EstacionBL();
					for (int i = 0; i < mensajeVeederRootInventario.lstAlturasTanque.Count; i++)
					{
						// The station id from the parsed message is parsed to int for each height
						// stored.
						estacionBL.insertarAlturaTanqueVeederRoot(int.Parse(((Mensaje)mensajeVeederRootInventario).idEstacion), mensajeVeederRootInventario.lstAlturasTanque[i]);
					}
					Console.Write("Ingresa Veeder" + DateTime.Now.ToString());
					return;
				}
				catch
				{
					return;
				}
			}
			if (this.paquete.comando == "AT+RV" && this.paquete.mensaje.StartsWith("AT+RV;") && this.paquete.mensaje.Contains("Di20C"))
			{
				try
				{
					MensajeVeederRootDescargueTanque mensajeVeederRootDescargueTanque = new MensajeVeederRootDescargueTanque(this.paquete);
					EstacionBL estacionBL2 = new EstacionBL();
					// A delivery is stored only when it reports at least one entry.
					if (mensajeVeederRootDescargueTanque.numeroEntregas > 0)
					{
						estacionBL2.insertarDescargueTanqueVeederRoot(mensajeVeederRootDescargueTanque);
					}
					Console.Write("Ingresa Descargue Veeder" + DateTime.Now.ToString());
					return;
				}
				catch
				{
					return;
				}
			}
		}
		/// <summary>
		/// Reads the latest stored messages straight from the data layer.
		/// </summary>
		public DataTable traerUltimosMensajes()
		{
			MensajeDA mensajeDA = new MensajeDA();
			return mensajeDA.traerUltimosMensajes();
		}
	}
}
