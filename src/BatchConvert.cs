/*
 * Converts user-chosen NEMA .nse files to .rbc files and shows one outcome per file. Selecting
 * files stores their paths, lists them and enables Convert. Convert passes the whole list to
 * NemaFileConverter, whose Messenger logs to NemaConvert.log. It then replaces the list with the
 * log lines that carry the converter's result marker.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace RenreTor
{
    /// <summary>
    /// Batch converter of NEMA files (RenreTor.exe -NEMA): each selected .nse file becomes an .rbc file beside it,
    /// and the list shows, one line per file, the result NemaFileConverter logged for it.
    /// </summary>
    public class BatchConvert : Form
    {
        // Location under which NemaFileConverter.ConvertFiles() logs the result of each file.
        const string resultLocation = " : NemaFileConverter::ConvertFiles() -->";
        /// <summary>
        /// Paths from the last confirmed selection; the first one decides where the log is written.
        /// </summary>
        List<string> files = new List<string>();

        /// <summary>
        /// Creates the batch converter form.
        /// </summary>
        public BatchConvert()
        {
            InitializeComponent();
        }

        private void selectButton_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog() != DialogResult.OK)
                return;
            files = new List<string>(openFileDialog.FileNames);
            resultList.Items.Clear();
            resultList.Items.AddRange(openFileDialog.FileNames);
            logLabel.Text = "";
            convertButton.Enabled = true;
        }

        // Converts the selected files, then lists the result line the converter wrote to its log for each file.
        private void convertButton_Click(object sender, EventArgs e)
        {
            // Convert is enabled only after a confirmed selection, so files holds at least one
            // path here.
            Messenger messenger = new Messenger(Path.Combine(Path.GetDirectoryName(files[0]), "NemaConvert.log"));
            NemaFileConverter converter = new NemaFileConverter(messenger);
            converter.NseFiles = files;
            Cursor = Cursors.WaitCursor;
            converter.ConvertFiles();
            Cursor = Cursors.Default;

            string log = messenger.LogFileWriter.FileName;
            resultList.Items.Clear();
            // The log path comes back from the messenger's writer; if no log exists, the list
            // stays empty.
            if (File.Exists(log))
                foreach (string line in File.ReadAllLines(log))
                    if (line.Contains(resultLocation))
                        resultList.Items.Add(line.Replace(resultLocation, ""));
            logLabel.Text = "Details: " + log;
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.selectButton = new Button();
            this.resultList = new ListBox();
            this.logLabel = new Label();
            this.convertButton = new Button();
            this.closeButton = new Button();
            this.openFileDialog = new OpenFileDialog();
            this.SuspendLayout();
            // selectButton
            this.selectButton.Location = new Point(12, 12);
            this.selectButton.Size = new Size(100, 23);
            this.selectButton.Text = "Select Files...";
            this.selectButton.UseVisualStyleBackColor = true;
            this.selectButton.Click += new EventHandler(this.selectButton_Click);
            // resultList
            this.resultList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.resultList.HorizontalScrollbar = true;
            this.resultList.IntegralHeight = false;
            this.resultList.Location = new Point(12, 41);
            this.resultList.Size = new Size(536, 210);
            // logLabel
            this.logLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.logLabel.AutoSize = true;
            this.logLabel.Location = new Point(12, 258);
            // convertButton
            this.convertButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.convertButton.Enabled = false;
            this.convertButton.Location = new Point(392, 280);
            this.convertButton.Size = new Size(75, 23);
            this.convertButton.Text = "Convert";
            this.convertButton.UseVisualStyleBackColor = true;
            this.convertButton.Click += new EventHandler(this.convertButton_Click);
            // closeButton
            this.closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.closeButton.Location = new Point(473, 280);
            this.closeButton.Size = new Size(75, 23);
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new EventHandler(this.closeButton_Click);
            // openFileDialog
            this.openFileDialog.Filter = "NEMA Files (*.nse)|*.nse";
            this.openFileDialog.Multiselect = true;
            this.openFileDialog.Title = "Select NEMA files to convert";
            // BatchConvert
            this.CancelButton = this.closeButton;
            this.ClientSize = new Size(560, 315);
            this.Controls.Add(this.selectButton);
            this.Controls.Add(this.resultList);
            this.Controls.Add(this.logLabel);
            this.Controls.Add(this.convertButton);
            this.Controls.Add(this.closeButton);
            this.MinimumSize = new Size(400, 250);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "NEMA to RBC Batch Convert";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Button selectButton;
        private ListBox resultList;
        private Label logLabel;
        private Button convertButton;
        private Button closeButton;
        private OpenFileDialog openFileDialog;
    }
}
