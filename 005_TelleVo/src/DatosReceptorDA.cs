/*
 * Fills a web drop-down list with department names fetched by running IOT_TraerDepartamentos on
 * the connection inherited from DAO.
 */
using System;

using System.Data;
using System.Data.SqlClient;

using System.Web.UI.WebControls;

namespace TelleVo
{
    public class DatosReceptorDA : DAO
    {


        public void autocompletar(DropDownList objeto)
        {
            // Any exception is caught and ignored, so on failure DataBind is never reached and the
            // caller gets no signal.
            try
            {
                SqlCommand comando = new SqlCommand("IOT_TraerDepartamentos", conexion);
                System.Diagnostics.Debug.WriteLine("  aa.");
                SqlDataAdapter da = new SqlDataAdapter(comando);
                DataSet lista = new DataSet();
                da.Fill(lista);
                objeto.DataSource = lista;
                objeto.DataTextField = "NombreDepartamento";
                // Text and value use the same column, so the selected value is the department name
                // itself.
                objeto.DataValueField = "NombreDepartamento";
                objeto.DataBind();

                System.Diagnostics.Debug.WriteLine(lista.ToString());
            }
            catch (Exception)
            {
            }

        }


    }
}
