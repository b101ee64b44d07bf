/*
 * Lays out a cashout report as one printed page through System.Drawing, using the
 * CashoutReceiptData passed in. OnBeginPrint sets the page margins. OnPrintPage then creates the
 * body fonts, derives printWidth from paper size and margins, and stores the page Graphics. After
 * that it draws the header, one of two bodies chosen by the data's ChitType, and the footer. The
 * employee cash summary body totals closed cash payments per user, first for the whole house and
 * then per area; the other body lists unpaid, cash, credit and gift card checks with subtotals, a
 * media total, adjustments and a no-sale count. Each section method takes a top y and returns the
 * y below what it drew, so sections stack in call order, and table widths computed on a row's
 * first draw are stored on its cells.
 */
using System;

using System.Collections.Generic;

using System.Linq;


using Renrotec.PrintEngine.PrintManagement.Data;

using System.Drawing;

using System.Drawing.Printing;




namespace Renrotec.PrintEngine.PrintManagement.ReceiptPrinter

{
    /// <summary>
    /// printWidth, printHeight, graphics, brush and margin are not declared here and come from
    /// ReceiptDocument. OnPrintPage assigns the ones the drawing depends on before any section
    /// runs. Every Draw method here follows one convention: take a top y, draw, and return the y
    /// where the next line may start.
    /// </summary>
    public class CashoutReceipt : ReceiptDocument

    {

        /// <summary>
        /// Hands the data to the base class; the CashoutReceiptInfo property later reads it back by
        /// casting the base ReceiptInfo to CashoutReceiptData.
        /// </summary>
        public CashoutReceipt(CashoutReceiptData data)

            : base(data)

        {

        }



        /// <summary>
        /// Body fonts are assigned in OnPrintPage from the body style, so every Draw method that
        /// uses them must run after that assignment on the same page.
        /// </summary>
        Font regularFont;

        /// <summary>
        /// Bold body font, used for section titles, column titles, subtotals and totals.
        /// </summary>
        Font boldFont;

        /// <summary>
        /// Large bold body font, assigned in OnPrintPage together with the other two.
        /// </summary>
        Font largeBoldDont;



        /// <summary>
        /// Converts a fraction of printWidth into a whole column width. With printWidth 280, 0.15
        /// gives 42 and 0.2 gives 56. Convert.ToInt32 rounds to the nearest integer, sending exact
        /// halves to the even neighbour, so a result can be one higher than plain truncation.
        /// printWidth must already be set by OnPrintPage.
        /// </summary>
        private int ColumnWidth(double percentage)
        {
            return Convert.ToInt32(printWidth * percentage);
        }



        /// <summary>
        /// The receipt data typed as CashoutReceiptData. The 'as' cast yields null if ReceiptInfo
        /// holds any other type, and every member access through this property would then throw.
        /// </summary>
        public CashoutReceiptData CashoutReceiptInfo

        {

            get { return ReceiptInfo as CashoutReceiptData; }

        }



        /// <summary>
        /// Draws one cash summary table: a bold title built from description, one row per user with
        /// the sum of that user's payments, and a TOTAL CASH line with the sum of all rows. The
        /// font argument only sets the line height; text is drawn with the boldFont and regularFont
        /// fields. Returns the y below the closing rule and gap, so callers can stack several
        /// summaries, as DrawEmployeesByArea does once per area.
        /// </summary>
        private int DrawCashSummaryItems(Font font, int left, int top, string description, List<Renrotec.DAL.DTO.Management.PostedPayment> payments)

        {

            // The line height is measured on the page Graphics, so the graphics field must already
            // be set; the cast drops the fractional part.
            int lineHeight = (int)font.GetHeight(graphics);

            int x = left;

            int y = top;



            y = DrawMultiColumnLine(x, y, lineHeight, new List<PrintedText>() { new PrintedText() {

													// For a description of HOUSE the title reads HOUSE
													// CASH SUMMARY.
													Text = string.Format("{0} CASH SUMMARY",description),

													Alignment = PrintedText.TextAlignment.Left,

													Font = boldFont}});

            // A rule is drawn 4 units below the title, and the table begins at the y it returns.
            y = DrawLine(x, y + 4, printWidth);



            #region Table Report Detail



            // Table Divisions



            int ColumnWidthNumber = Convert.ToInt32(printWidth * 0.20);



            //// Headers

            var headerColumns = new List<PrintedText>

						        {
							        new PrintedText() {
																// The # column is fixed at a fifth of printWidth (56
																// when printWidth is 280). NAME and AMT have no
																// width, so DrawMultiColumnLine splits the rest
																// between them: (255 - 56) / 2 = 99 each.
																Text ="#",

																Alignment = PrintedText.TextAlignment.Left,

																Font = boldFont,

																SetWidth = ColumnWidthNumber},

                                    new PrintedText() {
																Text ="NAME",

																Alignment = PrintedText.TextAlignment.Left,

																Font = boldFont},

																new PrintedText() {
																Text ="AMT",

																Alignment = PrintedText.TextAlignment.Right,

																Font = boldFont}

						        };



            //// Sub Headers

            List<PrintedText> subHeaderColumns = null;



            // Details



            #region Check by Users

            var ppByUser = from userPayments in payments.Where(pp => pp.UserId != Guid.Empty)

                                                    .GroupBy(pp => pp.Payment.UserId)

                           select userPayments;



            // Rows of the table, each a list of three cells (code, name, amount), one per user
            // group. Grouping covers only payments with a non-empty UserId and is keyed by
            // Payment.UserId. Payments with an empty UserId are left out of both the rows and the
            // total.
            var details = new List<List<PrintedText>>();

            details.Clear();



            // Running sum of every row's amount, printed as TOTAL CASH after the table. It stays
            // zero, and prints as a zero currency amount, when no payment has a user.
            decimal paymentsTotal = default(decimal);



            // GroupBy never yields an empty group, so FirstOrDefault below always finds a payment.
            // Example: payments of 10.00 and 5.50 sharing a user produce one row showing 15.50 in
            // the current culture's currency format.
            foreach (var ppu in ppByUser)

            {

                var firstPayment = ppu.FirstOrDefault();

                // Fallbacks printed when no entry in Users matches the group's first payment.
                string userName = "UKNOWN";

                int externalCode = -1;



                // Looks the user up by the first payment's UserId; if Users holds several entries
                // with that id, the first one wins.
                var user = CashoutReceiptInfo.Users.Where(usr => usr.UserId == firstPayment.UserId).FirstOrDefault();

                if (user != null)

                {

                    userName = user.FullName;

                    // A user without an ExternalCode prints -1 in the # column, the same as an
                    // unknown user; this table does not turn -1 into CST.
                    externalCode = user.ExternalCode ?? -1;

                }



                decimal totalAmount = default(decimal);

                // Sums Payment.Amount over every payment in the group, not just the first.
                totalAmount = ppu.Sum(pp => pp.Payment.Amount);



                var detailColumns = new List<PrintedText>();



                // Column order matters. DrawCashoutDetails sorts rows by cell 1 (the name) and
                // then cell 2 (the amount text), so the name must stay in the second position.
                detailColumns.Add(

                                 new PrintedText()

                                                  {

                                                        Font = regularFont,

                                                        Text = externalCode.ToString(),

                                                        SetWidth = ColumnWidthNumber

                                                  });



                ////USER

                detailColumns.Add(

                    new PrintedText()

                    {

                        Font = regularFont,

                        Text = userName

                    });



                ////AMOUNT

                detailColumns.Add(

                                 new PrintedText()

                                                  {

                                                        Font = regularFont,

                                                        Text = string.Format("{0:C}", totalAmount),

                                                        Alignment = PrintedText.TextAlignment.Right

                                                  });



                details.Add(detailColumns);





                // Re-sorts the rows collected so far by name after each addition. The final order
                // is set again in DrawCashoutDetails, which sorts by name and then by amount text.
                details = details.OrderBy(d => d[1].Text).ToList();



                // Added once per row, so TOTAL CASH equals the sum of the printed row amounts.
                paymentsTotal += totalAmount;



            }

            # endregion



            // headerColumns goes in the first slot, so the column titles sit above the rule.
            // Passing null in the second slot means no extra heading line below it.
            y = DrawCashoutDetails(x, y, lineHeight, headerColumns, subHeaderColumns, details);





            // This gap comes on top of the one DrawCashoutDetails already leaves after the last
            // row.
            y += lineHeight + margin;



            // Check By Users Subtotal

            y = DrawLineItem(boldFont, boldFont, lineHeight, x, y, "TOTAL CASH", string.Format("{0:C}", paymentsTotal));

            // Closes the summary with a rule and a gap, leaving y ready for whatever is drawn
            // next.
            y = DrawLine(x, y + 4, printWidth);

            y += lineHeight + margin;



            #endregion



            return y;

        }



