// Stand-in for the load event arguments of TheArtOfDev.HtmlRenderer.Core.Entities (HtmlRenderer.Core).
using System;

namespace TheArtOfDev.HtmlRenderer.Core.Entities
{
    public sealed class HtmlStylesheetLoadEventArgs : EventArgs
    {
    }

    public sealed class HtmlImageLoadEventArgs : EventArgs
    {
    }
}
