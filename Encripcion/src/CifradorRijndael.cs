/*
 * Writes a string through a Rijndael encryptor keyed by LlaveCifrado, sized to the algorithm's
 * defaults, and returns the ciphertext as Base64.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Encripcion.KeyEncrypt;

namespace Encripcion
{
    /// Cifrado simetrico determinista (Rijndael CBC, PKCS7) con la llave de LlaveCifrado; salida Base64.
    public class CifradorRijndael
    {
        public string Cifrar(string texto)
        {
            using (RijndaelManaged cls = new RijndaelManaged())
            {
                // The sizes are given in bits, so each is divided into bytes: RijndaelManaged's
                // defaults give 256/8 = 32 key bytes and 128/8 = 16 IV bytes.
                LlaveCifrado llave = new LlaveCifrado(cls.KeySize / 8, cls.BlockSize / 8);
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, cls.CreateEncryptor(llave.Llave, llave.Vector), CryptoStreamMode.Write))
                    using (StreamWriter sw = new StreamWriter(cs))
                    {
                        sw.Write(texto);
                    }
                    // The stream is read only after the writer and CryptoStream close, because
                    // closing them writes the final padded block.
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }
    }
}
