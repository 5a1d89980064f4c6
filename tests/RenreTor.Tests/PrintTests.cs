using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RenreTor.Tests
{
    /// <summary>
    /// The printed pages (File > Print Preview and Print draw them through printDoc_PrintPage) and the Help menu.
    /// A preview needs a printer: under Mono a CUPS queue (.ci/run adds one).
    /// </summary>
    public class PrintTests
    {
        /// <summary>The pages that File > Print Preview shows.</summary>
        static PreviewPageInfo[] Preview(OBLENOR form)
        {
            PrintDocument doc = EditorHost.Get<PrintDocument>(form, "printDoc");
            PreviewPrintController preview = new PreviewPrintController();
            doc.PrintController = preview;
            doc.Print();
            return preview.GetPreviewPageInfo();
        }

        [Fact]
        public void PagesHoldTheCheckedTablesOrAllThenTheDiagram()
        {
            OBLENOR form = EditorHost.Start();
            TreeView tree = EditorHost.Get<TreeView>(form, "treeView1");
            foreach (TreeNode node in tree.Nodes)
                node.Checked = false;
            form.GetChildNodeFromParent(tree.Nodes, "Base Timing\\Sequence", "\\").Checked = true;

            PreviewPageInfo[] pages = Preview(form); // Print Selected: the Sequence table, then the diagram
            Assert.Equal(2, pages.Length);
            Bitmap last = (Bitmap)pages[1].Image;
            Assert.Contains(Enumerable.Range(0, last.Width), x => last.GetPixel(x, last.Height / 2).ToArgb() == Color.Blue.ToArgb());

            EditorHost.Get<ToolStripMenuItem>(form, "printSelectedToolStripMenuItem").PerformClick(); // unchecks it
            int all = Preview(form).Length;   // all tables with all their rows, though the tree hides them
            Assert.True(all > 2);
            foreach (TreeNode node in tree.Nodes)
                node.Checked = true;
            Assert.Equal(Preview(form).Length, all);
            form.Dispose();
        }

        [Fact]
        public void AboutMenuOpensTheAboutBox()
        {
            OBLENOR form = EditorHost.Start();
            EditorHost.Get<ToolStripMenuItem>(form, "aboutToolStripMenuItem1").PerformClick();
            Form about = Application.OpenForms.OfType<About>().Single();
            about.Dispose();
            form.Dispose();
        }
    }
}
