/*
 * Screen-handling half of the OBLENOR form, plus a small file backup helper. On load it removes
 * balance-related tree nodes and table rows when EnableBalance is off, reads the FRQ and INI
 * settings, positions the property grid splitters, records the tree width and then checks for
 * warnings and errors. Resize, scroll and menu handlers refresh the current table's grid, size
 * panel2 and the vertical scroll bar to the tables, and reposition the tables. Other handlers
 * switch patterns from the context menu, import TSP tables, open a dropped .rbc file after
 * offering to save changes, revert, and place the OK and Preview buttons. BackupMgr copies a
 * source file byte for byte into a sibling ".rbc.bak" file.
 */
using System;
using System.Drawing;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Windows;
using System.Web;
using System.Text.RegularExpressions;
using System.Collections.Generic;



namespace RenreTor
{
	public partial class OBLENOR : System.Windows.Forms.Form
	{
		/// <summary>
		/// Builds the leaf nodes for one pattern in a fixed order. Pattern 8 gets 22 nodes because
		/// it skips "Lead", and every other pattern gets 23. Each array size must match the number
		/// of assignments, so adding a node means growing both sizes. For patternNo 8, the 21 fixed
		/// nodes fill slots 0 to 20 and CNA takes slot 21.
		/// </summary>
		public static TreeNode[] createPatternNodes(int patternNo)
		{
			TreeNode[] nodes = patternNo == 8 ? new TreeNode[22] : new TreeNode[23];
			int j = 0;
			nodes[j++] = new TreeNode("Splits");
			nodes[j++] = new TreeNode("Splits Extension");
			nodes[j++] = new TreeNode("Floating Green");
			nodes[j++] = new TreeNode("Perm Min Green");
			nodes[j++] = new TreeNode("Min Green");
			nodes[j++] = new TreeNode("Alternate Max");
			nodes[j++] = new TreeNode("Veh Extension");
			nodes[j++] = new TreeNode("Transition Min");
			nodes[j++] = new TreeNode("Transition Max");
			nodes[j++] = new TreeNode("Max 2");
			nodes[j++] = new TreeNode("Max 3");
			nodes[j++] = new TreeNode("Floating Force Off");
			nodes[j++] = new TreeNode("Coordinated");
			nodes[j++] = new TreeNode("Walk Rest");
			nodes[j++] = new TreeNode("Ped Recall");
			nodes[j++] = new TreeNode("Min Recall");
			nodes[j++] = new TreeNode("Max Recall");
			nodes[j++] = new TreeNode("NSE Max Recall");
			nodes[j++] = new TreeNode("Veh Omit");
			nodes[j++] = new TreeNode("Ped Omit");
			nodes[j++] = new TreeNode("Max Inhibit");
            if(patternNo != 8)
                nodes[j++] = new TreeNode("Lead");
            nodes[j++] = new TreeNode("CNA");
            return nodes;
		}

