// Stand-in for TheArtOfDev.HtmlRenderer.WinForms.HtmlContainer (HtmlRenderer.WinForms): holds a document, its layout size and paint.
using System.Drawing;
using System.Drawing.Drawing2D;
using HtmlAgilityPack;

namespace TheArtOfDev.HtmlRenderer.WinForms
{
    public sealed class HtmlContainer
    {
        private HtmlDocument _document;

        internal PointF Location { get; set; }

        public SizeF MaxSize { get; set; }

        /// <summary>
        /// The size the document took in the last PerformLayout; empty while no html is set.
        /// </summary>
        public SizeF ActualSize { get; private set; }

        public void SetHtml(string html)
        {
            _document = new HtmlDocument();
            _document.LoadHtml(html ?? string.Empty);
        }

        public void PerformLayout(Graphics g)
        {
            ActualSize = _document == null ? SizeF.Empty : new HtmlLayout(g, false).Run(_document.DocumentNode, Location, MaxSize.Width);
        }

        internal void PerformPaint(Graphics g)
        {
            if (_document == null)
            {
                return;
            }
            GraphicsState state = g.Save();
            if (MaxSize.Width > 0 && MaxSize.Height > 0)
            {
                g.SetClip(new RectangleF(Location, MaxSize));
            }
            new HtmlLayout(g, true).Run(_document.DocumentNode, Location, MaxSize.Width);
            g.Restore(state);
        }
    }
}
