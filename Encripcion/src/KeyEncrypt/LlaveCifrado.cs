using System.Security.Cryptography;
using System.Text;

namespace Encripcion.KeyEncrypt
{
    /// Llave e IV fijos del cifrado de claves: derivados siempre igual (PBKDF2, como RijndaelSKY),
    /// para que la misma clave cifrada se pueda comparar con la guardada.
    public class LlaveCifrado
    {
        public byte[] Llave { get; private set; }
        public byte[] Vector { get; private set; }

        public LlaveCifrado(int bytesLlave, int bytesVector)
        {
            Rfc2898DeriveBytes secretKey = new Rfc2898DeriveBytes("CHANGE_ME_PASSWORD", Encoding.ASCII.GetBytes("CHANGE_ME_SALT"));
            Llave = secretKey.GetBytes(bytesLlave);
            Vector = secretKey.GetBytes(bytesVector);
        }
    }
}
