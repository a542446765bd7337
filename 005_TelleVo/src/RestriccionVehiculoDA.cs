/*
 * Stores and reads a vehicle restriction for an owner and plate, along with its child lists of
 * days, stations and product families. Each method runs one SQL Server stored procedure on the
 * inherited connection. It does so inside a using block that disposes that connection when the
 * block ends. Exceptions are never passed on: updates and deletes return false, inserts return -1,
 * and reads return a DataSet with no tables. The child insert, delete and read methods all take an
 * idRestriccionVehiculo argument. No method here calls another, so the order of calls is left to
 * the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace TelleVo
{
    public class RestriccionVehiculoDA : DAO
    {
        /// <summary>
        /// Passes each of the eleven arguments as a parameter with the same name. AddWithValue
        /// infers the SQL type from the CLR type: string becomes NVarChar, int becomes Int, decimal
        /// becomes Decimal and bool becomes Bit. Returns true as soon as ExecuteNonQuery returns,
        /// whether it changed no rows or many, and false only when something threw.
        /// </summary>
        public bool ActualizarRestriccionVehiculo(int idRestriccionVehiculo, int idPropietarioEDS, string placa, int visitasDia, int visitasSemana, int visitasMes, bool porVolumen, decimal valorVisita, decimal valorSemana, decimal valorMes, bool activa)
        {
            try
            {
                bool resultado = false;
                // The using block disposes the connection held by the field when the block ends,
                // including when an exception leaves it, so the explicit Close below is reached
                // only on the success path.
                using (this.conexion)
                {
                    this.conexion.Open();
                    using (SqlCommand comando = new SqlCommand("IOT_ActualizarRestriccionVehiculo", this.conexion))
                    {
                        comando.Parameters.AddWithValue("@IdRestriccionVehiculo", idRestriccionVehiculo);
                        comando.Parameters.AddWithValue("@IdPropietarioEDS", idPropietarioEDS);
                        comando.Parameters.AddWithValue("@Placa", placa);
                        comando.Parameters.AddWithValue("@VisitasDia", visitasDia);
                        comando.Parameters.AddWithValue("@VisitasSemana", visitasSemana);
                        comando.Parameters.AddWithValue("@VisitasMes", visitasMes);
                        comando.Parameters.AddWithValue("@PorVolumen", porVolumen);
                        comando.Parameters.AddWithValue("@ValorVisita", valorVisita);
                        comando.Parameters.AddWithValue("@ValorSemana", valorSemana);
                        comando.Parameters.AddWithValue("@ValorMes", valorMes);
                        comando.Parameters.AddWithValue("@Activa", activa);
    
                        // StoredProcedure makes the command text a procedure name to which the
                        // parameters are bound. Setting it after the parameters is harmless,
                        // because nothing is sent before ExecuteNonQuery.
                        comando.CommandType = CommandType.StoredProcedure;
                        comando.ExecuteNonQuery();
    
                        resultado = true;
                    }
                    this.conexion.Close();
                }
                return resultado;
            }
            catch (Exception)
            {
                // Failing to open the connection, a missing procedure and an error raised in the
                // database all end here as false, so callers cannot tell these causes apart.
                return false;
            }
        }
    
        /// <summary>
        /// Runs the day-removal procedure for one restriction id. Returns true whenever no
        /// exception occurred, even if no rows matched the id.
        /// </summary>
        public bool EliminarRestriccionesDia(int idRestriccionVehiculo)
        {
            try
            {
                bool resultado = false;
                using (this.conexion)
                {
                    this.conexion.Open();
                    using (SqlCommand comando = new SqlCommand("IOT_EliminarRestriccionesDia", this.conexion))
                    {
                        comando.Parameters.AddWithValue("@IdRestriccionVehiculo", idRestriccionVehiculo);
    
                        comando.CommandType = CommandType.StoredProcedure;
                        comando.ExecuteNonQuery();
    
                        resultado = true;
                    }
                    this.conexion.Close();
                }
                return resultado;
            }
            catch (Exception)
            {
                return false;
            }
        }
    
        /// <summary>
        /// Same pattern as EliminarRestriccionesDia, but it calls the station-removal procedure
        /// with the same single id parameter.
        /// </summary>
        public bool EliminarRestriccionesEstacion(int idRestriccionVehiculo)
        {
            try
            {
                bool resultado = false;
                using (this.conexion)
                {
                    this.conexion.Open();
                    using (SqlCommand comando = new SqlCommand("IOT_EliminarRestriccionesEstacion", this.conexion))
                    {
                        comando.Parameters.AddWithValue("@IdRestriccionVehiculo", idRestriccionVehiculo);
    
                        comando.CommandType = CommandType.StoredProcedure;
                        comando.ExecuteNonQuery();
    
                        resultado = true;
                    }
                    this.conexion.Close();
                }
                return resultado;
            }
            catch (Exception)
            {
                return false;
            }
        }
    
        /// <summary>
        /// Same pattern as EliminarRestriccionesDia, but it calls the product-family removal
        /// procedure with the same single id parameter.
        /// </summary>
        public bool EliminarRestriccionesFamiliaProducto(int idRestriccionVehiculo)
        {
            try
            {
                bool resultado = false;
                using (this.conexion)
                {
                    this.conexion.Open();
                    using (SqlCommand comando = new SqlCommand("IOT_EliminarRestriccionesFamiliaProducto", this.conexion))
                    {
                        comando.Parameters.AddWithValue("@IdRestriccionVehiculo", idRestriccionVehiculo);
    
                        comando.CommandType = CommandType.StoredProcedure;
                        comando.ExecuteNonQuery();
    
                        resultado = true;
                    }
                    this.conexion.Close();
                }
                return resultado;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Takes the same arguments as ActualizarRestriccionVehiculo except the restriction id,
        /// which is not sent. The method's result is the integer the procedure returns instead.
        /// </summary>
        public int InsertarRestriccionVehiculo(int idPropietarioEDS, string placa, int visitasDia, int visitasSemana, int visitasMes, bool porVolumen, decimal valorVisita, decimal valorSemana, decimal valorMes, bool activa)
        {
            try
            {
                // -1 remains only if the block throws, because a normal run always overwrites it
                // with the converted scalar.
                int resultado =-1;
                using (this.conexion)
                {
                    this.conexion.Open();
                    using (SqlCommand comando = new SqlCommand("IOT_InsertarRestriccionVehiculo", this.conexion))
                    {
                      
                        comando.Parameters.AddWithValue("@IdPropietarioEDS", idPropietarioEDS);
                        comando.Parameters.AddWithValue("@Placa", placa);
                        comando.Parameters.AddWithValue("@VisitasDia", visitasDia);
                        comando.Parameters.AddWithValue("@VisitasSemana", visitasSemana);
                        comando.Parameters.AddWithValue("@VisitasMes", visitasMes);
                        comando.Parameters.AddWithValue("@PorVolumen", porVolumen);
                        comando.Parameters.AddWithValue("@ValorVisita", valorVisita);
                        comando.Parameters.AddWithValue("@ValorSemana", valorSemana);
                        comando.Parameters.AddWithValue("@ValorMes", valorMes);
                        comando.Parameters.AddWithValue("@Activa", activa);
    
                        comando.CommandType = CommandType.StoredProcedure;
                        // ExecuteScalar returns the first column of the first row, or null when
                        // the procedure returns no rows. Convert.ToInt32 turns null into 0, but
                        // throws on DBNull, which makes the method return -1. So 0 and -1 can both
                        // come back without a usable value.
                        resultado = Convert.ToInt32(comando.ExecuteScalar());
    
                    }
                    this.conexion.Close();
                }
                return resultado;
            }
            catch (Exception)
            {
                return -1;
            }
        }
    
        /// <summary>
        /// Sends a restriction id and a day number. The int returned follows the same rules as
        /// InsertarRestriccionVehiculo: the scalar result, 0 when there are no rows, or -1 on any
        /// exception.
        /// </summary>
        public int InsertarRestriccionDia(int idRestriccionVehiculo, int dia)
        {
            try
            {
                int resultado =-1;
                using (this.conexion)
                {
                    this.conexion.Open();
                    using (SqlCommand comando = new SqlCommand("IOT_InsertarRestriccionDia", this.conexion))
                    {
                        comando.Parameters.AddWithValue("@IdRestriccionVehiculo", idRestriccionVehiculo);
                        comando.Parameters.AddWithValue("@Dia", dia);
    
                        comando.CommandType = CommandType.StoredProcedure;
                        resultado = Convert.ToInt32(comando.ExecuteScalar());
    
                    }
                    this.conexion.Close();
                }
                return resultado;
            }
            catch (Exception)
            {
                return -1;
            }
        }
    
        /// <summary>
        /// Sends a restriction id and a station id, with the same return rules as the other
        /// inserts: the scalar, 0 when there are no rows, or -1 on failure.
        /// </summary>
        public int InsertarRestriccionEstacion(int idRestriccionVehiculo, int idEstacion)
        {
            try
            {
                int resultado = -1;
                using (this.conexion)
                {
                    this.conexion.Open();
                    using (SqlCommand comando = new SqlCommand("IOT_InsertarRestriccionEstacion", this.conexion))
                    {
                        comando.Parameters.AddWithValue("@IdRestriccionVehiculo", idRestriccionVehiculo);
                        comando.Parameters.AddWithValue("@IdEstacion", idEstacion);
    
                        comando.CommandType = CommandType.StoredProcedure;
                        resultado = Convert.ToInt32(comando.ExecuteScalar());
    
                    }
                    this.conexion.Close();
                }
                return resultado;
            }
            catch (Exception)
            {
                return -1;
            }
        }
    
        /// <summary>
        /// The product family id is a string here, so AddWithValue sends it as NVarChar rather than
        /// Int. The return rules are the same as for the other inserts.
        /// </summary>
        public int InsertarRestriccionFamiliaProducto(int idRestriccionVehiculo, string idFamiliaProducto)
        {
            try
            {
                int resultado = -1;
                using (this.conexion)
                {
                    this.conexion.Open();
                    using (SqlCommand comando = new SqlCommand("IOT_InsertarRestriccionFamiliaProducto", this.conexion))
                    {
                        comando.Parameters.AddWithValue("@IdRestriccionVehiculo", idRestriccionVehiculo);
                        comando.Parameters.AddWithValue("@IdFamiliaProducto", idFamiliaProducto);
    
                        comando.CommandType = CommandType.StoredProcedure;
                        resultado = Convert.ToInt32(comando.ExecuteScalar());
    
                    }
                    this.conexion.Close();
                }
                return resultado;
            }catch (Exception)
            {
                return -1;
            }
        }
    
        /// <summary>
        /// Reads the day rows of one restriction. The connection is not opened here, because
        /// SqlDataAdapter.Fill opens a closed connection itself and closes it again when it
        /// finishes.
        /// </summary>
        public DataSet TraerRestriccionesDia(int idRestriccionVehiculo)
        {
            try
            {
                DataSet ds = new DataSet();
                using (this.conexion)
                {
                    using (SqlCommand comando = new SqlCommand("IOT_TraerRestriccionesDia", this.conexion))
                    {
                        comando.Parameters.AddWithValue("@IdRestriccionVehiculo", idRestriccionVehiculo);
    
                        comando.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(comando))
                        {
                            // Fill adds one table for each result set the procedure returns, so a
                            // successful call with no matching rows still yields a table with zero
                            // rows.
                            da.Fill(ds);
                        }
                    }
                }
                return ds;
            }catch (Exception)
            {
                // On failure the DataSet has no tables at all, which lets a caller tell an error
                // apart from an empty result by checking Tables.Count.
                return new DataSet();
            }
        }
    
        /// <summary>
        /// Reads the station rows of one restriction, using the same Fill-managed connection
        /// handling and empty-DataSet failure rule as TraerRestriccionesDia.
        /// </summary>
        public DataSet TraerRestriccionesEstacion(int idRestriccionVehiculo)
        {
            try
            {
                DataSet ds = new DataSet();
                using (this.conexion)
                {
                    using (SqlCommand comando = new SqlCommand("IOT_TraerRestriccionesEstacion", this.conexion))
                    {
                        comando.Parameters.AddWithValue("@IdRestriccionVehiculo", idRestriccionVehiculo);
    
                        comando.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(comando))
                        {
                            da.Fill(ds);
                        }
                    }
                }
                return ds;
            }catch (Exception)
            {
                return new DataSet();
            }
        }
    
        /// <summary>
        /// Reads the product-family rows of one restriction, with the same connection handling and
        /// failure result as the other child reads.
        /// </summary>
        public DataSet TraerRestriccionesFamiliaProducto(int idRestriccionVehiculo)
        {
            try
            {
                DataSet ds = new DataSet();
                using (this.conexion)
                {
                    using (SqlCommand comando = new SqlCommand("IOT_TraerRestriccionesFamiliaProducto", this.conexion))
                    {
                        comando.Parameters.AddWithValue("@IdRestriccionVehiculo", idRestriccionVehiculo);
    
                        comando.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(comando))
                        {
                            da.Fill(ds);
                        }
                    }
                }
                return ds;
            }
            catch (Exception)
            {
                return new DataSet();
            }
        }
    
        /// <summary>
        /// Looks up restrictions by owner and plate, the same pair the insert and update send.
        /// Failure again yields a DataSet with no tables.
        /// </summary>
        public DataSet TraerRestriccionVehiculo(int idPropietarioEDS, string placa)
        {
            try
            {
                DataSet ds = new DataSet();
                using (this.conexion)
                {
                    using (SqlCommand comando = new SqlCommand("IOT_TraerRestriccionVehiculo", this.conexion))
                    {
                        comando.Parameters.AddWithValue("@IdPropietarioEDS", idPropietarioEDS);
                        comando.Parameters.AddWithValue("@Placa", placa);
    
                        comando.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(comando))
                        {
                            da.Fill(ds);
                        }
                    }
                }
                return ds;
            }
            catch (Exception)
            {
                return new DataSet();
            }
        }
    }
}
