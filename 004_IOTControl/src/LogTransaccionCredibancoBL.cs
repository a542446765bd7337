/*
 * Business logic for card-gateway transaction logs. Each method creates its own
 * LogTransaccionCredibancoDA for storage and, when the gateway is involved, a CredibancoBL to get
 * tokens, query replies, send voids or delete transactions. Transaction ids are read by range: ids
 * above 10000 are voids, and their base payment id is the id minus 10000. A base id below 100
 * means a Venta; any other base id means a VentaCanastilla. Comma-separated creation data is read
 * by position: field 5 is the sale id and field 6 is the attendant. anularLogTransacciones sends a
 * void and records it as pending. sincronizarTransaccionesPendientes later polls the gateway for
 * each pending row and settles it, and the islero methods find and close one attendant's pending
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Entidades;
using TelleVo;



namespace IOTControl
{
    public class LogTransaccionCredibancoBL
    {

        /// <summary>
        /// Inserta log de transaccion.
        /// </summary>
        /// <param name="pIdEstacion"></param>
        /// <param name="pIdTransaccion"></param>
        /// <param name="pData"></param>
        /// <param name="pResp"></param>
        /// <returns>true si se pudo insertar, false si no</returns>
        public bool insertarLogTransaccionCredibanco(int pIdEstacion, string pIdTransaccion, string pData, string pResp)
        {

            // Returns the data layer's result unchanged.
            return (new LogTransaccionCredibancoDA().insertarLogTransaccionCredibanco(pIdEstacion, pIdTransaccion, pData, pResp));

        }
        public bool actualizarTransaccionCredibanco(string pIdLogTransaccion, string estado)
        {
            LogTransaccionCredibancoDA da = new LogTransaccionCredibancoDA();
            // Sets the log row's status text, for example PROCESO, APROBADA or ANULADA as used
            // elsewhere in this class.
            return (da.actualizarTransaccionEstado(pIdLogTransaccion, estado));

        }
        /// <summary>
        /// Returns the gateway reply when the void is accepted. On failure it returns error text,
        /// the gateway's own reply, an empty string, null or an exception message, so callers
        /// cannot tell success from the return type alone.
        /// </summary>
        public string anularLogTransacciones(int pIdEstacion, string pIdLogTransaccion)
        {
            string msg = "";
            LogTransaccionCredibancoDA da = new LogTransaccionCredibancoDA();
            CredibancoBL cbl = new CredibancoBL();

            //arma los datos
            string[] data = da.traerDataAnulacion(pIdEstacion, pIdLogTransaccion).Split(';');
            // traerDataAnulacion is expected to return "transactionId;creationData;series". Fewer
            // than three parts throws IndexOutOfRangeException here, outside the try block.
            string idTransaccion = data[0];
            string oldData = data[1];
            string serie = data[2];
            string[] a = data[1].Split(',');
            // The series replaces field 5 of the creation data sent with the void, while oldData
            // keeps the unmodified string for the pending record.
            a[5] = serie;


            data[1] = "";
            // Rejoins the fields with commas and no trailing comma. For example, fields [a,b,c]
            // become "a,b,c", the same as string.Join(",", a).
            for (int i = 0; i < a.Length; i++) { if (i + 1 == a.Length) { data[1] += a[i]; } else { data[1] += a[i] + ","; } }

            //obtiene el token de credibanco.
            string token = cbl.SolicitarToken(pIdEstacion);
            // SolicitarToken returns "token;expiry". The empty or null check must come before
            // Split, and a value with no ';' would throw on index 1.
            if (token == "" || token == null) { return ("Ocurrió un error obteniendo el token"); }
            string tokenStr = token.Split(';')[0];
            DateTime tokenExp = DateTime.Parse(token.Split(';')[1]); // <- esta es la fecha de la expiración del token

            if (tokenStr == null || tokenStr == "") { return ("Ocurrió un error obteniendo el token: verifique su conexión e intente de nuevo"); }
            // The values 80 and 81 come back in the token position as status codes rather than
            // tokens.
            if (tokenStr == "80") { return ("Ocurrió un error obteniendo el token: el modulo no está activo para la estación"); }
            if (tokenStr == "81") { return ("Ocurrió un error obteniendo el token: el modulo no está configurado"); }

            //ENVIAR LA ANULACION 
            string credenciales = "";
            // The void is sent under the original id plus 10000; for example, id 42 becomes
            // "10042". sincronizarTransaccionesPendientes relies on this offset to treat the row
            // as a void. The credentials come back through the out parameter and are stored with
            // the pending row.
            msg = cbl.DatosAnulacion(pIdEstacion, ((Convert.ToInt32(idTransaccion)) + 10000).ToString(), data[1], tokenStr, "S", out credenciales);
            if (msg == "" || msg == null) { return (msg); }
            // The reply's first field is read as "key:code". Any code other than 00 returns the
            // reply as the error text. A first field without ':' throws.
            if (msg.Split(',')[0].Split(':')[1] != "00") { return msg; }
            try
            {
                // The original log is marked PROCESO. A pending row with estado 0 is then
                // inserted, with the original creation data and no sale, so the sync loop later
                // polls the gateway for the void.
                bool b = da.actualizarTransaccionEstado(pIdLogTransaccion, "PROCESO");
                da.insertarTransaccionEstado(((Convert.ToInt32(idTransaccion)) + 10000).ToString(), tokenStr, oldData, "", 0, DateTime.Now, pIdEstacion, (Venta)null, credenciales);

                // The pending row is inserted even when the status update returns false; the
                // method then reports an empty string.
                if (!b) { return ""; }
            }
            catch (Exception ex)
            {
                // Only exceptions from the two database steps above are turned into their message.
                return ex.Message;
            }

            return msg;


        }
        /// <summary>
        /// Trae todas las transacciones de una estación.
        /// </summary>
        /// <param name="pIdEstacion"></param>
        /// <returns>List de LogTransacionCredibancoModelGV</returns>
        public List<LogTransaccionCredibancoModelGV> traerTransacciones(int pIdEstacion)
        {
            // One CredibancoBL serves every row, because rows in PROCESO are checked against the
            // gateway while the list is built.
            CredibancoBL chBl = new CredibancoBL();
            try
            {
                LogTransaccionCredibancoDA da = new LogTransaccionCredibancoDA();
                List<LogTransaccionCredibancoModelGV> listaModel = new List<LogTransaccionCredibancoModelGV>();

                // Only the first table of the returned DataSet is read.
                foreach (DataRow dr in da.traerTransacciones(pIdEstacion).Tables[0].Rows)
                {
                    LogTransaccionCredibancoModelGV model = new LogTransaccionCredibancoModelGV();
                    model.IdLogTransaccion = Convert.ToInt32(dr["IdLogTransaccion"]);
                    model.IdTransaccion = Convert.ToString(dr["IdTransaccion"]);
                    string[] cadenaCreacion = Convert.ToString(dr["DataCreacion"]).Split(',');
                    string[] cadenaRespuesta = Convert.ToString(dr["DataRespuesta"]).Split(',');
                    model.Datafono = Convert.ToString(dr["AliasDatafono"]);
                    // Field 6 of the creation data is the cashier, and field 3 of the response
                    // data is the net value. Shorter strings or non-numeric values throw, and the
                    // whole method then returns null.
                    model.IdCajero = cadenaCreacion[6];
                    model.Recibo = Convert.ToString(dr["NumRecibo"]);
                    model.Fecha = Convert.ToDateTime(dr["Fecha"]);
                    model.ValorNeto = Convert.ToInt32(cadenaRespuesta[3]);
                    model.IdVenta = Convert.ToInt32(dr["IdVenta"]);
                    model.Anulada = Convert.ToBoolean(dr["Anulada"]);
                    model.Estado = Convert.ToString(dr["Estado"]);
                    if (model.Estado == "PROCESO")
                    {
                        // With no annulment date the database row is set to APROBADA. The model
                        // still says PROCESO, and the gateway check below still runs for it.
                        if (dr["FechaAnulacion"] == DBNull.Value)
                        {
                            da.actualizarTransaccionEstado(model.IdLogTransaccion.ToString(), "APROBADA");

                        }
                        // A token is requested for every PROCESO row. An empty token discards all
                        // rows built so far and returns an empty list.
                        string token = chBl.SolicitarToken(pIdEstacion);
                        if (token == "" || token == null) { return new List<LogTransaccionCredibancoModelGV>(); }
                        string tokenStr = token.Split(';')[0];
                        DateTime tokenExp = DateTime.Parse(token.Split(';')[1]); // <- esta es la fecha de la expiración del token

                        string msg = chBl.Respuesta(pIdEstacion, tokenStr, model.Recibo);

                        // A reply with code 00 and more than two fields is taken as annulled in
                        // both the model and the database. For example, "c:00,x" leaves the row as
                        // it is, while "c:00,x,y" marks it ANULADA.
                        if (msg != null && msg != "" && msg.Split(',').Length >= 2)
                        {
                            if (msg.Split(',')[0].Split(':')[1] == "00")
                            {
                                if (msg.Split(',').Length > 2)
                                {
                                    model.Estado = "ANULADA";
                                    da.actualizarTransaccionEstado(model.IdLogTransaccion.ToString(), "ANULADA");
                                }
                            }
                        }
                    }
                    listaModel.Add(model);
                }
                return listaModel;
            }
            catch (Exception) { return null; }
        }

        /// <summary>
        /// Inserta una transacción en estado Pendiente APROBADA (1), o ANULADA (0)
        /// </summary>
        /// <param name="idTransaccion"></param>
        /// <param name="token"></param>
        /// <param name="data"></param>
        /// <param name="pCodigoUnicoCredibanco"></param>
        /// <param name="estado"></param>
        /// <param name="utcNow"></param>
        /// <param name="pIdEstacion"></param>
        /// <param name="pVenta"></param>
        /// <param name="credenciales"></param>
        /// <returns></returns>
        internal bool insertarTransaccionEstado(string idTransaccion, string token, string data, string pCodigoUnicoCredibanco, int estado, DateTime utcNow, int pIdEstacion, Venta pVenta, string credenciales)
        {
            // Returns true whenever the data layer does not throw; its own result is not checked.
            try
            {
                LogTransaccionCredibancoDA da = new LogTransaccionCredibancoDA();
                da.insertarTransaccionEstado(idTransaccion, token, data, pCodigoUnicoCredibanco, estado, utcNow, pIdEstacion, pVenta, credenciales);
                return true;
            }
            catch (Exception) { return false; }
        }
        /// <summary>
        /// Overload for VentaCanastilla sales with the same contract: true unless the insert
        /// throws.
        /// </summary>
        public bool insertarTransaccionEstado(string idTransaccion, string token, string data, string pCodigoUnicoCredibanco, int estado, DateTime dateTime, int pIdEstacion, VentaCanastilla pVentaCanastilla, string credenciales)
        {
            try
            {
                LogTransaccionCredibancoDA da = new LogTransaccionCredibancoDA();
                da.insertarTransaccionEstado(idTransaccion, token, data, pCodigoUnicoCredibanco, estado, dateTime, pIdEstacion, pVentaCanastilla, credenciales);
                return true;
            }
            catch (Exception) { return false; }
        }
        /// <summary>
        /// The sync loop passes estado 1 to close a pending row once it has been settled.
        /// </summary>
        internal bool actualizarTransaccionEstadoEstado(string idTransaccion, int estado, int pIdEstacion)
        {
            try
            {
                LogTransaccionCredibancoDA da = new LogTransaccionCredibancoDA();
                da.actualizarTransaccionEstadoEstado(idTransaccion, estado, pIdEstacion);
                return true;
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// Recibe una tabla y la parte en otra tabla con un limite de registros a tomar.
        /// </summary>
        /// <param name="originalTable">Tabla original</param>
        /// <param name="batchSize">numero de registros a tomar por linea.</param>
        /// <returns></returns>
        private List<DataTable> SplitTable(DataTable originalTable, int batchSize)
        {
            // Splits rows into tables of at most batchSize rows, named Table_1, Table_2 and so on.
            // For example, 5 rows with batchSize 2 give tables of 2, 2 and 1 rows. An empty table
            // gives an empty list.
            List<DataTable> tables = new List<DataTable>();

            int i = 0;
            int j = 1;
            // Clone copies only the schema, and each row is copied through ItemArray into the new
            // table.
            DataTable newDt = originalTable.Clone();
            newDt.TableName = "Table_" + j;
            newDt.Clear();

            int z = 0;
            foreach (DataRow row in originalTable.Rows)
            {
                DataRow newRow = newDt.NewRow();
                newRow.ItemArray = row.ItemArray;
                newDt.Rows.Add(newRow);
                i++;

                // The second condition flushes the last, partial batch. With batchSize 0 or less,
                // i never matches, so all rows end up in one table.
                if (i == batchSize || z + 1 >= originalTable.Rows.Count)
                {
                    tables.Add(newDt);
                    j++;
                    newDt = originalTable.Clone();
                    newDt.TableName = "Table_" + j;
                    newDt.Clear();
                    i = 0;
                }
                z++;
            }

            return tables;
        }
        public DataTable traerTransacPendientes()
        {
            // Pending rows for every station; this overload takes no station id.
            return new LogTransaccionCredibancoDA().traerTransaccionesPendientes();

        }
        /// <summary>
        /// Polls the gateway for each pending row, in table order, and settles its sale and log
        /// state. A row is left pending when the reply is empty, when code 00 or 0 comes with fewer
        /// than 18 fields, when the code is 04, or when a sale void fails. Those rows are retried
        /// on the next run.
        /// </summary>
        public bool sincronizarTransaccionesPendientes(DataTable pendientes)
        {
            try
            {



                LogTransaccionCredibancoDA da = new LogTransaccionCredibancoDA();
                
                CredibancoBL ch = new CredibancoBL();
                string tokenStr = string.Empty;
                // actIsland set to -1 forces a token request on the first row. Later rows of the
                // same station reuse the token until it is near expiry.
                DateTime tokenExp = DateTime.Now;
                // Every row is measured against this single instant taken at the start, so the
                // one-day limit is the same for all rows in a run.
                DateTime ahora = DateTime.Now;
                int actIsland = -1; //para la desconexión y reconexión
                foreach (DataRow dr in pendientes.Rows)
                {
                    //Trae la respuesta del gateway, en caso de venir una aprobada o anulada actualiza su venta.
                    bool estado = Convert.ToBoolean(dr["Estado"]);
                    DateTime fecha = Convert.ToDateTime(dr["Fecha"]);

                    string idTransaccion = Convert.ToString(dr["IdTransaccion"]);
                    int idEstacion = Convert.ToInt32(dr["IdEstacion"]);
                    string dataCredibanco = Convert.ToString(dr["DataCreacion"]);
                    string codigoUnico = Convert.ToString(dr["CodigoUnico"]);



                    // The sale id comes from field 5 of the creation data. A non-numeric value
                    // throws and ends the whole run with false.
                    int idVenta = int.Parse(dataCredibanco.Split(',')[5]);

                    // The credentials are stored as a ';'-separated string. Its first three parts
                    // get the token, and part 0 is also used for the reply query.
                    string[] cred = Convert.ToString(dr["Credenciales"]).Split(';');
                    string logTx = "IdVenta: " + idVenta.ToString() +
                                        " | IdTransaccion: " + idTransaccion +
                                        " | IdEstacion: " + idEstacion.ToString() +
                                         " | Respuesta: ";

                    Venta venta = null;
                    VentaCanastilla vCanastilla = null;
                    // Payment ids below 100 carry a Venta in JsonVenta, and payment ids from 100
                    // to 9999 carry a VentaCanastilla. Void rows deserialize neither.
                    if (Convert.ToInt32(idTransaccion) < 10000)
                    {
                        if (Convert.ToInt32(idTransaccion) < 100)
                        {
                            venta = JsonService.DeserializeJSon<Venta>(Convert.ToString(dr["JsonVenta"]));
                        }
                        else
                        {
                            vCanastilla = JsonService.DeserializeJSon<VentaCanastilla>(Convert.ToString(dr["JsonVenta"]));
                        }
                    }

                    // A new token is requested when the station differs from the previous row, or
                    // when the cached expiry plus two minutes is earlier than UtcNow.
                    if (idEstacion != actIsland || tokenExp.AddMinutes(2) < DateTime.UtcNow)
                    {
                        actIsland = idEstacion;
                        string token = ch.SolicitarToken(cred[0], cred[1], cred[2]);
                        // There is no empty check on this token. A value without ';' throws and
                        // the method returns false.
                        tokenExp = Convert.ToDateTime(token.Split(';')[1]);
                        token = token.Split(';')[0];
                        tokenStr = token;
                    }

                    //Anulacion
                    if (Convert.ToInt32(idTransaccion) > 10000)
                    {
                        // A void older than one day relative to ahora is not queried. Its sale's
                        // log goes back to APROBADA under the base id, the pending row is closed
                        // and a RESCR operation is logged.
                        if (fecha.AddDays(1) < ahora)
                        {

                            this.actualizarTransaccionCredibancoPorVenta(idVenta, idEstacion, "APROBADA", (Convert.ToInt32(idTransaccion) - 10000).ToString());
                            this.actualizarTransaccionEstadoEstado(idTransaccion, 1, idEstacion);
                            LogOperacionBL logO = new LogOperacionBL();
                            logO.insertarOperacionWeb(DateTime.Now, DateTime.Now, idTransaccion, " Se venció el limite para la transacción (1 dia) " + fecha.ToString() + "- "+DateTime.Now.ToString(), "RESCR", "CRBA", actIsland, idVenta);
                            logTx += "Tiempo transacción vencido (1 dia)";
                            continue;
                        }
                        // An empty or null reply skips the row without closing it, so it is
                        // queried again on the next run.
                        string respStr = ch.Respuesta(cred[0], idTransaccion, tokenStr);
                        logTx += respStr;
                        if (respStr == "" || respStr == null) { continue; }
                        string[] resp = respStr.Split(',');
                        // The response code is the text after the first ':' in the first comma
                        // field.
                        string respCode = resp[0].Split(':')[1];
                        if (respCode == "00" || respCode == "0")
                        {
                            //anulacion
                            if (resp.Length < 18)
                            {
                                if (fecha.AddDays(1) < ahora)
                                {

                                    this.actualizarTransaccionEstadoEstado(idTransaccion, 1, idEstacion);
                                    LogOperacionBL logO = new LogOperacionBL();
                                    logO.insertarOperacionWeb(DateTime.Now, DateTime.Now, idTransaccion, respStr + " || Se venció el limite para la transacción (1 dia) " + fecha.ToString() + "-" + DateTime.Now.ToString(), "RESCR", "CRBA", actIsland, idVenta);
                                    this.actualizarTransaccionCredibancoPorVenta(idVenta, idEstacion, "APROBADA", (Convert.ToInt32(idTransaccion) - 10000).ToString());
                                }
                                continue;
                            }
                            else
                            {

                                CredibancoBL chBl = new CredibancoBL();
                                LogOperacionBL logO = new LogOperacionBL();
                                // Only code 00 voids the sale. Code 0 with a full reply is logged
                                // as RESCR, closed, and the log goes back to APROBADA.
                                if (respCode == "00")
                                {
                                    string secondData = resp[5];
                                    new VentaBL();
                                    bool anulada = false;
                                    // The base id decides which kind of sale is voided. For
                                    // example, 10042 gives 42, which uses anularVenta, and 10150
                                    // gives 150, which uses anularVentaCanastilla.
                                    if (int.Parse(idTransaccion) - 10000 < 100)
                                    {
                                       
                                        anulada = chBl.anularVenta(idVenta, idEstacion);
                                       
                                    }
                                    else if (int.Parse(idTransaccion) - 10000 >= 100)
                                    {
                                        
                                        anulada = chBl.anularVentaCanastilla(idVenta, idEstacion);
                                    }
                                    // If the sale void fails, nothing is updated, so the pending
                                    // row stays open and is tried again on the next run.
                                    if (anulada)
                                    {

                                        logO.insertarOperacionWeb(DateTime.Now, DateTime.Now, idTransaccion, respStr, "NULCR", "CRBA", actIsland, idVenta);
                                        this.actualizarTransaccionCredibancoPorVenta(idVenta, idEstacion, "ANULADA", (Convert.ToInt32(idTransaccion) - 10000).ToString());
                                        this.actualizarTransaccionEstadoEstado(idTransaccion, 1, idEstacion);
                                    }

                                }
                                else
                                {
                                    logO = new LogOperacionBL();
                                    logO.insertarOperacionWeb(DateTime.Now, DateTime.Now, idTransaccion, respStr, "RESCR", "CRBA", actIsland, idVenta);
                                    this.actualizarTransaccionEstadoEstado(idTransaccion, 1, idEstacion);
                                    this.actualizarTransaccionCredibancoPorVenta(idVenta, idEstacion, "APROBADA", (Convert.ToInt32(idTransaccion) - 10000).ToString());
                                }

                            }
                            //fin anulacion
                        }
                        else if (respCode != "04")
                        {
                            this.actualizarTransaccionEstadoEstado(idTransaccion, 1, idEstacion);
                            LogOperacionBL logO = new LogOperacionBL();
                            logO.insertarOperacionWeb(DateTime.Now, DateTime.Now, idTransaccion, respStr, "RESCR", "CRBA", actIsland, idVenta);
                            this.actualizarTransaccionCredibancoPorVenta(idVenta, idEstacion, "APROBADA", (Convert.ToInt32(idTransaccion) - 10000).ToString());
                        }

                    }//FIN ANULACION
                    else
                    { //transacciones pagos

                        // Payment rows use the same reply format and code rules as voids.
                        string respStr = ch.Respuesta(cred[0], idTransaccion, tokenStr);

                        logTx += respStr;

                        if (respStr == "" || respStr == null) { continue; }
                        string[] resp = respStr.Split(',');
                        string respCode = resp[0].Split(':')[1];
                        if (respCode == "00" || respCode == "0")
                        {

                            //pago
                            if (resp.Length >= 18)
                            {

                                CredibancoBL chBl = new CredibancoBL();
                                LogOperacionBL logO = new LogOperacionBL();




                                if (respCode == "00")
                                {
                                    // Field 5 of the reply is passed as secondData to record the
                                    // payment against the deserialized sale.
                                    string secondData = resp[5];

                                    if (Convert.ToInt32(idTransaccion) < 100)
                                    {
                                        chBl.insertarPagoVenta(venta, idTransaccion, secondData, respStr);
                                        this.actualizarTransaccionEstadoEstado(idTransaccion, 1, idEstacion);

                                    }
                                    else
                                    {
                                        chBl.insertarPagoVentaCanastilla(vCanastilla, idTransaccion, secondData, respStr);
                                        this.actualizarTransaccionEstadoEstado(idTransaccion, 1, idEstacion);

                                    }
                                    

                                   logO.insertarOperacionWeb(DateTime.Now, DateTime.Now, idTransaccion, respStr, "RESCR", "CRBA", actIsland, idVenta);
                                   // The log row inserted here, with the creation data and the
                                   // reply, is what traerTransacciones later lists.
                                   this.insertarLogTransaccionCredibanco(idEstacion, idTransaccion, dataCredibanco, respStr);


                                }
                                else
                                {
                                    // Code 0 with a full reply logs the operation and closes the
                                    // row without recording a payment.
                                    logO = new LogOperacionBL();
                                    logO.insertarOperacionWeb(DateTime.Now, DateTime.Now, idTransaccion, respStr, "RESCR", "CRBA", actIsland, idVenta);
                                    if (Convert.ToInt32(idTransaccion) < 100)
                                    {
                                        this.actualizarTransaccionEstadoEstado(idTransaccion, 1, idEstacion);
                                    }
                                    else
                                    {
                                        this.actualizarTransaccionEstadoEstado(idTransaccion, 1, idEstacion);
                                    }
                                }
                            }
                        }
                        else if (respCode != "04")
                        {
                            if (Convert.ToInt32(idTransaccion) < 100)
                            {
                                this.actualizarTransaccionEstadoEstado(idTransaccion, 1, idEstacion);
                            }
                            else
                            {
                                this.actualizarTransaccionEstadoEstado(idTransaccion, 1, idEstacion);
                            }
                            LogOperacionBL logO = new LogOperacionBL();
                            logO.insertarOperacionWeb(DateTime.Now, DateTime.Now, idTransaccion, respStr, "RESCR", "CRBA", actIsland, idVenta);
                        }
                    } //FIN de transaccion de pago

                }
                // Returns true after all rows are handled. Any exception stops at the current row
                // and returns false, and updates already made to earlier rows remain.
                return true;
            }
            catch (Exception) { return false; }
        }
        /// <summary>
        /// Detecta si hay una transaccion pendiente para el islero
        /// </summary>
        /// <param name="idIslero"></param>
        /// <param name="idEstacion"></param>
        /// <returns></returns>
        public bool transaccionesPendientesCredibanco(int idIslero, int idEstacion)
        {
            // Field 6 of each pending row's creation data is compared with the attendant id, and
            // the scan stops at the first match. A non-numeric field throws, and nothing here
            // catches it.
            LogTransaccionCredibancoDA da = new LogTransaccionCredibancoDA();
            bool res = false;
            foreach (DataRow dr in da.traerTransaccionesPendientes(idEstacion).Rows)
            {
                if (Convert.ToInt32(Convert.ToString(dr["DataCreacion"]).Split(',')[6]) == idIslero)
                {
                    res = true;
                    break;
                }
            }
            return res;

        }
        /// <summary>
        /// Trae los ids de las transacciones pendientes del islero. El parametro out 'pendientesIslero' es una tabla con todas las transacciones pendientes del islero.
        /// </summary>
        /// <param name="idIslero"></param>
        /// <param name="idEstacion"></param>
        /// <param name="pendientesIslero"></param>
        /// <returns></returns>
        public List<string> traerTransaccionesPendientesCredibanco(int idIslero, int idEstacion, out DataTable pendientesIslero)
        {
            List<string> listaPendientes = new List<string>();
            LogTransaccionCredibancoDA da = new LogTransaccionCredibancoDA();
            DataTable tblPen = da.traerTransaccionesPendientes(idEstacion);
            // Clone gives the out table the same columns, and ImportRow copies each matching row
            // into it.
            pendientesIslero = tblPen.Clone();
            foreach (DataRow dr in tblPen.Rows)
            {

                string idTransaccion = Convert.ToString(dr["IdTransaccion"]);
                if (Convert.ToInt32(Convert.ToString(dr["DataCreacion"]).Split(',')[6]) == idIslero)
                {
                    listaPendientes.Add(idTransaccion);
                    pendientesIslero.ImportRow(dr);

                }


            }

            return listaPendientes;
        }
        /// <summary>
        /// recibe un islero e estación y cierra sus tx pendientes
        /// </summary>
        /// <param name="idIslero"></param>
        /// <param name="idEstacion"></param>
        /// <returns>true si todo salio bien, false si no</returns>
        public bool acabarTransaccionesPendientes(int idIslero, int idEstacion)
        {

            CredibancoBL chBl = new CredibancoBL();
            bool listo = false;
            DataTable pendientes = new DataTable();

            LogTransaccionCredibancoDA da = new LogTransaccionCredibancoDA();
            // The pending rows are closed in the database first, by id list, and then each one is
            // deleted at the gateway with its own stored credentials.
            List<string> lista = traerTransaccionesPendientesCredibanco(idIslero, idEstacion, out pendientes);
            //Cierra las transacciones pendientes del islero
            listo = da.acabarTransaccionesPendientes(lista);

            foreach (DataRow dr in pendientes.Rows)
            {
                string idTransaccion = Convert.ToString(dr["IdTransaccion"]);
                var cred = Convert.ToString(dr["Credenciales"]).Split(';');
                // The &= operator always evaluates its right side. Every deletion is therefore
                // attempted, and a single failure makes the result false.
                listo &= chBl.BorrarTransaccion(cred[0], cred[1], cred[2], idTransaccion);


            }
            return listo;

        }



        /// <summary>
        /// Sets the status of the log rows for a sale and station, given the base transaction id;
        /// for a void, this is its id minus 10000.
        /// </summary>
        private bool actualizarTransaccionCredibancoPorVenta(int idVenta, int idEstacion, string estado, string pIdTransaccion)
        {

            LogTransaccionCredibancoDA da = new LogTransaccionCredibancoDA();
            return (da.actualizarEstadoPorIdVenta(idVenta, idEstacion, estado, pIdTransaccion));

        }

    }
}
