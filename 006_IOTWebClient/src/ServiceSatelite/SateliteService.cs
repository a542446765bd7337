namespace IOTWebClient.ServiceSatelite
{
    using System.CodeDom.Compiler;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    public delegate void AutorizacionSuministroSLCompletedEventHandler(object sender, AutorizacionSuministroSLCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    public delegate void CerrarDiaSLCompletedEventHandler(object sender, CerrarDiaSLCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    public delegate void ConsultaFaltantesSLCompletedEventHandler(object sender, ConsultaFaltantesSLCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    public delegate void ConsultaSaldoMECompletedEventHandler(object sender, ConsultaSaldoMECompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    public delegate void LiberarAutorizacionesSLCompletedEventHandler(object sender, LiberarAutorizacionesSLCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    public delegate void RegistrarVentaGasSLCompletedEventHandler(object sender, RegistrarVentaGasSLCompletedEventArgs e);
}