        /// <summary>
        /// Prints one cash summary per area. Table locations are grouped by AreaId. For each area,
        /// the closed cash payments whose LocationId matches any location in that area are passed
        /// to DrawCashSummaryItems under the upper-cased area name. A payment whose location is in
        /// no area appears in none of these tables, and one whose LocationId occurs in several
        /// areas appears in each of them.
        /// </summary>
        private int DrawEmployeesByArea(Font font, int left, int top)

        {
            int lineHeight = (int)font.GetHeight(graphics);

            int x = left;

            int y = top;


            var groupedTableByArea = from tl in CashoutReceiptInfo.TableLocations

                                  group tl by tl.AreaId into tla

                                  select tla;



            y = DrawMultiColumnLine(x, y, lineHeight, new List<PrintedText>() { new PrintedText() {

													Text = "CASH SUMMARY BY AREA",

													Alignment = PrintedText.TextAlignment.Left,

													Font = boldFont}});

            y = DrawLine(x, y + 4, printWidth);



            // Gap between the section title and the first area.
            y += lineHeight + margin;

            

            foreach (var tla in groupedTableByArea)

            {
                // Every group holds at least one location, so the first one supplies the name. For
                // example, an AreaName of Patio prints as PATIO CASH SUMMARY.
                var areaName = tla.FirstOrDefault().AreaName.ToUpper();


                y = DrawLine(x, y + 4, printWidth);

                // Matches each payment's LocationId against all locations in the area. ToList
                // gives DrawCashSummaryItems the List type it takes.
                var paymens = CashoutReceiptInfo.ClosedCashPayments.Where(
                    p=> tla.Any(
                        aloc=>aloc.LocationId == p.LocationId
                        )
                    ).ToList();


                // The y returned by the area summary becomes the start of the next area, and an
                // extra gap separates the areas.
                y = DrawCashSummaryItems(font, left, y, areaName, paymens);

                y += lineHeight + margin;
            }


            return y;

        }



        /// <summary>
        /// Draws the full cashout body in a fixed order: unpaid checks, then the cash, credit and
        /// gift card sections, the media total, adjustments and the no-sale count, then a closing
        /// rule. Each step starts at the y the previous one returned. The font argument only sets
        /// the line height shared by all sections.
        /// </summary>
        private int DrawItems(Font font, int left, int top)
        {

            int lineHeight = (int)font.GetHeight(graphics);

            int x = left;

            int y = top;



            y = DrawUnpaidBalance(x, y, lineHeight);



            y = DrawCash(x, y, lineHeight);



            y = DrawCredit(x, y, lineHeight);



            y = DrawGiftCard(x, y, lineHeight);



            // TOTAL MEDIA adds the open and closed totals for cash, credit and gift card, six
            // values in all; OpenUnpaidBalance and the card tip totals are not added here.
            // Example: open cash 10, closed cash 20, open credit 30, closed credit 40 and gift
            // cards 5 and 0 print 105 in currency format.
            y = DrawLineItem(boldFont, boldFont, lineHeight, x, y, "TOTAL MEDIA", string.Format("{0:C}",
                                                                                    CashoutReceiptInfo.OpenCashTotal + CashoutReceiptInfo.OpenCreditTotal +
                                                                                    CashoutReceiptInfo.ClosedCashTotal + CashoutReceiptInfo.ClosedCreditTotal +
                                                                                    CashoutReceiptInfo.OpenGiftCardTotal + CashoutReceiptInfo.ClosedGiftCardTotal));
            y += lineHeight + margin;


            // Adjustments and the no-sale count come after the media total and are not included in
            // it.
            y = DrawAdjustments(x, y, lineHeight);
            y = DrawNoSale(x, y, lineHeight);

            y = DrawLine(x, y + 4, printWidth);

            y += lineHeight + margin;



            return y;

        }



       

        /// <summary>
        /// Lists open checks from OpenIncompletePaidChecks with check number, table, user and
        /// amount, followed by a SUBTOTAL from OpenUnpaidBalance. The subtotal is a stored value,
        /// not a sum of the printed rows.
        /// </summary>
        private int DrawUnpaidBalance(int x, int y, int lineHeight)

