using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.IO;
using System.Collections;
using System.Reflection;
using System.Diagnostics;
using System.Web;


namespace RenreTor
{
    /// <summary>
    /// Main editor form.
    /// </summary>
    public partial class OBLENOR : Form
    {
        #region Functions
        /// <summary>
        /// Starting with the given table, it updates the positions of all existing tables below
        /// </summary>
        /// <param name="aNode">Existing node that already has updated yLocation</param>
        public void UpdateTablePositionsAfterNode(TreeNode aNode)
        {
            TreeNode updatedNode = aNode;
            NodeTable updatedTable = GetTableFromNode(aNode);
            // A node without a table of its own restarts the layout from the Basic table, so every
            // table after Basic is placed again.
            if (updatedTable == null)  // Could also be sub-sequences, who's properties are under Pattern 8
            {
                updatedTable = BasicTable;
                updatedNode = GetNodeFromTable(BasicTable);
                if (updatedNode == null || BasicTable == null) return;
            }
            
            // Pattern 8, the Coordination table and the Free Running table each draw a second
            // table directly below themselves. The next table must be placed under that second
            // table, so it becomes the reference.
            if (GetPattern(8) != null && updatedTable.tableName.Equals(GetPattern(8).tableName))
                updatedTable = GetPatternSubSeq(8);         // Point to Sub-sequence for next
            if (CoordinationTable != null && updatedTable.tableName.Equals(CoordinationTable.tableName))
                updatedTable = CoordinatedGreenTimeTable;
            if (FreeRunPriorityTable != null && updatedTable.tableName.Equals(FreeRunPriorityTable.tableName))
                updatedTable = TransitGreenTimeTable;

            for (TreeNode node = GetNextTableNode(updatedNode); node != null; node = GetNextTableNode(node))
            {
                NodeTable curTable = GetTableFromNode(node);
                if (curTable != null)
                    curTable.yLoc = (updatedTable != null) ? updatedTable.yLoc + updatedTable.Height : 0; // update Y position
                // When this table carries a second table below it, the second table is placed
                // under it and becomes the reference for the next table in the loop.
                if (GetPattern(8) != null && curTable.tableName.Equals(GetPattern(8).tableName))
                {
                    NodeTable temp = curTable;
                    curTable = GetPatternSubSeq(8);
                    curTable.yLoc = temp.yLoc + temp.Height;
                }
                if (CoordinationTable != null && curTable.tableName.Equals(CoordinationTable.tableName))
                {
                    NodeTable temp = curTable;
                    curTable = CoordinatedGreenTimeTable;
                    curTable.yLoc = temp.yLoc + temp.Height;
                }
                if (FreeRunPriorityTable != null && curTable.tableName.Equals(FreeRunPriorityTable.tableName))
                {
                    NodeTable temp = curTable;
                    curTable = TransitGreenTimeTable;
                    curTable.yLoc = temp.yLoc + temp.Height;
                }
                updatedTable = curTable;
            }
        }

        /// <summary>
        /// Gets the next table in the tree node structure using a depth first search utilizing the nodes
        /// </summary>
        /// <param name="aNode">Last node visited</param>
        /// <returns>The next node in the sequence after aNode</returns>
        public TreeNode GetNextTableNode(TreeNode aNode)
        {
            // A null aNode starts the walk at the first root node. Only nodes without a table are
            // descended into, so children of a table node are never returned.
            TreeNode retNode = (aNode != null) ? aNode : ((treeView1.Nodes.Count == 0) ? null : treeView1.Nodes[0]);
            if (retNode == null) return null;
            else if (aNode == null && GetTableFromNode(retNode) != null) return retNode;
            else if (GetTableFromNode(retNode) == null && retNode.Nodes.Count > 0)
            {
                if (GetTableFromNode(retNode.Nodes[0]) != null) return retNode.Nodes[0];
                return GetNextTableNode(retNode.Nodes[0]);
            }
            return GetNextTableNodeFromParent(retNode);
        }

        /// <summary>
        /// look to the node's parent's neighbors to find the next table
        /// </summary>
        /// <param name="aNode">the node to look at for neighbors</param>
        /// <returns>the first neighbor that resembles a 'Table' </returns>
        public TreeNode GetNextTableNodeFromParent(TreeNode aNode)
        {
            if (aNode == null) return null;
            TreeNode nextNode = aNode.NextNode;
            if (GetTableFromNode(nextNode) != null)
                return nextNode;
            else if (nextNode == null && aNode.Parent != null && aNode.Parent.NextNode != null)
            {
                if (GetTableFromNode(aNode.Parent.NextNode) != null) return aNode.Parent.NextNode;
                else return GetNextTableNode(aNode.Parent.NextNode);
            }
            else if (nextNode != null && aNode.Parent == null)
            {
                return GetNextTableNode(nextNode);
            }
            return null;
        }

