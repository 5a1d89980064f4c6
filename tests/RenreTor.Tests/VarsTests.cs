using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Xunit;

namespace RenreTor.Tests
{
    /// <summary>
    /// The values each table keeps and the backup it takes of them (on opening, saving and reverting).
    /// </summary>
    public class VarsTests
    {
        // Every row of flags (calls, locks, permits, omits, parents, ...) of the tables' values, one line per table and row list.
        static string Flags(List<NodeTable> tables, bool toggle)
        {
            StringBuilder sb = new StringBuilder();
            foreach (NodeTable t in tables)
            {
                // The values are read anew on every call, so a revert that swaps in another object
                // passes as well as one that copies back in place.
                object vars = EditorHost.Get<object>(t, "vars");
                // Only the first flag of the first row of each non-empty row list is read or
                // toggled.
                foreach (PropertyInfo p in vars.GetType().GetProperties())
                    if (p.GetValue(vars, null) is List<bool[]> rows && rows.Count > 0)
                    {
                        if (toggle) rows[0][0] = !rows[0][0];   // a flag set in place, as a host of the editor may
                        sb.AppendLine(vars.GetType().Name + "." + p.Name + " = " + rows[0][0]);
                    }
            }
            return sb.ToString();
        }

        [Fact]
        public void FlagsSetAfterTheBackupAreUndoneByRevert()
        {
            OBLENOR form = EditorHost.Start();
            List<NodeTable> tables = EditorHost.Get<List<NodeTable>>(form, "controls");
            Assert.True(form.WriteFile(FormTests.TempDir(), "a.rbc", false));   // saving takes each table's backup
            string saved = Flags(tables, false);
            // This holds only if some table has at least one row; with none, both strings come out
            // empty and the assert fails.
            Assert.NotEqual(saved, Flags(tables, true));
            EditorHost.Call(form, "revertTables", false);                        // what Cancel does
            Assert.Equal(saved, Flags(tables, false));
            form.Dispose();
        }
    }
}
