// Stand-in style model for HtmlRenderer.WinForms: element defaults, presentational attributes and inline CSS declarations.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using HtmlAgilityPack;

namespace TheArtOfDev.HtmlRenderer.WinForms
{
    /// <summary>
    /// Builds each element's style from its parent's: font, color and alignment are copied, and
    /// then the tag's defaults, its align, width and height attributes, and its inline style
    /// attribute override them in that order. Lengths become graphics units through unitsPerPx,
    /// where 1pt is 96/72 px and 1em is the current font size. With the default 11pt, 1em is about
    /// 14.67 px times unitsPerPx. Font sizes are kept in points, and fonts are cached by family,
    /// size and style.
    /// </summary>
    internal sealed class Style
    {
        private static readonly Dictionary<string, Font> Fonts = new Dictionary<string, Font>();

        private readonly float _unitsPerPx;

        public Style(float unitsPerPx)
        {
            _unitsPerPx = unitsPerPx;
            FontFamily = "Segoe UI";
            FontSizePt = 11;
            Color = Color.Black;
            BorderColor = Color.Black;
            Align = "left";
        }

        public string FontFamily { get; private set; }
        public float FontSizePt { get; private set; }
        public bool Bold { get; private set; }
        public bool Italic { get; private set; }
        public bool Underline { get; private set; }
        public Color Color { get; private set; }
        public string Align { get; private set; }

        public float MarginTop { get; private set; }
        public float MarginBottom { get; private set; }
        public float MarginLeft { get; private set; }
        public float MarginRight { get; private set; }
        public float PaddingTop { get; private set; }
        public float PaddingBottom { get; private set; }
        public float PaddingLeft { get; private set; }
        public float PaddingRight { get; private set; }
        public float BorderTop { get; private set; }
        public float BorderBottom { get; private set; }
        public float BorderLeft { get; private set; }
        public float BorderRight { get; private set; }
        public Color BorderColor { get; private set; }
        public string Width { get; private set; }
        public string HeightText { get; private set; }

        public float? Height
        {
            get { return Length(HeightText, 0); }
        }

        /// <summary>
        /// The style of a child element: inherited font, color and alignment, then the element's
        /// defaults, its align/width/height attributes and its style attribute, in that order.
        /// </summary>
        public Style For(HtmlNode node)
        {
            var style = new Style(_unitsPerPx)
            {
                FontFamily = FontFamily,
                FontSizePt = FontSizePt,
                Bold = Bold,
                Italic = Italic,
                Underline = Underline,
                Color = Color,
                Align = Align
            };
            float em = FontSizePt * 96f / 72f * _unitsPerPx;
            switch (node.Name.ToLowerInvariant())
            {
                case "h1": style.Heading(2f, 0.67f, em); break;
                case "h2": style.Heading(1.5f, 0.83f, em); break;
                case "h3": style.Heading(1.17f, 1f, em); break;
                case "h4": style.Heading(1f, 1.33f, em); break;
                case "h5": style.Heading(0.83f, 1.67f, em); break;
                case "h6": style.Heading(0.67f, 2.33f, em); break;
                case "p": style.MarginTop = style.MarginBottom = em; break;
                case "b":
                case "strong": style.Bold = true; break;
                case "i":
                case "em": style.Italic = true; break;
                case "u": style.Underline = true; break;
                case "small": style.FontSizePt *= 0.83f; break;
                case "big": style.FontSizePt *= 1.2f; break;
                case "center": style.Align = "center"; break;
                case "hr": style.BorderTop = _unitsPerPx; style.MarginTop = style.MarginBottom = em / 2; break;
                case "th": style.Bold = true; style.Align = "center"; style.PaddingAll(_unitsPerPx); break;
                case "td": style.PaddingAll(_unitsPerPx); break;
                case "li": style.PaddingLeft = 2 * em; break;
            }
            string align = node.GetAttributeValue("align", null);
            if (align != null)
            {
                style.Align = align.Trim().ToLowerInvariant();
            }
            style.Width = node.GetAttributeValue("width", null);
            if (node.Name != "img")
            {
                style.HeightText = node.GetAttributeValue("height", null);
            }
            style.Apply(node.GetAttributeValue("style", string.Empty));
            return style;
        }

