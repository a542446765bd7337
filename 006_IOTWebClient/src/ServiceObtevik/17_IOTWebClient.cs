using Entidades;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
namespace IOTWebClient.ServiceObtevik {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="LiberarCupo", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class LiberarCupoRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public IOTWebClient.ServiceObtevik.Credencial Credencial;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string codigoEDS;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public int idAutorizacion;
        public LiberarCupoRequest() {
        }
        public LiberarCupoRequest(IOTWebClient.ServiceObtevik.Credencial Credencial, string codigoEDS, int idAutorizacion) {
            this.Credencial = Credencial;
            this.codigoEDS = codigoEDS;
            this.idAutorizacion = idAutorizacion;
        }
    }
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ProcesosFleetStarSoapClient : System.ServiceModel.ClientBase<IOTWebClient.ServiceObtevik.ProcesosFleetStarSoap>, IOTWebClient.ServiceObtevik.ProcesosFleetStarSoap {
        public ProcesosFleetStarSoapClient() {
        }
        public ProcesosFleetStarSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        public ProcesosFleetStarSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        public ProcesosFleetStarSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        public ProcesosFleetStarSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IOTWebClient.ServiceObtevik.RegistrarVentaCombustibleResponse IOTWebClient.ServiceObtevik.ProcesosFleetStarSoap.RegistrarVentaCombustible(IOTWebClient.ServiceObtevik.RegistrarVentaCombustibleRequest request) {
            return base.Channel.RegistrarVentaCombustible(request);
        }
        public IOTWebClient.ServiceObtevik.ResultadoSolicitud RegistrarVentaCombustible(IOTWebClient.ServiceObtevik.Credencial Credencial, IOTWebClient.ServiceObtevik.VentaCombustible venta) {
            IOTWebClient.ServiceObtevik.RegistrarVentaCombustibleRequest inValue = new IOTWebClient.ServiceObtevik.RegistrarVentaCombustibleRequest();
            inValue.Credencial = Credencial;
            inValue.venta = venta;
            IOTWebClient.ServiceObtevik.RegistrarVentaCombustibleResponse retVal = ((IOTWebClient.ServiceObtevik.ProcesosFleetStarSoap)(this)).RegistrarVentaCombustible(inValue);
            return retVal.RegistrarVentaCombustibleResult;
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<IOTWebClient.ServiceObtevik.RegistrarVentaCombustibleResponse> IOTWebClient.ServiceObtevik.ProcesosFleetStarSoap.RegistrarVentaCombustibleAsync(IOTWebClient.ServiceObtevik.RegistrarVentaCombustibleRequest request) {
            return base.Channel.RegistrarVentaCombustibleAsync(request);
        }
        public System.Threading.Tasks.Task<IOTWebClient.ServiceObtevik.RegistrarVentaCombustibleResponse> RegistrarVentaCombustibleAsync(IOTWebClient.ServiceObtevik.Credencial Credencial, IOTWebClient.ServiceObtevik.VentaCombustible venta) {
            IOTWebClient.ServiceObtevik.RegistrarVentaCombustibleRequest inValue = new IOTWebClient.ServiceObtevik.RegistrarVentaCombustibleRequest();
            inValue.Credencial = Credencial;
            inValue.venta = venta;
            return ((IOTWebClient.ServiceObtevik.ProcesosFleetStarSoap)(this)).RegistrarVentaCombustibleAsync(inValue);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IOTWebClient.ServiceObtevik.SolicitarAutorizacionCreditoResponse IOTWebClient.ServiceObtevik.ProcesosFleetStarSoap.SolicitarAutorizacionCredito(IOTWebClient.ServiceObtevik.SolicitarAutorizacionCreditoRequest request) {
            return base.Channel.SolicitarAutorizacionCredito(request);
        }
        public IOTWebClient.ServiceObtevik.ResultadoAutorizacion SolicitarAutorizacionCredito(IOTWebClient.ServiceObtevik.Credencial Credencial, IOTWebClient.ServiceObtevik.SolicitudVentaCredito solicitud) {
            IOTWebClient.ServiceObtevik.SolicitarAutorizacionCreditoRequest inValue = new IOTWebClient.ServiceObtevik.SolicitarAutorizacionCreditoRequest();
            inValue.Credencial = Credencial;
            inValue.solicitud = solicitud;
            IOTWebClient.ServiceObtevik.SolicitarAutorizacionCreditoResponse retVal = ((IOTWebClient.ServiceObtevik.ProcesosFleetStarSoap)(this)).SolicitarAutorizacionCredito(inValue);
            return retVal.SolicitarAutorizacionCreditoResult;
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<IOTWebClient.ServiceObtevik.SolicitarAutorizacionCreditoResponse> IOTWebClient.ServiceObtevik.ProcesosFleetStarSoap.SolicitarAutorizacionCreditoAsync(IOTWebClient.ServiceObtevik.SolicitarAutorizacionCreditoRequest request) {
            return base.Channel.SolicitarAutorizacionCreditoAsync(request);
        }
        public System.Threading.Tasks.Task<IOTWebClient.ServiceObtevik.SolicitarAutorizacionCreditoResponse> SolicitarAutorizacionCreditoAsync(IOTWebClient.ServiceObtevik.Credencial Credencial, IOTWebClient.ServiceObtevik.SolicitudVentaCredito solicitud) {
            IOTWebClient.ServiceObtevik.SolicitarAutorizacionCreditoRequest inValue = new IOTWebClient.ServiceObtevik.SolicitarAutorizacionCreditoRequest();
            inValue.Credencial = Credencial;
            inValue.solicitud = solicitud;
            return ((IOTWebClient.ServiceObtevik.ProcesosFleetStarSoap)(this)).SolicitarAutorizacionCreditoAsync(inValue);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IOTWebClient.ServiceObtevik.LiberarCupoResponse IOTWebClient.ServiceObtevik.ProcesosFleetStarSoap.LiberarCupo(IOTWebClient.ServiceObtevik.LiberarCupoRequest request) {
            return base.Channel.LiberarCupo(request);
        }
        public IOTWebClient.ServiceObtevik.ResultadoSolicitud LiberarCupo(IOTWebClient.ServiceObtevik.Credencial Credencial, string codigoEDS, int idAutorizacion) {
            IOTWebClient.ServiceObtevik.LiberarCupoRequest inValue = new IOTWebClient.ServiceObtevik.LiberarCupoRequest();
            inValue.Credencial = Credencial;
            inValue.codigoEDS = codigoEDS;
            inValue.idAutorizacion = idAutorizacion;
            IOTWebClient.ServiceObtevik.LiberarCupoResponse retVal = ((IOTWebClient.ServiceObtevik.ProcesosFleetStarSoap)(this)).LiberarCupo(inValue);
            return retVal.LiberarCupoResult;
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<IOTWebClient.ServiceObtevik.LiberarCupoResponse> IOTWebClient.ServiceObtevik.ProcesosFleetStarSoap.LiberarCupoAsync(IOTWebClient.ServiceObtevik.LiberarCupoRequest request) {
            return base.Channel.LiberarCupoAsync(request);
        }
        public System.Threading.Tasks.Task<IOTWebClient.ServiceObtevik.LiberarCupoResponse> LiberarCupoAsync(IOTWebClient.ServiceObtevik.Credencial Credencial, string codigoEDS, int idAutorizacion) {
            IOTWebClient.ServiceObtevik.LiberarCupoRequest inValue = new IOTWebClient.ServiceObtevik.LiberarCupoRequest();
            inValue.Credencial = Credencial;
            inValue.codigoEDS = codigoEDS;
            inValue.idAutorizacion = idAutorizacion;
            return ((IOTWebClient.ServiceObtevik.ProcesosFleetStarSoap)(this)).LiberarCupoAsync(inValue);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IOTWebClient.ServiceObtevik.RegistrarInicioTurnoResponse IOTWebClient.ServiceObtevik.ProcesosFleetStarSoap.RegistrarInicioTurno(IOTWebClient.ServiceObtevik.RegistrarInicioTurnoRequest request) {
            return base.Channel.RegistrarInicioTurno(request);
        }
        public IOTWebClient.ServiceObtevik.ResultadoSolicitud RegistrarInicioTurno(IOTWebClient.ServiceObtevik.Credencial Credencial, IOTWebClient.ServiceObtevik.Turno turno) {
            IOTWebClient.ServiceObtevik.RegistrarInicioTurnoRequest inValue = new IOTWebClient.ServiceObtevik.RegistrarInicioTurnoRequest();
            inValue.Credencial = Credencial;
            inValue.turno = turno;
            IOTWebClient.ServiceObtevik.RegistrarInicioTurnoResponse retVal = ((IOTWebClient.ServiceObtevik.ProcesosFleetStarSoap)(this)).RegistrarInicioTurno(inValue);
            return retVal.RegistrarInicioTurnoResult;
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<IOTWebClient.ServiceObtevik.RegistrarInicioTurnoResponse> IOTWebClient.ServiceObtevik.ProcesosFleetStarSoap.RegistrarInicioTurnoAsync(IOTWebClient.ServiceObtevik.RegistrarInicioTurnoRequest request) {
            return base.Channel.RegistrarInicioTurnoAsync(request);
        }
        public System.Threading.Tasks.Task<IOTWebClient.ServiceObtevik.RegistrarInicioTurnoResponse> RegistrarInicioTurnoAsync(IOTWebClient.ServiceObtevik.Credencial Credencial, IOTWebClient.ServiceObtevik.Turno turno) {
            IOTWebClient.ServiceObtevik.RegistrarInicioTurnoRequest inValue = new IOTWebClient.ServiceObtevik.RegistrarInicioTurnoRequest();
            inValue.Credencial = Credencial;
            inValue.turno = turno;
            return ((IOTWebClient.ServiceObtevik.ProcesosFleetStarSoap)(this)).RegistrarInicioTurnoAsync(inValue);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IOTWebClient.ServiceObtevik.RegistrarCierreTurnoResponse IOTWebClient.ServiceObtevik.ProcesosFleetStarSoap.RegistrarCierreTurno(IOTWebClient.ServiceObtevik.RegistrarCierreTurnoRequest request) {
            return base.Channel.RegistrarCierreTurno(request);
        }
        public IOTWebClient.ServiceObtevik.ResultadoSolicitud RegistrarCierreTurno(IOTWebClient.ServiceObtevik.Credencial Credencial, IOTWebClient.ServiceObtevik.Turno turno) {
            IOTWebClient.ServiceObtevik.RegistrarCierreTurnoRequest inValue = new IOTWebClient.ServiceObtevik.RegistrarCierreTurnoRequest();
            inValue.Credencial = Credencial;
            inValue.turno = turno;
            IOTWebClient.ServiceObtevik.RegistrarCierreTurnoResponse retVal = ((IOTWebClient.ServiceObtevik.ProcesosFleetStarSoap)(this)).RegistrarCierreTurno(inValue);
            return retVal.RegistrarCierreTurnoResult;
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<IOTWebClient.ServiceObtevik.RegistrarCierreTurnoResponse> IOTWebClient.ServiceObtevik.ProcesosFleetStarSoap.RegistrarCierreTurnoAsync(IOTWebClient.ServiceObtevik.RegistrarCierreTurnoRequest request) {
            return base.Channel.RegistrarCierreTurnoAsync(request);
        }
        public System.Threading.Tasks.Task<IOTWebClient.ServiceObtevik.RegistrarCierreTurnoResponse> RegistrarCierreTurnoAsync(IOTWebClient.ServiceObtevik.Credencial Credencial, IOTWebClient.ServiceObtevik.Turno turno) {
            IOTWebClient.ServiceObtevik.RegistrarCierreTurnoRequest inValue = new IOTWebClient.ServiceObtevik.RegistrarCierreTurnoRequest();
            inValue.Credencial = Credencial;
            inValue.turno = turno;
            return ((IOTWebClient.ServiceObtevik.ProcesosFleetStarSoap)(this)).RegistrarCierreTurnoAsync(inValue);
        }
    }
}
namespace IOTWebClient.ServiceMeldeZa {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ServiceMeldeZaClient : System.ServiceModel.ClientBase<IOTWebClient.ServiceMeldeZa.IServiceMeldeZa>, IOTWebClient.ServiceMeldeZa.IServiceMeldeZa {
        public ServiceMeldeZaClient() {
        }
        public ServiceMeldeZaClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        public ServiceMeldeZaClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        public ServiceMeldeZaClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        public ServiceMeldeZaClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        public string AutorizacionSuministroMO(string trama) {
            return base.Channel.AutorizacionSuministroMO(trama);
        }
        public System.Threading.Tasks.Task<string> AutorizacionSuministroMOAsync(string trama) {
            return base.Channel.AutorizacionSuministroMOAsync(trama);
        }
        public string LiberarAutorizacionesMO(string referenciaventa) {
            return base.Channel.LiberarAutorizacionesMO(referenciaventa);
        }
        public System.Threading.Tasks.Task<string> LiberarAutorizacionesMOAsync(string referenciaventa) {
            return base.Channel.LiberarAutorizacionesMOAsync(referenciaventa);
        }
        public string RegistrarVentasGasMO(string venta, string credenciales) {
            return base.Channel.RegistrarVentasGasMO(venta, credenciales);
        }
        public System.Threading.Tasks.Task<string> RegistrarVentasGasMOAsync(string venta, string credenciales) {
            return base.Channel.RegistrarVentasGasMOAsync(venta, credenciales);
        }
        public string InsertarCambioPrecioMO(string precio, string credenciales) {
            return base.Channel.InsertarCambioPrecioMO(precio, credenciales);
        }
        public System.Threading.Tasks.Task<string> InsertarCambioPrecioMOAsync(string precio, string credenciales) {
            return base.Channel.InsertarCambioPrecioMOAsync(precio, credenciales);
        }
    }
}
namespace IOTWebClient.ServiceAutogas {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ServiceSkyClient : System.ServiceModel.ClientBase<IOTWebClient.ServiceAutogas.IServiceSky>, IOTWebClient.ServiceAutogas.IServiceSky {
        public ServiceSkyClient() {
        }
        public ServiceSkyClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        public ServiceSkyClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        public ServiceSkyClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        public ServiceSkyClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        public string AutorizacionSuministroMO(string trama) {
            return base.Channel.AutorizacionSuministroMO(trama);
        }
        public System.Threading.Tasks.Task<string> AutorizacionSuministroMOAsync(string trama) {
            return base.Channel.AutorizacionSuministroMOAsync(trama);
        }
        public string LiberarAutorizacionesMO(string referenciaventa) {
            return base.Channel.LiberarAutorizacionesMO(referenciaventa);
        }
        public System.Threading.Tasks.Task<string> LiberarAutorizacionesMOAsync(string referenciaventa) {
            return base.Channel.LiberarAutorizacionesMOAsync(referenciaventa);
        }
        public string RegistrarVentasGasMO(string venta, string credenciales) {
            return base.Channel.RegistrarVentasGasMO(venta, credenciales);
        }
        public System.Threading.Tasks.Task<string> RegistrarVentasGasMOAsync(string venta, string credenciales) {
            return base.Channel.RegistrarVentasGasMOAsync(venta, credenciales);
        }
        public string InsertarCambioPrecioMO(string precio, string credenciales) {
            return base.Channel.InsertarCambioPrecioMO(precio, credenciales);
        }
        public System.Threading.Tasks.Task<string> InsertarCambioPrecioMOAsync(string precio, string credenciales) {
            return base.Channel.InsertarCambioPrecioMOAsync(precio, credenciales);
        }
        public string RegistrarVentasEfectivoMO(string venta, string credenciales) {
            return base.Channel.RegistrarVentasEfectivoMO(venta, credenciales);
        }
        public System.Threading.Tasks.Task<string> RegistrarVentasEfectivoMOAsync(string venta, string credenciales) {
            return base.Channel.RegistrarVentasEfectivoMOAsync(venta, credenciales);
        }
    }
}
namespace IOTWebClient.Satelite
{
    public class AcumulaReclamClienteResModel
    {
        public string descResponse { get; set; }

        public string idResponse { get; set; }

        public FalloTipoModel infoMillasAcumuladas { get; set; }

        public string nombreCliente { get; set; }
    }

    public class AcumulaRedimeClienteResLifeMilesModel
    {
        public string descResponse { get; set; }

        public string idResponse { get; set; }

        public FalloTipoModel infoMillasAcumuladas { get; set; }

        public string nombreCliente { get; set; }
    }

    public class AcumulaRedimeClienteResModel
    {
        public string descResponse { get; set; }

        public string idResponse { get; set; }

        public string infoMillasAcumuladas { get; set; }

        public string nombreCliente { get; set; }
    }

    public class AutorizacionSateliteModel
    {
        public long IdAutorizacionSatelite { get; set; }

        public DateTime FechaIngreso { get; set; }

        public long NumeroAutorizacionSatelite { get; set; }

        public double Saldo { get; set; }

        public double CreditoMaximo { get; set; }

        public string Nombre { get; set; }

        public string NitSatelite { get; set; }

        public string Placa { get; set; }

        public double IvaImplicito { get; set; }

        public double ValorAutorizadoDinero { get; set; }

        public double ValorAutorizadoVolumen { get; set; }

        public bool? VentaZero { get; set; }

        public int ContadorSincronizacion { get; set; }

        public int IdFormaPago { get; set; }

        public string Mensaje { get; set; }

        public long IdAutorizacion { get; set; }

        public bool InformacionAdicional { get; set; }
    }

    public class ConsultaSaldoMEModel
    {
        public int IdConsultaSaldo { get; set; }

        public DateTime FechaIngreso { get; set; }

        public int IdEstado { get; set; }

        public int IdPosicion { get; set; }

        public int IdTipoIdentificador { get; set; }

        public string Serial { get; set; }

        public decimal SaldoDisponible { get; set; }

        public decimal SaldoAprobacion { get; set; }

        public string Placa { get; set; }

        public string NombreCliente { get; set; }

        public string NroTarjeta { get; set; }

        public string Mensaje { get; set; }

        public string PasswordCliente { get; set; }
    }

    public class ContextoRespuestaTipoAcumularModel
    {
        public string codEstadoTx { get; set; }

        public string fechaTx { get; set; }
    }

    public class ContextoRespuestaTipoModel
    {
        public bool nil { get; set; }
    }

    public class ContextoRespuestaTipoValidaVaucherModel
    {
        public int codEstadoTx { get; set; }

        public string fechaTx { get; set; }
    }

    public class DesEncryptor
    {
        public byte[] IV { get; set; }

        public byte[] Key { get; set; }

        public string SimpleTripleDesDecrypt(string Data)
        {
            byte[] key = System.Text.Encoding.ASCII.GetBytes("REPLACE_WITH_3DES_KEY_24");
            byte[] iv = System.Text.Encoding.ASCII.GetBytes("IV_PLHDR");
            byte[] toEncryptArray = StringToByteArray(Data);
            byte[] resultArray = new byte[0];
            System.Security.Cryptography.TripleDES tdes = System.Security.Cryptography.TripleDES.Create();
            tdes.IV = iv;
            tdes.Key = key;
            tdes.Mode = System.Security.Cryptography.CipherMode.CBC;
            tdes.Padding = System.Security.Cryptography.PaddingMode.Zeros;
            System.Security.Cryptography.ICryptoTransform cTransform = tdes.CreateDecryptor();
            resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            return System.Text.Encoding.ASCII.GetString(resultArray);
        }

        public string SimpleTripleDes(string Data)
        {
            byte[] key = System.Text.Encoding.ASCII.GetBytes("REPLACE_WITH_3DES_KEY_24");
            byte[] iv = System.Text.Encoding.ASCII.GetBytes("IV_PLHDR");
            byte[] toEncryptArray = System.Text.Encoding.ASCII.GetBytes(Data);
            byte[] resultArray = new byte[0];
            System.Security.Cryptography.TripleDES tdes = System.Security.Cryptography.TripleDES.Create();
            tdes.IV = iv;
            tdes.Key = key;
            tdes.Mode = System.Security.Cryptography.CipherMode.CBC;
            tdes.Padding = System.Security.Cryptography.PaddingMode.Zeros;
            System.Security.Cryptography.ICryptoTransform cTransform = tdes.CreateEncryptor();
            resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            return ByteArrayToString(resultArray);
        }

        public static string ByteArrayToString(byte[] ba)
        {
            string hex = BitConverter.ToString(ba);
            return hex.Replace("-", "");
        }

        public static byte[] StringToByteArray(string hex)
        {
            int NumberChars = hex.Length;
            byte[] bytes = new byte[NumberChars / 2];
            for (int i = 0; i < NumberChars; i += 2) bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            return bytes;
        }

        public byte[] StringToBytes(string cadena)
        {
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            return encoding.GetBytes(cadena);
        }

        public string EncryptAES256(string cadena)
        {
            try
            {
                byte[] key = System.Text.Encoding.UTF8.GetBytes("REPLACE_WITH_AES256_KEY_32_CHARS");
                byte[] iv = System.Text.Encoding.UTF8.GetBytes("REPLACE_AES_IV16");

                // Convert the input string to a byte array
                byte[] toEncryptArray = System.Text.Encoding.UTF8.GetBytes(cadena);

                // Create the ciphertext buffer (plaintext length + tag size)
                byte[] ciphertext = new byte[toEncryptArray.Length + 16]; // Tag size is 16 bytes for GCM

                var cipher = new Org.BouncyCastle.Crypto.Modes.GcmBlockCipher(new Org.BouncyCastle.Crypto.Engines.AesEngine());
                var parameters = new Org.BouncyCastle.Crypto.Parameters.AeadParameters(
                    new Org.BouncyCastle.Crypto.Parameters.KeyParameter(key),
                    128, // Tag size in bits
                    iv);

                cipher.Init(true, parameters);

                int length = cipher.ProcessBytes(toEncryptArray, 0, toEncryptArray.Length, ciphertext, 0);
                cipher.DoFinal(ciphertext, length);

                // Split ciphertext and tag
                byte[] encryptedBytes = new byte[toEncryptArray.Length];
                byte[] authTag = new byte[16];
                Buffer.BlockCopy(ciphertext, 0, encryptedBytes, 0, toEncryptArray.Length);
                Buffer.BlockCopy(ciphertext, toEncryptArray.Length, authTag, 0, 16);

                string resultBase16_1 = toHex(encryptedBytes);
                string resultBase16_2 = toHex(authTag);

                return resultBase16_1 + resultBase16_2;
            }
            catch (System.Security.Cryptography.CryptographicException ex)
            {
                Console.WriteLine("A Cryptographic error occurred: {0}", ex.Message);
                return null;
            }
        }

        public string DecryptAES256(string cadena)
        {
            byte[] key = System.Text.Encoding.UTF8.GetBytes("REPLACE_WITH_AES256_KEY_32_CHARS");
            byte[] iv = System.Text.Encoding.UTF8.GetBytes("REPLACE_AES_IV16");

            try
            {
                // Split the data into ciphertext and tag
                string hexData = cadena;
                int hexTagLength = 32; // 16 bytes * 2 hex digits per byte
                int hexCiphertextLength = hexData.Length - hexTagLength;

                string hexCiphertext = hexData.Substring(0, hexCiphertextLength);
                string hexTag = hexData.Substring(hexCiphertextLength, hexTagLength);

                byte[] tag = FromHex(hexTag);
                byte[] ciphertext = FromHex(hexCiphertext);

                string resultado = DecryptWithBouncyCastle(ciphertext, iv, tag, key);

                return resultado;
            }
            catch (System.Security.Cryptography.CryptographicException ex)
            {
                Console.WriteLine("A Cryptographic error occurred: {0}", ex.Message);
                return null;
            }
        }

        private static string DecryptWithBouncyCastle(byte[] ciphertext, byte[] nonce, byte[] tag, byte[] key)
        {
            byte[] decryptedBytes = new byte[ciphertext.Length];

            var cipher = new Org.BouncyCastle.Crypto.Modes.GcmBlockCipher(new Org.BouncyCastle.Crypto.Engines.AesEngine());
            var parameters = new Org.BouncyCastle.Crypto.Parameters.AeadParameters(
                new Org.BouncyCastle.Crypto.Parameters.KeyParameter(key),
                tag.Length * 8,
                nonce);

            cipher.Init(false, parameters);

            byte[] cipherText = ciphertext.Concat(tag).ToArray();

            int length = cipher.ProcessBytes(cipherText, 0, cipherText.Length, decryptedBytes, 0);
            cipher.DoFinal(decryptedBytes, length);

            return System.Text.Encoding.UTF8.GetString(decryptedBytes);
        }

        public static string toHex(byte[] data)
        {
            string fieldHex = string.Empty;
            foreach (byte b in data)
            {
                fieldHex += b.ToString("X2");
            }
            return fieldHex;
        }

        public static string toHex(string asciiString)
        {
            string fieldHex = string.Empty;
            string input = asciiString;

            for (int i = 0; i < input.Length; i++)
            {
                char c = input[i];
                int tmp = c;
                fieldHex += String.Format("{0:x2}", System.Convert.ToUInt32(tmp.ToString()));
            }
            return fieldHex;
        }

        public static byte[] FromHex(string hex)
        {
            hex = hex.Replace("-", "");
            byte[] raw = new byte[hex.Length / 2];
            for (int i = 0; i < raw.Length; i++)
            {
                raw[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return raw;
        }
    }

    public class ErroresModel
    {
        public int codError { get; set; }

        public string valDescError { get; set; }
    }

    public class FalloTipoModel
    {
        public string nil { get; set; }
    }

    public class FalloTipoValidaVoucherErrorModel
    {
        public int codEstadoTx { get; set; }

        public ErroresModel errores { get; set; }

        public string fechaTX { get; set; }
    }

    public class FalloTipoValidaVoucherModel
    {
        public int codEstadoTx { get; set; }

        public string fechaTX { get; set; }
    }
}
