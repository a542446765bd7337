// Stand-in for System.Web.Helpers.Json (Microsoft.AspNet.WebPages, not served by any registry): Encode/Decode on
// JavaScriptSerializer with the DynamicJsonObject/DynamicJsonArray behaviour the Leal client and FidelidadLealBL read
// (case-insensitive keys, missing member -> null, arrays with Length/indexer/IEnumerable, primitives unwrapped).
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Web.Script.Serialization;

namespace System.Web.Helpers
{
    public static class Json
    {
        public static string Encode(object value)
        {
            return new JavaScriptSerializer().Serialize(value);
        }

        public static dynamic Decode(string value)
        {
            return Envolver(new JavaScriptSerializer().DeserializeObject(value));
        }

        internal static object Envolver(object valor)
        {
            if (valor is IDictionary<string, object> objeto) return new DynamicJsonObject(objeto);
            if (valor is IList lista) return new DynamicJsonArray(lista.Cast<object>().Select(Envolver).ToArray());
            return valor;
        }
    }

    /// <summary>
    /// Unlike System.Web.Helpers, this stub overrides only TryGetMember, so setting a member
    /// through dynamic fails at run time.
    /// </summary>
    public class DynamicJsonObject : DynamicObject
    {
        private readonly Dictionary<string, object> valores;

        public DynamicJsonObject(IDictionary<string, object> valores)
        {
            this.valores = new Dictionary<string, object>(valores, StringComparer.OrdinalIgnoreCase);
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            valores.TryGetValue(binder.Name, out result);
            result = Json.Envolver(result);
            return true;
        }
    }

    /// <summary>
    /// Unlike the library's array, this stub has no conversion to object[] or Array.
    /// </summary>
    public class DynamicJsonArray : DynamicObject, IEnumerable<object>
    {
        private readonly object[] elementos;

        public DynamicJsonArray(object[] elementos)
        {
            this.elementos = elementos;
        }

        public int Length { get { return elementos.Length; } }

        public dynamic this[int indice] { get { return elementos[indice]; } }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            result = null;
            return true;
        }

        public IEnumerator<object> GetEnumerator() { return ((IEnumerable<object>)elementos).GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return elementos.GetEnumerator(); }
    }
}