		#region Special Hiding
		/// <summary>
		/// Ignores a null table, a null grid or an out-of-range index, so callers can pass computed
		/// row numbers without checking them first.
		/// </summary>
		private void HideTableRow(NodeTable tbl, int rowIdx)
		{
			if (tbl == null || tbl.Grid == null || rowIdx < 0 || rowIdx >= tbl.Grid.RowCount)
				return;

			tbl.Grid.Rows[rowIdx].Visible = false;
		}
		/// <summary>
		/// When EnableBalance is false, removes the 27 balance tree nodes (3 fixed plus 3 WF nodes
		/// for each of 8 patterns) and hides the matching table rows. When it is true, the tree and
		/// the tables are left unchanged.
		/// </summary>
		private void UpdateBalanceNodeVisibility()
		{
			// Base Timing/Timing by SG/Basic/Max Speed: ROW 17
			// Detectors/Vehicle/CallID: ROW 12
			// Detectors/Vehicle/Subtracted CallID: ROW 13
			TreeNode[] nodes = new TreeNode[27];
			// A path may resolve to nothing, so entries can be null; the removal loop below skips
			// those.
			nodes[0] = GetChildNodeFromParent(treeView1.Nodes, "Base Timing\\Timing by SG\\Basic\\Max Speed", "\\");
			nodes[1] = GetChildNodeFromParent(treeView1.Nodes, "Detectors\\Vehicle\\CallID", "\\");
			nodes[2] = GetChildNodeFromParent(treeView1.Nodes, "Detectors\\Vehicle\\Subtracted CallID", "\\");

            for (int i = 0; i < 8; i++)
            {
                string nodePath = "Base Timing\\Patterns / Coordination\\Pattern " + (i+1) + "\\WF Delay";
                string nodePath2 = "Base Timing\\Patterns / Coordination\\Pattern " + (i+1) + "\\WF Num Stops";
                string nodePath3 = "Base Timing\\Patterns / Coordination\\Pattern " + (i+1) + "\\WF Queue Length";
                // Pattern i fills slots i*3+3 to i*3+5. For example, i=0 fills 3, 4 and 5, and i=7
                // fills 24, 25 and 26, the last index of the 27-slot array.
                nodes[i*3+3] = GetChildNodeFromParent(treeView1.Nodes,nodePath, "\\");
                nodes[i*3+4] = GetChildNodeFromParent(treeView1.Nodes,nodePath2, "\\");
                nodes[i*3+5] = GetChildNodeFromParent(treeView1.Nodes,nodePath3, "\\");
            }

            // The EnableBalance test sits inside the loop, so when balance is enabled no node is
            // removed.
            foreach (TreeNode node in nodes)
				if (node != null && !EnableBalance) node.Remove();

			// Don't forget to remove/hide the rows from our tables....
			if (EnableBalance) return;

			HideTableRow(BasicTable, (int)BasicRowNames.BalMaxSpeed);
			HideTableRow(VehDetectorsTable, (int)VehDetectorRows.BalCallID);
			HideTableRow(VehDetectorsTable, (int)VehDetectorRows.BalSubCallID);
			// Patterns are numbered from 1 here. With a RowCount of 25, rows 22, 23 and 24 are
			// hidden.
			for (int i = 1; i <= 8; i++)
			{
				// the three WF rows are the last ones (pattern 8 has no Lead row)
				for (int r = GetPattern(i).Grid.RowCount - 3; r < GetPattern(i).Grid.RowCount; r++)
					HideTableRow(this.GetPattern(i), r);
			}
		}
		#endregion

		#region HELPERS (GUI specific)

		/// <summary>
		/// Order matters here. allowSkipPatternInINI is true only while the INI is loaded, so that
		/// step may honour skipPatternInINI, and it is cleared afterwards. Balance nodes are pruned
		/// before the FRQ and INI loads. The tree width is captured after the INI load so the
		/// tree-toggle handler restores the loaded layout.
		/// </summary>
		private void OBLENOR_Load(object sender, System.EventArgs e)
		{
			allowSkipPatternInINI = true;
			if(skipPatternInINI) initCustomPattern = PatternMode;
			
			UpdateBalanceNodeVisibility();
			
			// load frq file 
			loadFRQ();

			// load ini file
			loadSettingsToolStripMenuItem_Click(new object(), new EventArgs());

			// set property grid width
			MoveSplitter(propertyGrid2, (int)(propertyGrid2.Width * 0.52));
			// Puts the splitter at 52% of the grid width. For example, a 300 px wide grid gets its
			// splitter at 156 px.
			MoveSplitter(propertyGrid1, (int)(propertyGrid1.Width * 0.52));

			// set tree view width
			treeWidth = splitContainer1.SplitterDistance;
			minTreeWidth = this.splitContainer1.Panel1MinSize;

            allowSkipPatternInINI = false;

			// Reports any warnings or errors collected during the whole load sequence.
			if (this.MessageContainer != null)
			{
				this.MessageContainer.WarningsList.CheckForAnyWarnings("OBLENOR::OBLENOR_Load()");
				this.MessageContainer.ErrorsList.CheckForAnyErrors("OBLENOR::OBLENOR_Load()");
			}

			this.BringToFront();
			this.Focus();
		}

