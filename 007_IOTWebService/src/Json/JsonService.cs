using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;

namespace IOTWebService.Json
{
    public static class JsonService
    {

        /// <summary>
        /// Serializa un objeto en formato JSON
        /// </summary>
        /// <typeparam name="T">Objeto contenedor</typeparam>
        /// <param name="t">Objeto serializable</param>
        /// <returns>Objeto serializado en forma de string</returns>
        public static string SerializeJSon<T>(T t)
        {

            MemoryStream ms = new MemoryStream();
            DataContractJsonSerializer ds = new DataContractJsonSerializer(typeof(T));
            ds.WriteObject(ms, t);
            string jsonString = Encoding.UTF8.GetString(ms.ToArray());
            ms.Close();
            return jsonString;

        }

        /// <summary>
        /// Deserializa un objeto a partir de un JSON
        /// </summary>
        /// <typeparam name="T">Objeto contenedor</typeparam>
        /// <param name="jsonString">Objeto serializado en JSON</param>
        /// <returns>Objeto deserializado</returns>
        public static T DeserializeJSon<T>(string jsonString)
        {

            DataContractJsonSerializer ds = new DataContractJsonSerializer(typeof(T));
            MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(jsonString));
            return (T)ds.ReadObject(ms);

        }

    }

}
