/*
 * Maps the station's configuration and equipment from EstacionDA result tables into entity
 * objects. These cover the station itself, its SKY modules, dispensers with their positions,
 * islands, tanks, terminals, payment methods, Beagle mappings, Credibanco users and MercadoPago
 * orders. The class also passes writes straight through to the data layer for tank readings,
 * terminal updates and basket-sale links. The mappers follow one convention: columns indexed
 * directly must be present and convertible, while columns read through Dato are optional and fall
 * back to the type's default. Most methods let exceptions reach the caller; traerModulosEstacion
 * and traerIdEstacion catch them instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Entidades;
using TelleVo;

namespace IOTControl
{
    public class EstacionBL
    {
        //Todos los metodos de EstacionDA usados aqui cierran la conexion con Close(), por eso se reutiliza la instancia
        EstacionDA estacionDA = new EstacionDA();

        /// <summary>
        /// Valor de una columna, o null si la columna no viene o es nula (Convert.ToX(null) da el valor por defecto)
        /// </summary>
        internal static object Dato(DataRow fila, string columna)
        {
            // Checking Columns.Contains first lets one mapper accept result sets whose columns
            // differ. For example, a missing "FechaModificacion" gives null here and then
            // DateTime.MinValue after Convert.ToDateTime. Optional strings end up as "", since
            // Convert.ToString of a null object returns an empty string.
            return fila.Table.Columns.Contains(columna) && !fila.IsNull(columna) ? fila[columna] : null;
        }

        public List<EstacionModuloSKY> traerModulosEstacion(int pIdEstacion, string pIdModulo)
        {
            List<EstacionModuloSKY> modulos = new List<EstacionModuloSKY>();
            try
            {
                // Any exception from the query or from a row is swallowed below, for example a
                // null IdEstacion, which Convert.ToInt32 rejects. The method then returns the
                // modules mapped before the failure, possibly none.
                foreach (DataRow dr in estacionDA.traerModulosEstacion(pIdEstacion, pIdModulo).Rows)
                {
                    EstacionModuloSKY modulo = new EstacionModuloSKY();
                    modulo.IdEstacion = Convert.ToInt32(dr["IdEstacion"]);
                    modulo.IdModuloSKY = Convert.ToString(dr["IdModuloSKY"]);
                    // A null ParametrosConfig becomes "", because Convert.ToString of DBNull
                    // returns an empty string, so callers can split it without a null check.
                    modulo.ParametrosConfig = Convert.ToString(dr["ParametrosConfig"]);
                    modulo.Activo = Convert.ToBoolean(Dato(dr, "Activo"));
                    modulo.Precio = Convert.ToDecimal(Dato(dr, "Precio"));
                    modulo.FechaModificacion = Convert.ToDateTime(Dato(dr, "FechaModificacion"));
                    modulos.Add(modulo);
                }
            }
            catch (Exception)
            {
            }
            return modulos;
        }

        public Estacion traerEstacion(int pIdEstacion)
        {
            DataTable dt = estacionDA.traerEstacion(pIdEstacion);
            // When there is no row, the method returns a default Estacion rather than null. A
            // caller has to inspect a field such as IdEstacion to tell that no station was found.
            return dt.Rows.Count > 0 ? mapearEstacion(dt.Rows[0]) : new Estacion();
        }

        /// <summary>
        /// Convierte una fila de estacion (mismas columnas que PuntoredBL.TraerEstacionesSinCuentaPuntored) en Estacion
        /// </summary>
        internal static Estacion mapearEstacion(DataRow row)
        {
            Estacion estacion = new Estacion();
            Int32 value;
            estacion.Activo = Convert.ToBoolean(row["Activo"]);
            // DBNull and non-numeric text both fail TryParse and become -1. For example, "45"
            // gives 45, while "" or "A1" give -1.
            estacion.CodigoEDSSistema1 = Int32.TryParse(row["CodigoEDSSistema1"].ToString(), out value) ? value : -1;
            estacion.CodigoEDSSistema2 = Int32.TryParse(row["CodigoEDSSistema2"].ToString(), out value) ? value : -1;
            estacion.CodigoEDSSistema3 = Int32.TryParse(row["CodigoEDSSistema3"].ToString(), out value) ? value : -1;
            estacion.IdEstacion = Convert.ToInt32(row["IdEstacion"]);
            estacion.CodigoRedeban = Convert.ToString(row["CodigoRedeban"]);
            estacion.Direccion = Convert.ToString(row["Direccion"]);
            estacion.IdBandera = Convert.ToString(row["IdBandera"]);
            estacion.IdPropietarioEDS = Convert.ToInt32(row["IdPropietarioEDS"]);
            estacion.IdTipoSistema1 = Convert.ToString(row["IdTipoSistema1"]);
            estacion.IdTipoSistema2 = Convert.ToString(row["IdTipoSistema2"]);
            estacion.IdTipoSistema3 = Convert.ToString(row["IdTipoSistema3"]);
            estacion.mqttPass = Convert.ToString(row["mqttPass"]);
            estacion.mqttURL = Convert.ToString(row["mqttURL"]);
            estacion.mqttUser = Convert.ToString(row["mqttUser"]);
            estacion.Nit = Convert.ToString(row["Nit"]);
            estacion.NombreBandera = Convert.ToString(row["NombreBandera"]);
            estacion.NombreEstacion = Convert.ToString(row["NombreEstacion"]);
            estacion.NombrePropietario = Convert.ToString(row["NombrePropietario"]);
            estacion.Telefono = Convert.ToString(row["Telefono"]);
            //Datos que no todos los procedimientos traen
            estacion.IdControladorEDS = Convert.ToString(Dato(row, "IdControladorEDS"));
            estacion.PCC = Convert.ToString(Dato(row, "PCC"));
            estacion.mqttSSL = Convert.ToBoolean(Dato(row, "mqttSSL"));
            estacion.HorasCorte = Convert.ToString(Dato(row, "HorasCorte"));
            // The value is read from the column CerrarCorteTurno and copied into both
            // cerrarTurnoEnCorte and CerrarTurnoCorte, so the two properties agree after mapping.
            estacion.cerrarTurnoEnCorte = Convert.ToBoolean(Dato(row, "CerrarCorteTurno"));
            estacion.CerrarTurnoCorte = estacion.cerrarTurnoEnCorte;
            estacion.MacBeagle = Convert.ToString(Dato(row, "MacBeagle"));
            estacion.CalificacionDian = Convert.ToString(Dato(row, "CalificacionDian"));
            estacion.EncabezadoRecibo = Convert.ToString(Dato(row, "EncabezadoRecibo"));
            estacion.PieDePaginaRecibo = Convert.ToString(Dato(row, "PieDePaginaRecibo"));
            estacion.CortesProgramados = Convert.ToBoolean(Dato(row, "CortesProgramados"));
            // When the procedure doesn't return them, FechaServidor falls back to
            // DateTime.MinValue and NumCorte to 0.
            estacion.FechaServidor = Convert.ToDateTime(Dato(row, "FechaServidor"));
            estacion.NumCorte = Convert.ToInt32(Dato(row, "NumCorte"));
            estacion.Ambiente = Convert.ToString(Dato(row, "Ambiente"));
            return estacion;
        }

        /// <summary>
        /// Id de la estacion de un Beagle; -1 si la MAC no existe o hay error
        /// </summary>
        public int traerIdEstacion(string MacBeagle)
        {
            try
            {
                int idEstacion = estacionDA.traerIdEstacion(MacBeagle);
                // The data layer's 0 for an unknown MAC becomes -1. The caller therefore tests one
                // sentinel for both "not found" and "query failed".
                return idEstacion == 0 ? -1 : idEstacion;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        public List<Dispensador> traerDispensadoresEstacion(int pIdEstacion, string pImei, DataTable dtHorasFelices)
        {
            List<Dispensador> dispensadores = new List<Dispensador>();
            // One DispensadorBL serves the whole loop. Each dispenser runs its own positions
            // query, so N dispensers mean N+1 queries, and every call receives the same
            // dtHorasFelices table.
            DispensadorBL dispensadorBL = new DispensadorBL();
            foreach (DataRow dr in estacionDA.traerDispensadoresEstacion(pIdEstacion, pImei).Rows)
            {
                Dispensador dispensador = new Dispensador();
                dispensador.activo = Convert.ToBoolean(dr["Activo"]);
                dispensador.idDispensador = Convert.ToString(dr["IdDispensador"]);
                dispensador.idEstacion = Convert.ToInt32(dr["IdEstacion"]);
                // IdIsla, PPUx10, ProximoServicio, DigitosDinero and IpLocal are optional. When
                // absent they become 0, false, 0, 0 and "". With no try/catch, one bad required
                // column aborts the whole list.
                dispensador.idIsla = Convert.ToInt32(Dato(dr, "IdIsla"));
                dispensador.marca = Convert.ToString(dr["Marca"]);
                dispensador.modelo = Convert.ToString(dr["Modelo"]);
                dispensador.numeroDispensadorLocal = Convert.ToInt32(dr["NumeroDispensadorLocal"]);
                dispensador.numeroIslaLocal = Convert.ToInt32(dr["NumeroIslaLocal"]);
                dispensador.PPUx10 = Convert.ToBoolean(Dato(dr, "PPUx10"));
                dispensador.ProximoServicio = Convert.ToDecimal(Dato(dr, "ProximoServicio"));
                dispensador.digitosDinero = Convert.ToInt32(Dato(dr, "DigitosDinero"));
                dispensador.ipLocal = Convert.ToString(Dato(dr, "IpLocal"));
                dispensador.posicionesList = dispensadorBL.traerPosicionesDispensador(dispensador.idDispensador, dtHorasFelices);
                dispensadores.Add(dispensador);
            }
            return dispensadores;
        }

        public DataTable traerHoraFelizEstacion(int pIdEstacion)
        {
            // Returns the table as is, without mapping.
            return estacionDA.traerHoraFelizEstacion(pIdEstacion);
        }

        public List<Islero> traerIslerosEstacion(int pIdEstacion)
        {
            //IsleroDA.TraerIsleros usa el mismo procedimiento IOT_TraerIslerosEstacion
            return new IsleroBL().TraerIsleros(pIdEstacion);
        }

        public List<Tanque> traerTanques(int pIdEstacion)
        {
            List<Tanque> tanques = new List<Tanque>();
            foreach (DataRow dr in estacionDA.traerTanques(pIdEstacion).Rows)
            {
                Tanque tanque = new Tanque();
                tanque.activo = Convert.ToBoolean(dr["Activo"]);
                tanque.alturaTanque = Convert.ToDouble(dr["AlturaTanque"]);
                tanque.volumenTanque = Convert.ToDouble(dr["VolumenTanque"]);
                tanque.idEstacion = Convert.ToInt32(dr["IdEstacion"]);
                tanque.idProducto = Convert.ToInt32(dr["IdProducto"]);
                tanque.idTanque = Convert.ToInt32(dr["IdTanque"]);
                tanque.numeroTanqueLocal = Convert.ToInt32(dr["NumeroTanqueLocal"]);
                tanque.numeroTanqueVeederRoot = Convert.ToInt32(Dato(dr, "NumeroTanqueVeederRoot"));
                tanque.FechaActualizacion = Convert.ToDateTime(Dato(dr, "FechaActualizacion"));
                tanque.familiaProducto = Convert.ToString(Dato(dr, "FamiliaProducto"));
                tanque.nombreProducto = Convert.ToString(Dato(dr, "NombreProducto"));
                // This line runs after both parts are set. Tank 2 with product "Diesel" gives "2 -
                // Diesel"; with no NombreProducto column it gives "2 - ".
                tanque.numeroYNombreProducto = tanque.numeroTanqueLocal + " - " + tanque.nombreProducto;
                tanques.Add(tanque);
            }
            return tanques;
        }

        public List<Isla> traerIslasTurno(int pIdEstacion, string pPosicionesTurno)
        {
            List<Isla> islas = new List<Isla>();
            // pPosicionesTurno goes to the data layer unchanged. Every column below is required,
            // so a null FechaActualizacion throws.
            foreach (DataRow row in estacionDA.traerIslasTurno(pIdEstacion, pPosicionesTurno).Rows)
            {
                Isla isla = new Isla();
                isla.activo = Convert.ToBoolean(row["Activo"]);
                isla.FechaActualizacion = Convert.ToDateTime(row["FechaActualizacion"]);
                isla.IdEstacion = Convert.ToInt32(row["IdEstacion"]);
                isla.idIsla = Convert.ToInt32(row["IdIsla"]);
                isla.numeroLocal = Convert.ToInt32(row["NumeroIslaLocal"]);
                islas.Add(isla);
            }
            return islas;
        }

        public bool RegistrarVentaAutorizacionCanastilla(int idAutorizacionCreditoCanasta, int idVentaCanastilla)
        {
            return estacionDA.RegistrarVentaAutorizacionCanastilla(idAutorizacionCreditoCanasta, idVentaCanastilla);
        }

        public bool insertarAlturaTanque(int pIdTanque, DateTime pFechaMedicion, decimal pAltura, decimal pAlturaAgua, int pIdIUauario, string pTipoUsuario)
        {
            return estacionDA.insertarAlturaTanque(pIdTanque, pFechaMedicion, pAltura, pAlturaAgua, pIdIUauario, pTipoUsuario);
        }

        public bool insertarAlturaTanqueVeederRoot(int pIdEstacion, IOTMensajes.MensajeAlturaTanque pAlturaTanque)
        {
            return estacionDA.insertarAlturaTanqueVeederRoot(pIdEstacion, pAlturaTanque);
        }

        public bool insertarDescargueTanqueVeederRoot(IOTMensajes.MensajeVeederRootDescargueTanque vlMensajeDescargue)
        {
            return estacionDA.insertarDescargueTanqueVeederRoot(vlMensajeDescargue);
        }

        public string traerMacSkyVeederRoot(int idEstacion)
        {
            DataTable dt = estacionDA.traerMacSkyVeederRoot(idEstacion);
            // Reads the first column of the first row. An empty table and a null cell both give
            // "".
            return dt.Rows.Count > 0 ? Convert.ToString(dt.Rows[0][0]) : "";
        }

        public List<Terminal> traerTerminalesEstacion(int pIdEstacion)
        {
            return mapearTerminales(estacionDA.traerTerminalesEstacion(pIdEstacion));
        }

        public List<Terminal> traerTerminal(string pImei)
        {
            return mapearTerminales(estacionDA.traerTerminal(pImei));
        }

        /// <summary>
        /// The station-wide and single-IMEI lookups both use this mapper, so they build identical
        /// Terminal objects. An empty table gives an empty list.
        /// </summary>
        List<Terminal> mapearTerminales(DataTable dt)
        {
            List<Terminal> terminales = new List<Terminal>();
            foreach (DataRow dr in dt.Rows)
            {
                Terminal terminal = new Terminal();
                terminal.idEstacion = Convert.ToInt32(dr["IdEstacion"]);
                terminal.numeroTerminalLocal = Convert.ToInt32(dr["NumeroTerminalLocal"]);
                terminal.imei = Convert.ToString(dr["Imei"]);
                terminal.tipo = Convert.ToString(Dato(dr, "Tipo"));
                terminal.imprimir = Convert.ToBoolean(Dato(dr, "Imprimir"));
                terminal.lectorBanda = Convert.ToBoolean(Dato(dr, "LectorBanda"));
                terminal.Activo = Convert.ToBoolean(Dato(dr, "Activo"));
                // A missing FechaUltimaActualizacionCreditos becomes DateTime.MinValue, which is
                // earlier than any stored date.
                terminal.FechaUltimaActualizacionCreditos = Convert.ToDateTime(Dato(dr, "FechaUltimaActualizacionCreditos"));
                terminales.Add(terminal);
            }
            return terminales;
        }

        public List<FormaPago> traerFormasPago(int pIdEstacion)
        {
            List<FormaPago> formasPago = new List<FormaPago>();
            foreach (DataRow dr in estacionDA.traerFormasPago(pIdEstacion).Rows)
            {
                FormaPago formaPago = new FormaPago();
                formaPago.idFormaPago = Convert.ToString(dr["IdFormaPago"]);
                formaPago.formaPago = Convert.ToString(dr["FormaPago"]);
                // When VisiblePOS is absent, it reads as false.
                formaPago.visiblePOS = Convert.ToBoolean(Dato(dr, "VisiblePOS"));
                formasPago.Add(formaPago);
            }
            return formasPago;
        }

        public List<MapeoBeagleModel> traerMapeoBeagle(int pIdEstacion)
        {
            List<MapeoBeagleModel> mapeo = new List<MapeoBeagleModel>();
            foreach (DataRow dr in estacionDA.traerMapeoBeagle(pIdEstacion).Rows)
            {
                MapeoBeagleModel temp = new MapeoBeagleModel();
                temp.IdDispensador = Convert.ToString(dr["IdDispensador"]);
                temp.IdEstacion = Convert.ToInt32(dr["IdEstacion"]);
                temp.IdPosicion = Convert.ToInt32(dr["IdPosicion"]);
                mapeo.Add(temp);
            }
            return mapeo;
        }

        public List<MapeoBeagleResolucionModel> traerMapeoBeagleResolucion(int pIdEstacion)
        {
            List<MapeoBeagleResolucionModel> mapeo = new List<MapeoBeagleResolucionModel>();
            foreach (DataRow dr in estacionDA.traerMapeoBeagleResolucion(pIdEstacion).Rows)
            {
                MapeoBeagleResolucionModel temp = new MapeoBeagleResolucionModel();
                // All five resolution columns are required, and a null in any of them throws and
                // stops the mapping.
                temp.IdResolucion = Convert.ToInt32(dr["IdResolucion"]);
                temp.NumPosLocal = Convert.ToInt32(dr["NumPosLocal"]);
                temp.RangoInicial = Convert.ToInt32(dr["RangoInicial"]);
                temp.RangoFinal = Convert.ToInt32(dr["RangoFinal"]);
                temp.ResolucionComun = Convert.ToBoolean(dr["ResolucionComun"]);
                mapeo.Add(temp);
            }
            return mapeo;
        }

        /// <summary>
        /// Ultimo IdVentaLocal de la estacion; 0 si no hay ventas
        /// </summary>
        public int traerIdVenta(int idEstacion)
        {
            DataTable dt = estacionDA.traerIdVenta(idEstacion);
            // The IsNull test covers a row whose first value is NULL, as well as an empty table;
            // both give 0.
            return dt.Rows.Count > 0 && !dt.Rows[0].IsNull(0) ? Convert.ToInt32(dt.Rows[0][0]) : 0;
        }

        public List<Datafono> traerDatafonos(int pIdEstacion)
        {
            return new DatafonoBL().traerDatafonos(pIdEstacion);
        }

        public List<UsuarioCredibanco> traerUsuariosCredibanco(int idEstacion)
        {
            List<UsuarioCredibanco> usuarios = new List<UsuarioCredibanco>();
            foreach (DataRow dr in estacionDA.traerUsuariosCredibanco(idEstacion).Rows)
            {
                UsuarioCredibanco usuario = new UsuarioCredibanco();
                usuario.idEstacion = Convert.ToInt32(dr["IdEstacion"]);
                usuario.Usuario = Convert.ToString(dr["Usuario"]);
                usuario.Clave = Convert.ToString(dr["Clave"]);
                usuario.CodigoUnico = Convert.ToString(dr["CodigoUnico"]);
                // Comercio and Correo are optional and become "" when absent.
                usuario.Comercio = Convert.ToString(Dato(dr, "Comercio"));
                usuario.Correo = Convert.ToString(Dato(dr, "Correo"));
                usuarios.Add(usuario);
            }
            return usuarios;
        }

        public bool actualizarTerminal(Terminal pTerminal)
        {
            return estacionDA.actualizarTerminal(pTerminal);
        }

        /// <summary>
        /// Orden de MercadoPago de una venta; una orden vacia si no existe (los llamadores la usan sin validar)
        /// </summary>
        public OrdenMercadoPagoModel ObtenerOrdenMercadoPagoByIdVentaLocal(int idEstacion, string idVentaLocal)
        {
            // The empty order is created before the query and filled only from the first row, so
            // any further rows are ignored.
            OrdenMercadoPagoModel orden = new OrdenMercadoPagoModel();
            DataTable dt = estacionDA.ObtenerOrdeMercadoPagoByIdVentaLocal(idEstacion, idVentaLocal);
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                orden.IdOrden = Convert.ToInt32(dr["IdOrden"]);
                orden.IdEstacion = Convert.ToInt32(dr["IdEstacion"]);
                orden.Fecha = Convert.ToDateTime(Dato(dr, "Fecha"));
                orden.IdVenta = Convert.ToDecimal(Dato(dr, "IdVenta"));
                orden.ExternalReference = Convert.ToString(Dato(dr, "ExternalReference"));
                orden.Valor = Convert.ToDouble(Dato(dr, "Valor"));
                orden.Sincronizada = Convert.ToBoolean(Dato(dr, "Sincronizada"));
                orden.OrdenGenerada = Convert.ToBoolean(Dato(dr, "OrdenGenerada"));
                orden.Id = Convert.ToString(Dato(dr, "Id"));
                orden.OrderStatus = Convert.ToString(Dato(dr, "OrderStatus"));
                // The property Fk_IdTurno is filled from the column IdTurno and is 0 when that
                // column is absent.
                orden.Fk_IdTurno = Convert.ToInt32(Dato(dr, "IdTurno"));
                orden.Identificador = Convert.ToString(Dato(dr, "Identificador"));
                orden.IdPosicion = Convert.ToInt32(Dato(dr, "IdPosicion"));
            }
            return orden;
        }
    }
}
