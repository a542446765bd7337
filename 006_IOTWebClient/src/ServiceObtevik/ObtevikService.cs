namespace IOTWebClient.ServiceObtevik {
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;
    using System.Threading.Tasks;
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://tempuri.org/", ConfigurationName="ServiceObtevik.ProcesosFleetStarSoap")]
    public interface ProcesosFleetStarSoap {
        
        // CODEGEN: Generating message contract since the operation RegistrarVentaCombustible is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RegistrarVentaCombustible", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SolicitudCredito))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(InformacionEDS))]
        RegistrarVentaCombustibleResponse RegistrarVentaCombustible(RegistrarVentaCombustibleRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RegistrarVentaCombustible", ReplyAction="*")]
        System.Threading.Tasks.Task<RegistrarVentaCombustibleResponse> RegistrarVentaCombustibleAsync(RegistrarVentaCombustibleRequest request);
        
        // CODEGEN: Generating message contract since the operation SolicitarAutorizacionCredito is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SolicitarAutorizacionCredito", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SolicitudCredito))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(InformacionEDS))]
        SolicitarAutorizacionCreditoResponse SolicitarAutorizacionCredito(SolicitarAutorizacionCreditoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SolicitarAutorizacionCredito", ReplyAction="*")]
        System.Threading.Tasks.Task<SolicitarAutorizacionCreditoResponse> SolicitarAutorizacionCreditoAsync(SolicitarAutorizacionCreditoRequest request);
        
        // CODEGEN: Generating message contract since the operation LiberarCupo is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/LiberarCupo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SolicitudCredito))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(InformacionEDS))]
        LiberarCupoResponse LiberarCupo(LiberarCupoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/LiberarCupo", ReplyAction="*")]
        System.Threading.Tasks.Task<LiberarCupoResponse> LiberarCupoAsync(LiberarCupoRequest request);
        
        // CODEGEN: Generating message contract since the operation RegistrarInicioTurno is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RegistrarInicioTurno", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SolicitudCredito))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(InformacionEDS))]
        RegistrarInicioTurnoResponse RegistrarInicioTurno(RegistrarInicioTurnoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RegistrarInicioTurno", ReplyAction="*")]
        System.Threading.Tasks.Task<RegistrarInicioTurnoResponse> RegistrarInicioTurnoAsync(RegistrarInicioTurnoRequest request);
        
        // CODEGEN: Generating message contract since the operation RegistrarCierreTurno is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RegistrarCierreTurno", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SolicitudCredito))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(InformacionEDS))]
        RegistrarCierreTurnoResponse RegistrarCierreTurno(RegistrarCierreTurnoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RegistrarCierreTurno", ReplyAction="*")]
        System.Threading.Tasks.Task<RegistrarCierreTurnoResponse> RegistrarCierreTurnoAsync(RegistrarCierreTurnoRequest request);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum EstadoSolicitud {
        
        /// <remarks/>
        Procesado,
        
        /// <remarks/>
        Error,
        
        /// <remarks/>
        Ninguno,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum TipoIdentificador {
        
        /// <remarks/>
        Chip,
        
        /// <remarks/>
        Tag,
        
        /// <remarks/>
        CodigoBarras,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum TipoTransaccion {
        
        /// <remarks/>
        Niguna,
        
        /// <remarks/>
        Credito,
        
        /// <remarks/>
        Anticipo,
        
        /// <remarks/>
        Control,
    }
}
