// Stand-in for JsonPrettyPrinterPlus: indents JSON text by walking its characters (no parsing).
using System.Text;

namespace JsonPrettyPrinterPlus
{
    public static class PrettyPrinterExtensions
    {
        private const string Indent = "    ";

        /// <summary>
        /// Puts each member and array element on its own line, indented by nesting depth, with a
        /// space after each colon. Text inside strings is copied as it is; whitespace outside them is
        /// dropped.
        /// </summary>
        public static string PrettyPrintJson(this string unprettyJson)
        {
            var sb = new StringBuilder();
            var depth = 0;
            var inString = false;
            var escaped = false;

            foreach (var c in unprettyJson)
            {
                if (inString)
                {
                    sb.Append(c);
                    if (escaped) escaped = false;
                    else if (c == '\\') escaped = true;
                    else if (c == '"') inString = false;
                    continue;
                }

                switch (c)
                {
                    case '"':
                        inString = true;
                        sb.Append(c);
                        break;
                    case '{':
                    case '[':
                        sb.Append(c);
                        NewLine(sb, ++depth);
                        break;
                    case '}':
                    case ']':
                        NewLine(sb, --depth);
                        sb.Append(c);
                        break;
                    case ',':
                        sb.Append(c);
                        NewLine(sb, depth);
                        break;
                    case ':':
                        sb.Append(": ");
                        break;
                    default:
                        if (!char.IsWhiteSpace(c)) sb.Append(c);
                        break;
                }
            }

            return sb.ToString();
        }

        private static void NewLine(StringBuilder sb, int depth)
        {
            sb.AppendLine();
            for (var i = 0; i < depth; i++) sb.Append(Indent);
        }
    }
}
