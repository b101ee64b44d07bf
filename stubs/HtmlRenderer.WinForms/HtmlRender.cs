// Stand-in for TheArtOfDev.HtmlRenderer.WinForms.HtmlRender (HtmlRenderer.WinForms): renders an HTML fragment onto a Graphics.
using System;
using System.Drawing;
using TheArtOfDev.HtmlRenderer.Core;
using TheArtOfDev.HtmlRenderer.Core.Entities;

namespace TheArtOfDev.HtmlRenderer.WinForms
{
    public static class HtmlRender
    {
        /// <summary>
        /// Lays out the html in maxSize.Width at location, draws it clipped to maxSize and returns the
        /// size it took. Style sheets and images come only from the html itself (inline styles, data: URIs).
        /// </summary>
        public static SizeF RenderGdiPlus(Graphics g, string html, PointF location, SizeF maxSize, CssData cssData = null,
            EventHandler<HtmlStylesheetLoadEventArgs> stylesheetLoad = null, EventHandler<HtmlImageLoadEventArgs> imageLoad = null)
        {
            if (g == null)
            {
                throw new ArgumentNullException("g");
            }
            var container = new HtmlContainer();
            container.SetHtml(html);
            container.Location = location;
            container.MaxSize = maxSize;
            container.PerformLayout(g);
            container.PerformPaint(g);
            return container.ActualSize;
        }
    }
}