        {

            var subHeaderColumns = new List<PrintedText>

						        {
							        new PrintedText() 
									        {
										        // One-cell line with no fixed width, so it spans the
										        // whole printWidth - 25.
										        Text = "UNPAID SENT",
										        Alignment = PrintedText.TextAlignment.Left,
										        Font = boldFont
                                            }
						        };



            // With printWidth 280, TABLE and USER are fixed at 56 and 42, and CHECK # and AMT
            // split the remaining 255 - 98 = 157 at 78 each. The columns therefore start at 0, 78,
            // 134 and 176.
            var headerColumns = new List<PrintedText>
						        {
							        new PrintedText() 
									        {
										        Text = "CHECK #",
										        Alignment = PrintedText.TextAlignment.Left,
										        Font = boldFont
                                            },
							        new PrintedText() 
									        {
										        Text = "TABLE",
										        Alignment = PrintedText.TextAlignment.Left,
										        Font = boldFont,
                                                SetWidth = ColumnWidth(0.2)
                                                
                                            },

							        new PrintedText() 
									        {
										        Text = "USER",
										        Alignment = PrintedText.TextAlignment.Left,
										        Font = boldFont,
                                                SetWidth = ColumnWidth(0.15)
                                            },
                                    new PrintedText()
											        {
												        Text = "AMT",
												        Alignment = PrintedText.TextAlignment.Right,
												        Font = boldFont
                                            }
						        };



            var details = new List<List<PrintedText>>();

            // FormattedPayments yields one string array per check. Cells 0 to 3 are read as check
            // number, table, user and amount, so each array needs at least four entries.
            foreach (string[] parameters in CashoutReceiptInfo.FormattedPayments(CashoutReceiptInfo.OpenIncompletePaidChecks))
            {
                // A user cell equal to -1 prints as CST; any other value prints unchanged.
                var detailColumns = new List<PrintedText>
            {

                // Check No.
                new PrintedText() 
							        {
								        Font = regularFont,
								        Text = parameters[0]
                                    },

                // TABLE NAME
                new PrintedText() 
							        {
								        Font = regularFont,
								        Text = parameters[1],
                                        SetWidth = ColumnWidth(0.2)
                                    },
                // USER
                new PrintedText() 
							        {
								        Font = regularFont,
								        Text = parameters[2] == "-1" ? "CST": parameters[2],
                                        SetWidth = ColumnWidth(0.15)
                                    },
                // Amount
                new PrintedText()
							        {
								        Font = regularFont,
								        Text = parameters[3],
								        Alignment = PrintedText.TextAlignment.Right
                            }
                    };



                details.Add(detailColumns);

            }



            // The one-cell UNPAID SENT list goes in the first slot, so it prints above the rule.
            // The column titles print below the rule, followed by the rows sorted by table and
            // then by user.
            y = DrawCashoutDetails(x, y, lineHeight, subHeaderColumns, headerColumns, details);

            y = DrawLineItem(boldFont, boldFont, lineHeight, x, y, "SUBTOTAL", string.Format("{0:C}",
                                                                                    CashoutReceiptInfo.OpenUnpaidBalance));
            y += lineHeight + margin;

            return y;

        }



        #region Cash

        /// <summary>
        /// Cash section: a title and rule, then an OPEN table from OpenCashPayments with its
        /// subtotal, then a CLOSED (W/S) table from ClosedCashPayments with its subtotal. It ends
        /// with TOTAL CASH, the sum of the two stored subtotals. The same caption and column title
        /// lists are drawn for both tables.
        /// </summary>
        private int DrawCash(int x, int y, int lineHeight)

        {

            // DrawItemsSection



            y = DrawMultiColumnLine(x, y, lineHeight, new List<PrintedText>() { new PrintedText() {

													Text = "CASH CHECKS",

													Alignment = PrintedText.TextAlignment.Left,

													Font = boldFont}});

            y = DrawLine(x, y + 4, printWidth);



            #region Check By Table Check State



            //////////////// Open Checks



            var subHeaderColumns = new List<PrintedText>

						        {
							        new PrintedText()
									        {
										        Text = "OPEN",
										        Alignment = PrintedText.TextAlignment.Left,
										        Font = boldFont
                                            }
						        };



            // Same widths as the unpaid table: 78, 56, 42 and 78 when printWidth is 280.
            var headerColumns = new List<PrintedText>
						        {
							        new PrintedText() 
									        {
										        Text = "CHECK #",
										        Alignment = PrintedText.TextAlignment.Left,
										        Font = boldFont
                                            },
							        new PrintedText() 
									        {
										        Text = "TABLE",
										        Alignment = PrintedText.TextAlignment.Left,
										        Font = boldFont,
                                                SetWidth = ColumnWidth(0.2)
                                                
                                            },

							        new PrintedText() 
									        {
										        Text = "USER",
										        Alignment = PrintedText.TextAlignment.Left,
										        Font = boldFont,
                                                SetWidth = ColumnWidth(0.15)
                                            },
                                    new PrintedText()
											        {
												        Text = "AMT",
												        Alignment = PrintedText.TextAlignment.Right,
												        Font = boldFont
                                            }
						        };



            var details = new List<List<PrintedText>>();

            // Rows use cells 0 to 3 of each formatted payment; here the user value is printed as
            // given, with no CST substitution.
            foreach (string[] parameters in CashoutReceiptInfo.FormattedPayments(CashoutReceiptInfo.OpenCashPayments))
            {
                var detailColumns = new List<PrintedText>                
                {

                    // Check No.
                    new PrintedText() 
							        {
								        Font = regularFont,
								        Text = parameters[0]
                                    },

                    // TABLE NAME
                    new PrintedText() 
							        {
								        Font = regularFont,
								        Text = parameters[1],
                                        SetWidth = ColumnWidth(0.2)
                                    },
                    // USER
                    new PrintedText() 
							        {
								        Font = regularFont,
								        Text = parameters[2],
                                        SetWidth = ColumnWidth(0.15)
                                    },
                    // Amount
                    new PrintedText()
							        {
								        Font = regularFont,
								        Text = parameters[3],
								        Alignment = PrintedText.TextAlignment.Right
                            }
                    };



                details.Add(detailColumns);
            }



            // Drawing stores the computed widths into both lists, so when they are drawn again for
            // the closed table they keep exactly these widths.
            y = DrawCashoutDetails(x, y, lineHeight, subHeaderColumns, headerColumns, details);


            y = DrawLineItem(boldFont, boldFont, lineHeight, x, y, "SUBTOTAL", string.Format("{0:C}",
                                                                                    CashoutReceiptInfo.OpenCashTotal));
            y += lineHeight + margin;



            #endregion



            #region Check By TableCheck



            // Closed (W/S)



            subHeaderColumns[0].Text = "CLOSED (W/S)";



            ///// Details

            details.Clear();



            // The caption object drawn above the open table now reads CLOSED (W/S), and details
            // was cleared. Without the Clear, the open rows would print again here, because
            // DrawCashoutDetails sorts into a new list and leaves this one filled.
            foreach (string[] parameters in CashoutReceiptInfo.FormattedPayments(CashoutReceiptInfo.ClosedCashPayments))
            {
                // Details

                var detailColumns = new List<PrintedText>();



                // Check No.

                detailColumns.Add(

                                 new PrintedText()

                                                  {

                                                        Font = regularFont,

                                                        Text = parameters[0]

                                                  });



                // Tab Name

                detailColumns.Add(

                                 new PrintedText()

                                                  {

                                                        Font = regularFont,

                                                        Text = parameters[1],

                                                        SetWidth = ColumnWidth(0.2)

                                                  });

                // USER
                detailColumns.Add(
                    new PrintedText()
                    {
                        Font = regularFont,
                        Text = parameters[2],
                        SetWidth = ColumnWidth(0.15)
                    });

                // Amount

                detailColumns.Add(

                                 new PrintedText()

                                                  {

                                                        Font = regularFont,

                                                        Text = parameters[3], 

                                                        Alignment = PrintedText.TextAlignment.Right

                                                  });



                details.Add(detailColumns);

            }



            // Closed rows are sorted and drawn exactly like the open ones, under the reused column
            // titles.
            y = DrawCashoutDetails(x, y, lineHeight, subHeaderColumns, headerColumns, details);



            // Check By TableCheck Subtotal

            y = DrawLineItem(boldFont, boldFont, lineHeight, x, y, "SUBTOTAL", string.Format("{0:C}",
                                                                                    CashoutReceiptInfo.ClosedCashTotal));

            y += lineHeight + margin;





            #endregion



            // TOTAL

            y += lineHeight + margin;





            // TOTAL CASH comes from the two stored totals, not from the printed rows. The extra
            // gap above it separates it from the closed subtotal.
            y = DrawLineItem(boldFont, boldFont, lineHeight, x, y, "TOTAL CASH", string.Format("{0:C}",
                                                                                    CashoutReceiptInfo.ClosedCashTotal + CashoutReceiptInfo.OpenCashTotal));

            y = DrawLine(x, y + 4, printWidth);
            y += lineHeight + margin;

            return y;

        }

