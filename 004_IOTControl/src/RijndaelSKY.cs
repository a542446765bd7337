using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace IOTControl
{
    public class RijndaelSKY
    {
        public string Encriptar(string _clave)
        {

            /// Se define la clave para cifrar los datos.       
            /// esto se hace haciendo un hash method de la clave definida.
            /// Hashing provee una manera de crear un set de caracteres aleatorios que pueden ser 
            /// regenerados fiablemente de nuevo con la misma clave
            byte[] saltvalue = Encoding.ASCII.GetBytes("CHANGE_ME_SALT");

            /// La contraseña sera creada utilizando el hashing class 
            Rfc2898DeriveBytes secretKey = new Rfc2898DeriveBytes("CHANGE_ME_PASSWORD", saltvalue);

            /// Definimos el tipo de cifrado que queremos hacer como es 
            /// un cifrado simetrico se define el cifrador con los metodos 
            RijndaelManaged cls = new RijndaelManaged();

            /// especificamos el metodo solicitado para generar la clave
            cls.Key = secretKey.GetBytes(cls.KeySize / 8);

            /// Y finalmente generamos el JUEGO DE CARACTERES ALEATORIOS en Vector
            cls.IV = secretKey.GetBytes(cls.BlockSize / 8);

            //// El area de memoria para alojar la informacion cifrada
            byte[] encryptText;

            /// Definimos el metodo de encriptacion en este caso Symmetric
            ICryptoTransform encryptor = cls.CreateEncryptor(cls.Key, cls.IV);

            /// Para el almacenamiento operacional de 
            /// datos encriptados se utilizan los 
            /// Streams que son un area de alojamiento 
            /// temporal, entonces se defienen los streams
            /// con sus respectivos parametros.
            using (MemoryStream msEncrypt = new MemoryStream())
            {

                using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                {
                    using (StreamWriter sw = new StreamWriter(csEncrypt))
                    {
                        //escribimos los datos al area temporal dandole formato 
                        //de cadena simple
                        sw.Write(_clave);
                    }

                    //reescribimos en la variable esta informacion formateada cifrada
                    encryptText = msEncrypt.ToArray();
                }
            }

            /// Y finalmente regresamos el TEXTO CIFRADO de la clave
            return Convert.ToBase64String(encryptText);
        }
        public string DesEncriptar(string _clave)
        {

            /// Decodificamos el texto codificado para realizar el 
            /// procesamiento del mismo pues como se observa el texto
            /// codificado anteriormente esta forzado a un MIMEType lo 
            /// cual hace que el texto tenga caracteres incompatibles con la estructura del 
            /// cifrador

            byte[] encryptText = Convert.FromBase64String(_clave);

            /// definimos una variable la cual almacenara el 
            /// clave des encriptada 
            string claveDesencriptada = null;



            /// es necesario generar la clave aleatoria que encripto 
            /// el primer Array de byte para ello repetimos el proceso
            /// con los parametros identicos
            byte[] saltvalue = Encoding.ASCII.GetBytes("CHANGE_ME_SALT");//este es IMPORTANTE

            Rfc2898DeriveBytes secretKey = new Rfc2898DeriveBytes("CHANGE_ME_PASSWORD", saltvalue);   // Este también es IMPORTANTE

            RijndaelManaged cls = new RijndaelManaged();
            cls.Key = secretKey.GetBytes(cls.KeySize / 8);
            cls.IV = secretKey.GetBytes(cls.BlockSize / 8);
            ICryptoTransform encryptor = cls.CreateDecryptor(cls.Key, cls.IV);

            /// Para el almacenamiento operacional de 
            /// datos desencriptados se utilizan los 
            /// Streams que son un area de alojamiento 
            /// temporal, entonces se defienen los streams
            /// con sus respectivos parametros.


            using (MemoryStream msDecrypt = new MemoryStream(encryptText))
            {
                using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, encryptor, CryptoStreamMode.Read))
                {
                    using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                    {
                        //el resultado de la operacion se almacena en la variable 
                        //definida anteriormente
                        claveDesencriptada = srDecrypt.ReadToEnd();
                    }
                }
            }

            return claveDesencriptada;

        }
    }
}