        public Font Font(Graphics g)
        {
            var fontStyle = (Bold ? FontStyle.Bold : FontStyle.Regular) | (Italic ? FontStyle.Italic : FontStyle.Regular) | (Underline ? FontStyle.Underline : FontStyle.Regular);
            string key = FontFamily + "|" + FontSizePt.ToString(CultureInfo.InvariantCulture) + "|" + fontStyle;
            lock (Fonts)
            {
                Font font;
                if (!Fonts.TryGetValue(key, out font))
                {
                    font = new Font(FontFamily, Math.Max(1f, FontSizePt), fontStyle, GraphicsUnit.Point);
                    Fonts[key] = font;
                }
                return font;
            }
        }

        /// <summary>
        /// A CSS length in graphics units: px (or a bare number), pt, em or a percentage of percentBase.
        /// </summary>
        public float? Length(string value, float percentBase)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }
            string text = value.Trim().ToLowerInvariant();
            float factor = _unitsPerPx;
            if (text.EndsWith("%", StringComparison.Ordinal)) { factor = percentBase / 100f; text = text.TrimEnd('%'); }
            else if (text.EndsWith("px", StringComparison.Ordinal)) { text = text.Substring(0, text.Length - 2); }
            else if (text.EndsWith("pt", StringComparison.Ordinal)) { factor = _unitsPerPx * 96f / 72f; text = text.Substring(0, text.Length - 2); }
            else if (text.EndsWith("em", StringComparison.Ordinal)) { factor = FontSizePt * 96f / 72f * _unitsPerPx; text = text.Substring(0, text.Length - 2); }
            float number;
            return float.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number * factor : (float?)null;
        }

        private void Heading(float size, float margin, float em)
        {
            FontSizePt *= size;
            Bold = true;
            MarginTop = MarginBottom = margin * em * size;
        }

        private void PaddingAll(float value)
        {
            PaddingTop = PaddingBottom = PaddingLeft = PaddingRight = value;
        }

        private void Apply(string css)
        {
            foreach (string declaration in css.Split(';'))
            {
                int colon = declaration.IndexOf(':');
                if (colon < 0)
                {
                    continue;
                }
                string name = declaration.Substring(0, colon).Trim().ToLowerInvariant();
                string value = declaration.Substring(colon + 1).Replace("!important", string.Empty).Trim();
                string lower = value.ToLowerInvariant();
                float[] four;
                switch (name)
                {
                    case "font-size": SetFontSize(lower); break;
                    case "font-weight": Bold = lower == "bold" || lower == "bolder" || lower == "strong" || (int.TryParse(lower, out int weight) && weight >= 600); break;
                    case "font-style": Italic = lower == "italic" || lower == "oblique"; break;
                    case "font-family": FontFamily = value.Split(',')[0].Trim().Trim('\'', '"'); break;
                    case "text-decoration": Underline = lower.Contains("underline"); break;
                    case "text-align": Align = lower; break;
                    case "color": Color = ParseColor(value, Color); break;
                    case "height": HeightText = value; break;
                    case "width": Width = value; break;
                    case "margin":
                        four = Box(lower);
                        MarginTop = four[0]; MarginRight = four[1]; MarginBottom = four[2]; MarginLeft = four[3];
                        break;
                    case "margin-top": MarginTop = Length(lower, 0) ?? 0; break;
                    case "margin-bottom": MarginBottom = Length(lower, 0) ?? 0; break;
                    case "margin-left": MarginLeft = Length(lower, 0) ?? 0; break;
                    case "margin-right": MarginRight = Length(lower, 0) ?? 0; break;
                    case "padding":
                        four = Box(lower);
                        PaddingTop = four[0]; PaddingRight = four[1]; PaddingBottom = four[2]; PaddingLeft = four[3];
                        break;
                    case "padding-top": PaddingTop = Length(lower, 0) ?? 0; break;
                    case "padding-bottom": PaddingBottom = Length(lower, 0) ?? 0; break;
                    case "padding-left": PaddingLeft = Length(lower, 0) ?? 0; break;
                    case "padding-right": PaddingRight = Length(lower, 0) ?? 0; break;
                    case "border": BorderTop = BorderBottom = BorderLeft = BorderRight = Border(value); break;
                    case "border-top": BorderTop = Border(value); break;
                    case "border-bottom": BorderBottom = Border(value); break;
                    case "border-left": BorderLeft = Border(value); break;
                    case "border-right": BorderRight = Border(value); break;
                    case "border-style": if (lower == "none" || lower == "hidden") BorderTop = BorderBottom = BorderLeft = BorderRight = 0; break;
                    case "border-top-style": if (lower == "none" || lower == "hidden") BorderTop = 0; break;
                    case "border-bottom-style": if (lower == "none" || lower == "hidden") BorderBottom = 0; break;
                    case "border-left-style": if (lower == "none" || lower == "hidden") BorderLeft = 0; break;
                    case "border-right-style": if (lower == "none" || lower == "hidden") BorderRight = 0; break;
                    case "border-color": BorderColor = ParseColor(value, BorderColor); break;
                }
            }
        }

        private void SetFontSize(string value)
        {
            switch (value)
            {
                case "xx-small": FontSizePt = 7; return;
                case "x-small": FontSizePt = 7.5f; return;
                case "small": FontSizePt = 10; return;
                case "medium": FontSizePt = 12; return;
                case "large": FontSizePt = 13.5f; return;
                case "x-large": FontSizePt = 18; return;
                case "xx-large": FontSizePt = 24; return;
            }
            // Lengths come back in graphics units; a font size is kept in points.
            float? units = Length(value, FontSizePt * 96f / 72f * _unitsPerPx);
            if (units.HasValue)
            {
                FontSizePt = units.Value / _unitsPerPx * 72f / 96f;
            }
        }

        private float[] Box(string value)
        {
            var parts = value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var lengths = new float[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                lengths[i] = Length(parts[i], 0) ?? 0;
            }
            switch (lengths.Length)
            {
                case 1: return new[] { lengths[0], lengths[0], lengths[0], lengths[0] };
                case 2: return new[] { lengths[0], lengths[1], lengths[0], lengths[1] };
                case 3: return new[] { lengths[0], lengths[1], lengths[2], lengths[1] };
                case 0: return new float[4];
                default: return new[] { lengths[0], lengths[1], lengths[2], lengths[3] };
            }
        }

        /// <summary>
        /// "1px solid #000": the width of a drawn border (medium is 3px), 0 for none; a color sets the border color.
        /// </summary>
        private float Border(string value)
        {
            float width = 3 * _unitsPerPx;
            bool drawn = false;
            foreach (string part in value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string lower = part.ToLowerInvariant();
                if (lower == "none" || lower == "hidden")
                {
                    return 0;
                }
                if (lower == "thin") { width = _unitsPerPx; continue; }
                if (lower == "medium") { width = 3 * _unitsPerPx; continue; }
                if (lower == "thick") { width = 5 * _unitsPerPx; continue; }
                float? length = char.IsDigit(lower[0]) || lower[0] == '.' ? Length(lower, 0) : null;
                if (length.HasValue)
                {
                    width = length.Value;
                }
                else if (lower == "solid" || lower == "dashed" || lower == "dotted" || lower == "double" || lower == "groove" || lower == "ridge" || lower == "inset" || lower == "outset")
                {
                    drawn = true;
                }
                else
                {
                    BorderColor = ParseColor(part, BorderColor);
                }
            }
            return drawn ? width : 0;
        }

        private static Color ParseColor(string value, Color fallback)
        {
            try
            {
                return ColorTranslator.FromHtml(value.Trim());
            }
            catch (Exception)
            {
                return fallback;
            }
        }
    }
}
