namespace IOTWebClient.Satelite
{
    // Cifra documento y PIN para Satelite/LifeMiles (clase ausente del primer commit): el Rijndael de Encripcion, el mismo de RijndaelSKY.
    public class Rijndael
    {
        public string EncriptarIdCliente(string idCliente)
        {
            return new Encripcion.CifradorRijndael().Cifrar(idCliente);
        }
    }
}