		/// <summary>
		/// Moves a PropertyGrid splitter through non-public members of the runtime's own control.
		/// When the private field property_grid_view exists (Mono), it sets SplitterPercent to x
		/// divided by the width, so x=156 on a 300 px grid gives 0.52. Otherwise it reads the
		/// private gridView field and calls MoveSplitterTo with x in pixels.
		/// </summary>
		private void MoveSplitter(PropertyGrid propertyGrid, int x)
		{
			FieldInfo monoView = typeof(PropertyGrid).GetField("property_grid_view", BindingFlags.Instance | BindingFlags.NonPublic);
			if (monoView != null) // Mono's PropertyGrid has no gridView/MoveSplitterTo; it moves its splitter by percent
			{
				object view = monoView.GetValue(propertyGrid);
				view.GetType().GetProperty("SplitterPercent", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(view, (double)x / propertyGrid.Width, null);
				return;
			}
			object obj = typeof(PropertyGrid).InvokeMember("gridView",
			   BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField, null, propertyGrid, null);

			// "MoveSplitterTo",
			obj.GetType().InvokeMember(
				"MoveSplitterTo",
				BindingFlags.Instance | BindingFlags.InvokeMethod |
						BindingFlags.NonPublic, null, obj, new object[] { x });

		}

		/// <summary>
		/// Applies the access level. Below 1, saving, editing, the notes box and every table are
		/// disabled. At 1, the preempt tables and the transit and coordination tables are disabled.
		/// At 2, only the transit and coordination set is disabled. At 3 or above, nothing is
		/// changed. Each table is found by mapping its data type through dataMapping to an index in
		/// controls.
		/// </summary>
		private void SetLevel()
		{	
			if(level < 1)
			{
				okButton.Enabled = false;
				saveAstoolStripMenuItem.Enabled = false;
				newFileToolStripMenuItem.Enabled = false;
				propertyGrid1.Enabled = false;
				propertyGrid2.Enabled = false;
				notesToolStripMenuItem.Enabled = false;
				toolStripComboBox2.Enabled = false;
				toolStripTextBox1.Enabled = false;
				frequencyToolStripMenuItem.Enabled = false;
				foreach(NodeTable tbl in controls)
					tbl.Disable();
			}
			else if(level<2)
			{
				controls[dataMapping[typeof(Preempt)]].Disable();
				controls[dataMapping[typeof(TrackClearance)]].Disable();
				controls[dataMapping[typeof(PreemptExit)]].Disable();
				controls[dataMapping[typeof(PreemptInputs)]].Disable();

				controls[dataMapping[typeof(TransitPriority)]].Disable();
				controls[dataMapping[typeof(Coordination)]].Disable();
				controls[dataMapping[typeof(CoordinatedGreenTime)]].Disable();
				controls[dataMapping[typeof(FreeRunPriority)]].Disable();
				controls[dataMapping[typeof(TransitGreenTime)]].Disable();
				controls[dataMapping[typeof(TransitDetector)]].Disable();
			}
			else if(level<3)
			{
				controls[dataMapping[typeof(TransitPriority)]].Disable();
				controls[dataMapping[typeof(Coordination)]].Disable();
				controls[dataMapping[typeof(CoordinatedGreenTime)]].Disable();
				controls[dataMapping[typeof(FreeRunPriority)]].Disable();
				controls[dataMapping[typeof(TransitGreenTime)]].Disable();
				controls[dataMapping[typeof(TransitDetector)]].Disable();
			}
		}
		#endregion

		/// <summary>
		/// Walks the tree depth first and collects the table of each checked node, a parent before
		/// its children. An unchecked parent is still searched, and nodes without a table are
		/// skipped.
		/// </summary>
		private List<NodeTable> getSelectedTables(TreeNode node)
		{
			List<NodeTable> list = new List<NodeTable>();

			if (node.Checked && this.GetTableFromNode(node) != null)
			{	
				list.Add(this.GetTableFromNode(node));
			}

			if (node.Nodes.Count > 0)
			{
				foreach (TreeNode child in node.Nodes)
				{
					list.AddRange(getSelectedTables(child));
				}
			}
			return list;
		}

		# region SIGNAL PHASE/Sequences indexing and control
		/// <summary>
		/// VISSIM's Signal groups are NOT centrally numbered,
		/// but per controller index. Looks up the phase number
		/// for a signal group number.
		/// </summary>
		/// <param name="sgNum"></param>
		/// <returns></returns>
		public int FindVissimSGIdx(int sgNum)
		{
			// Returns the 1-based phase number, so a stored PhaseIndex of 0 gives 1. It returns -1
			// when the signal group is unknown or marked as not existing.
			if (!vissimData.ContainsKey(sgNum) ||
				false == vissimData[sgNum].exists)
				return -1;
			return vissimData[sgNum].PhaseIndex + 1;
		}
		/// <summary>
		/// Use Phase Idx to get sg number
		/// </summary>
		/// <param name="pIdx"></param>
		/// <returns></returns>
		public int FindVissimSGFromPhaseIdx(int pIdx)
		{
			// Linear search that returns the first key, in dictionary enumeration order, whose
			// stored PhaseIndex equals pIdx, with no +1 offset. It returns -1 when none match.
			foreach (int key in vissimData.Keys)
			{
				if (vissimData[key].PhaseIndex == pIdx)
					return key;
			}
			return -1;
		}
		#endregion

		#region SCREEN MANIPULATION/MENUS

		/// <summary>
		/// When the view is checked, the saved width and minimum size are restored. When unchecked,
		/// Panel1MinSize is cleared first so the zero SplitterDistance is not below the minimum.
		/// </summary>
		private void viewTreeviewMenuItem_Click(object sender, EventArgs e)
		{
			if (this.viewTreeviewMenuItem.CheckState == CheckState.Checked)
			{
				this.splitContainer1.SplitterDistance = this.treeWidth;
				this.splitContainer1.Panel1MinSize = this.minTreeWidth;
			}
			else
			{
				this.splitContainer1.Panel1MinSize = 0;
				this.splitContainer1.SplitterDistance = 0;
			}
		}

		private void viewMessagesMenuItem_Click(object sender, EventArgs e)
		{
			// The collapsed strip is 24 px when messages are shown and 0 px when hidden. The split
			// container absorbs the difference. For example, unchecking with panel3 at 24 px grows
			// splitContainer1 by 24 and shrinks panel3 to 0.
			collapsedMessagesHeight = (viewMessagesMenuItem.CheckState == CheckState.Checked) ? 24 : 0;
			if (!messagingExpanded)
			{
				this.splitContainer1.Height += panel3.Height - collapsedMessagesHeight;
				panel3.Height = collapsedMessagesHeight;
			}
		}

		private void vScrollBar_Scroll(object sender, ScrollEventArgs e)
		{
		}

		/// <summary>
		/// Each step has its own try block, so a failure in one is logged to the message list and
		/// does not stop the later steps. This is also called directly by the resize handlers to
		/// re-lay out the tables.
		/// </summary>
		private void vScrollBar_ValueChanged(object sender, EventArgs e)
		{
			if (this.CurrentTable != null)
			{
				try
				{
					this.CurrentTable.updateGrid();
					this.CurrentTable.grid_cleanup();
				}
				catch (Exception ex)
				{
					if (MessageContainer != null)
						MessageContainer.MessageList.Add("OBLENOR::vScrollBar_ValueChanged(line=3264)", ex.Message, ClearLevel.OnExit);
				}
			}
			#region VISUAL STYLE/WIDGETRY
			try
			{
				// Shifts the first table up by the scroll amount: a scroll value of 100 puts
				// BasicTable at y = -100.
				if (this.BasicTable != null)
					this.BasicTable.yLoc = -this.PanelScrollBar.Value;
			}
			catch (Exception ex)
			{
				if (MessageContainer != null)
					MessageContainer.MessageList.Add("OBLENOR::vScrollBar_ValueChanged(line=3273)", ex.Message, ClearLevel.OnExit);
			}
			#endregion
			try
			{
				UpdateTablePositionsAfterNode(null);
			}
			catch (Exception ex)
			{
				if (MessageContainer != null)
					MessageContainer.MessageList.Add("OBLENOR::vScrollBar_ValueChanged(line=3280)", ex.Message, ClearLevel.OnExit);
			}
		}

		/// <summary>
		/// Leaves room for the scroll bar plus a 2 px margin when it is shown, and only the margin
		/// when it is hidden.
		/// </summary>
		private void vScrollBar_VisibleChanged(object sender, EventArgs e)
		{
			if(this.vScrollBar.Visible)
				this.panel2.Width = this.splitContainer1.Panel2.Width - (this.vScrollBar.Width + 2);
			else
				this.panel2.Width = this.splitContainer1.Panel2.Width - 2;
		}
		#region VERTICAL SCROLL BARS/WIDGETS

		/// <summary>
		/// set vscrollbar height & vis
		/// </summary>
		public void CheckAndUpdateIfVScrollBarNeeded()
		{
			// Shows the scroll bar only when the total table height exceeds panel2's height.
			// LargeChange equals the visible height, so one page is one screenful. The value is
			// then pulled back so the view does not run past the data. For example, with a total
			// of 800, a panel of 300 and a value of 600, the value becomes 500. With a total of
			// 200, the value becomes 0.
			int diff = GetTablesExtentsHeight();
			PanelScrollBar.Visible = (diff > this.panel2.Height);
			PanelScrollBar.SuspendLayout();
			PanelScrollBar.Minimum = 0;
			PanelScrollBar.Maximum = diff;
			PanelScrollBar.LargeChange = this.panel2.Height;
			PanelScrollBar.SmallChange = 22//pixel width & height of single scroll
				;
			// readjust vscroll value to end of data (and resize down as needed)
			if (PanelScrollBar.Value + PanelScrollBar.LargeChange > diff)
			{
				if(PanelScrollBar.Minimum > diff - PanelScrollBar.LargeChange)
					PanelScrollBar.Value = PanelScrollBar.Minimum;
				else
					PanelScrollBar.Value = diff - PanelScrollBar.LargeChange;
			}
			PanelScrollBar.ResumeLayout();
		}
		#endregion

		# region EVENT ROUTERS/ACCEPT and LOAD
		/// <summary>
		/// Refreshes the current grid, fits panel2 to the new height, and recomputes the scroll bar
		/// before setting the width so its visibility is known. It then replays the scroll handler
		/// to reposition the tables.
		/// </summary>
		private void splitContainer1_Panel1_Resize(object sender, System.EventArgs e)
		{
			if (this.CurrentTable != null)
			{
				this.CurrentTable.updateGrid();
				this.CurrentTable.grid_cleanup();
			}

			this.panel2.Height = this.splitContainer1.Panel2.Height;
			CheckAndUpdateIfVScrollBarNeeded();

			if (this.PanelScrollBar.Visible)
				panel2.Width = this.splitContainer1.Panel2.Width - (PanelScrollBar.Width + 2);
			else
				panel2.Width = this.splitContainer1.Panel2.Width;
			vScrollBar_ValueChanged(this, new EventArgs());
		}

		/// <summary>
		/// Repeats the Panel1 resize steps for Panel2.
		/// </summary>
		private void splitContainer1_Panel2_Resize(object sender, EventArgs e)
		{
			if (this.CurrentTable != null)
			{
				this.CurrentTable.updateGrid();
				this.CurrentTable.grid_cleanup();
			}

			this.panel2.Height = this.splitContainer1.Panel2.Height;
			CheckAndUpdateIfVScrollBarNeeded();

			if (this.PanelScrollBar.Visible)
				panel2.Width = this.splitContainer1.Panel2.Width - (PanelScrollBar.Width + 2);
			else
				panel2.Width = this.splitContainer1.Panel2.Width;
			vScrollBar_ValueChanged(this, new EventArgs());
		}

		/// <summary>
		/// Applies the embedded basic.ini to every top-level tree node, then rereads the window
		/// settings from that same INI. On any failure it shows a dialog, resets the expanding flag
		/// and logs the message.
		/// </summary>
		private void basicViewToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Stream iniFile = Assembly.GetExecutingAssembly().GetManifestResourceStream("RenreTor.Graphics.basic.ini");
			try
			{
				INIFileIO ini = new INIFileIO(iniFile);
				foreach (TreeNode node in this.treeView1.Nodes)
				{
					loadNodes(node, ini);
				}
				// Read the Window from our INI file since it seems to get destroyed when you do a
				// Basic view!
				loadWindowSettings(ini,false);
			}
			catch (Exception ex)
			{
				MessageBox.Show("There was an error loading basic settings","Basic View Load Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				expanding = false;
				if (this.Messenger != null)
					this.Messenger.WriteMessage(ErrorLevel.Error, ex.Message,"OBLENOR::basicViewToolStripMenuItem_Click()");
			}
		}
		/// <summary>
		/// Opening the menu refreshes the current table's grid with updateGrid and then
		/// grid_cleanup.
		/// </summary>
		private void fileToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if(this.CurrentTable != null)
			{
				this.CurrentTable.updateGrid();
				this.CurrentTable.grid_cleanup();
			}
		}