		#endregion



		#region Credit

		/// <summary>
		/// Credit section, laid out like DrawCash but with a TIP column; each formatted payment
		/// supplies five cells (check, table, user, tip, amount). Subtotal and total lines have
		/// three cells: label, tip total and amount total. Unlike the cash section, no rule follows
		/// the title.
		/// </summary>
		private int DrawCredit(int x, int y, int lineHeight)

		{

			// DrawItemsSection


			// CREDIT CHECK LABEL
			y = DrawMultiColumnLine(x, y, lineHeight, new List<PrintedText>
						        {
							        new PrintedText() 
									        {
										        Text = "CREDIT CHECKS",
										        Alignment = PrintedText.TextAlignment.Left,
										        Font = boldFont
                                            }
						        });



			#region Check By Table Check State



			//////////////// Open Checks



			var subHeaderColumns = new List<PrintedText>
						        {
							        new PrintedText()
									        {
										        Text = "OPEN",
										        Alignment = PrintedText.TextAlignment.Left,
										        Font = boldFont
                                            }
						        };



			// With printWidth 280, TBL, USER and TIP are fixed at 42 each, and CHK # and AMT split
			// 255 - 126 = 129 at 64 each. The columns therefore start at 0, 64, 106, 148 and 190.
			var headerColumns = new List<PrintedText>
						        {
							        new PrintedText() 
									        {
										        Text = "CHK #",
										        Alignment = PrintedText.TextAlignment.Left,
										        Font = boldFont
                                            },
							        new PrintedText() 
									        {
										        Text = "TBL",
										        Alignment = PrintedText.TextAlignment.Left,
										        Font = boldFont,
                                                SetWidth = ColumnWidth(0.15)
                                                
                                            },

							        new PrintedText() 
									        {
										        Text = "USER",
										        Alignment = PrintedText.TextAlignment.Left,
										        Font = boldFont,
                                                SetWidth = ColumnWidth(0.15)
                                            },
                                  
                                    new PrintedText()
									{
										Text = "TIP",
										Alignment = PrintedText.TextAlignment.Right,
										Font = boldFont,
                                        SetWidth = ColumnWidth(0.15)
									},
                        
                                    new PrintedText()
											        {
												        Text = "AMT",
												        Alignment = PrintedText.TextAlignment.Right,
												        Font = boldFont
                                            }
						        };



			var details = new List<List<PrintedText>>();

            // Arrays from FormattedPaymentsWithTip must hold at least five entries; a user of -1
            // prints as CST.
            foreach (string[] parameters in CashoutReceiptInfo.FormattedPaymentsWithTip(CashoutReceiptInfo.OpenCreditPayments))
			{
			    var detailColumns = new List<PrintedText>
			        {

			            // Check No.
			            new PrintedText()
			                {
			                    Font = regularFont,
			                    Text = parameters[0]
			                },
			            new PrintedText()
			                {
			                    Font = regularFont,
			                    Text = parameters[1],
			                    SetWidth = ColumnWidth(0.15)
			                },
			            // User
			            new PrintedText()
			                {
			                    Font = regularFont,
			                    Text = parameters[2] == "-1" ? "CST" : parameters[2],
			                    SetWidth = ColumnWidth(0.15)
			                },
			            // CC Tip
			            new PrintedText()
			                {
			                    Font = regularFont,
			                    Text = parameters[3],
			                    Alignment = PrintedText.TextAlignment.Right,
			                    SetWidth = ColumnWidth(0.15)
			                },
			            // Amount
			            new PrintedText()
			                {
			                    Font = regularFont,
			                    Text = parameters[4],
			                    Alignment = PrintedText.TextAlignment.Right
			                }
			        };



			    details.Add(detailColumns);

			}



			y = DrawCashoutDetails(x, y, lineHeight, subHeaderColumns, headerColumns, details);

			// Three cells with no fixed width share 255 equally when printWidth is 280, 85 each.
			// The tip total is therefore right-aligned at 170 and the amount at 255.
			y = DrawMultiColumnLine(x, y, lineHeight, new List<PrintedText>
						        {
							        new PrintedText()
									        {
										        Text = "SUBTOTAL",
										        Alignment = PrintedText.TextAlignment.Left,
										        Font = boldFont
									        },
									new PrintedText()
									        {
										        Text = string.Format("{0:C}", CashoutReceiptInfo.OpenCreditCardTipTotal),
										        Alignment = PrintedText.TextAlignment.Right,
										        Font = boldFont
                                            },
                                    new PrintedText()
											        {
												        Text = string.Format("{0:C}",CashoutReceiptInfo.OpenCreditTotal),
												        Alignment = PrintedText.TextAlignment.Right,
												        Font = boldFont
                                            }
						        });
			y = DrawLine(x, y + 4, printWidth);

			y += lineHeight + margin;



			#endregion



			#region Check By TableCheck



			// Closed (W/S)



			subHeaderColumns[0].Text = "CLOSED (W/S)";



			// Closed rows give the check number a fixed fifth of printWidth instead of an equal
			// share. With printWidth 280 that is 56, plus 42 each for table, user and tip, leaving
			// 255 - 182 = 73 for the amount.
			int ColumnWidthNumber = Convert.ToInt32(printWidth * 0.20);



			///// Details

			details.Clear();

            // details was cleared above, so only closed credit payments are listed, under the
            // caption that now reads CLOSED (W/S).
            foreach (string[] parameters in CashoutReceiptInfo.FormattedPaymentsWithTip(CashoutReceiptInfo.ClosedCreditPayments))
			{
				// Details

				var detailColumns = new List<PrintedText>();



				// Check No.

				detailColumns.Add(

								 new PrintedText()

												  {

														Font = regularFont,

														Text = parameters[0],

														SetWidth = ColumnWidthNumber

												  });



				// Tab Name

				detailColumns.Add(

								 new PrintedText()

												  {

														Font = regularFont,

                                                        Text = parameters[1],
                                                        SetWidth = ColumnWidth(0.15)
												  });

                // A user of -1 prints as CST, as in the open rows.
                detailColumns.Add(
                    new PrintedText()
                    {
                        Font = regularFont,

                        Text = parameters[2] == "-1" ? "CST" : parameters[2],
                        SetWidth = ColumnWidth(0.15)
                    });
                // Tip cell, right-aligned within its fixed 15% width.
                detailColumns.Add(
                    new PrintedText()
                    {
                        Font = regularFont,

                        Text = parameters[3],
                        Alignment = PrintedText.TextAlignment.Right,
                        SetWidth = ColumnWidth(0.15)
                    });

				// Amount
				detailColumns.Add(
					new PrintedText()
												  {
														Font = regularFont,

                                                        Text = parameters[4], 

														Alignment = PrintedText.TextAlignment.Right

									              });


				details.Add(detailColumns);

			}



			y = DrawCashoutDetails(x, y, lineHeight, subHeaderColumns, headerColumns, details);



			// Check By TableCheck Subtotal

			y = DrawMultiColumnLine(x, y, lineHeight, new List<PrintedText>
						        {
							        new PrintedText()
									        {
										        Text = "SUBTOTAL",
										        Alignment = PrintedText.TextAlignment.Left,
										        Font = boldFont
									        },
									new PrintedText()
									        {
										        Text = string.Format("{0:C}", CashoutReceiptInfo.ClosedCreditCardTipTotal),
										        Alignment = PrintedText.TextAlignment.Right,
										        Font = boldFont
                                            },
                                    new PrintedText()
											        {
												        Text = string.Format("{0:C}",CashoutReceiptInfo.ClosedCreditTotal),
												        Alignment = PrintedText.TextAlignment.Right,
												        Font = boldFont
                                            }
						        });


			// No rule follows the closed subtotal; the next rule is the one under CC TOTAL.
			y += lineHeight + margin;





			#endregion



			#region Total



			// CC TOTAL puts the open plus closed tip totals in the middle cell and the open plus
			// closed credit totals in the last cell. It uses the same 85-unit thirds as the
			// subtotals when printWidth is 280.
			y = DrawMultiColumnLine(x, y, lineHeight, new List<PrintedText>
						        {
							        new PrintedText()
									        {
                                                Text = "CC TOTAL",
										        Alignment = PrintedText.TextAlignment.Left,
										        Font = boldFont
                                            },
                                    new PrintedText()
									        {
                                                Text =string.Format("{0:C}", CashoutReceiptInfo.OpenCreditCardTipTotal + 
                                                                                    CashoutReceiptInfo.ClosedCreditCardTipTotal),
										        Alignment = PrintedText.TextAlignment.Right,
										        Font = boldFont
									        },
                                    new PrintedText()
											        {
												        Text = string.Format("{0:C}",CashoutReceiptInfo.OpenCreditTotal +
                                                                                        CashoutReceiptInfo.ClosedCreditTotal),
												        Alignment = PrintedText.TextAlignment.Right,
												        Font = boldFont
                                            }
						        });
			y = DrawLine(x, y + 4, printWidth);


			y += lineHeight + margin;



			#endregion



			return y;

		}

