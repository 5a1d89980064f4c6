/*
 * Fixed-size about dialog showing a bold title, the program version and the open file's RBC
 * version; OK, Enter and Escape all close it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenreTor
{
    /// <summary>
    /// Help > About box: shows the program version and the RBC version of the open file.
    /// </summary>
    public class About : Form
    {
        /// <summary>
        /// Creates the about box.
        /// </summary>
        /// <param name="versionNo">Version of the program.</param>
        /// <param name="fileVersion">RBC version of the open file.</param>
        public About(string versionNo, string fileVersion)
        {
            // The labels are created in this call, so their text can only be set after it.
            InitializeComponent();
            versionLabel.Text = "Version: " + versionNo;
            fileVersionLabel.Text = "RBC file version: " + fileVersion;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Controls sit at fixed pixel positions, and the labels size themselves to their text.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleLabel = new Label();
            this.versionLabel = new Label();
            this.fileVersionLabel = new Label();
            this.okButton = new Button();
            this.SuspendLayout();
            // titleLabel
            this.titleLabel.AutoSize = true;
            this.titleLabel.Font = new Font(this.Font, FontStyle.Bold);
            this.titleLabel.Location = new Point(12, 15);
            this.titleLabel.Text = "Ring Barrier Controller";
            // versionLabel
            this.versionLabel.AutoSize = true;
            this.versionLabel.Location = new Point(12, 42);
            // fileVersionLabel
            this.fileVersionLabel.AutoSize = true;
            this.fileVersionLabel.Location = new Point(12, 64);
            // okButton
            this.okButton.Location = new Point(177, 95);
            this.okButton.Size = new Size(75, 23);
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // About
            this.AcceptButton = this.okButton;
            this.CancelButton = this.okButton;
            this.ClientSize = new Size(264, 130);
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.fileVersionLabel);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "About";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Label titleLabel;
        private Label versionLabel;
        private Label fileVersionLabel;
        private Button okButton;
    }
}
