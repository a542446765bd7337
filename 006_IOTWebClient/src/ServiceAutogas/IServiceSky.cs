namespace IOTWebClient.ServiceAutogas
{
    using System.CodeDom.Compiler;
    using System.ServiceModel;
    using System.Threading.Tasks;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceAutogas.IServiceSky")]
    public interface IServiceSky {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceSky/AutorizacionSuministroMO", ReplyAction="http://tempuri.org/IServiceSky/AutorizacionSuministroMOResponse")]
        string AutorizacionSuministroMO(string trama);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceSky/AutorizacionSuministroMO", ReplyAction="http://tempuri.org/IServiceSky/AutorizacionSuministroMOResponse")]
        System.Threading.Tasks.Task<string> AutorizacionSuministroMOAsync(string trama);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceSky/LiberarAutorizacionesMO", ReplyAction="http://tempuri.org/IServiceSky/LiberarAutorizacionesMOResponse")]
        string LiberarAutorizacionesMO(string referenciaventa);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceSky/LiberarAutorizacionesMO", ReplyAction="http://tempuri.org/IServiceSky/LiberarAutorizacionesMOResponse")]
        System.Threading.Tasks.Task<string> LiberarAutorizacionesMOAsync(string referenciaventa);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceSky/RegistrarVentasGasMO", ReplyAction="http://tempuri.org/IServiceSky/RegistrarVentasGasMOResponse")]
        string RegistrarVentasGasMO(string venta, string credenciales);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceSky/RegistrarVentasGasMO", ReplyAction="http://tempuri.org/IServiceSky/RegistrarVentasGasMOResponse")]
        System.Threading.Tasks.Task<string> RegistrarVentasGasMOAsync(string venta, string credenciales);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceSky/InsertarCambioPrecioMO", ReplyAction="http://tempuri.org/IServiceSky/InsertarCambioPrecioMOResponse")]
        string InsertarCambioPrecioMO(string precio, string credenciales);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceSky/InsertarCambioPrecioMO", ReplyAction="http://tempuri.org/IServiceSky/InsertarCambioPrecioMOResponse")]
        System.Threading.Tasks.Task<string> InsertarCambioPrecioMOAsync(string precio, string credenciales);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceSky/RegistrarVentasEfectivoMO", ReplyAction="http://tempuri.org/IServiceSky/RegistrarVentasEfectivoMOResponse")]
        string RegistrarVentasEfectivoMO(string venta, string credenciales);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceSky/RegistrarVentasEfectivoMO", ReplyAction="http://tempuri.org/IServiceSky/RegistrarVentasEfectivoMOResponse")]
        System.Threading.Tasks.Task<string> RegistrarVentasEfectivoMOAsync(string venta, string credenciales);
    }
}
