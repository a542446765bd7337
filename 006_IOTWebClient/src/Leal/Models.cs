// Espacios de nombres que importa FidelidadLealBL.cs (004) sin usar ninguno de sus tipos; un espacio de nombres de otro ensamblado necesita un tipo.
namespace IOTWebClient.Leal.Models { public class LealModel { } }
namespace IOTWebClient.Awards.Models { public class PremioModel { } }