		#endregion

		#region Gift Card

		/// <summary>
		/// Gift card section, built the same way as DrawCredit, including the TIP column and
		/// five-cell rows. Its subtotal and total lines have only a label and an amount, so each of
		/// the two cells gets half the width.
		/// </summary>
		private int DrawGiftCard(int x, int y, int lineHeight)

		{

			// DrawItemsSection


			y = DrawMultiColumnLine(x, y, lineHeight, new List<PrintedText>
						        {
							        new PrintedText() 
									        {
										        Text = "GC CHECKS",
										        Alignment = PrintedText.TextAlignment.Left,
										        Font = boldFont
                                            }
						        });



			#region Check By Table Check State



			//////////////// Open Checks



			var subHeaderColumns = new List<PrintedText>
						        {
							        new PrintedText()
									        {
										        Text = "OPEN",
										        Alignment = PrintedText.TextAlignment.Left,
										        Font = boldFont
                                            }
						        };



			var headerColumns = new List<PrintedText>
						        {
							        new PrintedText() 
									        {
										        Text = "CHK #",
										        Alignment = PrintedText.TextAlignment.Left,
										        Font = boldFont
                                            },
							        new PrintedText() 
									        {
										        Text = "TBL",
										        Alignment = PrintedText.TextAlignment.Left,
										        Font = boldFont,
                                                SetWidth = ColumnWidth(0.15)
                                                
                                            },

							        new PrintedText() 
									        {
										        Text = "USER",
										        Alignment = PrintedText.TextAlignment.Left,
										        Font = boldFont,
                                                SetWidth = ColumnWidth(0.15)
                                            },
                                    new PrintedText()
									{
										Text = "TIP",
										Alignment = PrintedText.TextAlignment.Right,
										Font = boldFont,
                                        SetWidth = ColumnWidth(0.15)
									},
                                    new PrintedText()
											        {
												        Text = "AMT",
												        Alignment = PrintedText.TextAlignment.Right,
												        Font = boldFont
                                            }
						        };



			var details = new List<List<PrintedText>>();

            // Rows come from OpenGiftCardPayments through FormattedPaymentsWithTip; a user of -1
            // prints as CST.
            foreach (string[] parameters in CashoutReceiptInfo.FormattedPaymentsWithTip(CashoutReceiptInfo.OpenGiftCardPayments))
			{
			    var detailColumns = new List<PrintedText>
			        {
			            // Check No.
			            new PrintedText()
			                {
			                    Font = regularFont,
			                    Text = parameters[0]
			                },
			            new PrintedText()
			                {
			                    Font = regularFont,
			                    Text = parameters[1],
			                    SetWidth = ColumnWidth(0.15)
			                },
			            // User
			            new PrintedText()
			                {
			                    Font = regularFont,
			                    Text = parameters[2] == "-1" ? "CST" : parameters[2],
			                    SetWidth = ColumnWidth(0.15)
			                },
			            // CC Tip
			            new PrintedText()
			                {
			                    Font = regularFont,
			                    Text = parameters[3],
			                    Alignment = PrintedText.TextAlignment.Right,
			                    SetWidth = ColumnWidth(0.15)
			                },
			            // Amount
			            new PrintedText()
			                {
			                    Font = regularFont,
			                    Text = parameters[4],
			                    Alignment = PrintedText.TextAlignment.Right
			                }
			        };



			    details.Add(detailColumns);

			}



			y = DrawCashoutDetails(x, y, lineHeight, subHeaderColumns, headerColumns, details);

			// Two cells share 255 when printWidth is 280, 127 each by integer division, so the
			// amount ends at 254.
			y = DrawMultiColumnLine(x, y, lineHeight, new List<PrintedText>
						        {
							        new PrintedText()
									        {
										        Text = "SUBTOTAL",
										        Alignment = PrintedText.TextAlignment.Left,
										        Font = boldFont
									        },
                                    new PrintedText()
											        {
												        Text = string.Format("{0:C}",CashoutReceiptInfo.OpenGiftCardTotal),
												        Alignment = PrintedText.TextAlignment.Right,
												        Font = boldFont
                                            }
						        });
			y = DrawLine(x, y + 4, printWidth);

			y += lineHeight + margin;



			#endregion



			#region Check By TableCheck



			// Closed (W/S)





			subHeaderColumns[0].Text = "CLOSED (W/S)";



			// The check number column is fixed at 20% for closed rows, the same layout as the
			// closed credit rows.
			int ColumnWidthNumber = Convert.ToInt32(printWidth * 0.20);



			///// Details

			details.Clear();

            // Closed gift card rows replace the cleared open rows, and the caption now reads
            // CLOSED (W/S).
            foreach (string[] parameters in CashoutReceiptInfo.FormattedPaymentsWithTip(CashoutReceiptInfo.ClosedGiftCardPayments))
			{
				// Details

				var detailColumns = new List<PrintedText>();



				// Check No.

				detailColumns.Add(

								 new PrintedText()

												  {

														Font = regularFont,

														Text = parameters[0],

														SetWidth = ColumnWidthNumber

												  });



				// Tab Name

				detailColumns.Add(

								 new PrintedText()

												  {

														Font = regularFont,

                                                        Text = parameters[1],
                                                        SetWidth = ColumnWidth(0.15)
												  });

                detailColumns.Add(
                    new PrintedText()
                    {
                        Font = regularFont,

                        Text = parameters[2] == "-1" ? "CST" : parameters[2],
                        SetWidth = ColumnWidth(0.15)
                    });
                detailColumns.Add(
                    new PrintedText()
                    {
                        Font = regularFont,

                        Text = parameters[3],
                        Alignment = PrintedText.TextAlignment.Right,
                        SetWidth = ColumnWidth(0.15)
                    });

				// Amount

				detailColumns.Add(

								 new PrintedText()

												  {

														Font = regularFont,

                                                        Text = parameters[4], 

														Alignment = PrintedText.TextAlignment.Right

												  });



				details.Add(detailColumns);

			}



			y = DrawCashoutDetails(x, y, lineHeight, subHeaderColumns, headerColumns, details);



			// Check By TableCheck Subtotal

			y = DrawMultiColumnLine(x, y, lineHeight, new List<PrintedText>
						        {
							        new PrintedText()
									        {
										        Text = "SUBTOTAL",
										        Alignment = PrintedText.TextAlignment.Left,
										        Font = boldFont
									        },
                                    new PrintedText()
											        {
												        Text = string.Format("{0:C}",CashoutReceiptInfo.ClosedGiftCardTotal),
												        Alignment = PrintedText.TextAlignment.Right,
												        Font = boldFont
                                            }
						        });


			y += lineHeight + margin;





			#endregion



			#region Total



			// GC TOTAL is the sum of the two stored gift card totals.
			y = DrawMultiColumnLine(x, y, lineHeight, new List<PrintedText>
						        {
							        new PrintedText()
									        {
                                                Text = "GC TOTAL",
										        Alignment = PrintedText.TextAlignment.Left,
										        Font = boldFont
                                            },
                                    new PrintedText()
											        {
												        Text = string.Format("{0:C}",CashoutReceiptInfo.OpenGiftCardTotal +
                                                                                        CashoutReceiptInfo.ClosedGiftCardTotal),
												        Alignment = PrintedText.TextAlignment.Right,
												        Font = boldFont
                                            }
						        });
			y = DrawLine(x, y + 4, printWidth);


			y += lineHeight + margin;



			#endregion



			return y;

		}

