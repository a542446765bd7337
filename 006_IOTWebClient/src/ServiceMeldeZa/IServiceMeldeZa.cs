namespace IOTWebClient.ServiceMeldeZa
{
    using System.CodeDom.Compiler;
    using System.ServiceModel;
    using System.Threading.Tasks;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceMeldeZa.IServiceMeldeZa")]
    public interface IServiceMeldeZa {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceMeldeZa/AutorizacionSuministroMO", ReplyAction="http://tempuri.org/IServiceMeldeZa/AutorizacionSuministroMOResponse")]
        string AutorizacionSuministroMO(string trama);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceMeldeZa/AutorizacionSuministroMO", ReplyAction="http://tempuri.org/IServiceMeldeZa/AutorizacionSuministroMOResponse")]
        System.Threading.Tasks.Task<string> AutorizacionSuministroMOAsync(string trama);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceMeldeZa/LiberarAutorizacionesMO", ReplyAction="http://tempuri.org/IServiceMeldeZa/LiberarAutorizacionesMOResponse")]
        string LiberarAutorizacionesMO(string referenciaventa);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceMeldeZa/LiberarAutorizacionesMO", ReplyAction="http://tempuri.org/IServiceMeldeZa/LiberarAutorizacionesMOResponse")]
        System.Threading.Tasks.Task<string> LiberarAutorizacionesMOAsync(string referenciaventa);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceMeldeZa/RegistrarVentasGasMO", ReplyAction="http://tempuri.org/IServiceMeldeZa/RegistrarVentasGasMOResponse")]
        string RegistrarVentasGasMO(string venta, string credenciales);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceMeldeZa/RegistrarVentasGasMO", ReplyAction="http://tempuri.org/IServiceMeldeZa/RegistrarVentasGasMOResponse")]
        System.Threading.Tasks.Task<string> RegistrarVentasGasMOAsync(string venta, string credenciales);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceMeldeZa/InsertarCambioPrecioMO", ReplyAction="http://tempuri.org/IServiceMeldeZa/InsertarCambioPrecioMOResponse")]
        string InsertarCambioPrecioMO(string precio, string credenciales);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceMeldeZa/InsertarCambioPrecioMO", ReplyAction="http://tempuri.org/IServiceMeldeZa/InsertarCambioPrecioMOResponse")]
        System.Threading.Tasks.Task<string> InsertarCambioPrecioMOAsync(string precio, string credenciales);
    }
}
