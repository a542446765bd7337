/*
 * Holds one sale and its detail as an internal data contract. The constructor fills the detail
 * with an empty DetalleVentaMOLModel, so a newly built instance has a non-null detail.
 */
namespace IOTWebClient.Autogas
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    internal class VentaMOLModel
    {
        public VentaMOLModel()
        {
            DetalleVentaVentaMeldeZa = new DetalleVentaMOLModel();
        }

        [DataMember]
        public int ConsecVenta { get; set; }

        [DataMember]
        public int IdVentaEstacion { get; set; }

        [DataMember]
        public DateTime FechaIni { get; set; }

        [DataMember]
        public DateTime FechaFin { get; set; }

        [DataMember]
        public int Posicion { get; set; }

        [DataMember]
        public int Manguera { get; set; }

        /// <summary>
        /// Here the station id is a string, whereas VentaMeldeZaModel holds it as int?.
        /// </summary>
        [DataMember]
        public string IdEstacion { get; set; }

        [DataMember]
        public DetalleVentaMOLModel DetalleVentaVentaMeldeZa { get; set; }
    }
}
