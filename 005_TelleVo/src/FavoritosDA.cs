/*
 * Manages a user's favourite pages through four stored procedures keyed by page URL and user id:
 * check a page, add it, deactivate it, and list the user's pages. Each call opens the conexion
 * member from DAO inside a using block, then either reads the @Resultado output or fills a
 * DataSet. Errors never escape. The integer method falls back to 0 and the list method to an empty
 * DataSet, while the two string methods return the exception's message in place of the procedure's
 * text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;

namespace TelleVo
{
    public class FavoritosDA : DAO
    {
        public int ValidarPagina(string pUrlPagina, int pIdUsuario)
        {
            try
            {
                int result = 0;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand command = new SqlCommand("IOT_ValidarPaginaFavoritos", conexion))
                    {
                        command.Parameters.AddWithValue("@UrlPagina", pUrlPagina);
                        command.Parameters.AddWithValue("@IdUsuarioSky", pIdUsuario);
                        command.Parameters.Add("@Resultado", SqlDbType.Int);
                        command.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        command.CommandType = CommandType.StoredProcedure;
                        command.ExecuteNonQuery();
                        // TryParse leaves result at 0 when the output text is not a whole number,
                        // as with a DBNull output. A null Value makes ToString throw, and the
                        // catch also returns 0, so every unreadable output ends up as 0.
                        int.TryParse(command.Parameters["@Resultado"].Value.ToString(), out result);
                    }
                    conexion.Close();
                }
                return result;
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        public string InsertarFavorito(string pUrlPagina, int pIdUsuario)
        {
            try
            {
                string result = "";
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand command = new SqlCommand("IOT_InsertarFavorito", conexion))
                    {
                        command.Parameters.AddWithValue("@UrlPagina", pUrlPagina);
                        command.Parameters.AddWithValue("@IdUsuarioSky", pIdUsuario);
                        // With an output size of 200, any longer text set by the procedure comes
                        // back cut to 200 characters.
                        command.Parameters.Add("@Resultado", SqlDbType.VarChar, 200);
                        command.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        command.CommandType = CommandType.StoredProcedure;
                        command.ExecuteNonQuery();
                        result = (Convert.ToString(command.Parameters["@Resultado"].Value));
                    }
                    conexion.Close();
                }
                return result;
            }
            catch (Exception ex)
            {
                // The exception text comes back through the same string as the procedure's
                // message, so a caller that compares the result to an expected message sees an
                // error as just another message.
                return ex.Message;
            }
        }

        /// <summary>
        /// Follows the same steps as InsertarFavorito with the deactivation procedure. Its string
        /// is likewise either the procedure's 200-character output or an exception message.
        /// </summary>
        public string DesactivarFavorito(string pUrlPagina, int pIdUsuario)
        {
            try
            {
                string result = "";
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand command = new SqlCommand("IOT_DesactivarFavorito", conexion))
                    {
                        command.Parameters.AddWithValue("@UrlPagina", pUrlPagina);
                        command.Parameters.AddWithValue("@IdUsuarioSky", pIdUsuario);
                        command.Parameters.Add("@Resultado", SqlDbType.VarChar, 200);
                        command.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        command.CommandType = CommandType.StoredProcedure;
                        command.ExecuteNonQuery();
                        result = (Convert.ToString(command.Parameters["@Resultado"].Value));
                    }
                    conexion.Close();
                }
                return result;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        public DataSet TraerFavoritosUsuario(int pIdUsuario)
        {
            try
            {
                DataSet dsDatos = new DataSet();
                using (conexion)
                {
                    // The connection is opened before Fill, so Fill leaves it open, and the Close
                    // below ends it.
                    conexion.Open();
                    using (SqlCommand command = new SqlCommand("IOT_TraerPaginasFavoritasUsuario", conexion))
                    {
                        command.Parameters.AddWithValue("@IdUsuarioSky", pIdUsuario);
                        command.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter adp = new SqlDataAdapter(command))
                        {
                            adp.Fill(dsDatos);
                        }
                    }
                    conexion.Close();
                }
                return dsDatos;
            }
            catch (Exception ex)
            {
                // An empty DataSet stands for both an error and the absence of any result, so
                // check Tables.Count first.
                return new DataSet();
            }
        }
    }
}
