/*
 * Renders barcodes with ZXing and returns each image as a Base64 JPEG string. It provides an
 * EAN-13 item code with the price built in, a Code 128 order number and a QR code. The item code
 * is a digit string starting with 02, the last five digits of the item code, and the price digits.
 * Optionally it adds a price verifier digit, computed by mapping each price digit through the
 * lookup tables by its position, then summing, tripling and taking the last digit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using log4net;
using ZXing;
using ZXing.QrCode;
using ZXing.QrCode.Internal;

namespace Renrotec.Common.Utils
{
    public static class Barcode
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static Dictionary<int, int> WeightFactorTwoMinus = new Dictionary<int, int>()
            {
                { 0, 0 }, { 1, 2 }, { 2, 4 }, { 3, 6 }, { 4, 8 }, { 5, 9 }, { 6, 1 }, { 7, 3 }, { 8, 5 }, { 9, 7 }
            };

        private static Dictionary<int, int> WeightFactorThree = new Dictionary<int, int>()
            {
                { 0, 0 }, { 1, 3 }, { 2, 6 }, { 3, 9 }, { 4, 2 }, { 5, 5 }, { 6, 8 }, { 7, 1 }, { 8, 4 }, { 9, 7 }
            };

        private static Dictionary<int, int> WeightFactorFiveMinus = new Dictionary<int, int>()
            {
                { 0, 0 }, { 1, 5 }, { 2, 9 }, { 3, 4 }, { 4, 8 }, { 5, 3 }, { 6, 7 }, { 7, 2 }, { 8, 6 }, { 9, 1 }
            };

        private static Dictionary<int, int> WeightFactorFivePlus = new Dictionary<int, int>()
            {
                { 0, 0 }, { 1, 5 }, { 2, 1 }, { 3, 6 }, { 4, 2 }, { 5, 7 }, { 6, 3 }, { 7, 8 }, { 8, 4 }, { 9, 9 }
            };

        public static string GetItemBarcode(decimal itemExtPrice, int? itemExtCode, bool withPVD)
        {
            // Prices that cannot fit the digit field return an empty string instead of an image.
            // That means above 99.99 with a verifier digit (four price digits) and above 999.99
            // without one (five).
            if ((withPVD && itemExtPrice > 99.99m) || (!withPVD && itemExtPrice > 999.99m))
            {
                return string.Empty;
            }

            var writer = new BarcodeWriter();
            writer.Format = BarcodeFormat.EAN_13;
            writer.Options.Height = 50;
            writer.Options.Width = 210;
            // Pads to at least five digits, then keeps the last five. For example, 42 gives 00042,
            // 1234567 gives 34567 and null gives 00000.
            var itemId = (itemExtCode ?? 0).ToString("00000");
            itemId = itemId.Substring(itemId.Length - 5, 5);
            var data = string.Empty;
            if (withPVD)
            {
                // For example, 12.5 formats as 12.50 and becomes 1250. The invariant culture keeps
                // the separator a period so this Replace removes it.
                var itemPrice = itemExtPrice.ToString("00.00", CultureInfo.InvariantCulture).Replace(".", string.Empty);
                var pvd = GetPriceVerifierDigit(itemPrice);
                // Two prefix digits, five item digits, one verifier digit and four price digits
                // make 12 digits, the same length as the other branch.
                data = "02" + itemId + pvd + itemPrice;
            }
            else
            {
                // For example, 123.4 becomes 12340, so the five price digits take the verifier
                // digit's place.
                data = "02" + itemId + itemExtPrice.ToString("000.00", CultureInfo.InvariantCulture).Replace(".", string.Empty);
            }

            var output = writer.Write(data);
            var base64String = string.Empty;
            using (MemoryStream ms = new MemoryStream())
            {
                output.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                base64String = Convert.ToBase64String(ms.ToArray());
            }
            return base64String;
        }

        /// <summary>
        /// Worked example for 1250: positions 0 and 1 map 1 to 2 and 2 to 4, position 2 maps 5 to
        /// 5, and position 3 maps 0 to 0. The sum 11 tripled is 33, giving digit 3.
        /// </summary>
        private static int GetPriceVerifierDigit(string itemPrice)
        {
            var pvd = 0;
            for (int i = 0; i < itemPrice.Length; i++)
            {
                int number = Convert.ToInt32(Char.GetNumericValue(itemPrice[i]));
                switch (i)
                {
                    case 0:
                    case 1:
                        pvd += WeightFactorTwoMinus[number];
                        break;
                    case 2:
                        pvd += WeightFactorThree[number];
                        break;
                    case 3:
                        pvd += WeightFactorFiveMinus[number];
                        break;
                    default:
                        pvd += WeightFactorFiveMinus[number];
                        break;
                }
            }
            pvd = pvd * 3;
            return pvd % 10;
        }

        /// <summary>
        /// Joins a four-digit item code and a ten-digit order number, with null treated as zero.
        /// For example, 7 and 123 give 00070000000123. Values with more digits than the format are
        /// not truncated and lengthen the string.
        /// </summary>
        public static string GetOrderNumberBarcode(int? itemCode, int? orderNumber)
        {
            var writer = new BarcodeWriter();
            writer.Format = BarcodeFormat.CODE_128;
            writer.Options.Height = 70;
            writer.Options.Width = 250;
            var data = (itemCode ?? 0).ToString("0000") + (orderNumber ?? 0).ToString("0000000000");

            var output = writer.Write(data);
            var base64String = string.Empty;
            using (MemoryStream ms = new MemoryStream())
            {
                output.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                base64String = Convert.ToBase64String(ms.ToArray());
            }
            return base64String;
        }

        /// <summary>
        /// Encodes the text as UTF-8 without an ECI marker into a 120 by 120 QR image with no
        /// quiet-zone margin and medium error correction.
        /// </summary>
        public static string GenerateQrCode(string payload)
        {
            var encodingOptions = new QrCodeEncodingOptions();
            var options = new QrCodeEncodingOptions
            {
                DisableECI = true,
                CharacterSet = "UTF-8",
                Width = 120,
                Height = 120,
                Margin = 0,
                ErrorCorrection = ErrorCorrectionLevel.M
            };
           
            encodingOptions = options;

            var printWriter = new BarcodeWriter()
            {
                Options = encodingOptions,
                Format = BarcodeFormat.QR_CODE
            };

            var printOutput = new Bitmap(printWriter.Write(payload));
            var base64String = string.Empty;
            using (MemoryStream ms = new MemoryStream())
            {
                printOutput.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                base64String = Convert.ToBase64String(ms.ToArray());
            }
            return base64String;
        }
    }
}