        /// <summary>
        /// Returns the NodeTable that is associated with the treeNode.
        /// </summary>
        /// <param name="aNode">The TreeNode that is associated with a NodeTable.</param>
        /// <returns>The NodeTable that is associated with a TreeNode</returns>
        public NodeTable GetTableFromNode(TreeNode aNode)
        {
            if (aNode == null) return null;
            // This matches on the exact, case-sensitive tree label. Any other text returns null,
            // and callers treat that node as a grouping node.
            switch (aNode.Text)
            {
                case "Basic": return BasicTable;
                case "Advanced": return AdvancedTable;
                case "Pattern 1": return GetPattern(1);
                case "Pattern 2": return GetPattern(2);
                case "Pattern 3": return GetPattern(3);
                case "Pattern 4": return GetPattern(4);
                case "Pattern 5": return GetPattern(5);
                case "Pattern 6": return GetPattern(6);
                case "Pattern 7": return GetPattern(7);
                case "Pattern 8": return GetPattern(8);
                case "Pattern Schedule": return PatternScheduleTable;
                case "Sequence": return SequenceTable;
                case "Conflict SGs": return ConflictPhasesTable;
                case "Overlaps": return OVLTimingTable;
                case "Vehicle": return VehDetectorsTable;
                case "Pedestrian": return PedDetectorsTable;
                case "Queue": return QueueDetectionTable;
                case "SC Communication": return SCCommunicationTable;
                case "Preempt": return PreemptTable;
                case "Track Clearance": return TrackClearanceTable;
                case "Dwell / Exit": return PreemptExitTable;
                case "Preempt Inputs": return PreemptInputsTable;
                case "Transit SGs": return TransitPriorityTable;
                case "Transit Globals": return TransitGlobalsTable;
                case "Coordination Priority": return CoordinationTable;
                case "Free Running Priority": return FreeRunPriorityTable;
                case "Transit Inputs": return TransitDetectorTable;
            }
            return null;
        }

        /// <summary>
        /// Returns a child node of a parent TreeNode
        /// </summary>
        /// <param name="pNode">The parent node</param>
        /// <param name="searchStr">The name of the node to search for</param>
        /// <returns>The first matching child for the parent given</returns>
        public TreeNode GetChildNodeFromParent(TreeNode pNode, string searchStr)
        {
            if (pNode == null) return null;
            for (int i = 0; i < pNode.Nodes.Count; i++)
            {
                // The first child whose label matches exactly, with case sensitivity, is returned.
                // A null parent gives null.
                if (pNode.Nodes[i].Text.Equals(searchStr)) return pNode.Nodes[i];
            }
            return null;
        }
        
        public TreeNode GetChildNodeFromParent(TreeNodeCollection pNode, string searchStr)
        {
            if (pNode == null) return null;
            for (int i = 0; i < pNode.Count; i++)
            {
                if (pNode[i].Text.Equals(searchStr)) return pNode[i];
            }
            return null;
        }

        /// <summary>
        /// searchStr is a path of labels split on delim. Empty segments are dropped, each segment
        /// is trimmed, and matching ignores case. An empty path returns null, and a null searchStr
        /// throws.
        /// </summary>
        public TreeNode GetChildNodeFromParent(TreeNodeCollection pNode, string searchStr, string delim)
        {
            TreeNodeCollection parNode = pNode;
            if (parNode == null) return null;
            string[] delimStr = { delim };
            string[] splitList = searchStr.Split(delimStr, System.StringSplitOptions.RemoveEmptyEntries);
            for (int j = 0; j < splitList.Length; j++)
            {
                bool found = false;
                for (int i = 0; i < parNode.Count; i++)
                {
                    if (parNode[i].Text.Equals(splitList[j].Trim(), System.StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (j + 1 == splitList.Length) return parNode[i];
                        found = true;
                        parNode = parNode[i].Nodes;
                    }
                }
                // A segment with no matching child ends the search with null.
                if (!found) return null;
            }
            return null;
        }

        /// <summary>
        /// Returns the TreeNode that a NodeTable is assosciated with
        /// </summary>
        /// <param name="aTable">The NodeTable of interest</param>
        /// <returns>The corresponding node of the NodeTable</returns>
        public TreeNode GetNodeFromTable(NodeTable aTable)
        {
            if (aTable == null) return null;
            if (treeView1.Nodes.Count == 0) return null;
            TreeNode baseTimingNode = GetChildNodeFromParent(treeView1.Nodes, "Base Timing");
            TreeNode tbsNode = GetChildNodeFromParent(baseTimingNode, "Timing by SG");
            TreeNode patCordNode = GetChildNodeFromParent(baseTimingNode, "Patterns / Coordination");
            TreeNode detectorNode = GetChildNodeFromParent(treeView1.Nodes, "Detectors");
            TreeNode commNode = GetChildNodeFromParent(treeView1.Nodes, "SC Communication");
            TreeNode preemptNode = GetChildNodeFromParent(treeView1.Nodes, "Preempts");
            TreeNode transitNode = GetChildNodeFromParent(treeView1.Nodes, "Transit Priority");
            string table = "";
            TreeNode retNode = null;

            // Table names do not always match tree labels (for example, "Vehicle Detectors" is
            // labelled "Vehicle" and "Dwell" is labelled "Dwell / Exit"), so this map must stay in
            // step with GetTableFromNode. An unknown name leaves retNode null, and the result is
            // then null.
            switch (aTable.tableName)
            {
                case "Basic": table = "Basic"; retNode = tbsNode; break;
                case "Advanced": table = "Advanced"; retNode = tbsNode; break;
                case "Pattern 1": table = "Pattern 1"; retNode = patCordNode; break;
                case "Pattern 2": table = "Pattern 2"; retNode = patCordNode; break;
                case "Pattern 3": table = "Pattern 3"; retNode = patCordNode; break;
                case "Pattern 4": table = "Pattern 4"; retNode = patCordNode; break;
                case "Pattern 5": table = "Pattern 5"; retNode = patCordNode; break;
                case "Pattern 6": table = "Pattern 6"; retNode = patCordNode; break;
                case "Pattern 7": table = "Pattern 7"; retNode = patCordNode; break;
                case "Pattern 8": table = "Pattern 8"; retNode = patCordNode; break;
                case "Pattern Schedule": table = "Pattern Schedule"; retNode = baseTimingNode; break;
                case "Sequence": table = "Sequence"; retNode = baseTimingNode; break;
                case "Conflict SGs": table = "Conflict SGs"; retNode = baseTimingNode; break;
                case "Overlaps": table = "Overlaps"; retNode = baseTimingNode; break;
                case "Vehicle Detectors": table = "Vehicle"; retNode = detectorNode; break;
                case "Pedestrian Detectors": table = "Pedestrian"; retNode = detectorNode; break;
                case "Queue Detection": table = "Queue"; retNode = detectorNode; break;
                // SC Communication is itself a top-level node, so it is returned without a child
                // lookup.
                case "SC Communication": return commNode;
                case "Preempts": table = "Preempt"; retNode = preemptNode; break;
                case "Track Clearance 1": table = "Track Clearance"; retNode = preemptNode; break;
                case "Dwell": table = "Dwell / Exit"; retNode = preemptNode; break;
                case "Preempt Inputs": table = "Preempt Inputs"; retNode = preemptNode; break;
                case "Transit Priority": table = "Transit SGs"; retNode = transitNode; break;
                case "Transit Globals": table = "Transit Globals"; retNode = transitNode; break;
                case "Coordinated": table = "Coordination Priority"; retNode = transitNode; break;
                case "Free Running": table = "Free Running Priority"; retNode = transitNode; break;
                case "Transit Inputs": table = "Transit Inputs"; retNode = transitNode; break;
            }
            return GetChildNodeFromParent(retNode, table);
        }

        /// <summary>
        /// When a new node is selected, the content will be changed
        /// to correspond to the newly selected node.
        /// </summary>
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Pending grid edits of the current table are committed before another table takes
            // focus.
            if (CurrentTable != null)
            {
                CurrentTable.updateGrid();
                CurrentTable.grid_cleanup();
            }
            lastSelectedNode = e.Node;
            NodeTable selected = GetTableFromNode(e.Node);
            // A node without its own table focuses its parent's table, for example a sub-sequence
            // under Pattern 8.
            if( selected == null && e.Node != null)
                selected = GetTableFromNode(e.Node.Parent);
            selected?.focus();
        }

