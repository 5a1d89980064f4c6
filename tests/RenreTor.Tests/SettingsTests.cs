using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace RenreTor.Tests
{
    public class SettingsTests
    {
        /// <summary>The editor as GUILauncher creates it, with its settings (rbc.ini) in the given folder.</summary>
        static OBLENOR Start(string dir)
        {
            OBLENOR form = new OBLENOR();
            form.Level = 3;
            form.DefaultPath = dir;
            form.Show();
            Application.DoEvents();
            return form;
        }

        static string State(OBLENOR form)
        {
            string state = form.Bounds + " tree " + EditorHost.Get<SplitContainer>(form, "splitContainer1").SplitterDistance
                + " timing " + form.TimingDiagramExpanded + " messages " + EditorHost.Get<bool>(form, "messagingExpanded")
                + " locked " + EditorHost.Get<RingBarrier>(form, "rbDiagram").locked.Checked
                + " pattern " + EditorHost.Get<int>(form, "currPattern") + "\n";
            Action<TreeNodeCollection> walk = null;
            walk = nodes =>
            {
                foreach (TreeNode node in nodes)
                {
                    state += node.FullPath + (node.Checked ? " +" : " -") + (node.IsExpanded ? " open\n" : "\n");
                    walk(node.Nodes);
                }
            };
            walk(EditorHost.Get<TreeView>(form, "treeView1").Nodes);
            return state;
        }

        [Fact]
        public void SavedSettingsComeBackAtStart()
        {
            string dir = FormTests.TempDir();
            OBLENOR form = Start(dir);
            TreeView tree = EditorHost.Get<TreeView>(form, "treeView1");
            tree.Nodes[1].Checked = false;                       // Detectors
            tree.Nodes[0].Nodes[0].Nodes[0].Nodes[2].Checked = false; // Basic, Min Green
            tree.Nodes[0].Expand();
            form.Bounds = new Rectangle(30, 40, 1000, 700);
            EditorHost.Get<SplitContainer>(form, "splitContainer1").SplitterDistance = 300;
            EditorHost.Get<RingBarrier>(form, "rbDiagram").locked.Checked = true;
            EditorHost.Call(form, "button1_Click", form, EventArgs.Empty);
            EditorHost.Call(form, "button3_Click", form, EventArgs.Empty);
            form.PatternMode = 3;
            string saved = State(form);
            EditorHost.Call(form, "saveSettingsToolStripMenuItem_Click", new object(), EventArgs.Empty);   // to rbc.ini, as on the first save
            form.Close();

            OBLENOR again = Start(dir);
            Assert.Equal(saved, State(again));
            again.Close();
        }

        [Fact]
        public void BasicViewShowsTheBasicTables()
        {
            OBLENOR form = EditorHost.Start();
            EditorHost.Call(form, "basicViewToolStripMenuItem_Click", form, EventArgs.Empty);
            Assert.True(form.BasicTable.Grid.Visible);
            Assert.True(form.SequenceTable.Grid.Visible);
            Assert.False(form.AdvancedTable.Grid.Visible);
            Assert.False(form.VehDetectorsTable.Grid.Visible);
            Assert.True(form.BasicTable.Grid.Rows[0].Visible);     // SG Number
            Assert.False(form.BasicTable.Grid.Rows[10].Visible);   // Start Up
            Assert.True(EditorHost.Get<bool>(form, "messagingExpanded"));
            form.Close();
        }
    }
}