		private void viewMenuItem_Click(object sender, EventArgs e)
		{
			if(this.CurrentTable != null)
			{
				this.CurrentTable.updateGrid();
				this.CurrentTable.grid_cleanup();
			}
		}

		private void helpToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if(this.CurrentTable != null)
			{
				this.CurrentTable.updateGrid();
				this.CurrentTable.grid_cleanup();
			}
		}
		#endregion


		# region Preview button event handlers
		private void treeView1_MouseDown(object sender, MouseEventArgs e)
		{
			try
			{
				// GetNodeAt gives null over empty space, so reading Text throws. The catch then
				// falls back to the "Tree View" keyword.
				helpProvider1.SetHelpKeyword(treeView1, treeView1.GetNodeAt(e.X, e.Y).Text);
			}
			catch
			{
				helpProvider1.SetHelpKeyword(treeView1, "Tree View");
			}
		}

		/// <summary>
		/// Toggles the property grid between 20 px and 100 px. The grid's bottom stays at button4's
		/// top, button2 sits right above the grid, and the tree ends at button2. For example, with
		/// button4 at y=500 and an expanded 100 px grid, the grid starts at y=400.
		/// </summary>
		private void button2_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left) return;

            if (this.CurrentTable != null)
			{
				this.CurrentTable.updateGrid();
				this.CurrentTable.grid_cleanup();
			}

			if (propertiesExpanded)
			{
				Directory.SetCurrentDirectory(Application.StartupPath);

				button2.Image = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("RenreTor.Graphics.expandplus.ico"));
				button2.ImageAlign = ContentAlignment.MiddleRight;
				propertyGrid1.Size = new Size(propertyGrid1.Parent.Width,20);
				propertyGrid1.Location = new Point(propertyGrid1.Location.X, button4.Location.Y - propertyGrid1.Height);
				button2.Location = new Point(button2.Location.X, propertyGrid1.Location.Y - button2.Height);
				propertiesExpanded = false;
			}
			else
			{
				Directory.SetCurrentDirectory(Application.StartupPath);

				button2.Image = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("RenreTor.Graphics.collapseminus.ico"));
				button2.ImageAlign = ContentAlignment.MiddleRight;
				propertyGrid1.Size = new Size(propertyGrid1.Width,100);
				propertyGrid1.Location = new Point(propertyGrid1.Location.X, button4.Location.Y - propertyGrid1.Height);
				button2.Location = new Point(button2.Location.X, propertyGrid1.Location.Y - button2.Height);
				propertiesExpanded = true;
			}
			treeView1.Height = button2.Location.Y;
		}

		/// <summary>
		/// A right click refreshes the grid and opens the pattern menu at the click point.
		/// </summary>
		private void button2_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Right) return;

			if (this.CurrentTable != null)
			{
				this.CurrentTable.updateGrid();
				this.CurrentTable.grid_cleanup();
			}

			contextMenuStrip1.Show(button2, e.Location);
		}

		private void contextMenuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			string input = e.ClickedItem.Text;

			// The pattern number is taken from the last character only, so "Pattern 3" sets
			// currPattern to 3. The button label then shows the choice.
			if (Regex.IsMatch(input, @"Pattern [0-8]"))
			{
				int.TryParse(input.Substring(input.Length - 1), out currPattern);
				SelectPattern();
				button2.Text = input;
			}
			else if (input.Equals("Free Running"))
			{
				SelectBaseTiming();
				button2.Text = input;
			}
			else
			{
				// Menu items that match neither case are ignored.
				return;
			}
		}

		/// <summary>
		/// A cancelled dialog or an empty file name leaves the tables untouched.
		/// </summary>
		private void importTSPParametersToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if(
				openFileDialog1.ShowDialog() != DialogResult.OK || 
				openFileDialog1.FileName == "") return;
			importTSP(openFileDialog1.FileName);
		}

		/// <summary>
		/// Reads seven TSP-related tables from one Reader in a fixed order. A failed Load becomes
		/// an IOException. Any exception is logged with the file name and gives false, and tables
		/// read before the failure keep their new values.
		/// </summary>
		public bool importTSP(string fileName)
		{
			try
			{
				Reader reader = new Reader();

				if(reader.Load(fileName))
				{
					controls[dataMapping[typeof(TransitPriority)]].readFromFile(reader);
					controls[dataMapping[typeof(TransitGreenTime)]].readFromFile(reader);
					controls[dataMapping[typeof(FreeRunPriority)]].readFromFile(reader);
					controls[dataMapping[typeof(Coordination)]].readFromFile(reader);
					controls[dataMapping[typeof(CoordinatedGreenTime)]].readFromFile(reader);
					controls[dataMapping[typeof(TransitGlobals)]].readFromFile(reader);
					controls[dataMapping[typeof(TransitDetector)]].readFromFile(reader);
				}
				else throw new IOException("Cannot read " + fileName);
				return true;
			}
			catch (Exception ex)
			{
				if (this.Messenger != null)
					this.Messenger.WriteMessage(ErrorLevel.Error, ex.Message, "OBLENOR::importTSP(" + fileName + ")");
				return false;
			}
		}

		#region DRAG DROP handling
		/// <summary>
		/// this gets called to import a file, incoming filename is set by the drag events
		/// </summary>
		private void OBLENOR_DragDrop(object sender, DragEventArgs e)
		{
			// incomingFilename is set by DragEnter. A drop is ignored when no name was accepted or
			// the file no longer exists.
			if (incomingFilename.Length <= 0 || !File.Exists(incomingFilename)) return;
			// Splits the name at the last directory separator. A separator at index 0 or at the
			// very end is rejected. For example, "C:\data\x.rbc" gives the folder "C:\data" and
			// the name "x.rbc".
			int idx = incomingFilename.LastIndexOf(Path.DirectorySeparatorChar);
			if (idx <= 0 || idx >= incomingFilename.Length - 1) return;

			string pathName = incomingFilename.Substring(0, idx);
			this.FileName = incomingFilename.Substring(idx + 1);

			// Unsaved changes are detected by joining every table's FindChanges text. Non-empty
			// text means changes, and answering Yes saves first. The dropped file opens either
			// way.
			string text = "";
			foreach (NodeTable tbl in controls)
				text += tbl.FindChanges();
			if (text.Length > 0 && DialogResult.Yes == MessageBox.Show(
				"You have unsaved changes.  Do you wish to save before leaving?",
				"Warning!",
				MessageBoxButtons.YesNo))
			{
				saveFileToolStripMenuItem_Click(saveSettingsToolStripMenuItem1, new EventArgs());
			}

			// The current directory is switched to the file's folder for the open, then moved to
			// DefaultPath when one is set.
			PathName = pathName;
			if (PathName != "") Environment.CurrentDirectory = PathName;
			openFile(PathName + "\\" + FileName);
			if (DefaultPath != "") Environment.CurrentDirectory = DefaultPath;
		}

		/// <summary>
		/// Accepts the drag only when Copy is allowed and exactly one file is dragged. Its name
		/// must be longer than 4 characters and end in ".rbc", case-insensitively, so "a.RBC"
		/// passes. Any other drag leaves incomingFilename empty, so the drop does nothing.
		/// </summary>
		private void OBLENOR_DragEnter(object sender, DragEventArgs e)
		{
			incomingFilename = "";
			if ((e.AllowedEffect & DragDropEffects.Copy) != DragDropEffects.Copy) return;

			string[] names = (string[])e.Data.GetData(DataFormats.FileDrop); // Mono hands "FileNameW" over as one string
			if (names == null || names.Length != 1) return;

			incomingFilename = names[0];
			if (incomingFilename.Length <= 4) return;
			if (incomingFilename.Substring(incomingFilename.Length - 4).ToLower().Equals(".rbc"))
				e.Effect = DragDropEffects.Copy;
			else
				incomingFilename = "";
		}

		/// <summary>
		/// Clearing the name on leave keeps a later drop from reusing a stale file.
		/// </summary>
		private void OBLENOR_DragLeave(object sender, EventArgs e)
		{
			incomingFilename = "";
		}
		#endregion
		#region Misc functions

		/// <summary>
		/// Recomputes force-off splits for patterns 1 to 8, skipping any pattern that is null.
		/// </summary>
		public void recalcForceOffs()
		{
			Pattern pat;
			for (int i = 1; i <= 8; ++i)
				if ((pat = GetPattern(i)) != null)
					pat.setForceOffSplits();
		}

		#endregion // misc.functions

		#endregion

		#endregion // GUI SCREEN WIDGET INITIALIZER, SCREEN MANIPULATION

		#region Revert
		/// <summary>
		/// An unchanged file only shows a notice. With changes, the tables are reverted only after
		/// a Yes answer.
		/// </summary>
		private void revertToolStripMenuItem_Click(object sender, EventArgs e)
		{
			string text = "";
			foreach (NodeTable tbl in controls)
				text += tbl.FindChanges();

			if (text.Length == 0)
				System.Windows.Forms.MessageBox.Show("File is unchanged.");
			else if (MessageBox.Show("All unsaved changes will be lost, do you want to continue?", "Save Needed", MessageBoxButtons.YesNo) != DialogResult.Yes)
				return;
			else
				revertTables();
		}
		#endregion // Revert

        #region PREVIEW (dialog event handler)
        private void previewButton_Click(object sender, EventArgs e)
		{
			// Does nothing when no handler is attached.
			OnPreviewClicked?.Invoke(this);
		}

		private void OBLENOR_Shown(object sender, EventArgs e)
		{
			okButton.Enabled = true;
			okButton.Visible = true;
			cancelButton.Enabled = true;
			cancelButton.Visible = true;

			if (ShowPreviewButton)
			{
				// With Preview shown, OK goes left of Preview by the same gap that separates
				// Preview from Cancel. For example, Preview at x=400 and Cancel at x=480 put OK at
				// x=320.
				okButton.Location = new System.Drawing.Point(previewButton.Location.X - (cancelButton.Location.X - previewButton.Location.X), previewButton.Location.Y);
			}
			else
			{
				okButton.Location = previewButton.Location;
			}
		}
		#endregion // PREVIEW

		public void InitBasedOnParentApp(bool parentIsVISSIM)
		{
			if (parentIsVISSIM)
				openFileToolStripMenuItem.ToolTipText = "Loads an RBC File and associates it with SGs existing in VISSIM if possible";
			else
				openFileToolStripMenuItem.ToolTipText = "Loads an RBC File and associates it with SGs existing in VISUM if possible";
		}

		#region event handlers for Notes textbox (whether in menu or not, and whether dialog is VISSIM or VISUM)
		/// <summary>
		/// Reruns the warning and error checks when the notes change; it is a no-op without a
		/// message container.
		/// </summary>
		private void validateNoteBox()
		{
			if (this.MessageContainer == null) return;
			this.MessageContainer.WarningsList.CheckForAnyWarnings("OBLENOR::validateNoteBox()");
			this.MessageContainer.ErrorsList.CheckForAnyErrors("OBLENOR::validateNoteBox()");
		}

		private void toolStripTextBox1_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter arrives as either a carriage return or a line feed, and both trigger
			// validation.
			if (e.KeyChar == '\n' || e.KeyChar == '\r')
			{
				validateNoteBox();
			}
		}

		private void toolStripTextBox1_Leave(object sender, EventArgs e)
		{
			validateNoteBox();
		}
		#endregion

		private static string treeNodeSection = "Checked Tables";
		private static string windowsection = "Window Size and Position";
		private static string GuiSection = "GUI Parameters";
	}

    #region Back Up

    /// <summary>
    /// Copies SourceFile into a sibling backup named by GetBackupName.
    /// </summary>
    public class BackupMgr
    {
        private string srcFile = "";
        private string bkFile = "";

        /// <summary>
        /// Setting the source also recomputes the backup name.
        /// </summary>
        public string SourceFile
        {
            get { return srcFile; }
            set
            {
                srcFile = value;
                bkFile = GetBackupName();
            }
        }

        /// <summary>
        /// Returns false without writing anything when the source is missing. Otherwise it reads
        /// the whole file into memory and writes it over any existing backup, since FileMode.Create
        /// truncates. The finally block closes both streams even when the copy throws, and the
        /// exception then reaches the caller.
        /// </summary>
        public bool Backup()
        {
            bkFile = GetBackupName();
            FileStream source, backup = null;
            if (!File.Exists(srcFile)) return false;
            source = new FileStream(srcFile, FileMode.Open, FileAccess.Read);
            try
            {
                backup = new FileStream(bkFile, FileMode.Create, FileAccess.Write);
                BinaryReader readerSource = new BinaryReader(source);
                BinaryWriter writerBkup = new BinaryWriter(backup);
                source.Position = 0;
                backup.Position = 0;

                source.Seek(0, SeekOrigin.End);
                int len = (int)source.Position;
                source.Position = 0;

                byte[] arr = new byte[len];
                arr = readerSource.ReadBytes(len);
                writerBkup.Write(arr);
            }
            finally
            {
                source.Close();
                if (backup != null) backup.Close();
            }
            return true;
        }

        /// <summary>
        /// assumption is the filename.ext w/ ".rbc" extension format
        /// </summary>
        /// <returns></returns>
        private string GetBackupName()
        {

            // Drops the last four characters when the name is at least five long, then appends
            // ".rbc.bak". For example, "plan.rbc" becomes "plan.rbc.bak", while the 4-character
            // name "abcd" becomes "abcd.rbc.bak".
            bkFile =
                (srcFile.Length >= 5 ? srcFile.Substring(0, srcFile.Length - 4) : srcFile) //trim ".rbc"
                + ".rbc.bak";
            return bkFile;
        }
    }
    #endregion // Backup
}