		#endregion


		
		#region Adjustments
		/// <summary>
		/// Prints two blocks, open and closed adjustments. Each has a bold heading, a rule, and
		/// VOIDS, COMPS and DISCOUNTS lines, with labels at the left and currency amounts
		/// right-aligned in the regular font.
		/// </summary>
		private int DrawAdjustments(int x, int y, int lineHeight)
		{
			//////////////// Open Adjustments Header
			y = DrawMultiColumnLine(x, y, lineHeight, new List<PrintedText>
						        {
							        new PrintedText()
									        {
										        Text = "OPEN ADJUSTMENTS",
										        Alignment = PrintedText.TextAlignment.Left,
										        Font = boldFont
									        }
						        });
			y = DrawLine(x, y + 4, printWidth);


			//////////////// Open Detail Adjustments
			y = DrawLineItem(this.regularFont, this.regularFont, lineHeight, x, y, "VOIDS", string.Format("{0:C}", CashoutReceiptInfo.OpenVoidTotal));
			y = DrawLineItem(this.regularFont, this.regularFont, lineHeight, x, y, "COMPS", string.Format("{0:C}", CashoutReceiptInfo.OpenCompTotal));
			y = DrawLineItem(this.regularFont, this.regularFont, lineHeight, x, y, "DISCOUNTS", string.Format("{0:C}", CashoutReceiptInfo.OpenDiscountTotal));
			y += lineHeight + margin;

			//////////////// Closed Adjustments Header
			y = DrawMultiColumnLine(x, y, lineHeight, new List<PrintedText>
						        {
							        new PrintedText()
									        {
										        Text = "CLOSED ADJUSTMENTS",
										        Alignment = PrintedText.TextAlignment.Left,
										        Font = boldFont
									        }
						        });
			y = DrawLine(x, y + 4, printWidth);

			//////////////// Closed Detail Adjustments
			y = DrawLineItem(this.regularFont, this.regularFont, lineHeight, x, y, "VOIDS", string.Format("{0:C}", CashoutReceiptInfo.ClosedVoidTotal));
			y = DrawLineItem(this.regularFont, this.regularFont, lineHeight, x, y, "COMPS", string.Format("{0:C}", CashoutReceiptInfo.ClosedCompTotal));
			y = DrawLineItem(this.regularFont, this.regularFont, lineHeight, x, y, "DISCOUNTS", string.Format("{0:C}", CashoutReceiptInfo.ClosedDiscountTotal));
			y += lineHeight + margin;

			return y;
		}
		#endregion



