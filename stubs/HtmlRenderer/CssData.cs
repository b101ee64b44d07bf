// Stand-in for TheArtOfDev.HtmlRenderer.Core.CssData (HtmlRenderer.Core): style sheet data passed to the renderer.
namespace TheArtOfDev.HtmlRenderer.Core
{
    public sealed class CssData
    {
    }
}
