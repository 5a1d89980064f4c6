using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace RenreTor.Tests
{
    public class MessageTests
    {
        [Fact]
        public void ZeroSplitOfAScheduledPatternIsWarnedUntilMended()
        {
            OBLENOR form = EditorHost.Start();
            MessageTab warnings = form.MessageContainer.WarningsTab;
            FormTests.Enter(form.BasicTable, 0, 0, "2");
            FormTests.Enter(form.SequenceTable, 0, 0, "2");
            FormTests.Pick(form.PatternScheduleTable, 0, 1, "1");
            FormTests.Enter(form.PatternScheduleTable, 1, 1, "100");
            form.GetPattern(1).Globals.CycleLength = "100";   // as typed in the pattern's property grid
            Assert.Equal("Warnings (1)", warnings.Text);
            Assert.Contains("Pattern:1 uses SG:2", (string)warnings.Grid[2, 0].Value);
            Assert.Contains("split of 0", (string)warnings.Grid[2, 0].Value);

            FormTests.Enter(form.GetPattern(1), 0, 0, "100");
            Assert.Equal("Warnings (0)", warnings.Text);
            Assert.Empty(form.MessageContainer.WarningsList.Data);
            form.Dispose();   // Close would ask about the unsaved changes
        }

        [Fact]
        public void WarningKeptPastAClearStaysAfterTheChecks()
        {
            OBLENOR form = EditorHost.Start();
            form.MessageContainer.WarningsList.Add("here", "kept until saved", ClearLevel.OnSave);
            FormTests.Enter(form.BasicTable, 0, 0, "2");   // the checks clear the warnings and find none
            Assert.Equal("kept until saved", Assert.Single(form.MessageContainer.WarningsList.Data).LogMessage);
            Assert.Equal("kept until saved", form.MessageContainer.WarningsTab.Grid[2, 0].Value);
            form.Dispose();
        }

        [Fact]
        public void ClosingKeepsEachEarlierSessionOfTheLogOnce()
        {
            string log = Path.Combine(Path.GetDirectoryName(typeof(OBLENOR).Assembly.Location), "rbc.log");
            string line = new string('-', 65), n = Environment.NewLine;
            string old = line + n + "### (one) ###" + n + line + n + "first" + n + line + n + "### (two) ###" + n + line + n + "second" + n;
            File.WriteAllText(log, old);
            EditorHost.Start().Close();
            string merged = File.ReadAllText(log);
            Assert.EndsWith(n + old, merged);
            Assert.Equal(merged.IndexOf("### (one)"), merged.LastIndexOf("### (one)"));
        }
    }
}