		#region NoSale

		/// <summary>
		/// Prints a NO SALE heading and a COUNT line; the count is a plain number, not a currency
		/// amount.
		/// </summary>
		private int DrawNoSale(int x, int y, int lineHeight)
		{
			y = DrawMultiColumnLine(x, y, lineHeight, new List<PrintedText>
						        {
							        new PrintedText()
									        {
										        Text = "NO SALE",
										        Alignment = PrintedText.TextAlignment.Left,
										        Font = boldFont
									        }
						        });
			y = DrawLine(x, y + 4, printWidth);


			y = DrawLineItem(regularFont, regularFont, lineHeight, x, y, "COUNT", CashoutReceiptInfo.NoSaleCount.ToString());
			y += lineHeight + margin;

			return y;
		}

		#endregion



		#region Drawing Helpers

		/// <summary>
		/// Draws one table: the first list, a rule 4 units below it, the second list when it is
		/// non-null and not empty, then every row and a trailing gap. Every row must have at least
		/// three cells because of the sort. Only the local copy is reordered; the caller's list is
		/// left as it was.
		/// </summary>
		private int DrawCashoutDetails(int x, int y, int lineHeight, List<PrintedText> headerColumns, List<PrintedText> subHeaderColumns, List<List<PrintedText>> details)
		{
			// OrderBy is stable, so sorting by cell 2 and then again by cell 1 orders rows by cell
			// 1, with cell 2 breaking ties. Example: rows (T2, 5), (T1, 7), (T1, 3) print as T1/3,
			// T1/7, T2/5. Comparison is by string, so 10 sorts before 9.
			details = details.OrderBy(d => d[2].Text).OrderBy(d => d[1].Text).ToList();

			y = DrawMultiColumnLine(x, y, lineHeight, headerColumns);
			y = DrawLine(x, y + 4, printWidth);

			// A null or empty list skips the line entirely, which DrawCashSummaryItems relies on
			// when it passes null.
			if (subHeaderColumns != null && subHeaderColumns.Any())
			{
				y = DrawMultiColumnLine(x, y, lineHeight, subHeaderColumns);
			}

			foreach (var detailColumns in details)
			{
				y = DrawMultiColumnLine(x, y, lineHeight, detailColumns);
			}

			y += lineHeight + margin;

			return y;
		}

		/// <summary>
		/// Draws label and value in the same rectangle, the label at the near edge and the value
		/// aligned to the far edge, so both share one line of width printWidth - 25. Label and
		/// value may use different fonts. Returns y moved down by lineHeight plus margin.
		/// </summary>
		private int DrawLineItem(Font labelFont, Font valueFont, int lineHeight, int x, int y, string label, string value)
		{
			// printWidth - 25 is the same usable width as in DrawMultiColumnLine, so line item
			// values end at the same right edge as right-aligned table columns, give or take the
			// rounding of column widths.
			var lineArea = new Rectangle(x, y, printWidth - 25, lineHeight);

			graphics.DrawString(label, labelFont, brush, lineArea);

			var valueFormat = new StringFormat();
			valueFormat.Alignment = StringAlignment.Far;

			graphics.DrawString(value, valueFont, brush, lineArea, valueFormat);

			y += lineHeight + margin;

			return y;
		}

		/// <summary>
		/// Draws one row of cells side by side, starting at x. Cells with SetWidth 0 share, by
		/// integer division, whatever printWidth - 25 leaves after the fixed widths. The computed
		/// width is written back into each cell, so a list drawn a second time keeps its first
		/// layout even if printWidth has changed. Each cell is drawn in its own rectangle, one
		/// lineHeight tall, with its own font and alignment.
		/// </summary>
		private int DrawMultiColumnLine(int x, int y, int lineHeight, List<PrintedText> elements)
		{
			int elementCount = elements.Count;
			int divisibleWidth = printWidth - 25;

			if (elements.Any(e => e.SetWidth > 0))
			{
				// Example with printWidth 280: fixed widths of 56 and 42 leave 255 - 98 = 157.
				divisibleWidth -= elements.Sum(e => e.SetWidth);

				int numDivisibleElements = elements.Count(e => e.SetWidth == 0);
				// When every cell already has a width, as on a second draw of the same list,
				// nothing is reassigned.
				if (numDivisibleElements > 0)
				{
					foreach (var element in elements.Where(e => e.SetWidth == 0))
					{
						// Integer division: 157 over two cells gives 78 each, and the leftover
						// unit stays blank at the right.
						element.SetWidth = divisibleWidth / numDivisibleElements;
					}
				}
			}
			else
			{
				// With no fixed widths at all, each cell gets an equal share; for example, three
				// cells get 255 / 3 = 85 each. An empty list draws nothing and only advances y.
				foreach (var element in elements.Where(e => e.SetWidth == 0))
				{
					element.SetWidth = divisibleWidth / elements.Count;
				}
			}

			int offset = 0;

			// offset accumulates the widths drawn so far, so each cell starts where the previous
			// one ended.
			for (int i = 0; i < elementCount; i++)
			{
				var columnArea = new Rectangle(x + offset, y, elements[i].SetWidth, lineHeight);

				var columnFormat = new StringFormat();
				// Right maps to the far edge, Center to the center, and Left or any other value to
				// the near edge.
				switch (elements[i].Alignment)
				{
					case PrintedText.TextAlignment.Right:
						columnFormat.Alignment = StringAlignment.Far;
						break;
					case PrintedText.TextAlignment.Center:
						columnFormat.Alignment = StringAlignment.Center;
						break;
					default:
						columnFormat.Alignment = StringAlignment.Near;
						break;
				}

				// Text is laid out inside the cell rectangle, so longer text wraps within the cell
				// and whatever falls below one lineHeight is clipped.
				graphics.DrawString(elements[i].Text, elements[i].Font, brush, columnArea, columnFormat);

				offset += elements[i].SetWidth;
			}

			y += lineHeight + margin;

			return y;
		}

