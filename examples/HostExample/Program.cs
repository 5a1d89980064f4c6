using System;
using System.IO;
using System.Windows.Forms;
using RenreTor;

namespace HostExample
{
    /// <summary>
    /// Does the part of a traffic simulator that hosts the editor: sets the editor up, answers
    /// its Preview button and reads the result when it closes.
    /// Usage: HostExample.exe [file.rbc [pattern mode: 0 Free Running, n Pattern n]]
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            OBLENOR editor = new OBLENOR();
            editor.Level = 3;
            editor.InitBasedOnParentApp(true); // the host is VISSIM
            if (args.Length > 0)
            {
                editor.PathName = Path.GetDirectoryName(Path.GetFullPath(args[0]));
                editor.FileName = Path.GetFileName(args[0]);
                editor.openFile();
            }
            if (args.Length > 1)
                editor.PatternMode = int.Parse(args[1]);
            editor.OnPreviewClicked += delegate (OBLENOR dlg)
            {
                Console.WriteLine("Preview: file " + Path.Combine(dlg.PathName, dlg.FileName) + ", pattern mode " + dlg.PatternMode);
            };
            editor.ShowDialog();
            Console.WriteLine("Result: " + editor.GetResult() + ", pattern mode " + editor.PatternMode);
            editor.Dispose();
        }
    }
}
