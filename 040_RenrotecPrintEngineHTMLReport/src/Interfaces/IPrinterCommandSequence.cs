/*
 * Contract for producing printer-ready text. It covers control strings for colour, cutting,
 * alignment, line height and font size, and methods that wrap text in styling commands. It also
 * covers layout helpers for separators, boxed text and indented text, and RemoveFormatting to
 * strip commands back out. EpsonSequencer implements it with ESC and GS sequences.
 */
using Renrotec.PrintEngine.HTMLReport.Interfaces.Enums;

namespace Renrotec.PrintEngine.HTMLReport.Interfaces
{
    public interface IPrinterCommandSequence
    {
        int PageCharacterWidth { get; set; }
        char StandardSeparatorCharacter { get; }
        string StartDefaultColorTextLine { get; }
        string StartRedColorTextLine { get; }
        string NewLine { get; }
        string CutReceipt { get; }
        string Embolden(string input);
        string Italicize(string input);
        string Underline(string input);
        string StartFontSize(FontSize fontSize);
        string FontSize(string input, FontSize fontSize);
        string InvertText(string input);
        string SetTextAlignment(Align alignment);
        string SetLineHeight(int size);
        string SeparatorLine(int width, char character);
        string CourseSeparator(int width, char character, string courseName, bool hasCourse);
        string BoxText(int width, char separator, Align alignment, params string[] inputLines);
        string IndentLeft(int indentation, string input);
        string RemoveFormatting(string input);
    }
}
