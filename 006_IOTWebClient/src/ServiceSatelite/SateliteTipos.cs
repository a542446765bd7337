// Tipos que nombran los delegados y EventArgs generados del servicio de credito Satelite (SateliteService.cs,
// ProcesosFleetStar.cs); el proxy no esta en el primer commit y nada lo llama.
namespace IOTWebClient.ServiceSatelite
{
    public class AutorizacionSuministroSLCompletedEventArgs { }
    public class CerrarDiaSLCompletedEventArgs { }
    public class RegistrarVentaGasSLCompletedEventArgs { }
    public class TarjetaMEResponse { }
    public class ListaConsecutivosFaltantes { }
}
