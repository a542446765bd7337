using System.Text;
using System.Runtime.Serialization.Json;
using System.IO;
namespace IOTWebClient.Helpers
{
    // Copia de IOTControl.JsonService (004): IOTWebClient no puede referenciar IOTControl.
    public class JsonService
    {
        public static string SerializeJSon<T>(T t)
        {
            MemoryStream ms = new MemoryStream();
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));
            ser.WriteObject(ms, t);
            string jsonString = Encoding.UTF8.GetString(ms.ToArray());
            ms.Close();
            return jsonString;
        }

        public static T DeserializeJSon<T>(string jsonString)
        {
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));
            MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(jsonString));
            return (T)ser.ReadObject(ms);
        }
    }
}
namespace IOTWebClient
{
    // El mismo servicio bajo el nombre que usan Campeon, Autogas y Obtevik sin calificar.
    public class JsonService : Helpers.JsonService { }
}