		#endregion



		/// <summary>
		/// Draws the page header with the header style fonts: restaurant info from
		/// DrawRestaurantInfo, the print time, a large Cashout Detail line with the work shift, the
		/// first server's name when one exists, and a blank line. It uses the Graphics passed in
		/// rather than the graphics field and returns the y where the body starts.
		/// </summary>
		protected override int DrawHeader(Graphics g, int left, int top)
		{

            ServerInfo serverInfo = null;

            // Only the first entry of Servers is used; a null or empty Servers leaves serverInfo
            // null, and the name line is skipped.
            if (ReceiptInfo.Servers != null && ReceiptInfo.Servers.Count() > 0)
			{
                serverInfo = ReceiptInfo.Servers.First();
			}


            
            int x = left;

			int y = top;

            Font font = Style.ReceiptHeaderStyle.FontStyle.GetDefaultFont(FontStyle.Regular);

			int lineHeight = (int)font.GetHeight(g);

            // DrawRestaurantInfo starts at top, and the y it returns is where the print time line
            // goes.
            y = DrawRestaurantInfo(g, left, top);
            y += lineHeight;
			// The f format prints the long date and short time in the current culture.
			g.DrawString(ReceiptInfo.PrintTime.ToString("f"), font, brush, x, y);
			y += lineHeight + margin;

			// The large font and its height are used for the title and server name lines.
			font = Style.ReceiptHeaderStyle.FontStyle.GetLargeFont(FontStyle.Regular);

			lineHeight = (int)font.GetHeight(g);

            g.DrawString(string.Format("Cashout Detail ({0})",CashoutReceiptInfo.WorkShift), font, brush, x, y);
            y += lineHeight + margin;

			// A null or empty ServerName prints nothing and adds no space.
			if (serverInfo != null && !string.IsNullOrEmpty(serverInfo.ServerName))
			{
				g.DrawString(serverInfo.ServerName, font, brush, x, y);
				y += lineHeight + margin;
			}

			// Switches back to the default header font, so the closing blank line has the regular
			// height.
			font = Style.ReceiptHeaderStyle.FontStyle.GetDefaultFont(FontStyle.Regular);

			lineHeight = (int)font.GetHeight(g);

			y += lineHeight + margin;



			return y;

		}

		/// <summary>
		/// Draws the whole receipt on one page. Fonts, the print area and the graphics field are
		/// set before any drawing, because every section method reads them. The body is chosen by
		/// ChitType, the footer follows wherever the body ends, and HasMorePages is false, so no
		/// second page is requested.
		/// </summary>
		protected override void OnPrintPage(PrintPageEventArgs e)
		{

			base.OnPrintPage(e);



			// The body default size is set before the three body fonts are fetched from the same
			// style.
			Style.ReceiptBodyStyle.FontStyle.DefaultFontSize = 9.25f;

			this.regularFont = Style.ReceiptBodyStyle.FontStyle.GetDefaultFont(FontStyle.Regular);
			this.boldFont = Style.ReceiptBodyStyle.FontStyle.GetDefaultFont(FontStyle.Bold);
			this.largeBoldDont = Style.ReceiptBodyStyle.FontStyle.GetLargeFont(FontStyle.Bold);

            // The print area is paper size minus margins, in hundredths of an inch, the unit of
            // PaperSize and Margins. With the margins from OnBeginPrint, printWidth is the paper
            // width minus 10, so a paper width of 290 gives 280.
            this.printHeight = DefaultPageSettings.PaperSize.Height - DefaultPageSettings.Margins.Top - DefaultPageSettings.Margins.Bottom;
            this.printWidth = DefaultPageSettings.PaperSize.Width - DefaultPageSettings.Margins.Left - DefaultPageSettings.Margins.Right;

            // Reset starting point for print preview
			int x = e.MarginBounds.Left;

			int y = e.MarginBounds.Top;

			marginBoundsLeft = x;

			marginBoundsTop = y;



			// Section methods draw through this field and measure line heights with it, so it must
			// be set before any of them runs; DrawHeader receives the same Graphics as an
			// argument.
			this.graphics = e.Graphics;

			y = DrawHeader(e.Graphics, x, y);

            // EmployeeCashSummary prints only cash summaries, house-wide and by area; any other
            // ChitType prints the full cashout body.
            if (this.CashoutReceiptInfo.ChitType == Cashout.CashoutType.EmployeeCashSummary)
            {
                // The house summary covers all closed cash payments that have a user, regardless
                // of area.
                y = DrawCashSummaryItems(regularFont, x, y, "HOUSE", this.CashoutReceiptInfo.ClosedCashPayments);
                y = DrawEmployeesByArea(regularFont, x, y);
            }
            else
            {
                y = DrawItems(regularFont, x, y);
            }

			// The footer starts at the y where whichever body was drawn ends.
			y = DrawFooter(e.Graphics, x, y);

			e.HasMorePages = false;

		}



        /// <summary>
        /// Sets the page margins at the start of the print job, after the base setup, in hundredths
        /// of an inch: 5 left and right, 10 top and 30 bottom. OnPrintPage reads them back through
        /// DefaultPageSettings to compute printWidth and printHeight.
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
		/// One cell of a printed row: text, font, alignment and width. A SetWidth of 0 means the
		/// cell takes an equal share of the free width in DrawMultiColumnLine, which then stores
		/// the computed width here.
		/// </summary>
		private class PrintedText
		{
			public PrintedText()
			{
				this.SetWidth = 0;
			}
			/// <summary>
			/// Alignment defaults to Left, the enum's first member, when it is not set.
			/// </summary>
			public enum TextAlignment { Left, Right, Center };

			public Font Font { get; set; }

			public TextAlignment Alignment { get; set; }

			/// <summary>
			/// Text can be changed after a draw, as the section methods do with the OPEN caption,
			/// without affecting the width already stored.
			/// </summary>
			public string Text;

			public int SetWidth { get; set; }
		}
	}

}
