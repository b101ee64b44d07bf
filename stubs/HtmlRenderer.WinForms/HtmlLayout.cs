// Stand-in layout engine for HtmlRenderer.WinForms: blocks, inline text with wrapping, tables, images and the common inline CSS.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using HtmlAgilityPack;

namespace TheArtOfDev.HtmlRenderer.WinForms
{
    /// <summary>
    /// One pass over the document: measures, and draws when paint is set. Margins add up (no collapsing);
    /// table cells are middle-aligned; a table without a width takes the whole line.
    /// </summary>
    internal sealed class HtmlLayout
    {
        private static readonly HashSet<string> Blocks = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "html", "body", "div", "p", "h1", "h2", "h3", "h4", "h5", "h6", "ul", "ol", "li", "center", "blockquote",
            "form", "section", "header", "footer", "article", "pre", "address", "dl", "dt", "dd", "hr", "table"
        };

        /// <summary>
        /// Style elements are skipped along with the rest of this set, so rules from a stylesheet
        /// inside the document have no effect here; HtmlRenderer applies them.
        /// </summary>
        private static readonly HashSet<string> Skipped = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "head", "title", "style", "script", "meta", "link"
        };

        private readonly Graphics _g;
        private bool _paint;
        private readonly float _unitsPerPx;
        private readonly StringFormat _format;

        public HtmlLayout(Graphics g, bool paint)
        {
            _g = g;
            _paint = paint;
            switch (g.PageUnit)
            {
                case GraphicsUnit.Point: _unitsPerPx = 72f / 96f; break;
                case GraphicsUnit.Inch: _unitsPerPx = 1f / 96f; break;
                case GraphicsUnit.Document: _unitsPerPx = 300f / 96f; break;
                case GraphicsUnit.Millimeter: _unitsPerPx = 25.4f / 96f; break;
                default: _unitsPerPx = 1f; break;
            }
            _format = (StringFormat)StringFormat.GenericTypographic.Clone();
            _format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
        }

        public SizeF Run(HtmlNode root, PointF location, float maxWidth)
        {
            var box = new Box(location.X, location.Y, maxWidth > 0 ? maxWidth : 100000f, new Style(_unitsPerPx));
            Flow(root, box.Style, box);
            Flush(box);
            return new SizeF(box.Right - location.X, box.Y - location.Y);
        }

        private void Flow(HtmlNode parent, Style style, Box box)
        {
            foreach (HtmlNode node in parent.ChildNodes)
            {
                if (node.NodeType == HtmlNodeType.Text)
                {
                    AddText(HtmlEntity.DeEntitize(node.InnerText), style, box);
                    continue;
                }
                if (node.NodeType != HtmlNodeType.Element || Skipped.Contains(node.Name))
                {
                    continue;
                }
                Style childStyle = style.For(node);
                switch (node.Name.ToLowerInvariant())
                {
                    case "br":
                        box.Items.Add(Item.Break(childStyle.Font(_g)));
                        break;
                    case "img":
                        AddImage(node, childStyle, box);
                        break;
                    case "table":
                        Flush(box);
                        LayoutTable(node, childStyle, box);
                        break;
                    default:
                        if (Blocks.Contains(node.Name))
                        {
                            Flush(box);
                            box.Y += LayoutBlock(node, childStyle, box.X, box.Y, box.Width, box, true);
                        }
                        else
                        {
                            Flow(node, childStyle, box);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Lays out one block (margins, borders, padding, content) and returns the height it took.
        /// Table cells draw their borders over the row height themselves.
        /// </summary>
        private float LayoutBlock(HtmlNode node, Style style, float x, float y, float width, Box outer, bool drawBorders)
        {
            float top = y + style.MarginTop;
            float innerX = x + style.MarginLeft + style.BorderLeft + style.PaddingLeft;
            float innerWidth = Math.Max(0, width - style.MarginLeft - style.MarginRight - style.BorderLeft - style.BorderRight - style.PaddingLeft - style.PaddingRight);
            var inner = new Box(innerX, top + style.BorderTop + style.PaddingTop, innerWidth, style);
            Flow(node, style, inner);
            Flush(inner);
            float height = inner.Y - top + style.PaddingBottom + style.BorderBottom;
            if (style.Height.HasValue)
            {
                height = Math.Max(height, style.Height.Value + style.BorderTop + style.BorderBottom + style.PaddingTop + style.PaddingBottom);
            }
            if (_paint && drawBorders)
            {
                DrawBorders(style, x + style.MarginLeft, top, width - style.MarginLeft - style.MarginRight, height);
            }
            outer.Right = Math.Max(outer.Right, Math.Max(inner.Right, style.Width != null ? x + width : inner.Right));
            return style.MarginTop + height + style.MarginBottom;
        }

        private void LayoutTable(HtmlNode table, Style style, Box box)
        {
            var rows = table.ChildNodes.Where(n => n.Name == "tr")
                .Concat(table.ChildNodes.Where(n => n.Name == "thead" || n.Name == "tbody" || n.Name == "tfoot").SelectMany(n => n.ChildNodes.Where(r => r.Name == "tr")))
                .ToList();
            float width = style.Length(style.Width, box.Width - style.MarginLeft - style.MarginRight) ?? box.Width - style.MarginLeft - style.MarginRight;
            float x = box.X + style.MarginLeft + style.BorderLeft;
            float y = box.Y + style.MarginTop + style.BorderTop;
            float inner = width - style.BorderLeft - style.BorderRight;

            // Only colspan is read. A rowspan is ignored, so the later rows fill from column 0 the
            // columns a tall cell would cover; HtmlRenderer honours rowspan.
            int columns = rows.Select(r => Cells(r).Sum(c => Span(c))).DefaultIfEmpty(0).Max();
            var widths = new float?[columns];
            foreach (var row in rows)
            {
                int column = 0;
                foreach (var cell in Cells(row))
                {
                    if (Span(cell) == 1 && column < columns && !widths[column].HasValue)
                    {
                        Style cellStyle = style.For(row).For(cell);
                        widths[column] = cellStyle.Length(cellStyle.Width, inner);
                    }
                    column += Span(cell);
                }
            }
            float fixedTotal = widths.Where(w => w.HasValue).Sum(w => w.Value);
            int free = widths.Count(w => !w.HasValue);
            float scale = fixedTotal > inner ? inner / fixedTotal : 1f;
            // Example: inner 300, two cells with fixed widths 100 and 50, and two free columns.
            // The fixed total is 150, so scale stays 1 and each free column gets (300 - 150) / 2 =
            // 75, whatever its content. HtmlRenderer sizes free columns from their content
            // instead.
            float share = free > 0 ? Math.Max(0, inner - fixedTotal * scale) / free : 0;
            float[] columnWidths = widths.Select(w => w.HasValue ? w.Value * scale : share).ToArray();

            foreach (var row in rows)
            {
                Style rowStyle = style.For(row);
                var cells = new List<Tuple<HtmlNode, Style, float, float>>();
                int column = 0;
                foreach (var cell in Cells(row))
                {
                    int span = Math.Min(Span(cell), Math.Max(0, columns - column));
                    float cellX = x + columnWidths.Take(column).Sum();
                    float cellWidth = columnWidths.Skip(column).Take(span).Sum();
                    cells.Add(Tuple.Create(cell, rowStyle.For(cell), cellX, cellWidth));
                    column += Math.Max(1, span);
                }

                bool paint = _paint;
                _paint = false;
                var heights = cells.Select(c => LayoutBlock(c.Item1, c.Item2, c.Item3, y, c.Item4, box, false)).ToList();
                _paint = paint;
                float rowHeight = Math.Max(heights.DefaultIfEmpty(0).Max(), rowStyle.Height ?? 0);
                if (_paint)
                {
                    for (int i = 0; i < cells.Count; i++)
                    {
                        var c = cells[i];
                        float offset = (rowHeight - heights[i]) / 2;
                        DrawBorders(c.Item2, c.Item3 + c.Item2.MarginLeft, y + c.Item2.MarginTop, c.Item4 - c.Item2.MarginLeft - c.Item2.MarginRight, rowHeight - c.Item2.MarginTop - c.Item2.MarginBottom);
                        LayoutBlock(c.Item1, c.Item2, c.Item3, y + offset, c.Item4, box, false);
                    }
                }
                y += rowHeight;
            }
            float height = y - (box.Y + style.MarginTop + style.BorderTop) + style.BorderBottom;
            if (_paint)
            {
                DrawBorders(style, box.X + style.MarginLeft, box.Y + style.MarginTop, width, height + style.BorderTop);
            }
            box.Right = Math.Max(box.Right, box.X + style.MarginLeft + width);
            box.Y += style.MarginTop + style.BorderTop + height + style.MarginBottom;
        }

        private static IEnumerable<HtmlNode> Cells(HtmlNode row)
        {
            return row.ChildNodes.Where(n => n.Name == "td" || n.Name == "th");
        }

        private static int Span(HtmlNode cell)
        {
            int span;
            return int.TryParse(cell.GetAttributeValue("colspan", "1"), out span) && span > 0 ? span : 1;
        }

        private void AddText(string text, Style style, Box box)
        {
            Font font = style.Font(_g);
            bool space = false;
            int start = -1;
            for (int i = 0; i <= text.Length; i++)
            {
                // Every run of white space, newlines included, becomes a single word gap, even
                // inside pre, which HtmlRenderer keeps as written. A no-break space stays inside
                // its word and is drawn as a plain space.
                bool white = i == text.Length || (char.IsWhiteSpace(text[i]) && text[i] != '\u00A0');
                if (white && start >= 0)
                {
                    box.Items.Add(Item.Word(text.Substring(start, i - start).Replace('\u00A0', ' '), font, style.Color, space || box.PendingSpace));
                    box.PendingSpace = false;
                    space = false;
                    start = -1;
                }
                if (white && i < text.Length)
                {
                    space = true;
                }
                else if (!white && start < 0)
                {
                    start = i;
                }
            }
            if (space)
            {
                box.PendingSpace = box.Items.Count > 0;
            }
        }

        private void AddImage(HtmlNode node, Style style, Box box)
        {
            string src = node.GetAttributeValue("src", string.Empty);
            int comma = src.IndexOf(',');
            // Only base64 data URIs are drawn. Any other src, or data that fails to decode, adds
            // nothing to the line and takes no space, whereas HtmlRenderer also loads images from
            // files and URLs.
            if (!src.StartsWith("data:", StringComparison.OrdinalIgnoreCase) || comma < 0 || src.IndexOf(";base64", 0, comma, StringComparison.OrdinalIgnoreCase) < 0)
            {
                return;
            }
            Image image;
            try
            {
                image = new Bitmap(new MemoryStream(Convert.FromBase64String(src.Substring(comma + 1))));
            }
            catch (Exception)
            {
                return;
            }
            float? width = style.Length(node.GetAttributeValue("width", style.Width), box.Width);
            float? height = style.Length(node.GetAttributeValue("height", style.HeightText), 0);
            float w = width ?? (height.HasValue ? height.Value * image.Width / image.Height : image.Width * _unitsPerPx);
            float h = height ?? (width.HasValue ? width.Value * image.Height / image.Width : image.Height * _unitsPerPx);
            box.Items.Add(Item.Picture(image, w, h, box.PendingSpace));
            box.PendingSpace = false;
        }

        /// <summary>
        /// Breaks the pending inline items into lines of the box's width, aligned by the box's text-align.
        /// </summary>
        private void Flush(Box box)
        {
            var items = box.Items;
            box.PendingSpace = false;
            if (items.Count == 0)
            {
                return;
            }
            int index = 0;
            while (index < items.Count)
            {
                var line = new List<Tuple<Item, float>>();
                float used = 0;
                float height = 0;
                for (; index < items.Count; index++)
                {
                    Item item = items[index];
                    if (item.IsBreak)
                    {
                        height = Math.Max(height, line.Count == 0 ? item.Font.GetHeight(_g) : 0);
                        index++;
                        break;
                    }
                    float gap = line.Count > 0 && item.SpaceBefore ? SpaceWidth(item.Font) : 0;
                    float width = Measure(item);
                    if (line.Count > 0 && used + gap + width > box.Width)
                    {
                        break;
                    }
                    line.Add(Tuple.Create(item, used + gap));
                    used += gap + width;
                    height = Math.Max(height, item.Image != null ? item.Height : item.Font.GetHeight(_g));
                }
                float shift = box.Style.Align == "right" ? box.Width - used : box.Style.Align == "center" ? (box.Width - used) / 2 : 0;
                shift = Math.Max(0, shift);
                if (_paint)
                {
                    foreach (var placed in line)
                    {
                        Item item = placed.Item1;
                        float left = box.X + shift + placed.Item2;
                        if (item.Image != null)
                        {
                            _g.DrawImage(item.Image, left, box.Y + height - item.Height, item.Width, item.Height);
                        }
                        else
                        {
                            using (var brush = new SolidBrush(item.Color))
                            {
                                _g.DrawString(item.Text, item.Font, brush, left, box.Y + height - item.Font.GetHeight(_g), _format);
                            }
                        }
                    }
                }
                box.Right = Math.Max(box.Right, box.X + shift + used);
                box.Y += height;
            }
            foreach (var item in items.Where(i => i.Image != null))
            {
                item.Image.Dispose();
            }
            items.Clear();
        }

        private float Measure(Item item)
        {
            return item.Image != null ? item.Width : _g.MeasureString(item.Text, item.Font, PointF.Empty, _format).Width;
        }

        private float SpaceWidth(Font font)
        {
            return _g.MeasureString(" ", font, PointF.Empty, _format).Width;
        }

        private void DrawBorders(Style style, float x, float y, float width, float height)
        {
            if (!_paint || (style.BorderTop <= 0 && style.BorderBottom <= 0 && style.BorderLeft <= 0 && style.BorderRight <= 0))
            {
                return;
            }
            using (var brush = new SolidBrush(style.BorderColor))
            {
                if (style.BorderTop > 0) _g.FillRectangle(brush, x, y, width, style.BorderTop);
                if (style.BorderBottom > 0) _g.FillRectangle(brush, x, y + height - style.BorderBottom, width, style.BorderBottom);
                if (style.BorderLeft > 0) _g.FillRectangle(brush, x, y, style.BorderLeft, height);
                if (style.BorderRight > 0) _g.FillRectangle(brush, x + width - style.BorderRight, y, style.BorderRight, height);
            }
        }

        private sealed class Box
        {
            public Box(float x, float y, float width, Style style)
            {
                X = x;
                Y = y;
                Right = x;
                Width = width;
                Style = style;
                Items = new List<Item>();
            }

            public float X { get; private set; }
            public float Y { get; set; }
            public float Right { get; set; }
            public float Width { get; private set; }
            public Style Style { get; private set; }
            public List<Item> Items { get; private set; }
            public bool PendingSpace { get; set; }
        }

        private sealed class Item
        {
            public string Text;
            public Font Font;
            public Color Color;
            public bool SpaceBefore;
            public bool IsBreak;
            public Image Image;
            public float Width;
            public float Height;

            public static Item Word(string text, Font font, Color color, bool spaceBefore)
            {
                return new Item { Text = text, Font = font, Color = color, SpaceBefore = spaceBefore };
            }

            public static Item Break(Font font)
            {
                return new Item { IsBreak = true, Font = font };
            }

            public static Item Picture(Image image, float width, float height, bool spaceBefore)
            {
                return new Item { Image = image, Width = width, Height = height, SpaceBefore = spaceBefore, Font = SystemFonts.DefaultFont };
            }
        }
    }
}
