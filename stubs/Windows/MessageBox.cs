// Stands in for WPF's System.Windows.MessageBox (PresentationFramework, absent in Mono): a server has no window, so the text goes to the console.
namespace System.Windows
{
    public static class MessageBox
    {
        public static void Show(string texto) => Console.WriteLine(texto);
    }
}
