/*
 * Carries eight string properties as a data contract, and every one is marked DataMember, so all
 * of them are serialized, UsuarioBd and PasswordBd included.
 */
namespace IOTWebClient.Autogas
{
    using System.Runtime.Serialization;

    [DataContract]
    public class TramaModel
    {
        [DataMember]
        public string TipoSistema { get; set; }

        [DataMember]
        public string Serial { get; set; }

        [DataMember]
        public string Codigoproducto { get; set; }

        /// <summary>
        /// Kept as text like every other field, so this type does no numeric parsing or range
        /// check.
        /// </summary>
        [DataMember]
        public string Kilometraje { get; set; }

        [DataMember]
        public string IdEstacion { get; set; }

        [DataMember]
        public string UsuarioBd { get; set; }

        [DataMember]
        public string PasswordBd { get; set; }

        [DataMember]
        public string Ppu { get; set; }
    }
}
