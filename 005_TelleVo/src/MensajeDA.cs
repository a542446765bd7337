/*
 * Stores device packets and dispensing-position states through stored procedures and reads back
 * the latest messages. All of it goes over the single connection `conexion`, which comes from DAO.
 * Each write method fills one command's parameters from a message object, opens the connection,
 * runs the procedure and closes the connection. On failure, instead of rethrowing, each write
 * method tries to store the exception text through IOT_InsertarError. The read method lets the
 * data adapter manage the connection and passes failures to the caller after closing it.
 */
using System;
using IOTMensajes;
using System.Data;
using System.Data.SqlClient;

namespace TelleVo
{
    public class MensajeDA : DAO
    {
        public void insertarPaquete(Mensaje pPaquete) {

            try
            {
                SqlCommand cmd = new SqlCommand("IOT_InsertarPaquete", conexion);
                SqlParameter parametro = new SqlParameter();

                parametro.ParameterName = "@IdDispositivo";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = pPaquete.direccionMAC;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@Comando";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = pPaquete.comando;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@mensaje";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = pPaquete.mensaje;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@Topic";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = pPaquete.idEstacion;
                cmd.Parameters.Add(parametro);

                cmd.CommandType = CommandType.StoredProcedure;
                // The connection is opened here through the command, so it must be closed on
                // entry. If it is already open, Open throws and the catch below records that error
                // instead.
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                conexion.Close();

            }
            catch (Exception exp)//error en el acceso a los datos
            {
                try
                {
                    // Runs on the connection in whatever state the failure left it. If the
                    // connection is closed, ExecuteNonQuery throws, and the inner catch only
                    // prints that message to the console, so the error is not stored.
                    SqlCommand cmd = new SqlCommand("IOT_InsertarError", conexion);
                    SqlParameter parametro = new SqlParameter();
                    parametro.ParameterName = "@error";
                    parametro.SqlDbType = SqlDbType.VarChar;
                    parametro.Value = exp.Message;
                    cmd.Parameters.Add(parametro);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.ExecuteNonQuery();
                    conexion.Close();
                }
                catch (Exception f)
                {
                    Console.WriteLine(f.Message);
                }

            }
        }

        /// <summary>
        /// Updates a position's state: the MAC address identifies the dispenser, posicion is sent
        /// as Int and estado is sent as VarChar.
        /// </summary>
        public void insertarEstadoPosicion(MensajeEstado pMensajeEstado)
        {

            try
            {
                SqlCommand cmd = new SqlCommand("IOT_ActualizarEstadoPosicion", conexion);
                SqlParameter parametro = new SqlParameter();

                parametro.ParameterName = "@IdDispensador";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = pMensajeEstado.direccionMAC;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@NumeroPosicionLocal";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pMensajeEstado.posicion;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstadoPosicion";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = pMensajeEstado.estado;
                cmd.Parameters.Add(parametro);

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                conexion.Close();

            }
            catch (Exception exp)//error en el acceso a los datos
            {
                // Unlike insertarPaquete, the error row is written only while the connection is
                // still open. An exception thrown in this block is not caught and leaves the
                // method.
                SqlCommand cmd = new SqlCommand("IOT_InsertarError", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@error";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = exp.Message;
                cmd.Parameters.Add(parametro);
                cmd.CommandType = CommandType.StoredProcedure;
                if (conexion.State == ConnectionState.Open) cmd.ExecuteNonQuery();
                conexion.Close();
            }
        }

        /// <summary>
        /// Returns the first result set of IOT_TraerUltimosMensajes as the DataTable named "tabla".
        /// </summary>
        public DataTable traerUltimosMensajes() {
            DataSet DS = new DataSet();
            try
            {

                SqlCommand cmd = new SqlCommand("IOT_TraerUltimosMensajes", conexion);
                cmd.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter adaptador = new SqlDataAdapter(cmd);
                // Fill opens the connection itself when it is closed and closes it again
                // afterwards. The explicit Close covers the case where the connection was already
                // open.
                adaptador.Fill(DS, "tabla");
                conexion.Close();
                return DS.Tables[0];


            }
            catch (Exception exp)
            {
                // Closes the connection before passing the exception to the caller, so a failed
                // read does not leave it open.
                conexion.Close();
                throw exp;
            }
        }

    }
}
