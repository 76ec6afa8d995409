/*
 * Runs an external tool on an input file with an XML flag, captures its standard output, and saves
 * that text to an output path while also echoing it to the console. Main reads four positional
 * arguments in order: tool path, input file, output path and check mode.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace las_info_xml
{
    class Program
    {
        public static string strExecutablePath = "";
        public static string strOutputXMLPath = "";
        public static string strInputLASFile = "";
        public static bool blnUseNoCheck = true;


        static void Main(string[] args)
        {
            strExecutablePath = args[0];
            strInputLASFile = args[1];
            strOutputXMLPath = args[2];


            // Only "nocheck" adds the --no-check flag, while "full" or any other value runs
            // without it. Every branch overwrites the field's true default. Fewer than four
            // arguments throws IndexOutOfRangeException.
            if (args[3] == "nocheck") 
            {
                blnUseNoCheck = true;
            }
            else if (args[3] == "full")
            {
                blnUseNoCheck = false;
            }
            else 
            {
                blnUseNoCheck = false;
            }

            // Backslash-escapes embedded quotes so the path stays one quoted argument, e.g. a"b
            // becomes a\"b.
            string strQuotedInput = (strInputLASFile ?? "").Replace("\"", "\\\"");

            string strToolArgs = "";
            if (blnUseNoCheck) 
            {
                strToolArgs = "-i " + "\"" + strQuotedInput + "\"" + " --no-check " + "--xml ";
            }
            else
            {
                strToolArgs = "-i " + "\"" + strQuotedInput + "\"" + " --xml ";
            }

            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = strExecutablePath;
            psi.Arguments = strToolArgs;
            psi.WindowStyle = ProcessWindowStyle.Hidden;
            psi.CreateNoWindow = true;
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;

            Debug.Print(psi.FileName + " " + psi.Arguments);

            Process process = new Process();

            process.EnableRaisingEvents = false;
			process.StartInfo = psi;
            process.Start();
            // Drain stderr too, so its pipe can't fill.
            process.BeginErrorReadLine();

            // Reading stdout to the end before WaitForExit keeps the child from blocking on a full
            // output pipe.
            string strOutputReadAll = process.StandardOutput.ReadToEnd();
			process.WaitForExit();

            // When the tool prints nothing, any existing output file is left untouched.
            if (strOutputReadAll.Length > 0) 
            {
                if (File.Exists(strOutputXMLPath))
                {
                    File.Delete(strOutputXMLPath);
                }

                TextWriter AppendToFileObj; 
                AppendToFileObj = new StreamWriter(strOutputXMLPath);
                AppendToFileObj.Write(strOutputReadAll);
                AppendToFileObj.Close();
                Console.Write(strOutputReadAll);
                strOutputReadAll = "";
            }			
        }
    }
}