        /// <summary>
        /// This function will open a new file.
        /// </summary>
        private void openFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (CurrentTable != null)
            {
                CurrentTable.updateGrid();
                CurrentTable.grid_cleanup();
            }
            string changes = "";
            // Any nonempty change text from any table counts as unsaved. The save runs against the
            // current file before the dialog can replace fileName.
            foreach (NodeTable item in controls)
                changes += item.FindChanges();
            if (changes.Length > 0 && DialogResult.Yes == MessageBox.Show("You have unsaved changes.  Do you wish to save before leaving?", "Warning!", MessageBoxButtons.YesNo))
                saveFileToolStripMenuItem_Click(saveSettingsToolStripMenuItem1, new System.EventArgs());

            if (PathName != "") this.openFileDialog1.InitialDirectory = PathName;
            else if (DefaultPath != "") this.openFileDialog1.InitialDirectory = DefaultPath;
            if (openFileDialog1.ShowDialog() == DialogResult.OK && openFileDialog1.FileName != "")
            {
                fileName = Path.GetFileName(openFileDialog1.FileName);
                pathName = Path.GetDirectoryName(openFileDialog1.FileName);
                openFile(openFileDialog1.FileName);
                // A trailing backslash is trimmed so that later joins add exactly one.
                if (PathName.EndsWith("\\")) PathName = PathName.Substring(0, PathName.Length - 1);
            }
            // The working directory is restored whether or not a file was chosen.
            if (DefaultPath != "")
                Environment.CurrentDirectory = this.DefaultPath;
        }

