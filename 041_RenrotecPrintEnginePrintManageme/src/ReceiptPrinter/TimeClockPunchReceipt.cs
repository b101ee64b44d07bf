/*
 * Renders a time clock slip or a time card as one printed page. OnBeginPrint sets the page
 * margins. OnPrintPage then builds the fonts, works out printWidth, and stores the page Graphics
 * in the shared graphics field. After that it calls DrawHeader, DrawPunchDetail and DrawFooter in
 * turn, and each one takes the running top position and returns the next. The private drawing
 * helpers rely on graphics, printWidth and the font fields, so they only work after OnPrintPage
 * has set them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Text.RegularExpressions;
using Renrotec.PrintEngine.PrintManagement.Data;

namespace Renrotec.PrintEngine.PrintManagement.ReceiptPrinter
{
	public class TimeClockPunchReceipt : ReceiptDocument
	{
		private Font regularFont;
		private Font regularBold;
		private Font largeBold;
		private Font regularStrikeThroughItalic;
		private Font regularItalic;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// TimeCard adds a heading and a subtotal for each day. TimeClockPunch prints an IN/OUT
		/// title, and prints the grand total only when its first punch is clocked out.
		/// </summary>
		public enum ChitFormat
		{
			TimeClockPunch, TimeCard
		}
		public ChitFormat Format { get; set; }

		/// <summary>
		/// One cell of a table row. A SetWidth of 0 means DrawMultiColumnLine fills in the width.
		/// </summary>
		private class PrintedText
		{
			public enum TextAlignment
			{ Left, Right, Center }

			public string Text;			
			public PrintedText()
			{
				SetWidth = 0;
			}
			public PrintedText(string text, TextAlignment alignment, Font font, int width)
			{
				Text = text;
				Alignment = alignment;
				Font = font;
				SetWidth = width;
			}
			public Font Font { get; set; }
			public TextAlignment Alignment { get; set; }
			public int SetWidth { get; set; }
		}

		public TimeClockPunchReceipt(TimeClockPunchData data)
			: base(data)
		{
		}

		public TimeClockPunchData TimeClockPunchInfo
		{
			get
			{
				// Yields null when ReceiptInfo is not TimeClockPunchData, and every later member
				// access would then throw.
				return ReceiptInfo as TimeClockPunchData;
			}
		}

		protected override int DrawHeader(Graphics g, int left, int top)
		{
			int nextLeft = left;
			int nextTop = top;
			Font f = Style.ReceiptHeaderStyle.FontStyle.GetDefaultFont(FontStyle.Regular);
			int lineHeight = (int)f.GetHeight(g);

			g.DrawString(ReceiptInfo.PrintTime.ToString("f"), f, brush, nextLeft, nextTop);

			nextTop += lineHeight + margin;

			lineHeight = (int)regularBold.GetHeight(g);

			nextTop = DrawLine(nextLeft, nextTop, printWidth);
			string chitTitle2 = "TIME CARD";
			if (Format == ChitFormat.TimeClockPunch)
			{
				// The title reads only the first punch of the first day: "PUNCH OUT" if it has a
				// TimeOut, otherwise "PUNCH IN". With no days or no punches, the indexing throws.
				chitTitle2 = string.Format("PUNCH {0}", TimeClockPunchInfo.TimeClockDailyPunches[0].Punches[0].TimeOut.HasValue ? "OUT" : "IN");
			}

			nextTop = DrawLineItem(regularBold, regularBold, lineHeight, nextLeft, nextTop, chitTitle2, string.Format("{0} - {1}", TimeClockPunchInfo.PeriodStartDate.ToShortDateString(), TimeClockPunchInfo.PeriodEndDate.ToShortDateString()));
			nextTop = DrawLine(nextLeft, nextTop, printWidth);
			nextTop += lineHeight + margin;

			return nextTop;
		}

		protected int DrawPunchDetail(Font font, int left, int top)
		{
			// Only the first server is printed.
			var server = TimeClockPunchInfo.Servers != null && TimeClockPunchInfo.Servers.Count() > 0 ? TimeClockPunchInfo.Servers.First() : null;

			int lineHeight = (int)font.GetHeight(graphics);
			int nextLeft = left;
			int nextTop = top;

			if (server != null)
			{
				nextTop = DrawLineString(regularBold, lineHeight, nextLeft, nextTop, string.Format("{0}: {1}", server.ServerNumber, server.ServerName));
				nextTop += lineHeight + margin;
			}

			// Column widths share printWidth less 25. For printWidth 280, that leaves 255: job
			// 107, each time column 64, adjust 20, which sums back to 255.
			var jobWidth = Convert.ToInt32((printWidth - 25) * .42);
			var adjustWidth = Convert.ToInt32((printWidth - 25) * .08); 
			var timeWidth = Convert.ToInt32((printWidth - 25) * .25); 

			// This header row is redrawn for each day.
			List<PrintedText> column = new List<PrintedText>();
			column.Add(new PrintedText("Job", PrintedText.TextAlignment.Left, regularBold, jobWidth ));
			column.Add(new PrintedText("In", PrintedText.TextAlignment.Center, regularBold, timeWidth ));
			column.Add(new PrintedText("Out", PrintedText.TextAlignment.Center, regularBold, timeWidth));
			column.Add(new PrintedText("", PrintedText.TextAlignment.Center, regularBold, adjustWidth));
			
			// Despite its name, this holds minutes summed over all days, and is divided by 60 only
			// when printed.
			var totalHours = 0.0;
			foreach (var punchContainer in TimeClockPunchInfo.TimeClockDailyPunches.OrderBy(pc => pc.BusinessDate))
			{
				var totalMinutes = 0.0;
				if (Format == ChitFormat.TimeCard )
				{
					nextTop += lineHeight + margin;
					nextTop = DrawLineString(regularBold, lineHeight, nextLeft, nextTop, string.Format("{0}, {1}", punchContainer.BusinessDate.ToString("dddd"), punchContainer.BusinessDate.ToShortDateString()));
				}
				nextTop = DrawMultiColumnLine(nextLeft, nextTop, lineHeight, column );
				
				
				foreach (var punch in punchContainer.Punches)
				{
					// Deleted is checked after adjustment, so its fonts win when both flags are
					// set.
					Font eventFont = regularFont;
					Font timeFont = regularFont;
					if (punch.IsAdjustment)
					{
						eventFont = regularItalic;
						timeFont = regularStrikeThroughItalic;
					}
					if (punch.IsDeleted)
					{
						eventFont = regularStrikeThroughItalic;
						timeFont = regularStrikeThroughItalic;
					}
					List<PrintedText> column1 = new List<PrintedText>();

					// Adjustment rows are indented by three spaces.
					column1.Add(new PrintedText(string.Format("{0}{1}", punch.IsAdjustment ? "   " : "", punch.JobName), PrintedText.TextAlignment.Left, eventFont, jobWidth));
					// DateTime.MinValue marks a missing clock-in and prints as "--".
					column1.Add(new PrintedText(punch.TimeIn != DateTime.MinValue ? punch.TimeIn.ToShortTimeString() : "--", PrintedText.TextAlignment.Center, timeFont, timeWidth));
					PrintedText column2Element = new PrintedText("--", PrintedText.TextAlignment.Center, timeFont, timeWidth);
					if (punch.TimeOut.HasValue)
					{
						column2Element.Text = punch.TimeOut.Value.ToShortTimeString();
					}
					column1.Add(column2Element );
					PrintedText column3 = new PrintedText("", PrintedText.TextAlignment.Center, eventFont, adjustWidth);

					if (punch.IsAdjustment)
					{ column3.Text = "A"; }
					// "D" overrides "A" when a punch is both deleted and adjusted.
					if (punch.IsDeleted)
					{ column3.Text = "D"; }

					// This is true unless both flags are set, so only a punch that is both deleted
					// and adjusted loses its marker cell.
					if (!punch.IsDeleted || !punch.IsAdjustment)
					{ column1.Add(column3); }

					// Only live, completed punches count toward hours; adjusted, deleted,
					// still-open and clock-in-less punches add nothing.
					if (!punch.IsDeleted && !punch.IsAdjustment)
					{
						if (punch.TimeOut.HasValue && punch.TimeIn != DateTime.MinValue)
						{
							// For example, in 9:00 and out 17:30 adds 510 minutes.
							totalMinutes += punch.TimeOut.Value.Subtract(punch.TimeIn).TotalMinutes;
						}
					}
					nextTop = DrawMultiColumnLine(nextLeft, nextTop, lineHeight, column1);
				}
				if (Format == ChitFormat.TimeCard)
				{
					nextTop = DrawLine(nextLeft, nextTop, printWidth);

					// A day's minutes shown as hours to two places, so 510 prints as 8.50.
					nextTop = DrawLineItem(regularBold, regularBold, lineHeight, nextLeft, nextTop, string.Format("Total {0}", punchContainer.BusinessDate.ToShortDateString()), string.Format("{0}", Math.Round(Convert.ToDecimal(totalMinutes) / 60, 2).ToString("f2")));
				}
				totalHours += totalMinutes;
			}
			// Leaves three blank lines before the grand total.
			nextTop += (lineHeight + margin) * 3;
			// && binds tighter than ||, so a time card always gets a total, and a punch slip gets
			// one only if its first punch has a TimeOut. Two days of 510 and 480 minutes give 990,
			// printed as 16.50.
			if (Format == ChitFormat.TimeCard ||
				Format == ChitFormat.TimeClockPunch && TimeClockPunchInfo.TimeClockDailyPunches[0].Punches[0].TimeOut.HasValue)			
			{
				nextTop = DrawLineItem(regularBold, regularBold, lineHeight, nextLeft, nextTop, "TOTAL", string.Format("{0}", Math.Round(Convert.ToDecimal(totalHours) / 60, 2).ToString("f2")));
			}

			return nextTop;
		}


		protected override int DrawFooter(Graphics g, int x, int y)
		{
			Font f = Style.ReceiptFooterStyle.FontStyle.GetDefaultFont(FontStyle.Regular);
			
			// Without footer text, nothing is drawn and y is returned unchanged.
			if (!string.IsNullOrEmpty(ReceiptInfo.ReceiptFooter))
			{
				int lineHeight = (int)f.GetHeight(g);
				y += lineHeight + margin;

				StringFormat format = new StringFormat();
				format.Alignment = StringAlignment.Center;
				Rectangle bounds = new Rectangle(x, y, printWidth, lineHeight);
				// The text is centred in a box one line high across printWidth.
				g.DrawString(TimeClockPunchInfo.ReceiptFooter, f, brush, bounds, format);
				y += lineHeight + margin;
			}
			
			return y;
		}

		/// <summary>
		/// Draws the label left-aligned and the value right-aligned in the same box, printWidth
		/// less 25 wide. Returns y moved down one line plus margin.
		/// </summary>
		private int DrawLineItem(Font labelFont, Font valueFont, int lineHeight, int x, int y, string label, string value)
		{
			Rectangle bounds = new Rectangle(x, y, printWidth - 25, lineHeight);
			graphics.DrawString(label, labelFont, brush, bounds);

			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Far;
			graphics.DrawString(value, valueFont, brush, bounds, format);
			y += lineHeight + margin;

			return y;
		}

		private int DrawLineString(Font labelFont, int lineHeight, int x, int y, string label)
		{
			Rectangle bounds = new Rectangle(x, y, printWidth - 25, lineHeight);
			graphics.DrawString(label, labelFont, brush, bounds);
			y += lineHeight + margin;

			return y;
		}

		/// <summary>
		/// Fixed widths are taken off printWidth less 25, and what remains is split by integer
		/// division among the zero-width cells. The split is written back into each element's
		/// SetWidth, so a reused list keeps those widths. With no fixed widths, every cell gets an
		/// equal share. For example, 255 over three cells gives 85 each.
		/// </summary>
		private int DrawMultiColumnLine(int x, int y, int lineHeight, List<PrintedText> elements)
		{
			var numElements = elements.Count;
			var divisibleWidth = printWidth - 25;
			if (elements.Any(e => e.SetWidth > 0))
			{
				divisibleWidth -= elements.Sum(e => e.SetWidth);
				int numDivisibleElements = elements.Where(e => e.SetWidth == 0).Count();
				if (numDivisibleElements > 0)
				{
					// ToList forces the lazy Select so that the assignments actually run.
					elements.Where(e => e.SetWidth == 0).Select(el => el.SetWidth = Convert.ToInt32(divisibleWidth / numDivisibleElements)).ToList();
				}
			}
			else
			{
				elements.Where(e => e.SetWidth == 0).Select(el => el.SetWidth = Convert.ToInt32(divisibleWidth / elements.Count)).ToList();
			}
			// Offset from x. Cells sit side by side with no gap, each as wide as its SetWidth.
			int x1 = 0;
			for (int i = 0; i < numElements; i++)
			{
				Rectangle bounds = new Rectangle(x + x1, y, elements[i].SetWidth, lineHeight);
				StringFormat format = new StringFormat();
				switch (elements[i].Alignment)
				{
					case PrintedText.TextAlignment.Right: format.Alignment = StringAlignment.Far;
						break;
					case PrintedText.TextAlignment.Center: format.Alignment = StringAlignment.Center;
						break;
					default: format.Alignment = StringAlignment.Near;
						break;
				}
				graphics.DrawString(elements[i].Text, elements[i].Font, brush, bounds, format);

				x1 += elements[i].SetWidth;

			}
			y += lineHeight + margin;

			return y;
		}

		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			base.OnPrintPage(e);
			// Sets the body font size on the shared style before the fonts below are fetched from
			// it.
			Style.ReceiptBodyStyle.FontStyle.DefaultFontSize = 9.25f;
			regularFont = Style.ReceiptBodyStyle.FontStyle.GetDefaultFont(FontStyle.Regular);
			regularStrikeThroughItalic = Style.ReceiptBodyStyle.FontStyle.GetDefaultFont(FontStyle.Italic | FontStyle.Strikeout);
			regularBold = Style.ReceiptBodyStyle.FontStyle.GetDefaultFont(FontStyle.Bold);
			largeBold = Style.ReceiptBodyStyle.FontStyle.GetLargeFont(FontStyle.Bold);
			regularItalic = Style.ReceiptBodyStyle.FontStyle.GetDefaultFont(FontStyle.Italic);
			// Uses the margins set in OnBeginPrint. Paper 290 wide with 5 on each side gives
			// printWidth 280.
			printHeight = DefaultPageSettings.PaperSize.Height - DefaultPageSettings.Margins.Top - DefaultPageSettings.Margins.Bottom;
			printWidth = DefaultPageSettings.PaperSize.Width - DefaultPageSettings.Margins.Left - DefaultPageSettings.Margins.Right;

			int left = e.MarginBounds.Left;
			int top = e.MarginBounds.Top;
			marginBoundsLeft = left;
			marginBoundsTop = top;
			
			// The helpers draw through this field, so it must be set before the draw calls below.
			graphics = e.Graphics;

			top = DrawHeader(e.Graphics, left, top);

			top = DrawPunchDetail(regularFont, left, top);

			top = DrawFooter(e.Graphics, left, top);
			// The whole receipt is drawn on this single page.
			e.HasMorePages = false;
		}

		/// <summary>
		/// Margins are in hundredths of an inch. They are set before any page prints so that
		/// OnPrintPage derives printWidth from them.
		/// </summary>
		protected override void OnBeginPrint(PrintEventArgs e)
		{
			base.OnBeginPrint(e);
			DefaultPageSettings.Margins.Left = 5;
			DefaultPageSettings.Margins.Right = 5;
			DefaultPageSettings.Margins.Top = 10;
			DefaultPageSettings.Margins.Bottom = 30;
		}

		/// <summary>
		/// Puts a space at case and letter/non-letter boundaries: "TimeClockPunch" becomes "Time
		/// Clock Punch", and "Job2" becomes "Job 2".
		/// </summary>
		private string ConvertCamelCase(string s)
		{
			Regex r = new Regex(@"(?<=[A-Z])(?=[A-Z][a-z]) | (?<=[^A-Z])(?=[A-Z]) | (?<=[A-Za-z])(?=[^A-Za-z])", RegexOptions.IgnorePatternWhitespace);
			return r.Replace(s, " ");
		}

		protected override void Dispose(bool disposing)
		{
			// components exists only if InitializeComponent has run.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
	}
}
