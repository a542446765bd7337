namespace Encripcion.Encrypter
{
    /// Cifra las claves de los isleros antes de guardarlas (IsleroBL) o compararlas (TurnoBL).
    public class EncriptionHelper
    {
        public string Encrypt(string texto)
        {
            return new CifradorRijndael().Cifrar(texto);
        }
    }
}
