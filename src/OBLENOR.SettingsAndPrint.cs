/*
 * Saves and restores the form's interface state in an INI file and handles the file, print and
 * window-resize actions. The save handler writes each tree node's checked and expanded flags, then
 * window geometry and panel states. The load handler reads those values back through loadNodes and
 * loadWindowSettings. Save As writes a frequency file next to the chosen data file, writes the
 * timing data through WriteFile, and writes the settings file if it is missing. Printing spreads
 * the tables over pages through the shared lastLocation, LastPage and imageDrawn fields, then adds
 * one closing page with the rotated ring barrier diagram; BeginPrint and the preview handler reset
 * lastLocation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;

namespace RenreTor
{
    public partial class OBLENOR : Form
    {
        #region Private Methods

        /// <summary>
        /// Associates a transit signal group number with the given index
        /// </summary>
        /// <param name="index">the transit index</param>
        /// <param name="sgNum">the signal group number</param>
        public void addTransitSGNums(int index, int sgNum)
        {            
            // Stored keys are shifted by 48, so transit index 2 is kept under key 50 in sgData and
            // in the vissimData PhaseIndex.
            index += 48;

            // While a file is being opened the user is not prompted: every nonzero group number is
            // added under the shifted index, and a zero number adds nothing.
            if (this.openingFile)
            {
                // If the group is known in vissimData, it is also linked to this index and marked
                // as existing before being recorded.
                if (sgNum != 0 && this.vissimData.ContainsKey(sgNum))
                {
                    this.vissimData[sgNum].PhaseIndex = index;
                    this.vissimData[sgNum].exists = true;
                    this.sgData.Add(index, sgNum);
                }

                // A nonzero group that is not in vissimData falls through to the plain Add below,
                // so both paths record it once.
                if (sgNum == 0 || this.vissimData.ContainsKey(sgNum))
                    return;
                
                this.sgData.Add(index, sgNum);
            }
            else
            {
                // During interactive editing the user is asked before a VISSIM group that is not
                // yet marked as existing is linked to this index.
                if (this.vissimData.ContainsKey(sgNum) && !this.vissimData[sgNum].exists)
                {
                    if (MessageBox.Show("Signal Group " + sgNum + " currently exists in VISSIM, but not in RBC.\n Would you like to associate " + sgNum + " with the VISSIM Signal Group?", "Signal Group exists in VISSIM", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        this.vissimData[sgNum].PhaseIndex = index;
                        this.vissimData[sgNum].exists = true;
                    }
                }

                // These three tests make sgData follow the edit: a nonzero number replaces an
                // existing entry, zero removes the entry, and a nonzero number with no entry is
                // added.
                if (sgNum != 0 && this.sgData.ContainsKey(index))
                    this.sgData[index] = sgNum;
                
                if (sgNum == 0 && this.sgData.ContainsKey(index))
                    this.sgData.Remove(index);
                
                // Reached only when there is no entry for this index, or when sgNum is zero, in
                // which case nothing is added.
                if (sgNum == 0 || this.sgData.ContainsKey(index))
                    return;
                
                this.sgData.Add(index, sgNum);
            }
        }

        private void saveSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Runs updateGrid and grid_cleanup on the table being edited before any settings are
            // gathered; the other menu handlers below do the same.
            if (CurrentTable != null)
            {
                CurrentTable.updateGrid();
                CurrentTable.grid_cleanup();
            }
            try
            {
                // The settings folder is DefaultPath when one is set, otherwise the folder of the
                // running assembly's first module.
                string dllfilepath = DefaultPath != "" ? DefaultPath : System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);

                string iniPath;
                // Only the dialog menu item asks for a path, and cancelling it falls back to
                // rbc.ini in that folder. Any other sender, including the call from Save As,
                // writes to settingsFileName.
                if (sender == saveSettingsToolStripMenuItem1)
                {
                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    saveFileDialog.DefaultExt = ".ini";
                    saveFileDialog.InitialDirectory = dllfilepath;
                    saveFileDialog.Filter = ("RBC Settings (.ini) | *.ini");
                    saveFileDialog.FileName = "rbc.ini";
                    if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && saveFileDialog.FileName != "")
                        iniPath = saveFileDialog.FileName;
                    else
                        iniPath = dllfilepath + "\\" + "rbc.ini";
                }
                else
                    iniPath = settingsFileName;
                
                // The old file is deleted first, so the new file holds only the keys written by
                // this call and no keys from tree nodes that no longer exist.
                if (File.Exists(iniPath))
                    File.Delete(iniPath);
                
                INIFileIO ini = new INIFileIO(iniPath);

                // Tree state goes first, recursively for each root node. The window and GUI
                // sections follow, with every flag stored as "T" or "F" so the loader can compare
                // against "T".
                foreach (TreeNode node in treeView1.Nodes)
                    processNodes(node, ini);
                
                if (WindowState == FormWindowState.Maximized)
                    ini.IniWriteValue(windowsection, "Maximized", "T");
                else
                    ini.IniWriteValue(windowsection, "Maximized", "F");
                
                ini.IniWriteValue(windowsection, "Width", "" + this.Width);
                ini.IniWriteValue(windowsection, "Height", "" + this.Height);
                ini.IniWriteValue(windowsection, "LocationX", "" + this.Location.X);
                ini.IniWriteValue(windowsection, "LocationY", "" + this.Location.Y);

                if (timingExpanded)
                    ini.IniWriteValue(GuiSection, "Timing", "T");
                else
                    ini.IniWriteValue(GuiSection, "Timing", "F");
                
                if (propertiesExpanded)
                    ini.IniWriteValue(GuiSection, "Globals", "T");
                else
                    ini.IniWriteValue(GuiSection, "Globals", "F");
                
                // The width of the splitter's left panel is saved as TreeWidth; the loader applies
                // it as SplitterDistance only when it fits inside the container.
                ini.IniWriteValue(GuiSection, "TreeWidth", "" + splitContainer1.Panel1.Width);

                if (rbDiagram.locked.Checked)
                    ini.IniWriteValue(GuiSection, "TimingLocked", "T");
                else
                    ini.IniWriteValue(GuiSection, "TimingLocked", "F");
                
                if (messagingExpanded)
                    ini.IniWriteValue(GuiSection, "Messages", "T");
                else
                    ini.IniWriteValue(GuiSection, "Messages", "F");
                
                if (globalsExpanded)
                    ini.IniWriteValue(GuiSection, "SCGlobals", "T");
                else
                    ini.IniWriteValue(GuiSection, "SCGlobals", "F");

                if (viewTreeviewMenuItem.CheckState == CheckState.Checked)
                    ini.IniWriteValue(GuiSection, "TreeViewVisible", "T");
                else
                    ini.IniWriteValue(GuiSection, "TreeViewVisible", "F");

                if (viewMessagesMenuItem.CheckState == CheckState.Checked)
                    ini.IniWriteValue(GuiSection, "MessengerVisible", "T");
                else
                    ini.IniWriteValue(GuiSection, "MessengerVisible", "F");

                ini.IniWriteValue(GuiSection, "SelectedPattern", "" + currPattern);

                if (Messenger != null)
                    Messenger.WriteMessage(ErrorLevel.Info, "Settings saved", "OBLENOR::SaveSettings()");
            }
            catch (Exception ex)
            {
                // A failure at any point shows the exception with its stack trace, logs an error,
                // and then shows a second message box, so the file may be left partly written.
                MessageBox.Show(ex.Message + " :: " + ex.StackTrace);
                if (Messenger != null)
                    Messenger.WriteMessage(ErrorLevel.Error, "Settings could not be saved", "OBLENOR::SaveSettings()");
                
                MessageBox.Show("There was an error saving your settings, please check your file", "Settings File Save Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Writes two keys per node: the node key holding the checked state, and the same key
        /// prefixed with "(Expanded)". The nodes are then visited depth-first.
        /// </summary>
        private void processNodes(TreeNode node, INIFileIO ini)
        {
            string isChecked = node.Checked ? "T" : "F";
            string isExpanded = node.IsExpanded ? "T" : "F";

            // A child key is its parent's text and its own text joined by a dot, for example
            // "Phases.Timing". Only the immediate parent is used, so nodes deeper than one level
            // are keyed by their parent's text alone.
            string key = (node.Parent == null ? node.Text : (node.Parent.Text + "." + node.Text)).Replace("=", "-"); // an INI key cannot hold "=" ("Veh=Ped Permissive")
            ini.IniWriteValue(treeNodeSection, key, isChecked);
            ini.IniWriteValue(treeNodeSection, "(Expanded)" + key, isExpanded);

            if (node.Nodes.Count > 0)
                foreach (TreeNode child in node.Nodes)
                    processNodes(child, ini);
        }

        private void loadSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string pathname = "";
            // If no DefaultPath is set yet, this handler sets it to the assembly folder, and later
            // saves and Save As use that folder too.
            string dllfilepath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
            if (DefaultPath != "")
                 dllfilepath = DefaultPath;
            else
                DefaultPath = dllfilepath;
            
            if (CurrentTable != null)
            {
                CurrentTable.updateGrid();
                CurrentTable.grid_cleanup();
            }
            // Only the dialog menu item lets the user choose a file; a cancelled dialog leaves
            // pathname empty, and the existence check below then returns.
            if (sender == loadSettingsToolStripMenuItem1)
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.CheckFileExists = true;
                openFileDialog.Filter = ("Settings Files|*.ini");
                openFileDialog.InitialDirectory = dllfilepath;
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                    pathname = openFileDialog.FileName;
            }
            else
                pathname = File.Exists(DefaultPath + "\\" + "rbc.ini") ? DefaultPath + "\\" + "rbc.ini" : dllfilepath + "\\" + "rbc.ini";
            // settingsFileName is updated before the existence check, so a later plain save writes
            // to this path even when nothing could be loaded from it.
            if (pathname != "")
                this.settingsFileName = pathname;
            if (!File.Exists(pathname))
                return;
            if (!(pathname != ""))
                return;
            try
            {
                // Tree nodes are restored before the window settings so that the table heights
                // recalculated at the end of loadWindowSettings see the restored tree.
                INIFileIO ini = new INIFileIO(pathname);
                foreach (TreeNode node in treeView1.Nodes)
                    loadNodes(node, ini);
                this.loadWindowSettings(ini, true);
            }
            catch (Exception ex)
            {
                MessageBox.Show("There was an error loading your settings, please check your file", "Settings File Save Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Clears the expanding flag, which loadNodes raises while it changes nodes, so an
                // exception thrown during loading does not leave it set.
                expanding = false;
                if (Messenger != null)
                    Messenger.WriteMessage(ErrorLevel.Error, ex.Message, "OBLENOR::LoadSettings()");
            }
        }

        /// <summary>
        /// SizeandPos controls whether the window size, window position and tree width are applied.
        /// Panel states, view toggles, pattern and lock are always applied from the file.
        /// </summary>
        private void loadWindowSettings(INIFileIO ini, bool SizeandPos)
        {
            Point loc = new Point(0, 0);
            int screenwidth = Screen.PrimaryScreen.Bounds.Width, screenheight = Screen.PrimaryScreen.Bounds.Height;
            int width = 0, height = 0, locationX = 0, locationY = 0, treeViewWidth = 0;
            if (SizeandPos)
            {
                // Only a "Maximized" value of exactly "T" maximizes the window; otherwise the
                // saved size and position are applied. A missing number parses as 0.
                if (ini.IniReadValue(windowsection, "Maximized") == "T")
                    WindowState = FormWindowState.Maximized;
                else
                {
                    WindowState = FormWindowState.Normal;
                    int.TryParse(ini.IniReadValue(windowsection, "Width"), out width);
                    int.TryParse(ini.IniReadValue(windowsection, "Height"), out height);
                    int.TryParse(ini.IniReadValue(windowsection, "LocationX"), out locationX);
                    int.TryParse(ini.IniReadValue(windowsection, "LocationY"), out locationY);

                    // Each axis is applied only if the saved window fits on the primary screen.
                    // For example, with a width of 1920, LocationX 1500 and Width 600 give 2100,
                    // so X stays 0 and the width is left as it is.
                    if (locationX + width <= screenwidth)
                    {
                        loc.X = locationX;
                        if (width > 0)
                            this.Width = width;
                    }

                    if (locationY + height <= screenheight)
                    {
                        loc.Y = locationY;
                        if (height > 0)
                            this.Height = height;
                    }

                    Location = loc;
                    StartPosition = FormStartPosition.Manual; // Mono centres the form after Load otherwise
                }
            }

            // Each panel handler is called only when the saved flag differs from the current
            // expanded flag, so a handler runs at most once per panel.
            if (ini.IniReadValue(GuiSection, "Timing") == "T")
            {
                if (!timingExpanded)
                    button1_Click(button1, new EventArgs());
            }
            else if (timingExpanded)
                button1_Click(button1, new EventArgs());

            if (ini.IniReadValue(GuiSection, "Globals") == "T")
            {
                if (!propertiesExpanded)
                    button2_MouseClick(button2, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            }
            else if (propertiesExpanded)
                button2_MouseClick(button2, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));

            if (ini.IniReadValue(GuiSection, "Messages") == "T")
            {
                if (!messagingExpanded)
                    button3_Click(button3, new EventArgs());
            }
            else if (messagingExpanded)
                button3_Click(button3, new EventArgs());

            if (ini.IniReadValue(GuiSection, "SCGlobals") == "T")
            {
                if (!globalsExpanded)
                    button4_Click(button3, new EventArgs());
            }
            else if (globalsExpanded)
                button4_Click(button3, new EventArgs());

            // The check state is set first, then the menu item's click handler is called with a
            // plain object as sender, so the view is updated from that state.
            if (ini.IniReadValue(GuiSection, "TreeViewVisible") == "T")
            {
                viewTreeviewMenuItem.CheckState = CheckState.Checked;
                viewTreeviewMenuItem_Click(new object(), new EventArgs());
            }
            else
            {
                viewTreeviewMenuItem.CheckState = CheckState.Unchecked;
                viewTreeviewMenuItem_Click(new object(), new EventArgs());
            }

            if (ini.IniReadValue(GuiSection, "MessengerVisible") == "T")
            {
                viewMessagesMenuItem.CheckState = CheckState.Checked;
                viewMessagesMenuItem_Click(new object(), new EventArgs());
            }
            else
            {
                viewMessagesMenuItem.CheckState = CheckState.Unchecked;
                viewMessagesMenuItem_Click(new object(), new EventArgs());
            }

            // When the saved value is missing or cannot be parsed, TryParse sets cp to 0, which
            // fails the 1 to 8 range test and leaves currPattern unchanged.
            int cp = 1;
            int.TryParse(ini.IniReadValue(GuiSection, "SelectedPattern"), out cp);

            // The pattern from the file is also ignored when both skipPatternInINI and
            // allowSkipPatternInINI are set.
            if (cp > 0 && cp <= 8 && !(skipPatternInINI && allowSkipPatternInINI))
                this.currPattern = cp;
            this.rbDiagram.locked.Checked = ini.IniReadValue(GuiSection, "TimingLocked") == "T";
            if (SizeandPos)
            {
                int.TryParse(ini.IniReadValue(GuiSection, "TreeWidth"), out treeViewWidth);
                // A saved tree width is applied only when it is positive and narrower than the
                // split container.
                if (treeViewWidth > 0 && treeViewWidth < this.splitContainer1.Width)
                    this.splitContainer1.SplitterDistance = treeViewWidth;
            }
            if (Messenger != null)
                Messenger.WriteMessage(ErrorLevel.Success, "Settings Loaded", "OBLENOR::LoadSettings()");

            // Every table's height is recalculated as its full height minus its hidden height.
            // Table positions and the need for a scroll bar are then updated for the new layout.
            foreach (NodeTable table in controls)
                table.Height = table.CalculateHeight() - table.HiddenHeight();
            UpdateTablePositionsAfterNode(null);
            CheckAndUpdateIfVScrollBarNeeded();
        }

        /// <summary>
        /// Sets the node's checked and expanded state from the two keys written by processNodes,
        /// then repeats for its children.
        /// </summary>
        private void loadNodes(TreeNode node, INIFileIO ini)
        {
            // wasExpanding is true only for a node with children that is reached while expanding
            // is clear. Such a call raises expanding around its own check change and around the
            // visit to its children, then clears it. Calls nested inside see expanding already set
            // and leave it alone.
            bool wasExpanding = !expanding && (node.Nodes.Count > 0);
            string key = (node.Parent != null ? node.Parent.Text + "." + node.Text : node.Text).Replace("=", "-"); // as in processNodes
            // Any stored value other than "T", including a missing key, leaves the node unchecked.
            if (ini.IniReadValue(treeNodeSection, key) == "T")
            {
                if (!node.Checked)
                {
                    if (node.Parent != null && node.Parent.Checked)
                    {
                        if (wasExpanding) expanding = true;
                        node.Checked = true;
                        if (wasExpanding) expanding = false;
                    }
                    else
                    {
                        if (wasExpanding) expanding = true;
                        node.Checked = true;
                        if (wasExpanding) expanding = false;
                    }
                }
            }
            else if (node.Checked)
            {
                if (wasExpanding) expanding = true;
                node.Checked = false;
                if (wasExpanding) expanding = false;
            }

            // Every node is expanded or collapsed from its "(Expanded)" key, leaves included.
            if (ini.IniReadValue(treeNodeSection, "(Expanded)" + key) == "T")
                node.Expand();
            else
                node.Collapse();

            if (node.Nodes.Count > 0)
            {
                if (wasExpanding) expanding = true;
                foreach (TreeNode child in node.Nodes)
                    loadNodes(child, ini);
                if (wasExpanding) expanding = false;
            }
        }

        /// <summary>
        /// Reads the first line of rbc.frq in PathName as the frequency. If PathName is empty or
        /// the file is absent, the frequency is 1.
        /// </summary>
        private void loadFRQ()
        {
            try
            {
                if (PathName.Length > 0 && Directory.Exists(PathName) && File.Exists(PathName + "\\rbc.frq"))
                {
                    StreamReader sr = new StreamReader(PathName + "\\rbc.frq");
                    int fq = 1;
                    // On an empty file ReadLine returns null, so Trim throws; the catch below
                    // shows the exception and sets the frequency to 1.
                    int.TryParse(sr.ReadLine().Trim(), out fq);
                    Frequency = fq;
                    sr.Close();
                }
                else
                    Frequency = 1;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message + " :: " + e.StackTrace);
                Frequency = 1;
            }
        }

        private void OBLENOR_FormClosing(object sender, FormClosingEventArgs e)
        {
            DialogResult savediffs = DialogResult.Yes;

            // When the dialog is not closing with an OK result, the user is warned only if some
            // table reports changes from FindChanges. Answering No cancels the close.
            if (Result != DialogResult.OK)
            {
                string changes = "";

                foreach (NodeTable tbl in controls)
                    changes += tbl.FindChanges();

                if (changes.Length > 0)
                    savediffs = MessageBox.Show("All unsaved changes will be lost, do you want to continue?", "Save Needed", MessageBoxButtons.YesNo);

                if (savediffs == DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }
                else if (skipPatternInINI)
                {
                    // When closing without OK and a custom start pattern was given, PatternMode is
                    // set back to initCustomPattern, provided that index is within the context
                    // menu items.
                    if (initCustomPattern >= 0 && initCustomPattern < contextMenuStrip1.Items.Count)
                        PatternMode = initCustomPattern;
                }
            }
            else if (skipPatternInINI)
            {
                if (initCustomPattern >= 0 && initCustomPattern < contextMenuStrip1.Items.Count)
                {
                    // After OK, the start pattern's menu text is compared with button2's text
                    // without regard to case. If they differ and the user declines to notify,
                    // PatternMode is restored to the start pattern.
                    string initMode = contextMenuStrip1.Items[initCustomPattern].Text;
                    string newMode = button2.Text;
                    if(!initMode.Equals(newMode, StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (MessageBox.Show("The initial pattern mode was " + initMode + ", and now is set to " + newMode + ".  Do you wish to notify the calling program of this change?", "Pattern Changed", MessageBoxButtons.YesNo) == DialogResult.No)
                            PatternMode = initCustomPattern;
                    }
                }
            }

            // The three message lists are cleared at the OnExit level on every close that is not
            // cancelled.
            if (this.MessageContainer != null)
            {
                this.MessageContainer.MessageList.Clear(ClearLevel.OnExit, this.MessageContainer.LogTab);
                this.MessageContainer.WarningsList.Clear(ClearLevel.OnExit, this.MessageContainer.WarningsTab);
                this.MessageContainer.ErrorsList.Clear(ClearLevel.OnExit, this.MessageContainer.ErrorsTab);
            }

            this.closeDialog();
        }

        /// <summary>
        /// Recomputes panel2's size from the split container's right panel and then refreshes the
        /// scrolled view.
        /// </summary>
        private void splitContainer1_Resize(object sender, EventArgs e)
        {

            if (CurrentTable != null)
            {
                CurrentTable.updateGrid();
                CurrentTable.grid_cleanup();
            }
           
            panel2.Height = splitContainer1.Panel2.Height;

            // The scroll bar check runs before the width is set, so the width below uses the bar's
            // updated Visible state; a visible bar takes its width plus 2 pixels.
            CheckAndUpdateIfVScrollBarNeeded();

            this.panel2.Width = this.splitContainer1.Panel2.Width - (this.PanelScrollBar.Visible ? (this.PanelScrollBar.Width + 2) : 0);

            vScrollBar_ValueChanged(this, new EventArgs());
        }

        /// <summary>
        /// Runs the table handlers, then moves focus to the frequency combo box.
        /// </summary>
        private void frequencyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (CurrentTable != null)
            {
                CurrentTable.updateGrid();
                CurrentTable.grid_cleanup();
            }
            toolStripComboBox2.Focus();
        }

        private void OBLENOR_Resize(object sender, EventArgs e)
        {
            // Stacks the bottom controls upward from the bottom of the form, each 2 pixels above
            // the next. For example, with a form height of 800 and panel3 100 high, panel3 is
            // placed at 696, and a 20-pixel button3 at 674.
            splitContainer1.Width = this.Width - 8;

            // Layout is suspended on all four controls during the moves and resumed afterwards.
            panel3.SuspendLayout();
            button3.SuspendLayout();
            panel1.SuspendLayout();
            button1.SuspendLayout();

            panel3.Location = new Point(panel3.Location.X, this.Height - (panel3.Height + 4));
            button3.Location = new Point(button3.Location.X, panel3.Location.Y - (button3.Height + 2));
            panel1.Location = new Point(panel1.Location.X, button3.Location.Y - (panel1.Height + 2));
            button1.Location = new Point(button1.Location.X, panel1.Location.Y - (button1.Height + 2));

            panel3.ResumeLayout();
            button3.ResumeLayout();
            panel1.ResumeLayout();
            button1.ResumeLayout();

            // The diagram is refitted and repainted at the new size if it exists.
            if (rbDiagram != null)
            {
                rbDiagram.FitDiagramToScreen();
                rbDiagram.RequestRepaint();
            }
        }

        /// <summary>
        /// Asks first if any table reports changes; declining leaves all data as it was.
        /// </summary>
        private void newFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string changes = "";

            foreach (NodeTable table in controls)
                changes += table.FindChanges();

            if (changes.Length != 0)
            {
                if (MessageBox.Show("All unsaved data will be lost, Continue?", "Warning!", MessageBoxButtons.YesNo) != DialogResult.Yes)
                    return;
            }

            try
            {
                // Each table is cleared, then the signal group numbers and the diagram; the
                // diagram's sequence is redrawn and its scroll bar is reset and hidden.
                foreach (NodeTable table in controls)
                    table.clear();

                clearAll();

                if (rbDiagram != null)
                {
                    if (rbDiagram.Pattern != null && rbDiagram.Pattern.Globals != null)
                        rbDiagram.Pattern.Globals.reset();

                    rbDiagram.Clear();

                    if (rbDiagram.Sequence != null)
                    {
                        rbDiagram.Sequence.UpdateRingBarrierDiagram(true);
                        rbDiagram.FitDiagramToScreen();
                        rbDiagram.ScrollBarValue = 0;
                        rbDiagram.ScrollBarVisibility = false;
                    }
                }

                // The empty file name makes later saves go through Save As and makes printed pages
                // show "Not Saved".
                fileName = "";
                NoteBox = "";
                Enable64Detectors = scName.Length < 78;
                propertyGrid1.Refresh();

                if (Messenger != null)
                    Messenger.WriteMessage(ErrorLevel.Success, "New File created", "newFileToolStripMenuItem_Click()");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + " :: " + ex.StackTrace);
                if (Messenger != null)
                    Messenger.WriteMessage(ErrorLevel.Error, ex.Message, "newFileToolStripMenuItem_Click()");
            }
        }
        #endregion Private Methods

        #region Clean up methods

        /// <summary>
        /// removes all data from the guis 
        /// </summary>
        private void clear()
        {
            // Zeroes every element of the three signal group arrays and empties sgData.
            sgData.Clear();
            Array.Clear(sigGrNum, 0, sigGrNum.Length);
            Array.Clear(pedSGNum, 0, pedSGNum.Length);
            Array.Clear(ovlSGNum, 0, ovlSGNum.Length);
        }

        /// <summary>
        /// Clears all data from the gui and clears all data images from the diagram
        /// </summary>
        private void clearAll()
        {
            // The update methods are called with 0 for indices 0 to 15 for each of the three group
            // kinds, after the three arrays are zeroed.
            Array.Clear(sigGrNum, 0, sigGrNum.Length-1);
            Array.Clear(pedSGNum, 0, pedSGNum.Length-1);
            Array.Clear(ovlSGNum, 0, ovlSGNum.Length-1);

            
            for (int i = 0; i < 16; i++)
            {
                this.updateSGNums(i, 0);
                this.updatePedNums(i, 0);
                this.updateOvlNums(i, 0);
            }
        }

        /// <summary>
        /// Runs the table handlers when a tool strip combo box is pressed, and does nothing if no
        /// table is current.
        /// </summary>
        private void toolStripComboBox_MouseDown(object sender, MouseEventArgs e)
        {
            if (CurrentTable == null)
                return;
            CurrentTable.updateGrid();
            CurrentTable.grid_cleanup();
        }

        #endregion Clean up methods

        /// <summary>
        /// Returns the dialog result stored in Result, which the closing handler also checks.
        /// </summary>
        public DialogResult GetResult()
        {
            return Result;
        }

        private void saveAstoolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (CurrentTable != null)
                {
                    CurrentTable.updateGrid();
                    CurrentTable.grid_cleanup();
                }

                // If special case validation fails, the save stops. handlingOK is cleared if it
                // was set.
                if (!this.ValidateSpecialCasesOnSave())
                {
                    if (!this.handlingOK)
                        return;
                    this.handlingOK = false;
                    return;
                }
                this.saveFileDialog1.InitialDirectory = this.DefaultPath;
                if (FileName != "")
                    saveFileDialog1.FileName = FileName;
                if (saveFileDialog1.ShowDialog() == DialogResult.OK && saveFileDialog1.FileName != "")
                {
                    // A backup is made only when a file name was already set, that is, when an
                    // existing file is being replaced. A failed backup is only written to the
                    // console.
                    if (fileName.Length > 0)
                    {
                        if (!bkMgr.Backup())
                            Console.WriteLine("Error Backing up file...");
                    }
                    fileName = System.IO.Path.GetFileName(saveFileDialog1.FileName);
                    // ".rbc" is appended unless the name already ends with it, and the test is
                    // case-sensitive. "plan" becomes "plan.rbc", "plan.rbc" stays as it is, and
                    // "PLAN.RBC" becomes "PLAN.RBC.rbc".
                    if (fileName.Length < 5)
                        fileName += ".rbc";
                    else if (!fileName.Substring(fileName.Length - 4).Equals(".rbc"))
                        fileName += ".rbc";
                    PathName = System.IO.Path.GetDirectoryName(saveFileDialog1.FileName);
                    if (PathName.EndsWith("\\"))
                        PathName = PathName.Substring(0, PathName.Length - 1);

                    // The frequency is written to rbc.frq in the same folder before the data file,
                    // which is where loadFRQ reads it.
                    StreamWriter sw = new StreamWriter(PathName + "\\rbc.frq", false);
                    sw.Write(Frequency);
                    sw.Close();

                    if (!WriteFile(PathName, fileName, false))
                        return;

                    if (Messenger != null)
                        Messenger.WriteMessage(ErrorLevel.Success, "File Saved", "OBLENOR::SaveFile(" + pathName + "\\" + fileName + ")");

                    // The settings are written to rbc.ini in DefaultPath only when the current
                    // settings file or that default file is missing. The call uses a plain object
                    // as sender, so no dialog is shown.
                    if (File.Exists(settingsFileName) && File.Exists(DefaultPath + "\\rbc.ini"))
                        return;
                    this.settingsFileName = DefaultPath + "\\rbc.ini";
                    saveSettingsToolStripMenuItem_Click(new object(), new EventArgs());

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + " :: " + ex.StackTrace);
                
                if (Messenger != null)
                    Messenger.WriteMessage(ErrorLevel.Error, ex.Message, "OBLENOR::SaveFileAs(" + pathName + "\\" + fileName + ")");
                
            }
            finally
            {
                // The finally block also runs after an early return from a failed WriteFile, so
                // the backup source and the window title always show the latest file name.
                bkMgr.SourceFile = pathName + "\\" + fileName;
                this.Text = baseHeader + " (" + fileName + ")";
                if (DefaultPath != "")
                    Environment.CurrentDirectory = DefaultPath;
            }
        }

        /// <summary>
        /// Writes the current data to a new file
        /// </summary>
        /// <param name="fPath">path to save the file to</param>
        /// <param name="fName">filename</param>
        /// <returns>true on success, false on failure</returns>
        public bool WriteFile(string fPath, string fName, bool directToFile)
        {
            // Writes the globals and then each table in turn, and stops at the first table that
            // reports failure. directToFile chooses between each table's writeDirectToFile and
            // writeToFile.
            bool success = true;

            try
            {
                writer = new Writer();
                // A backslash is inserted between path and name only when the path does not
                // already end with one. A failed Load is turned into an IOException and handled by
                // the catch below.
                if (writer.Load(fPath + (fPath.EndsWith("\\") ? "" : "\\") + fName))
                {
                    writer.writeGlobals(this);
                    foreach (NodeTable table in controls)
                    {
                        if (table != null)
                        {
                            if (directToFile)
                            {
                                if (!table.writeDirectToFile(writer))
                                {
                                    success = false;
                                    break;
                                }
                            }
                            else
                                if (!table.writeToFile(writer))
                                {
                                    success = false;
                                    break;
                                }
                        }
                    }
                }
                else throw new IOException("Cannot write " + fName);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message + " :: " + e.StackTrace);
                if (Messenger != null)
                    Messenger.WriteMessage(ErrorLevel.Error, e.Message, "OBLENOR::writeFile(" + pathName + "\\" + fileName + ")");
                success = false;
            }

            // The writer is closed even after a failure, and an exception while closing also makes
            // the result false.
            try
            {
                if (writer != null)
                    writer.CloseFile();
            }
            catch
            {
                success = false;
            }
            return success;
        }

        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PrintDialog printDialog = new PrintDialog();
            // The document's printer settings are shown in the dialog and are copied back only if
            // the user confirms.
            printDialog.PrinterSettings = printDoc.PrinterSettings;
            if (printDialog.ShowDialog() != DialogResult.OK)
                return;
            printDoc.PrinterSettings = printDialog.PrinterSettings;
            printDoc.Print();
        }

        private void printPreviewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The document's print controller is saved here and restored in the finally block.
            PrintController controller = printDoc.PrintController; // Mono's preview leaves its own on the document
            try
            {
                PrintPreviewDialog printPreview = new PrintPreviewDialog();
                printPreview.ShowIcon = false;
                printPreview.Document = printDoc;
                printPreview.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + " :: " + ex.StackTrace);
            }
            finally
            {
                // lastLocation is reset, so the next print or preview starts again at the top of
                // the content.
                lastLocation = 0.0f;
                printDoc.PrintController = controller;
            }
        }

        /// <summary>
        /// lastLocation is the content offset at the top of the current page. Each table draws at a
        /// position relative to that page, Y - lastLocation, and its returned position is turned
        /// back into content coordinates. After the last table page, one more page is requested for
        /// the diagram.
        /// </summary>
        private void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            try
            {
                float Y, y2;
                printDoc.top = e.MarginBounds.Top;
                // The clip starts at the top of the page, not at the top margin, and reaches the
                // bottom margin, so the header lines drawn at y 15 to 45 fall inside it.
                e.Graphics.Clip = new Region(new RectangleF(e.MarginBounds.Left - printDoc.PrinterSettings.DefaultPageSettings.PrintableArea.Left, e.PageBounds.Top, e.PageBounds.Width - e.MarginBounds.Left, e.MarginBounds.Height + e.MarginBounds.Top));
                float startLocation = (float)e.MarginBounds.Top;

                // Only the first page prints the offset reference and transition mode lines, 15
                // units apart. Later pages leave the same 30 units empty, so tables start at the
                // same place on every page.
                if (lastLocation == 0)
                {
                    printDoc.DrawText("Offset Reference :", startLocation, (int)e.Graphics.ClipBounds.Left, e.Graphics, this.Font);
                    printDoc.DrawText(this.Globals.OffsetReference.ToString(), startLocation, (int)e.Graphics.ClipBounds.Left + 130, e.Graphics, this.Font);
                    y2 = startLocation + 15f;
                    printDoc.DrawText("Transition Mode :", y2, (int)e.Graphics.ClipBounds.Left, e.Graphics, this.Font);
                    printDoc.DrawText(this.Globals.TransitionMode.ToString(), y2, (int)e.Graphics.ClipBounds.Left + 130, e.Graphics, this.Font);
                    Y = y2 + 15f;
                }
                else
                    Y = startLocation + 30f;

                // With print selected checked, only the tables returned by getSelectedTables for
                // each root node are printed. Otherwise every table is printed, and the
                // coordinated green time table follows the Coordination table.
                if (printSelectedToolStripMenuItem.Checked)
                {
                    List<NodeTable> selectedNodes = new List<NodeTable>();
                    foreach( TreeNode node in this.treeView1.Nodes)
                        selectedNodes.AddRange(this.getSelectedTables(node));

                    foreach (NodeTable table in selectedNodes)
                        Y = table.Print(printDoc, e.Graphics, Y - lastLocation, lastLocation) + lastLocation;
                }
                else
                {
                    foreach (NodeTable tbl in controls)
                    {
                        Y = tbl.Print(printDoc, e.Graphics, Y - lastLocation, lastLocation) + lastLocation;

                        if (tbl.GetType() == typeof(RenreTor.Coordination))
                        {
                            Y = CoordinatedGreenTimeTable.Print(printDoc, e.Graphics, Y - lastLocation, lastLocation) + lastLocation;
                        }
                    }
                }

                y2 = Y;

                // The offset moves on by the height of the clip below the top margin, less the
                // shortfall in printDoc.Offset, which is then reset for the next page.
                lastLocation += ((e.Graphics.ClipBounds.Bottom - e.MarginBounds.Top) - printDoc.Offset);
                printDoc.Offset = 0;

                // The page count is the content height divided by the usable page height, rounded
                // up, plus one for the diagram page. For example, 2000 / (1100 - 100) gives 2, so
                // the count is 3.
                int pages = (int)Math.Ceiling(y2 / ((double)e.Graphics.ClipBounds.Height - e.MarginBounds.Top)) + 1;

                if (fileName != "")
                    e.Graphics.DrawString("File : " + fileName, this.Font, Brushes.Black, e.Graphics.ClipBounds.Left, 30);
                else
                    e.Graphics.DrawString("File : Not Saved", this.Font, Brushes.Black, e.Graphics.ClipBounds.Left, 30);
                e.Graphics.DrawString("Notes : " + NoteBox, this.Font, Brushes.Black, e.Graphics.ClipBounds.Left, 45);
                e.Graphics.DrawString("Ring Barrier Controller Timing", new Font(this.Font, FontStyle.Bold), Brushes.Black, (float)(0.5 * e.Graphics.ClipBounds.Width - 20), 15);
                e.Graphics.DrawString("Date : " + DateTime.Now.Date.ToShortDateString(), this.Font, Brushes.Black, e.Graphics.ClipBounds.Right - 100, 30);
                e.Graphics.DrawString("Page " + (printDoc.pageNum + 1) + " of " + pages, new Font(this.Font, FontStyle.Bold), Brushes.Black, e.Graphics.ClipBounds.Right - 100, 45);

                // More table pages follow while the offset has not passed the end of the content.
                // After that, one call sets LastPage and requests a page, and the next call draws
                // the diagram and ends the job.
                if (lastLocation <= y2)
                    e.HasMorePages = true;
                else if (LastPage)
                {
                    e.Graphics.Clip = new Region(new RectangleF((float)e.MarginBounds.Left, (float)e.MarginBounds.Top, (float)e.MarginBounds.Width, (float)e.MarginBounds.Height));
                    Size contentSize = rbDiagram.GetContentSize();
                    if (contentSize.Width == 0)
                        contentSize.Width = e.MarginBounds.Width;
                    Bitmap bitmap = new Bitmap(contentSize.Width, contentSize.Height);
                    rbDiagram.DrawToBitmap(bitmap);
                    // Rotating by 270 degrees swaps the bitmap's width and height, so it is drawn
                    // with the content height as its width and stretched to the margin height.
                    bitmap.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    e.Graphics.DrawImage(bitmap, new RectangleF((float)e.MarginBounds.Left, (float)e.MarginBounds.Top, (float)contentSize.Height, (float)e.MarginBounds.Height));
                    imageDrawn = false;
                    LastPage = false;
                    e.HasMorePages = false;
                }
                else if (!imageDrawn)
                {
                    e.HasMorePages = true;
                    imageDrawn = true;
                    LastPage = true;
                }

                printDoc.pageNum++;
            }
            catch (Exception ex)
            {
                // An exception is discarded; if it occurs before HasMorePages is set to true, the
                // job ends with this page, because HasMorePages defaults to false.
                ex.ToString();
            }

        }

        /// <summary>
        /// Starts every print run with the content offset at zero.
        /// </summary>
        private void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            lastLocation = 0;
        }

        /// <summary>
        /// When the frequency selection changes, warnings and errors are checked again, tagged with
        /// this handler's location string.
        /// </summary>
        private void toolStripComboBox2_SelectedIndexChanged(object sender, EventArgs e)
        {
            string location = "OBLENOR::FrequencyChanged()";
            if (this.MessageContainer != null)
            {
                this.MessageContainer.WarningsList.CheckForAnyWarnings(location);
                this.MessageContainer.ErrorsList.CheckForAnyErrors(location);
            }
        }
    }

}
