/*
 * Edits preemption dwell and exit signal-group permits in two grids with one column per preempt.
 * The first grid has the dwell vehicle, pedestrian and overlap rows, and the second has the exit
 * vehicle and pedestrian rows. The live values sit in vars, and bVars is a snapshot taken on read
 * and write that revert restores. readFromFile pushes each permit list into its row, and
 * writeToFile pulls the rows back before writing. Cell edits go through grid_CellUpdate and
 * grid2_CellUpdate, which copy the list box selection into the cell and its permit list, then run
 * validation.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;

namespace RenreTor
{
	public class PreemptExit : DualNodeTable
	{
		#region Properties

		public List<bool[]> DwellVehPermit { get { return vars.DwellVehPermit; } set { vars.DwellVehPermit = value; } }
		public List<bool[]> DwellPedPermit { get { return vars.DwellPedPermit; } set { vars.DwellPedPermit = value; } }
		public List<bool[]> DwellOvlPermit { get { return vars.DwellOvlPermit; } set { vars.DwellOvlPermit = value; } }

		public List<bool[]> ExitVehPermit { get { return vars.ExitVehPermit; } set { vars.ExitVehPermit = value; } }
		public List<bool[]> ExitPedPermit { get { return vars.ExitPedPermit; } set { vars.ExitPedPermit = value; } }

		public int PreemptSize { get { return vars.PreemptSize; } }

		#endregion

		#region Data

		/// <summary>
		/// addColumns and addColumns2 each refill this array with new column objects, because a
		/// DataGridView column can belong to only one grid. PreemptSize must stay within its length
		/// of 10.
		/// </summary>
		ExtendedDGVColumn[] preempts = new ExtendedDGVColumn[10]; // just 1 set since they are synchronized. This is count of columns
		int[] preemptNums = new int[16];

		/// <summary>
		/// vars holds the edited values. bVars is the copy that revert restores and that
		/// GetStoredValueAsString reads when ver is false.
		/// </summary>
		VarsPreemptExit vars = new VarsPreemptExit();
		VarsPreemptExit bVars = new VarsPreemptExit();

		#endregion

		#region Construction

		public PreemptExit(Panel p, OBLENOR mParent)
			: base(p, mParent)
		{
			setupListBox(p, sgList);
			setupListBox(p, sgList2);

			editGridSetup();

			p.Controls.Add(gridLabel2); // Must add after editGridSetup since this needs to be behind
			setupDG2(p);     

			gridLabel.Text = "Dwell";
			gridLabel2.Text = "Exit";

			grid.Name = "exitGrid1";
			grid2.Name = "exitGrid2";

			grid.TopLeftHeaderCell.Value = "Preempt Number";
			grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
			grid2.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;

			grid.CellClick += new DataGridViewCellEventHandler(grid_CellClick);
			grid.CellEnter += new DataGridViewCellEventHandler(grid_CellEnter);
			grid.Scroll += new ScrollEventHandler(grid_Scroll);

			grid2.OnGotFocusExt += new EventHandler(grid_OnGotFocus);
			grid2.OnLostFocusExt += new EventHandler(grid_OnLostFocus);
			grid2.OnLeaveExt += new EventHandler(grid_OnLeave);
			grid2.OnMouseDoubleClickExt += new MouseEventHandler(grid_OnMouseDoubleClick);
			grid2.CellClick += new DataGridViewCellEventHandler(grid2_CellClick);
			grid2.CellEnter += new DataGridViewCellEventHandler(grid2_CellEnter);
			grid2.CellValueChanged += new DataGridViewCellEventHandler(grid2_CellEndEdit);
			grid2.Scroll += new ScrollEventHandler(grid2_Scroll);

			extendButton = new Button();
			extendButton.Name = "extendButton_PreemptExit";
			// Starts at column index 3, the same four-column view that clear restores.
			currLastColDisplayed = 3;
			// Loads the button icon from an embedded resource, so this name must match the
			// manifest resource exactly.
			extendButton.Image = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("RenreTor.Graphics.expandplus.ico"));
			extendButton.Click += new EventHandler(extendButton_Click);
			extendButton.Location = new Point(grid.Location.X + panelWidth, grid.Location.Y);
			extendButton.Size = new Size(20, grid.Height);
			extendButton.Visible = false;

			// Scans backward and removes at most one earlier control with the same name, ignoring
			// case, so rebuilding on the same panel leaves a single extend button.
			for (int i = p.Controls.Count - 1; i >= 0; i--)
				if (p.Controls[i].Name.Equals(extendButton.Name, StringComparison.CurrentCultureIgnoreCase))
				{
					p.Controls.RemoveAt(i);
					break;
				}

			p.Controls.Add(extendButton);
		}

		/// <summary>
		/// Fills the list box with the signal-group choices for the row. Pedestrian rows use
		/// pedsgNums, overlap rows use overlapNums, and any other header uses sgNums. A positive
		/// entry shows its number, and -1 shows "D" plus its 1-based slot, so slot 2 holding -1
		/// shows "D3". Zero and other negative values are left out.
		/// </summary>
		protected override void setListBox(string rowHeader, ListBoxExt lb)
		{
			lb.Items.Clear();
			// Every branch below switches this to MultiExtended, so One only lasts until the
			// switch runs.
			lb.SelectionMode = SelectionMode.One;

			switch (rowHeader)
			{
				case "Dwell Ped SGs":
				case "Exit Ped SGs":
					lb.SelectionMode = SelectionMode.MultiExtended;
					for (int i = 0; i < 16; i++)
					{
						if (pedsgNums[i] > 0)
							lb.Items.Add(pedsgNums[i].ToString());
						else if (pedsgNums[i] == -1)
							lb.Items.Add("D" + (i + 1));
					}
					// CollectionMap points at the same array the items were drawn from.
					lb.CollectionMap = pedsgNums;
					break;
				case "Dwell Ovl SGs":
				case "Exit Ovl SGs":
					lb.SelectionMode = SelectionMode.MultiExtended;
					for (int i = 0; i < 16; i++)
					{
						if (overlapNums[i] > 0)
							lb.Items.Add(overlapNums[i].ToString());
						else if (overlapNums[i] == -1)
							lb.Items.Add("D" + (i + 1));
					}
					lb.CollectionMap = overlapNums;
					break;
				default:
					lb.SelectionMode = SelectionMode.MultiExtended;
					for (int i = 0; i < 16; i++)
					{
						if (sgNums[i] > 0)
							lb.Items.Add(sgNums[i].ToString());
						else if (sgNums[i] == -1)
							lb.Items.Add("D" + (i + 1));
					}
					lb.CollectionMap = sgNums;
					break;
			}
		}

		/// <summary>
		/// Builds PreemptSize columns with 1-based headers. Columns past lastColumnDisplayed start
		/// hidden, so with the value 3, columns 0–3 show and 4 onward are hidden. columnsDisplayed
		/// counts hidden columns too.
		/// </summary>
		protected override void addColumns()
		{
			for (int i = 0; i < PreemptSize; ++i)
			{
				preempts[i] = new ExtendedDGVColumn();
				preempts[i].HeaderText = (i + 1).ToString();
				preempts[i].Name = "preempt" + (i + 1);
				preempts[i].SortMode = DataGridViewColumnSortMode.NotSortable;	// can't sort them due to the top left cell not changing
				preempts[i].Width = 38;
				preempts[i].MinimumWidth = 38;
				preempts[i].Resizable = DataGridViewTriState.False;
				columnsDisplayed++;
				if (i > lastColumnDisplayed) preempts[i].Visible = false;
			}

			grid.Columns.AddRange(preempts);
		}

		/// <summary>
		/// Builds the same layout for grid2 under "preempt2N" names, replacing the references in
		/// preempts with fresh objects.
		/// </summary>
		protected override void addColumns2()
		{
			for (int i = 0; i < PreemptSize; ++i)
			{
				preempts[i] = new ExtendedDGVColumn();
				preempts[i].HeaderText = (i + 1).ToString();
				preempts[i].Name = "preempt2" + (i + 1);
				preempts[i].SortMode = DataGridViewColumnSortMode.NotSortable;	// can't sort them due to the top left cell not changing
				preempts[i].Width = 38;
				preempts[i].MinimumWidth = 38;
				preempts[i].Resizable = DataGridViewTriState.False;
				columnsDisplayed++;
				if (i > lastColumnDisplayed) preempts[i].Visible = false;
			}

			grid2.Columns.AddRange(preempts);
		}

		/// <summary>
		/// Rows are later located by casting PreemptExit1RowNames values to indices, so the order
		/// here decides which row each enum value reaches.
		/// </summary>
		protected override void addRows()
		{
			addTextRow("Dwell Veh SGs", false);
			addTextRow("Dwell Ped SGs", false);
			addTextRow("Dwell Ovl SGs", false);
		}

		protected override void addRows2()
		{
			addTextRow2("Exit Veh SGs", false);
			addTextRow2("Exit Ped SGs", false);
		}

		/// <summary>
		/// Stores the new number in slot index and passes both the old and new numbers to validate.
		/// It covers every preempt column of the dwell and exit vehicle rows.
		/// </summary>
		public override void updateSG(int index, int SG)
		{
			int prev = sgNums[index];
			sgNums[index] = SG;

			for (int j = 0; j < PreemptSize; j++)
			{
				((ExtendedDGVCell)grid.Rows[(int)PreemptExit1RowNames.DwellVehSGs].Cells[j]).validate(prev, SG, index);
				((ExtendedDGVCell)grid2.Rows[(int)PreemptExit2RowNames.ExitVehSGs].Cells[j]).validate(prev, SG, index);
			}
		}
		public void updatePedSG(int index, int SG)
		{
			int prev = pedsgNums[index];
			pedsgNums[index] = SG;

			for (int j = 0; j < PreemptSize; j++)
			{
				((ExtendedDGVCell)grid.Rows[(int)PreemptExit1RowNames.DwellPedSGs].Cells[j]).validate(prev, SG, index);
				((ExtendedDGVCell)grid2.Rows[(int)PreemptExit2RowNames.ExitPedSGs].Cells[j]).validate(prev, SG, index);
			}
		}
		/// <summary>
		/// Touches only the first grid, because the exit grid has no overlap row.
		/// </summary>
		public void updateOvlSG(int index, int SG)
		{
			int prev = overlapNums[index];
			overlapNums[index] = SG;

			for (int j = 0; j < PreemptSize; j++)
			{
				((ExtendedDGVCell)grid.Rows[(int)PreemptExit1RowNames.DwellOVLSGs].Cells[j]).validate(prev, SG, index);
			}
		}

		/// <summary>
		/// clear resets both grids and both Vars objects before loading. CancelEdit discards any
		/// cell being edited.
		/// </summary>
		public override void readFromFile(Reader reader)
		{
			clear();

			grid.CancelEdit();
			grid2.CancelEdit();

			vars.readFromFile(reader);

			// dwells
			currentGrid = grid;
			// Before filling each row, its list box is loaded with that row's choices. A row whose
			// header is null is skipped, and currentGrid points at the grid being filled.
			if (grid.Rows[(int)PreemptExit1RowNames.DwellPedSGs].HeaderCell.Value != null)
			{
				setListBox(grid.Rows[(int)PreemptExit1RowNames.DwellPedSGs].HeaderCell.Value.ToString(), sgList);
				setPedValue((int)PreemptExit1RowNames.DwellPedSGs, DwellPedPermit, PreemptSize);
			}
			if (grid.Rows[(int)PreemptExit1RowNames.DwellVehSGs].HeaderCell.Value != null)
			{
				setListBox(grid.Rows[(int)PreemptExit1RowNames.DwellVehSGs].HeaderCell.Value.ToString(), sgList);
				setValue((int)PreemptExit1RowNames.DwellVehSGs, DwellVehPermit, PreemptSize);
			}
			if (grid.Rows[(int)PreemptExit1RowNames.DwellOVLSGs].HeaderCell.Value != null)
			{
				setListBox(grid.Rows[(int)PreemptExit1RowNames.DwellOVLSGs].HeaderCell.Value.ToString(), sgList);
				setOVLValue((int)PreemptExit1RowNames.DwellOVLSGs, DwellOvlPermit, PreemptSize);
			}

			// exits
			currentGrid = grid2;
			if (grid2.Rows[(int)PreemptExit2RowNames.ExitPedSGs].HeaderCell.Value != null)
			{
				setListBox(grid2.Rows[(int)PreemptExit2RowNames.ExitPedSGs].HeaderCell.Value.ToString(), sgList2);
				setPedValue((int)PreemptExit2RowNames.ExitPedSGs, ExitPedPermit, PreemptSize);
			}
			if (grid2.Rows[(int)PreemptExit2RowNames.ExitVehSGs].HeaderCell.Value != null)
			{
				setListBox(grid2.Rows[(int)PreemptExit2RowNames.ExitVehSGs].HeaderCell.Value.ToString(), sgList2);
				setValue((int)PreemptExit2RowNames.ExitVehSGs, ExitVehPermit, PreemptSize);
			}

			// Snapshots the loaded values so that revert returns to the file state.
			bVars.Copy(vars);
		}

		public override bool writeToFile(Writer writer)
		{
			bVars.Copy(vars);

			// EndEdit commits pending cell edits so the Get*Value calls below read them.
			grid.EndEdit();
			grid2.EndEdit();

			// dwells
			currentGrid = grid;
			DwellPedPermit = GetPedValue((int)PreemptExit1RowNames.DwellPedSGs, PreemptSize);
			DwellVehPermit = GetValue((int)PreemptExit1RowNames.DwellVehSGs, PreemptSize);
			DwellOvlPermit = GetOVLValue((int)PreemptExit1RowNames.DwellOVLSGs, PreemptSize);

			// exits
			currentGrid = grid2;
			ExitPedPermit = GetPedValue((int)PreemptExit2RowNames.ExitPedSGs, PreemptSize);
			ExitVehPermit = GetValue((int)PreemptExit2RowNames.ExitVehSGs, PreemptSize);

			// After this write, vars and bVars match again.
			vars.writeToFile(writer);

			bVars.Copy(vars);

			return true;
		}

		/// <summary>
		/// Writes vars as stored, without reading anything back from the grids.
		/// </summary>
		public override bool writeDirectToFile(Writer writer)
		{
			vars.writeToFile(writer);
			return true;
		}

		protected override void grid2_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			// keep columns expanded
			while (currLastColDisplayed < DualNodeTable.lastColumnDisplayed) extendButton_Click(new object(), new EventArgs());

			//Column Header cells
			if (e.RowIndex == -1 && e.ColumnIndex > -1)
			{
				// A header whose state is exactly Displayed, Selected and Visible keeps default
				// painting. Other column headers get a vertical gradient, row headers a horizontal
				// one, and the corner cell a diagonal one.
				if (e.State == (DataGridViewElementStates.Displayed |
					DataGridViewElementStates.Selected |
					DataGridViewElementStates.Visible)) return;
				Brush backbrush = new System.Drawing.Drawing2D.
				LinearGradientBrush(e.CellBounds, Color.White,
				SystemColors.ButtonFace,
				System.Drawing.Drawing2D.LinearGradientMode.Vertical);

				e.Graphics.FillRectangle(backbrush, e.CellBounds);
				backbrush.Dispose();
				e.Paint(e.CellBounds,
				DataGridViewPaintParts.Border |
				DataGridViewPaintParts.ContentForeground);
				// Handled stops the grid from painting the cell again over the gradient.
				e.Handled = true;
			}
			else if (e.RowIndex > -1 && e.ColumnIndex == -1) //Row Header cells
			{
				if (e.State == (DataGridViewElementStates.Displayed |
					DataGridViewElementStates.Selected |
					DataGridViewElementStates.Visible)) return;
				Brush backbrush = new System.Drawing.Drawing2D.
				LinearGradientBrush(e.CellBounds, Color.White,
				SystemColors.ButtonFace,
				System.Drawing.Drawing2D.LinearGradientMode.Horizontal);

				e.Graphics.FillRectangle(backbrush, e.CellBounds);
				backbrush.Dispose();
				e.Paint(e.CellBounds,
				DataGridViewPaintParts.Border |
				DataGridViewPaintParts.ContentBackground |
				DataGridViewPaintParts.ContentForeground);
				e.Handled = true;
			}
			else if (e.RowIndex == -1 && e.ColumnIndex == -1)
			{
				if (e.State == (DataGridViewElementStates.Displayed |
					DataGridViewElementStates.Selected |
					DataGridViewElementStates.Visible)) return;
				Brush backbrush = new System.Drawing.Drawing2D.
				LinearGradientBrush(e.CellBounds, Color.White,
				SystemColors.ButtonFace,
				System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal);

				e.Graphics.FillRectangle(backbrush, e.CellBounds);
				backbrush.Dispose();
				e.Paint(e.CellBounds,
				DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentForeground);
				e.Handled = true;
			}
		}

		// parse exit mode
		private string ParseExitMode(int i)
		{
			switch (i)
			{
				case 0:
					return "Normal";
				case 1:
					return "Next";
				case 2:
					return "In Step";
				default:
					return "Normal";
			}
		}
		private int ParseExitMode(string i)
		{
			switch (i)
			{
				case "Normal":
					return 0;
				case "Next":
					return 1;
				case "In Step":
					return 2;
				default:
					return 0;
			}
		}

		// parse Enabled
		private string ParseEnabled(int i)
		{
			if (i == 0)
				return "No";
			else
				return "Yes";
		}
		private int ParseEnabled(string i)
		{
			if (i == "Yes")
				return 1;
			else
				return 0;
		}

		// parse Priority mode
		private string ParsePriorityMode(int i)
		{
			switch (i)
			{
				case 0:
					return "None";
				case 1:
					return "High";
				case 2:
					return "Low";
				default:
					return "None";
			}
		}
		private int ParsePriorityMode(string i)
		{
			switch (i)
			{
				case "None":
					return 0;
				case "High":
					return 1;
				case "Low":
					return 2;
				default:
					return 0;
			}
		}

		// parse change phs NXT
		private string ParseChangePhsNxt(int i)
		{
			if (i == 0)
				return "No";
			else
				return "Yes";
		}
		private int ParseChangePhsNxt(string i)
		{
			if (i == "Yes")
				return 1;
			else
				return 0;
		}

		public override void clear()
		{
			// If the table is already locked, the grids are left as they are and only the Vars
			// objects are reset.
			if (!locked)
			{
				Lock();
				clear(grid);
				clear(grid2);
				UnLock();
			}

			vars.clear();
			bVars.clear();

			// When fully expanded to column index 9 and attached to a parent, the table collapses
			// back to index 3 and re-adds the extend button just right of grid2.
			if (currLastColDisplayed == 9 && Parent != null)
			{
				currLastColDisplayed = 3;
				Parent.Controls.Add(extendButton);
				PanelSize = parentPanel.Width;
				extendButton.Location = new Point(grid2.Location.X + grid2.Width + 4, grid2.Location.Y);
				Parent.Size = new Size(Parent.Width, Parent.Height);
			}
			// Resetting the static value keeps grid2_CellPainting from expanding the columns
			// again.
			lastColumnDisplayed = 3;
			currLastColDisplayed = 3;
			// Uses grid's column count for grid2 as well, which works because both grids get
			// PreemptSize columns.
			for (int i = 0; i < grid.Columns.Count; i++)
			{
				grid.Columns[i].Visible = (i <= lastColumnDisplayed);
				grid2.Columns[i].Visible = (i <= lastColumnDisplayed);
			}
		}

		public override void revert()
		{
			vars.Copy(bVars);
		}		

		#endregion

		#region Validation

		protected override void validateCell(int rowIndex, int colIndex, DataGridViewExt gr)
		{
			// Context strings such as "PreemptExit::validateCell(1, 2)" tag the warning and error
			// checks for this cell.
			setMultipleCells(rowIndex, colIndex, gr.Rows[rowIndex].Cells[colIndex].Value, gr);

			string context = "PreemptExit::validateCell(" + rowIndex + ", " + colIndex + ")";
			GUI.MessageContainer.WarningsList.CheckForAnyWarnings(context);
			GUI.MessageContainer.ErrorsList.CheckForAnyErrors(context);
		}

		/// <summary>
		/// Runs only when an update is scheduled. The finally block clears the flag, so each
		/// schedule is used once, even if an exception occurs.
		/// </summary>
		protected override void grid_CellUpdate(int rowIndex, int colIndex)
		{
			if (!isScheduledForUpdate) return;
			// Resizing uses currentGrid, while the bounds checks and cell access below use grid.
			currentGrid.Columns[colIndex].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
			try
			{
				if (rowIndex >= 0 && colIndex >= 0 && rowIndex < grid.Rows.Count && colIndex < grid.Columns.Count)
				{
					// Copies the selection from sgListCopy into the cell, then replaces the
					// matching permit entry at colIndex with the value read back from the cell.
					if (grid.Rows[rowIndex].Cells[colIndex].GetType() == typeof(ExtendedDGVCell))
					{
						((ExtendedDGVCell)grid.Rows[rowIndex].Cells[colIndex]).SetSelected(sgListCopy.SelectedItems, sgListCopy.Items);
						switch (rowIndex)
						{
							case (int)PreemptExit1RowNames.DwellVehSGs:
								DwellVehPermit[colIndex] = GetCellValue(rowIndex, colIndex, grid);
								break;
							case (int)PreemptExit1RowNames.DwellPedSGs:
								DwellPedPermit[colIndex] = GetPedCellValue(rowIndex, colIndex, grid);
								break;
							case (int)PreemptExit1RowNames.DwellOVLSGs:
								DwellOvlPermit[colIndex] = GetOVLCellValue(rowIndex, colIndex, grid);
								break;
						}
					}

					validateCell(rowIndex, colIndex, grid);
					// Clears the list box selection so the next cell starts with none selected.
					sgList.SelectedItems.Clear();
				}
			}
			catch { }
			finally
			{
				isScheduledForUpdate = false;
				string context = tableName + "::grid_CellUpdate(" + rowIndex + ", " + colIndex + ")";
				GUI.MessageContainer.WarningsList.CheckForAnyWarnings(context);
				GUI.MessageContainer.ErrorsList.CheckForAnyErrors(context);
			}
		}

		/// <summary>
		/// Same flow as grid_CellUpdate for grid2 and sgListCopy2, with no overlap row.
		/// </summary>
		protected override void grid2_CellUpdate(int rowIndex, int colIndex)
		{
			if (!isScheduledForUpdate) return;
			try
			{
				if (rowIndex >= 0 && colIndex >= 0 && rowIndex < grid2.Rows.Count && colIndex < grid2.Columns.Count)
				{
					if (grid2.Rows[rowIndex].Cells[colIndex].GetType() == typeof(ExtendedDGVCell))
					{
						((ExtendedDGVCell)grid2.Rows[rowIndex].Cells[colIndex]).SetSelected(sgListCopy2.SelectedItems, sgListCopy2.Items);
						switch (rowIndex)
						{
							case (int)PreemptExit2RowNames.ExitVehSGs:
								ExitVehPermit[colIndex] = GetCellValue(rowIndex, colIndex, grid2);
								break;
							case (int)PreemptExit2RowNames.ExitPedSGs:
								ExitPedPermit[colIndex] = GetPedCellValue(rowIndex, colIndex, grid2);
								break;
						}
					}

					validateCell(rowIndex, colIndex, grid2);
					sgList2.SelectedItems.Clear();
				}
			}
			catch { }
			finally
			{
				isScheduledForUpdate = false;
				string context = tableName + "::grid2_CellUpdate(" + rowIndex + ", " + colIndex + ")";
				GUI.MessageContainer.WarningsList.CheckForAnyWarnings(context);
				GUI.MessageContainer.ErrorsList.CheckForAnyErrors(context);
			}
		}
		#endregion

		/// <summary>
		/// When ver is true, reads the live vars, otherwise the bVars snapshot. A column beyond the
		/// list, or an unmatched row, returns "", so col 5 with 4 entries gives "".
		/// </summary>
		public override string GetStoredValueAsString(int row, int col, bool ver)
		{
			string ret = "";
			VarsPreemptExit v = ver ? vars : bVars;
			switch (row)
			{
				case (int)PreemptExit1RowNames.DwellVehSGs:
					if (v.DwellVehPermit.Count > col)
						ret = ConvertValToString(v.DwellVehPermit[col]);
					break;
				case (int)PreemptExit1RowNames.DwellPedSGs:
					if (v.DwellPedPermit.Count > col)
						ret = ConvertValToString(v.DwellPedPermit[col]);
					break;
				case (int)PreemptExit1RowNames.DwellOVLSGs:
					if (v.DwellOvlPermit.Count > col)
						ret = ConvertValToString(v.DwellOvlPermit[col]);
					break;
			}
			return ret;
		}
		public override string GetStoredValueAsString2(int row, int col, bool ver)
		{
			string ret = "";
			VarsPreemptExit v = ver ? vars : bVars;
			switch (row)
			{
				case (int)PreemptExit2RowNames.ExitVehSGs:
					if (v.ExitVehPermit.Count > col)
						ret = ConvertValToString(v.ExitVehPermit[col]);
					break;
				case (int)PreemptExit2RowNames.ExitPedSGs:
					if (v.ExitPedPermit.Count > col)
						ret = ConvertValToString(v.ExitPedPermit[col]);
					break;
			}
			return ret;
		}
	}
}
