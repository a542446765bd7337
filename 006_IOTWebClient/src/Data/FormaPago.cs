using System.Xml.Serialization;

// Formas de pago y detalle de material de una VentaCombustible de Obtevik (ObtevikService.cs:273-296); ausentes del primer commit.
namespace IOTWebClient.Data
{
    [XmlType(Namespace = "http://tempuri.org/")]
    public class FormaPago
    {
        public int CodigoSAP;
        public string Nombre;
        public double Valor;
        public string NumeroAprobacion;
        public string NumeroComprobante;
        public string NumeroDocumento;
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class DetalleVentaMaterial
    {
        public double Cantidad;
        public double Total;
        public double Precio;
        public string CodigoMaterial;
    }
}
