/*
 * Writes an object to an XML file and opens it for the user. The object is serialized with
 * XmlSerializer into an "xml" folder under the application's startup path. Excel is then started
 * with that file. If Excel cannot be found, the user is asked whether to open the file with the
 * default program for .xml files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;
using Renrotec.Common.Utilities;
using DialogResult = System.Windows.Forms.DialogResult;
using File = System.IO.File;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using Path = System.IO.Path;


namespace Renrotec.Reports.Outputs
{
    public static class Excel
    {
        public static void OpenWithExcel<T>(T dataset, string filename)
        {
            var x = new XmlSerializer(typeof(T));

            // The folder must exist before WriteAllText runs, or the write throws. A file that
            // already has this name is overwritten.
            if (!Directory.Exists(System.Windows.Forms.Application.StartupPath + @"\xml"))
                Directory.CreateDirectory(System.Windows.Forms.Application.StartupPath + @"\xml");

            File.WriteAllText(System.Windows.Forms.Application.StartupPath + @"\xml\" + filename, XmlUtils.SerializeObject((T)dataset, x));
            string filePath = System.Windows.Forms.Application.StartupPath + @"\xml\" + filename;

            // "Excel" is resolved by the shell rather than given as a full path. Quotes keep a
            // path that contains spaces as a single argument.
            var r = new ProcessStartInfo {FileName = "Excel", Arguments = "\"" + filePath + "\""};

            try
            {
                Process.Start(r);
            }
            catch (Exception ex)
            {
                // Only this exact exception message leads to the prompt. Any other exception is
                // caught and the call ends without a message.
                if (ex.Message == "The system cannot find the file specified")
                    if (
                        MessageBox.Show(
                            "Execl could not be found on your computer. Would you like to use the default application for .xml to open the report?",
                            "Excel not found", MessageBoxButtons.YesNo) == DialogResult.Yes)
                        Process.Start("\"" + filePath + "\"");
            }
        }

    }
}
