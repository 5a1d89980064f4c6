using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace RenreTor.Tests
{
    public class FileTests
    {
        const BindingFlags Public = BindingFlags.Public | BindingFlags.Instance;

        static string TempDir()
        {
            // A new folder per call, so tests never share files.
            string dir = Path.Combine(Path.GetTempPath(), "rt-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        // The table's values (its private "vars" field).
        static object Vars(NodeTable t)
        {
            return EditorHost.Get<object>(t, "vars");
        }

        // values that take 0 or 1 (choices in the tables)
        static readonly string[] Flags = { "Enabled", "LockedCall", "ChangePhaseNext", "ConnectTo", "InOut", "FreeRecovery", "DetectorType" };

        // Gives every number, check box and text of the values a distinct small value (integral, so any scale fits).
        static void Fill(object vars, ref int n)
        {
            foreach (PropertyInfo p in vars.GetType().GetProperties(Public))
            {
                // Indexers are skipped: they have no value without an index.
                object v = p.GetIndexParameters().Length == 0 ? p.GetValue(vars, null) : null;
                // Names ending in Mode, or listed in Flags, get only 0 or 1.
                bool flag = p.Name.EndsWith("Mode") || Array.IndexOf(Flags, p.Name) >= 0;
                if (v is Array a)
                    FillArray(a, ref n, flag);
                else if (v is IList l)
                    foreach (object item in l)
                        FillArray((Array)item, ref n, flag);
                else if (p.CanWrite && (v is int || v is double) && !p.Name.EndsWith("Number") && p.Name != "MaxColumn")
                    p.SetValue(vars, Convert.ChangeType(1 + n++ % 12, p.PropertyType), null);
            }
        }

        // Fills the values of the tables, with signal group numbers as a user gives them (distinct, transit SGs numbered
        // 301 and on) and a sequence of few phases (many take long to draw).
        static void FillValues(List<NodeTable> tables)
        {
            int n = 1;
            foreach (NodeTable t in tables)
            {
                object v = Vars(t);
                Fill(v, ref n);
                for (int i = 0; i < 16; i++)
                {
                    // SG and ped SG numbers 1-16, all distinct.
                    if (v is VarsBasic b) b.SigGrNum[i] = b.PedPhase[i] = i + 1;
                    // Overlaps 33-48, above the SG numbers.
                    if (v is VarsOverlap o) o.OverlapNumbers[i] = 33 + i;
                    // Even slots of the first 8 get 301, 303, 305 and 307; odd slots stay 0.
                    if (v is VarsTransitPriority tp && i < 8) tp.UseAsSG[i] = i % 2 == 0 ? 301 + i : 0;
                }
                if (v is VarsSequence s)
                {
                    // Ring 1 gets 1-4 and ring 2 gets 5-8; every other cell is empty.
                    Array.Clear(s.Cell, 0, s.Cell.Length);
                    for (int i = 0; i < 4; i++) { s.Cell[0, i] = i + 1; s.Cell[1, i] = i + 5; }
                }
            }
        }

        static void FillArray(Array a, ref int n, bool flag = false)
        {
            int[] idx = new int[a.Rank];
            // n goes up once per element, so neighbouring elements differ.
            for (int k = 0; k < a.Length; k++, n++)
            {
                // The flat index k is split per dimension, with the last dimension changing
                // fastest: in a 2×3 array, k = 4 gives [1,1].
                for (int r = a.Rank - 1, rest = k; r >= 0; rest /= a.GetLength(r), r--)
                    idx[r] = rest % a.GetLength(r);
                Type e = a.GetType().GetElementType();
                // Bools are true on every third n, strings are "S" + n % 100, flags are n % 2, and
                // other values run 1 to 12.
                object v = e == typeof(bool) ? (object)(n % 3 == 0) : e == typeof(string) ? (object)("S" + n % 100)
                    : Convert.ChangeType(flag ? n % 2 : 1 + n % 12, e);
                a.SetValue(v, idx);
            }
        }

        // Values that do not come back as the tables held them, by the file's layout as Reader reads it: not in the file
        // (the leads of pattern 8, the custom sequence pattern, among them), derived on reading, fewer bits or a coded
        // range in the file, or kept by the table only where they are used.
        static readonly string[] NotKept = { "Advanced.NoMinYel", ".MaxColumn", "Alternate Sequence Editor.", "Pattern 8.Lead",
            "Track Clearance 1.TrackClearance2", "Transit Globals.FreeAlt", "Transit Globals.CoordAlt", "Transit Inputs.CallLRV",
            "Transit Inputs.CheckOut[", "Preempt Inputs.CallingPoint", "Preempt Inputs.CheckIn[", "Preempt Inputs.CheckOut[",
            "Preempts.PreemptInputs", "SC Communication.Index" };

        // Every public value of the table's values, one "table.name[i] = value" line each.
        static string Dump(List<NodeTable> tables)
        {
            StringBuilder sb = new StringBuilder();
            foreach (NodeTable t in tables)
            {
                object vars = Vars(t);
                foreach (PropertyInfo p in vars.GetType().GetProperties(Public))
                {
                    if (p.GetIndexParameters().Length > 0) continue;
                    object v = p.GetValue(vars, null);
                    // A list that is not an array is dumped item by item; any other value is
                    // treated as one item.
                    IEnumerable items = v is IList l && !(v is Array) ? l : new object[] { v };
                    int i = 0;
                    foreach (object item in items)
                    {
                        if (item is Array a)
                        {
                            int k = 0;
                            foreach (object x in a)
                                Line(sb, t.tableName + "." + p.Name + "[" + i + "][" + k++ + "]", x);
                        }
                        else if (item is int || item is double)
                            Line(sb, t.tableName + "." + p.Name, item);
                        i++;
                    }
                }
            }
            return sb.ToString();
        }

        static void Line(StringBuilder sb, string name, object value)
        {
            // A match anywhere in the name drops it, so "Transit Inputs.CheckOut[" drops every
            // index and ".MaxColumn" drops it in every table.
            if (!Array.Exists(NotKept, name.Contains))
                sb.AppendLine(name + " = " + value);
        }

        // The form's tables, as it reads and saves them.
        static List<NodeTable> Tables(OBLENOR form)
        {
            return EditorHost.Get<List<NodeTable>>(form, "controls");
        }

        // Writes the tables' values as they are, with the Writer the form saves with.
        static void WriteValues(OBLENOR form, string file)
        {
            Writer writer = new Writer();
            writer.Load(file);
            writer.writeGlobals(form);
            foreach (NodeTable t in Tables(form))
                ((Vars)Vars(t)).writeToFile(writer);
            // Detectors past 32 are written after every table.
            writer.writeDetectorsExt((VarsDetectors)Vars(form.VehDetectorsTable));
            writer.CloseFile();
        }

        // A small .rbc made by the NEMA converter: SGs and ped SGs 1-16, min greens 5-20.
        static string MakeRbc(string dir, string name)
        {
            string nse = Path.Combine(dir, name + ".nse"), sgs = "[1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16]";
            File.WriteAllText(nse, "CONST\nEditType=1\nARRAY\nSignalGroups[16]=" + sgs + "\nPedSignalGroups[16]=" + sgs
                + "\nMinGreen[1]=[[5,6,7,8,9,10,11,12,13,14,15,16,17,18,19,20]]\n");
            NemaFileConverter converter = new NemaFileConverter(new Messenger(Path.Combine(dir, "NemaConvert.log")));
            converter.NseFiles = new List<string> { nse };
            converter.ConvertFiles();
            return Path.Combine(dir, name + ".rbc");
        }

        // Drops the file on the editor's window, with the data as Mono's X11 drop hands it over ("FileNameW" one string).
        static void Drop(OBLENOR form, string file)
        {
            DataObject data = new DataObject(DataFormats.FileDrop, new[] { file });
            // Also given as one string, as the X11 drop hands it over.
            data.SetData("FileNameW", file);
            DragEventArgs e = new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None);
            // DragEnter runs first, as for a real drop.
            EditorHost.Call(form, "OBLENOR_DragEnter", form, e);
            EditorHost.Call(form, "OBLENOR_DragDrop", form, e);
        }

        // Types a value into a cell of the table.
        static void Edit(NodeTable t, int row, int col, string value)
        {
            // The value is set directly and the end-of-edit handler is then run, as after typing.
            t.Grid.Rows[row].Cells[col].Value = value;
            EditorHost.Call(t, "grid_CellEndEdit", t.Grid, new DataGridViewCellEventArgs(col, row));
        }

        static string Changes(OBLENOR form)
        {
            // Empty only when no table has a change.
            return string.Concat(Tables(form).ConvertAll(t => t.FindChanges()));
        }

        [Fact]
        public void SavedFileReadsBackEveryTable()
        {
            OBLENOR form = EditorHost.Start();
            string dir = TempDir();
            List<NodeTable> tables = Tables(form);
            FillValues(tables);
            string filled = Dump(tables);

            // the tables show the values as the Writer writes them and Reader reads them back ...
            WriteValues(form, Path.Combine(dir, "filled.rbc"));
            EditorHost.Call(form, "openFile", Path.Combine(dir, "filled.rbc"));
            // Every kept value must come back as filled.
            Assert.Equal(filled, Dump(tables));

            // ... and a file saved from the tables as Save does opens with the same values
            Assert.True(form.WriteFile(dir, "saved.rbc", false));
            EditorHost.Call(form, "openFile", Path.Combine(dir, "saved.rbc"));
            Assert.Equal(filled, Dump(tables));
            form.Dispose();
        }

        [Fact]
        public void DroppedFileEditedAndSavedByOkReopensWithTheEdit()
        {
            string dir = TempDir(), file = MakeRbc(dir, "a");
            byte[] original = File.ReadAllBytes(file);
            OBLENOR form = EditorHost.Start();
            Drop(form, file);
            // The title names the opened file.
            Assert.EndsWith("(a.rbc)", form.Text);
            // Not an .rbc: the drop is refused and the title stays.
            Drop(form, Path.ChangeExtension(file, ".nse"));   // refused: not an .rbc
            Assert.EndsWith("(a.rbc)", form.Text);
            // Min green of SG 1, shown as a double.
            Assert.Equal(5.0, form.BasicTable.Grid.Rows[2].Cells[0].Value);
            Edit(form.BasicTable, 2, 0, "42");
            form.NoteBox = "my notes";
            form.Frequency = 4;
            form.okButton_Click(form, EventArgs.Empty);
            Assert.True(form.IsDisposed);
            // The .bak holds the file as it was before OK saved it.
            Assert.Equal(original, File.ReadAllBytes(Path.Combine(dir, "a.rbc.bak")));
            // The frequency is saved in rbc.frq beside the file.
            Assert.Equal("4", File.ReadAllText(Path.Combine(dir, "rbc.frq")));

            form = EditorHost.Start();
            Drop(form, file);
            Assert.Equal(42, form.BasicTable.MinGreen[0]);
            Assert.Equal("my notes", form.NoteBox);
            Assert.Equal(4, form.Frequency);
            form.Dispose();
        }

        [Fact]
        public void ShortenedNotesGiveDetectors33To64Back()
        {
            string dir = TempDir(), file = MakeRbc(dir, "a");
            OBLENOR form = EditorHost.Start();
            Drop(form, file);
            form.NoteBox = new string('n', 100);  // too long to leave room in the file for detectors 33-64
            form.WriteFile(dir, "a.rbc", false);
            Drop(form, file);
            // With 100 characters of notes, detectors 33-64 are turned off on opening.
            Assert.False(form.Enable64Detectors);
            form.NoteBox = "short";
            form.WriteFile(dir, "a.rbc", false);
            Drop(form, file);
            // Short notes leave room, so detectors 33-64 are turned on again.
            Assert.True(form.Enable64Detectors);
            form.Dispose();
        }

        [Fact]
        public void NewFileClearsEveryTable()
        {
            OBLENOR form = EditorHost.Start();
            EditorHost.Call(form, "newFileToolStripMenuItem_Click", form, EventArgs.Empty);
            string empty = Dump(Tables(form));
            Drop(form, MakeRbc(TempDir(), "a"));
            Assert.NotEqual(empty, Dump(Tables(form)));
            EditorHost.Call(form, "newFileToolStripMenuItem_Click", form, EventArgs.Empty);
            Assert.Equal(empty, Dump(Tables(form)));
            // The min green cell is emptied, not set to 0.
            Assert.Equal("", form.BasicTable.Grid.Rows[2].Cells[0].Value);
            Assert.Equal("", form.FileName);
            form.Dispose();
        }

        [Fact]
        public void RevertBringsBackTheSavedFile()
        {
            OBLENOR form = EditorHost.Start();
            Drop(form, MakeRbc(TempDir(), "a"));
            Edit(form.BasicTable, 2, 0, "42");
            Assert.NotEqual("", Changes(form));
            EditorHost.Call(form, "revertTables");  // what Revert does once the user agrees
            Assert.Equal(5, form.BasicTable.MinGreen[0]);
            Assert.Equal("", Changes(form));
            form.Dispose();
        }

        // The transit-priority tables that Import TSP takes (transit) or the others.
        static List<NodeTable> Tsp(OBLENOR form, bool transit)
        {
            Type[] tsp = { typeof(TransitPriority), typeof(TransitGreenTime), typeof(FreeRunPriority), typeof(Coordination),
                typeof(CoordinatedGreenTime), typeof(TransitGlobals), typeof(TransitDetector) };
            // ">=" binds tighter than "==", so this keeps tables whose membership equals transit.
            return Tables(form).FindAll(t => Array.IndexOf(tsp, t.GetType()) >= 0 == transit);
        }

        [Fact]
        public void TspImportTakesTheTransitTablesOfTheSecondFile()
        {
            string dir = TempDir(), a = MakeRbc(dir, "a"), b = Path.Combine(dir, "b.rbc");
            OBLENOR form = EditorHost.Start();
            Drop(form, a);
            string aOthers = Dump(Tsp(form, false)), aTransit = Dump(Tsp(form, true));
            FillValues(Tsp(form, true));  // b: a with other transit-priority tables
            WriteValues(form, b);
            EditorHost.Call(form, "openFile", b);
            string bTransit = Dump(Tsp(form, true));
            Assert.NotEqual(aTransit, bTransit);
            form.Dispose();

            // RenreTor.exe -TSPImport ./a.rbc ./b.rbc, started in the files' folder
            string cwd = Environment.CurrentDirectory;
            // The paths are relative, so the current folder must be the files' folder.
            Environment.CurrentDirectory = dir;
            // Set as the command line would set them.
            typeof(GUILauncher).GetField("tspImport1", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "./a.rbc");
            typeof(GUILauncher).GetField("tspImport2", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "./b.rbc");
            typeof(GUILauncher).GetMethod("startImport", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            Environment.CurrentDirectory = cwd;

            form = EditorHost.Start();
            Drop(form, a);
            Assert.Equal(bTransit, Dump(Tsp(form, true)));
            Assert.Equal(aOthers, Dump(Tsp(form, false)));
            form.Dispose();
        }

        // Runs RenreTor.exe -TSPImport ./a.rbc ./second in the folder, as a script does, and gives its exit code.
        static int TspImportRun(string dir, string second)
        {
            ProcessStartInfo start = new ProcessStartInfo(typeof(GUILauncher).Assembly.Location, "-TSPImport ./a.rbc ./" + second);
            start.WorkingDirectory = dir;
            // Needed so that WorkingDirectory becomes the started program's current folder.
            start.UseShellExecute = false;
            using (Process p = Process.Start(start))
            {
                bool exited = p.WaitForExit(60000);
                // A run that hangs is killed before the assert fails, so it does not outlive the
                // test.
                if (!exited) p.Kill();
                Assert.True(exited);
                return p.ExitCode;
            }
        }

        [Fact]
        public void TspImportOfAMissingFileFailsAndLeavesTheFileAsItWas()
        {
            string dir = TempDir(), a = MakeRbc(dir, "a");
            File.Copy(a, Path.Combine(dir, "b.rbc"));
            byte[] original = File.ReadAllBytes(a);
            // A missing second file gives exit code 1 and leaves a.rbc unchanged.
            Assert.Equal(1, TspImportRun(dir, "c.rbc"));   // there is no c.rbc
            Assert.Equal(original, File.ReadAllBytes(a));
            Assert.Equal(0, TspImportRun(dir, "b.rbc"));
        }
    }
}