        /// <summary>
        /// Covers the "background" of the panel where controls are added.
        /// </summary>
        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(System.Drawing.SystemColors.Window);
            if (rbDiagram != null) // Draw the graphics for the ringBarrierDiagram.
                rbDiagram.DrawAll(g);
        }

        /// <summary>
        /// If the window gets resized, the panel that holds the tables will be resized, and
        /// all its members will fit to this new size also.
        /// </summary>
        private void panel2_Resize(object sender, EventArgs e)
        {
            foreach (NodeTable table in controls)
                table.PanelSize = panel2.Width;
            panel2.Height = splitContainer1.Panel2.Height;
            // Scrollbar visibility must be settled before the width is computed, because the width
            // depends on it. For example, a Panel2 800 wide with a visible 17-wide scrollbar gives
            // 781.
            CheckAndUpdateIfVScrollBarNeeded();
            panel2.Width = splitContainer1.Panel2.Width - (PanelScrollBar.Visible ? PanelScrollBar.Width + 2 : 0);
            // The scroll handler is rerun so that the tables are repositioned at the new size.
            this.vScrollBar_ValueChanged(this, new EventArgs());
        }

        /// <summary>
        /// Ensures that the groupBox is being shown appropriately on resizing.
        /// </summary>
        private void panel1_Resize(object sender, EventArgs e)
        {

            if (rbDiagram == null) return;
            rbDiagram.ScrollBarLargeChange = panel1.Width;
            // The controls are restacked only when the diagram has asked for it. The flag is
            // cleared first, so each request is handled once.
            if (rbDiagram.updateSizeFromWithin == false) return;
            rbDiagram.updateSizeFromWithin = false;
            // The stack runs upward from buttonPanel: panel1, then button1, then the split
            // container, which fills down to button1.
            panel1.Location = new Point(panel1.Location.X, buttonPanel.Location.Y - panel1.Height);
            button1.Location = new Point(button1.Location.X, panel1.Location.Y - button1.Height);
            splitContainer1.Height = (button1.Location.Y - splitContainer1.Location.Y);
            panel2.Height = splitContainer1.Height;
            PanelScrollBar.Height = splitContainer1.Height;
        }

        /// <summary>
        /// Saves the current file.  If no file is currently in use, saveAs is called to save to a new file.
        /// </summary>
        private void saveFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (fileName == "")
                {
                    saveAstoolStripMenuItem_Click(sender, e);
                }
                else
                {
                    if (CurrentTable != null)
                    {
                        CurrentTable.updateGrid();
                        CurrentTable.grid_cleanup();
                    }
                    if (ValidateSpecialCasesOnSave() == false)
                    {
                        // handlingOK tells okButton_Click whether this save went through. Setting
                        // it to false here makes the OK handler keep the editor open.
                        if (this.handlingOK == false) // OK clicked and now done with validation and destroying interface.
                            return;
                        else
                            this.handlingOK = false; // Propogating back to OKclick function; don't want the rest of the file to be output.
                    }
                    else
                    {
                        if (locked) return;
                        if (DefaultPath != "") 
                            Environment.CurrentDirectory = DefaultPath;
                        // The frequency is written to rbc.frq in PathName, and any earlier
                        // contents are replaced rather than appended to.
                        StreamWriter frqW = new StreamWriter(PathName + @"\rbc.frq", false);
                        frqW.Write(Frequency);
                        frqW.Close();

                        // A failed backup is only logged and does not stop the save.
                        if (bkMgr.Backup() == false && Messenger != null)
                            Messenger.WriteMessage(ErrorLevel.Error, "Error backing up file", "OBLENOR::SaveFile(" + pathName + @"\" + fileName + ")");
                        writer = new Writer();
                        if (writer.Load(pathName + @"\" + fileName)) // true on success
                        {
                            writer.writeGlobals(this);                  // Write struct SGlobals to buffer for saving to file
                            /* Do this list of Write Clases to the file writer class */
                            foreach (NodeTable writeClass in controls)
                            {
                                if (writeClass != null)
                                    if (writeClass.writeToFile(writer) == false)
                                        break;
                            }
                        }
                        else throw new IOException("Cannot write " + pathName + @"\" + fileName);
                        writer.CloseFile();
                        writer = null;

                        if (this.Messenger == null) return;
                        this.Messenger.WriteMessage(ErrorLevel.Success, "File Saved", "OBLENOR::SaveFile(" + pathName + @"\" + fileName + ")");
                    }
                }
            }
            catch (Exception exc)
            {
                this.handlingOK = false; // not saved: OK leaves the editor open
                MessageBox.Show(exc.Message + " :: " + exc.StackTrace);
                if (this.Messenger == null) return;
                this.Messenger.WriteMessage(ErrorLevel.Error, exc.Message, "OBLENOR::SaveFile(" + pathName + @"\" + fileName + ")");
            }
            finally
            {
                if( writer != null)
                    writer.CloseFile();
                bkMgr.SourceFile = pathName + @"\" + fileName;

                this.Text = baseHeader + " (" + fileName + ")";
                Environment.CurrentDirectory = parentWorkingDirectory;
            }
        }

        /// <summary>
        /// Ensures that the DetectorNumbers are 32 or less if the notes field is large enough to accommodate 
        /// retaining DetectorNumbers past 32 in a soft comment.
        /// </summary>
        /// <returns>true if we can save, false if there is something we need to resolve with the user.</returns>
        private bool ValidateSpecialCasesOnSave()
        {
            // The check applies only when the controller name is 78 or more characters or the
            // notes are 94 or more. For example, 94 note characters with DetectorNumber[32] set to
            // 5 brings up the prompt.
            if (scName.Length >= 78 || NoteBox.Length >= 94)
            {
                // This is for RBC - RBC 8.49 now retains the detector numbers out past 32 in the validity field.
                // Therefore, we need to make sure there are less than 33 detectors and auto-create detectors when needed.
                for (int i = 32; i < VehDetectorsTable.DetectorNumber.Length; i++)
                {
                    if (VehDetectorsTable.DetectorNumber[i] > 0)
                    {
                        DialogResult result = MessageBox.Show("RBC cannot retain more than 32 detector numbers if the notes field exceeds 93 characters (currently " + NoteBox.Length +
                            "),\nor if the signal controller name exceeds 77 characters (currently " + scName.Length + ").\n\nDo you still wish to save?", "Warning", MessageBoxButtons.YesNo);
                        return result == DialogResult.Yes;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Focuses the notes toolstrip box
        /// </summary>
        private void notesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (CurrentTable != null)
            {
                CurrentTable.updateGrid();
                CurrentTable.grid_cleanup();
            }
            toolStripTextBox1.Focus();
        }

        /// <summary>
        /// Opens a file: reads it with a Reader into every table.
        /// </summary>
        /// <param name="fileName">Path of the file to be opened.</param>
        private bool openFile(string fileName)
        {
            // A null or empty name does nothing and returns true.
            if (fileName == null || fileName.Length == 0) return true;
            bool bRetVal = true;
            // openingFile stays set while the tables read the file, so updateSGNums and its
            // siblings record signal groups without prompting.
            this.openingFile = true;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // Existing tables are cleared and the frequency is loaded before the Reader fills
                // each table.
                clear();
                loadFRQ();

                reader = new Reader();
                if (reader.Load(fileName))                  // True on success
                {
                    // readclasses
                    reader.ReadGlobals(this);               // Read struct SGlobals from the file
                    foreach (NodeTable readClass in controls) // Do this list as the clases read from the file reader class
                    {
                        if (readClass == null) continue;
                        readClass.readFromFile(reader);
                    }
                }
                else
                    bRetVal = false;
                // Errors collected by the reader are logged even when Load succeeded.
                if (reader.Errors != "" && this.Messenger != null)
                    this.Messenger.WriteMessage(ErrorLevel.Error, reader.Errors, "OBLENOR::openFile(" + fileName + ")");
                propertyGrid1.Refresh();
                fileLoaded = true;

                recalcForceOffs();
                //Draw the ringbarrier diagram.
                if (rbDiagram != null && rbDiagram.Sequence != null)
                {
                    rbDiagram.Sequence.UpdateRingBarrierDiagram(true);
                    rbDiagram.FitDiagramToScreen();
                }
                if (bRetVal && this.Messenger != null)
                    this.Messenger.WriteMessage(ErrorLevel.Success, "File Loaded", "OBLENOR::openFile(" + fileName + ")");
            }
            catch (Exception e)
            {
                // A failure while reporting the error is swallowed so that the cleanup below still
                // runs.
                try
                {
                    if (this.Messenger != null)
                    {
                        this.Messenger.WriteMessage(ErrorLevel.Critical, e.Message, "OBLENOR::openFile(" + fileName + ")");
                        MessageBox.Show("Error loading file, please see " + this.Messenger.LogFileWriter.FileName + ".");
                    }
                }
                catch { }
                bRetVal = false;
            }
            // This cleanup runs whether or not loading failed. An exception here turns the result
            // into false.
            try
            {
                // we may have already closed by this time, it is safe to try to close again.
                if( reader != null )
                {
                    reader.CloseFile();
                    reader = null;
                }

                if (Directory.Exists(parentWorkingDirectory)) Environment.CurrentDirectory = parentWorkingDirectory; // allow for rbcDLL to open file.
                this.openingFile = false;
                if (MessageContainer != null)
                {
                    if (MessageContainer.WarningsList != null)
                        MessageContainer.WarningsList.CheckForAnyWarnings("OBLENOR::openFile(" + fileName + ")");
                    if (MessageContainer.ErrorsList != null)
                        MessageContainer.ErrorsList.CheckForAnyErrors("OBLENOR::openFile(" + fileName + ")");
                }
                if (rbDiagram != null)
                    rbDiagram.Refresh(true);
                if (bkMgr != null) bkMgr.SourceFile = fileName;
                this.Text = this.baseHeader + " (" + Path.GetFileName(fileName) + ")";
                this.Cursor = Cursors.Arrow;
            }
            catch { bRetVal = false; }
            return bRetVal;
        }
        /// <summary>
        /// Exactly one backslash joins the two parts. For example, PathName D:\sim and fileName
        /// a.rbc give D:\sim\a.rbc, and so does PathName D:\sim\.
        /// </summary>
        public bool openFile() { return openFile(PathName + (PathName.EndsWith("\\") ? "" : "\\") + fileName); }

        /// <summary>
        /// Expands the globals grid when clicked.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            if (CurrentTable != null)
            {
                CurrentTable.updateGrid();
                CurrentTable.grid_cleanup();
            }
            if (globalsExpanded) // collapse it
            {
                Directory.SetCurrentDirectory(Application.StartupPath);
                button4.Image = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("RenreTor.Graphics.expandplus.ico"));
                button4.ImageAlign = ContentAlignment.MiddleRight;
                // Collapsing gives the globals grid a height of 0 at the bottom of its parent.
                // Expanding gives it a height of 38.
                propertyGrid2.Size = new Size(propertyGrid2.Parent.Width, 0);
                propertyGrid2.Location = new Point(propertyGrid2.Location.X, propertyGrid2.Parent.Height);
                button4.Location = new Point(button4.Location.X, propertyGrid2.Location.Y - button4.Height);
                globalsExpanded = false; //now it's collapsed
            }
            else
            {
                Directory.SetCurrentDirectory(Application.StartupPath);
                button4.Image = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("RenreTor.Graphics.collapseminus.ico"));
                button4.ImageAlign = ContentAlignment.MiddleRight;
                propertyGrid2.Size = new Size(propertyGrid2.Width, 38);
                propertyGrid2.Location = new Point(propertyGrid2.Location.X, propertyGrid2.Parent.Height - propertyGrid2.Height);
                button4.Location = new Point(button4.Location.X, propertyGrid2.Location.Y - button4.Height);
                globalsExpanded = true; //now it's expanded
            }
            // propertyGrid1 and button2 are restacked above button4, and the tree fills the space
            // down to button2.
            propertyGrid1.Location = new Point(propertyGrid1.Location.X, button4.Location.Y - propertyGrid1.Height);
            button2.Location = new Point(button2.Location.X, propertyGrid1.Location.Y - button2.Height);
            treeView1.Height = button2.Location.Y;
        }
        
        /// <summary>
        /// Selects the PatternForm matching currPattern in the UI
        /// </summary>
        private void SelectPattern()
        {
            // currPattern must name an existing pattern, because its Globals are read without a
            // null check.
            propertyGrid1.SelectedObject = GetPattern(currPattern).Globals;
            rbDiagram.Pattern = GetPattern(currPattern);
            BasicTable.Pattern = GetPattern(currPattern);
            AdvancedTable.Pattern = GetPattern(currPattern);
            if (SequenceTable != null) SequenceTable.UpdateRingBarrierDiagram(false);
            if (rbDiagram != null)
            {
                rbDiagram.FitDiagramToScreen();
                rbDiagram.RequestRepaint();
            }
            string func = "OBLENOR::SelectPattern()";
            if (MessageContainer == null) return;
            MessageContainer.WarningsList.CheckForAnyWarnings(func);
            MessageContainer.ErrorsList.CheckForAnyErrors(func);
        }

        /// <summary>
        /// When Calling SelectBaseTiming, the ProertyGrid will show no GlobalsForm,
        /// the TableController will show no Pattern, and the rbDiaram will show no 
        /// Pattern, so that it is in the state of displaying default timing.
        /// </summary>
        private void SelectBaseTiming()
        {
            propertyGrid1.SelectedObject = null;
            rbDiagram.Pattern = null;
            BasicTable.Pattern = null;
            AdvancedTable.Pattern = null;
            if (SequenceTable != null) SequenceTable.UpdateRingBarrierDiagram(false);
            if (rbDiagram != null)
            {
                rbDiagram.FitDiagramToScreen();
                rbDiagram.RequestRepaint();
            }
            string func = "OBLENOR::SelectBaseTiming()";
            if (MessageContainer == null) return;
            MessageContainer.WarningsList.CheckForAnyWarnings(func);
            MessageContainer.ErrorsList.CheckForAnyErrors(func);
        }

        /// <summary>
        /// Opens the help file.
        /// </summary>
        private void helpToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (CurrentTable != null)
            {
                CurrentTable.updateGrid();
                CurrentTable.grid_cleanup();
            }
            Help.ShowHelp(this, helpProvider1.HelpNamespace, HelpNavigator.Find, @"");
        }

        /// <summary>
        /// Opens the about form.
        /// </summary>
        private void aboutToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (CurrentTable != null)
            {
                CurrentTable.updateGrid();
                CurrentTable.grid_cleanup();
            }
            About aboutBox = new About(VersionNo, FileVersion);
            aboutBox.Show();
        }

        /// <summary>
        /// This function reverts all tables back to revision stored by the backup manager bkMgr.
        /// </summary>
        private void revertTables(bool updateControls)
        {
            // false reverts each table in memory, and true reloads the backup manager's source
            // file from disk.
            if (updateControls == false)
            {
                foreach( NodeTable n in controls )
                    n.revert();
            }
            else
                openFile(bkMgr.SourceFile);
        }

        /// <summary>
        /// Convenience method for invoking the work function revertTables(bool updateControls) with updateControls = true.
        /// </summary>
        private void revertTables()
        {
            revertTables(true); // Update control handles are not working when it is on another thread.
        }

        /// <summary>
        /// This function closes the dialog box and performs some cleanup.
        /// </summary>
        private void closeDialog()
        {
            // Tables are reverted in memory only. The file on disk is not reread here.
            if (Result != DialogResult.OK) // We only want to revert when we exit the program without selecting "ok".
                revertTables(false);    // Revert settings because the program was canceled.

            Environment.CurrentDirectory = (DefaultPath != "") ? DefaultPath : exeLocation;
            try
            {
                if (messenger != null) messenger.MergeLogFile();
            }
            catch { }
            // The mouse wheel filter is application wide, so it is removed here so that it does
            // not outlive this form.
            if( mouseWheelFilter != null ) Application.RemoveMessageFilter(mouseWheelFilter);
            // This assignment comes last so that it overrides the directory set above whenever
            // parentWorkingDirectory is set.
            if (parentWorkingDirectory != "")
                Environment.CurrentDirectory = parentWorkingDirectory; // last thing in this function
        }

        /// <summary>
        /// If the cancel button is clicked, no updates to files are made.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// If the ok button is clicked, the project settings are saved to the current rbc.ini file.
        /// The new start-up state of the ringbarrierdiagram is set.
        /// </summary>
        public void okButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The save routines set handlingOK to false when the user cancels or the save
                // fails. This method checks it after each save call to decide whether to close.
                this.handlingOK = true; // Required in case there isn't a filename selected yet.  This way we'll know that it's OK to just write the file out when
                if (fileName == "") // we get to that block at the end of this function.
                {
                    saveAstoolStripMenuItem_Click(sender, e);
                    if (this.handlingOK == false) // OK clicked and now done with validation and destroying interface.
                        return;
                }

                if (AllowSaveToAnywhere == false) // true unless we came in by clicking on the link from the lwc file
                {
                    if (DefaultPath.EndsWith("\\")) DefaultPath = DefaultPath.Substring(0, DefaultPath.Length - 1);
                    if (PathName.EndsWith("\\")) PathName = PathName.Substring(0, PathName.Length - 1);
                    // The loop repeats until the file sits in the default path. Choosing Yes but
                    // saving elsewhere asks again, No saves in place and closes with Result
                    // Cancel, and Cancel leaves the editor open. The comparison ignores case and a
                    // trailing backslash.
                    while (DefaultPath.ToLower().Equals(PathName.ToLower()) == false) // Inform the user about the current file being saved off of the default path, and ask if they want to save it to the default path.
                    {
                        DialogResult res = MessageBox.Show("The current file referenced is not in the default path (" + DefaultPath + ").  Do you wish to save it to the default path?",
                            "Warning", MessageBoxButtons.YesNoCancel);
                        if (res == DialogResult.Yes)
                        {
                            saveAstoolStripMenuItem_Click(saveAstoolStripMenuItem, new EventArgs()); // Save to a new name or overwrite existing.
                            if (this.handlingOK == false) return; // Canceled
                            if (this.DefaultPath.ToLower().Equals(PathName.ToLower()))
                            {
                                this.Result = DialogResult.OK;
                                Close(); return;					// Actually do the closing of the window
                            }
                        }
                        else if (res == DialogResult.No) // User doesn't want to save to the default path.  We need to save it to the soft comments
                        {
                            this.saveFileToolStripMenuItem_Click(saveSettingsToolStripMenuItem1, new EventArgs());
                            if (this.handlingOK == false)
                                return; // Validation canceled.  We've already saved off the rbc file or new file name so there's no need to do anything differently
                            this.Result = DialogResult.Cancel;
                            Close(); return;
                        }
                        else // Cancel everything
                        {
                            return;
                        }
                    }
                }
                // Result is set to OK before the save so that closing counts as accepted, and it
                // is set back to Cancel if the save did not complete.
                this.Result = DialogResult.OK;
                this.saveFileToolStripMenuItem_Click(saveSettingsToolStripMenuItem1, new EventArgs());
                if (this.handlingOK == false)
                    this.Result = DialogResult.Cancel; // The user pressed cancel on the save prompt, or saving failed
                else
                    Close();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message + " :: " + exc.StackTrace);
                exc.ToString();
            }
        }

        /// <summary>
        /// Brings up the OBLENOR in a dialog.
        /// </summary>
        private void showEditor()
        {
            this.ShowDialog();
        }

        /// <summary>
        /// Closes the gui.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Method that is called by the Basic table to allow the
        /// effect of changes in SG numbers to cascade throughout the UI.
        /// </summary>
        /// <param name="index">the index in the array of SG numbers to update</param>
        /// <param name="sgNum">the new SG number</param>
        public void updateSGNums(int index, int sgNum)
        {
            // While a file is loading, numbers are recorded without asking the user, and a number
            // already known to vissimData is linked to this slot at once. Outside loading, the
            // user is asked before an unlinked VISSIM group is taken over.
            if (openingFile)
            {
                if (sgNum != 0 && vissimData.ContainsKey(sgNum))
                {
                    vissimData[sgNum].PhaseIndex = index;
                    vissimData[sgNum].exists = true;
                    // sgData shares one key space across signal group kinds: vehicle groups use
                    // the index as is, pedestrian groups use index + 16 and overlaps use index +
                    // 32. For example, pedestrian index 3 is key 19 and overlap index 3 is key 35.
                    sgData.Add(index, sgNum);
                }
                if (sgNum != 0 && !vissimData.ContainsKey(sgNum))
                    sgData.Add(index, sgNum);
            }
            else
            {
                if (vissimData.ContainsKey(sgNum) && !vissimData[sgNum].exists)
                {
                    DialogResult result = MessageBox.Show("Signal Group " + sgNum + " currently exists in VISSIM, but not in RBC.\n Would you like to associate "
                        + sgNum + " with the VISSIM Signal Group?", "Signal Group exists in VISSIM", MessageBoxButtons.YesNo);
                    if (result == DialogResult.Yes)
                    {
                        vissimData[sgNum].PhaseIndex = index;
                        vissimData[sgNum].exists = true;
                    }
                }
                if (sgNum != 0 && sgData.ContainsKey(index))
                    sgData[index] = sgNum;

                if (sgNum == 0 && sgData.ContainsKey(index))
                {
                    if (vissimData.ContainsKey(sgData[index]))
                        vissimData[sgData[index]].exists = false;
                    // Clearing a slot outside file loading stores and broadcasts -1 rather than 0,
                    // so after an edit a cleared entry reads -1 in sigGrNum and in every table,
                    // while a slot that was 0 in the file stays 0.
                    sgData.Remove(index); sgNum = -1;
                }
                if (sgNum > 0 && !sgData.ContainsKey(index))
                    sgData.Add(index, sgNum);
            }
            sigGrNum[index] = sgNum;
            foreach (NodeTable curTable in controls)
            {
                curTable.updateSG(index, sgNum);
            }
        }

        /// <summary>
        /// Called from the Basic table to cascade changes in Ped signal group
        /// numbers throughout the UI.
        /// </summary>
        /// <param name="index">Index of the number to update</param>
        /// <param name="sgNum">The new number</param>
        public void updatePedNums(int index, int sgNum)
        {
            if (openingFile)
            {
                if (sgNum != 0 && vissimData.ContainsKey(sgNum))
                {
                    vissimData[sgNum].PhaseIndex = index + 16;
                    vissimData[sgNum].exists = true;
                    sgData.Add(index + 16, sgNum);
                }
                if (sgNum != 0 && !vissimData.ContainsKey(sgNum))
                    sgData.Add(index + 16, sgNum);
            }
            else
            {
                if (vissimData.ContainsKey(sgNum) && !vissimData[sgNum].exists)
                {
                    DialogResult result = MessageBox.Show("Signal Group " + sgNum + " currently exists in VISSIM, but not in RBC.\n Would you like to associate "
                        + sgNum + " with the VISSIM Signal Group?", "Signal Group exists in VISSIM", MessageBoxButtons.YesNo);
                    if (result == DialogResult.Yes)
                    {
                        vissimData[sgNum].PhaseIndex = index + 16;
                        vissimData[sgNum].exists = true;
                    }
                }
                if (sgNum != 0 && sgData.ContainsKey(index + 16))
                    sgData[index + 16] = sgNum;
                if (sgNum == 0 && sgData.ContainsKey(index + 16))
                {
                    if (vissimData.ContainsKey(sgData[index + 16]))
                        vissimData[sgData[index + 16]].exists = false;
                    sgData.Remove(index + 16); sgNum = -1;
                }
                if (sgNum > 0 && !sgData.ContainsKey(index + 16))
                    sgData.Add(index + 16, sgNum);
            }
            // Only the tables that hold pedestrian groups are notified, unlike updateSGNums, which
            // notifies every table.
            pedSGNum[index] = sgNum;
            ((PedDetectors)(controls[dataMapping[typeof(PedDetectors)]])).updatePedSG(index, sgNum);
            ((Preempt)(controls[dataMapping[typeof(Preempt)]])).updatePedSG(index, sgNum);
            ((TrackClearance)(controls[dataMapping[typeof(TrackClearance)]])).updatePedSG(index, sgNum);
            ((PreemptExit)(controls[dataMapping[typeof(PreemptExit)]])).updatePedSG(index, sgNum);
            ((Coordination)(controls[dataMapping[typeof(Coordination)]])).updatePedSG(index, sgNum);
            ((FreeRunPriority)(controls[dataMapping[typeof(FreeRunPriority)]])).updatePedSG(index, sgNum);
        }

        /// <summary>
        /// Called from the OVLTiming table to cascade changes in overlap signal group
        /// numbers throughout the UI.
        /// </summary>
        /// <param name="index">Index of the number to update</param>
        /// <param name="sgNum">The new number</param>
        public void updateOvlNums(int index, int sgNum)
        {
            if (openingFile)
            {
                if (sgNum != 0 && vissimData.ContainsKey(sgNum))
                {
                    vissimData[sgNum].PhaseIndex = index + 32;
                    vissimData[sgNum].exists = true;
                    sgData.Add(index + 32, sgNum);
                }
                if (sgNum != 0 && !vissimData.ContainsKey(sgNum))
                    sgData.Add(index + 32, sgNum);
            }
            else
            {
                if (vissimData.ContainsKey(sgNum) && !vissimData[sgNum].exists)
                {
                    DialogResult result = MessageBox.Show("Signal Group " + sgNum + " currently exists in VISSIM, but not in RBC.\n Would you like to associate "
                        + sgNum + " with the VISSIM Signal Group?", "Signal Group exists in VISSIM", MessageBoxButtons.YesNo);
                    if (result == DialogResult.Yes)
                    {
                        vissimData[sgNum].PhaseIndex = index + 32;
                        vissimData[sgNum].exists = true;
                    }
                }
                if (sgNum != 0 && sgData.ContainsKey(index + 32))
                    sgData[index + 32] = sgNum;
                if (sgNum == 0 && sgData.ContainsKey(index + 32))
                {
                    if (vissimData.ContainsKey(sgData[index + 32]))
                        vissimData[sgData[index + 32]].exists = false;
                    sgData.Remove(index + 32); sgNum = -1;
                }
                if (sgNum > 0 && !sgData.ContainsKey(index + 32))
                    sgData.Add(index + 32, sgNum);
            }
            // Only the preempt tables hold overlap groups, so only they are notified.
            ovlSGNum[index] = sgNum;
            ((Preempt)(controls[dataMapping[typeof(Preempt)]])).updateOvlSG(index, sgNum);
            ((TrackClearance)(controls[dataMapping[typeof(TrackClearance)]])).updateOvlSG(index, sgNum);
            ((PreemptExit)(controls[dataMapping[typeof(PreemptExit)]])).updateOvlSG(index, sgNum);
        }
        #endregion
    }
}
