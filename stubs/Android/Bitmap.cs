// Stand-in for Xamarin's Android.Graphics.Bitmap (Mono.Android, not served by any registry).
// MensajeImprimirVenta only keeps a reference to the QR image, so the type is enough.
namespace Android.Graphics
{
    public sealed class Bitmap
    {
    }
}
