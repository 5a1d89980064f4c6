using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Xunit;

namespace RenreTor.Tests
{
    public class FileTests
    {
        const BindingFlags Public = BindingFlags.Public | BindingFlags.Instance;

        static string TempDir()
        {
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
                object v = p.GetIndexParameters().Length == 0 ? p.GetValue(vars, null) : null;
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

        static void FillArray(Array a, ref int n, bool flag = false)
        {
            int[] idx = new int[a.Rank];
            for (int k = 0; k < a.Length; k++, n++)
            {
                for (int r = a.Rank - 1, rest = k; r >= 0; rest /= a.GetLength(r), r--)
                    idx[r] = rest % a.GetLength(r);
                Type e = a.GetType().GetElementType();
                object v = e == typeof(bool) ? (object)(n % 3 == 0) : e == typeof(string) ? (object)("S" + n % 100)
                    : Convert.ChangeType(flag ? n % 2 : 1 + n % 12, e);
                a.SetValue(v, idx);
            }
        }

        // Values that do not come back as the tables held them, by the file's layout as Reader reads it: not in the file,
        // derived on reading, bytes the file shares (pattern 7's last SG with pattern 8's first, pattern 8's leads with
        // the force-off modes), fewer bits or a coded range in the file, or kept by the table only where they are used.
        static readonly string[] NotKept = { "Advanced.NoMinYel", ".MaxColumn", "Alternate Sequence Editor.",
            "Pattern 7.MinGreen[0][15]", "Pattern 7.VehExt[0][15]", "Pattern 7.AlternativeMax[0][15]", "Pattern 8.Lead",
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
            if (!Array.Exists(NotKept, name.Contains))
                sb.AppendLine(name + " = " + value);
        }

        [Fact]
        public void SavedFileReadsBackEveryTable()
        {
            OBLENOR form = EditorHost.Start();
            string dir = TempDir();
            List<NodeTable> tables = EditorHost.Get<List<NodeTable>>(form, "controls");
            int n = 1;
            foreach (NodeTable t in tables)
                Fill(Vars(t), ref n);
            // signal group numbers as a user gives them: distinct, transit SGs numbered 301 and on
            VarsBasic basic = (VarsBasic)Vars(form.BasicTable);
            VarsOverlap overlaps = (VarsOverlap)Vars(tables.Find(t => t is OVLTiming));
            VarsTransitPriority transit = (VarsTransitPriority)Vars(tables.Find(t => t is TransitPriority));
            for (int i = 0; i < 16; i++)
            {
                basic.SigGrNum[i] = basic.PedPhase[i] = i + 1;
                overlaps.OverlapNumbers[i] = 33 + i;
                if (i < 8) transit.UseAsSG[i] = i % 2 == 0 ? 301 + i : 0;
            }
            string filled = Dump(tables);

            // the tables show the values as the Writer writes them and Reader reads them back ...
            Writer writer = new Writer();
            writer.Load(Path.Combine(dir, "filled.rbc"));
            writer.writeGlobals(form);
            foreach (NodeTable t in tables)
                ((Vars)Vars(t)).writeToFile(writer);
            writer.writeDetectorsExt((VarsDetectors)Vars(form.VehDetectorsTable));
            writer.CloseFile();
            EditorHost.Call(form, "openFile", Path.Combine(dir, "filled.rbc"));
            Assert.Equal(filled, Dump(tables));

            // ... and a file saved from the tables as Save does opens with the same values
            Assert.True(form.WriteFile(dir, "saved.rbc", false));
            EditorHost.Call(form, "openFile", Path.Combine(dir, "saved.rbc"));
            Assert.Equal(filled, Dump(tables));
            form.Dispose();
        }
    }
}
