/*
 * Public data contract for one sale, shaped like VentaMOLModel but with nullable identifiers, a
 * Guid reference and an integer station id. Its constructor gives every new instance an empty
 * DetalleVentaMeldeZaModel.
 */
namespace IOTWebClient.Autogas
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class VentaMeldeZaModel
    {
        public VentaMeldeZaModel()
        {
            DetalleVentaVentaMeldeZa = new DetalleVentaMeldeZaModel();
        }

        [DataMember]
        public int ConsecVenta { get; set; }

        /// <summary>
        /// This and the other nullable ids stay null when unset. ConsecVenta, Posicion and Manguera
        /// default to 0 instead.
        /// </summary>
        [DataMember]
        public int? IdVentaEstacion { get; set; }

        [DataMember]
        public DateTime FechaIni { get; set; }

        [DataMember]
        public DateTime FechaFin { get; set; }

        [DataMember]
        public int Posicion { get; set; }

        [DataMember]
        public int Manguera { get; set; }

        [DataMember]
        public int? IdIdentificador { get; set; }

        /// <summary>
        /// Left unset, this is Guid.Empty, since nothing in this type generates a value.
        /// </summary>
        [DataMember]
        public Guid ReferenciaVenta { get; set; }

        [DataMember]
        public int? IdConductor { get; set; }

        [DataMember]
        public int? IdEstacion { get; set; }

        [DataMember]
        public string SerialIdentificador { get; set; }

        [DataMember]
        public DetalleVentaMeldeZaModel DetalleVentaVentaMeldeZa { get; set; }
    }
}
