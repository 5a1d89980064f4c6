/*
 * Starts the WinForms app on a separate STA thread, picked by the first command-line argument.
 * With no argument it opens the OBLENOR editor, "-NEMA" opens BatchConvert, "-TSPImport" opens a
 * file and imports into it without showing a dialog, and any other argument is read as "-L"
 * followed by a level. Arguments reach the worker threads through static fields that are set
 * before each thread starts, and failures set exit code 1.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace RenreTor
{
    public class GUILauncher
    {
        /// <summary>
        /// Level handed to each OBLENOR instance; it stays 3 unless a positive -L value is given.
        /// </summary>
        static int level = 3;
		static string tspImport1 = "";
		static string tspImport2 = "";

        [STAThread]
        private static void Main(string[] args)
        {
            try
            {
                if (args.Length == 0) //normal run
                {
                    // Main returns right after Start, but the process keeps running because the
                    // new thread is a foreground thread.
                    Thread thread = new Thread(start);
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start();
                }
                else
                {
                    switch (args[0])
                    {
                        case "-NEMA":
                            Thread thread = new Thread(startConverter);
                            thread.SetApartmentState(ApartmentState.STA);
                            thread.Start();
                            break;
                        case "-TSPImport":
                            // With fewer than three arguments this throws, and the catch below
                            // sets exit code 1.
                            tspImport1 = args[1];
                            tspImport2 = args[2];
                            Thread thread2 = new Thread(startImport);
                            thread2.SetApartmentState(ApartmentState.STA);
                            thread2.Start();
                            break;
                        default:	//the case where it's -L<int>                            
                            int tmpLevel = 0;
                            // Remove drops the two-character prefix, so "-L5" gives level 5. A
                            // non-number leaves tmpLevel at 0, and any value of zero or less keeps
                            // level 3.
                            Int32.TryParse(args[0].Remove(0, 2), out tmpLevel);
                            if (tmpLevel > 0)
                                level = tmpLevel;

                            Thread thread1 = new Thread(start);
                            thread1.SetApartmentState(ApartmentState.STA);
                            thread1.Start();
                            break;
                    }
                }
            }
            catch (Exception)//this may arise if we get -L once too much
            {
                Environment.ExitCode = 1;
            }
        }

        private static void start()
        {
            try
            {
                OBLENOR editor = new OBLENOR();
                editor.Level = level;
                editor.ShowDialog();
                editor.Dispose(); // while GDI+ lives: Mono's finalizer would lay out the form (and the message boxes it owns) at exit
            }
            catch (Exception e)
            {
                Environment.ExitCode = 1;
                MessageBox.Show(e.Message + " :: " + e.StackTrace);
            }
        }

        private static void startConverter()
        {
            BatchConvert batchConverter = new BatchConvert();
            batchConverter.ShowDialog();
        }

        private static void startImport()
        {
            try
            {
                OBLENOR gui = new OBLENOR();
                gui.Level = level;
                gui.PathName = System.IO.Path.GetDirectoryName(tspImport1);
                gui.FileName = System.IO.Path.GetFileName(tspImport1);
                // importTSP runs only if openFile succeeded, and the OK handler is called
                // directly, with a dummy sender, only when both succeed.
                if (gui.openFile() && gui.importTSP(tspImport2))
                    gui.okButton_Click(new Object(), new EventArgs());
                if (gui.GetResult() != DialogResult.OK)
                    Environment.ExitCode = 1; // not opened, imported or saved: the session log tells why
            }
            catch (Exception e)
            {
                Environment.ExitCode = 1;
                MessageBox.Show(e.Message + " :: " + e.StackTrace);
            }
        }
    }
}
