using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;

namespace RenreTor
{
    /// <summary>
    /// Ped detectors data/grid that gets diplayed in the GUI
    /// </summary>
    public class PedDetectors : DropDownNodeTable
    {
        /// <summary>
        /// Gets or sets the detector number.
        /// </summary>
        /// <value>The detector number.</value>
        public int[] DetectorNumber
        {
            get
            {
                return vars.DetectorNumber;
            }
            set
            {
                vars.DetectorNumber = value;
            }
        }

        /// <summary>
        /// Gets or sets the call peds.
        /// </summary>
        /// <value>The call peds.</value>
        public List<bool[]> CallPeds
        {
            get 
            {
                return vars.CallPeds;
            }
            set
            {
                vars.CallPeds = value;
            }
        }

        /// <summary>
        /// Gets or sets the panel size.
        /// </summary>
        /// <value>The width of the panel.</value>
        public override int PanelSize
        {
            get
            {
                return panelWidth;
            }
            set
            {
                // The 24 px taken off leaves room for the 20 px extend button; once all columns
                // are shown there is no button and only 4 px is kept.
                if (lastColumnDisplayed != VarsPedDetectors.maxDetectors - 1)
                {
                    panelWidth = value - 24;
                    grid.Width = panelWidth;
                    extendButton.Location = new Point(grid.Location.X + grid.Width, grid.Location.Y); // draw the button
                }
                else
                {
                    panelWidth = value - 4;
                    grid.Width = panelWidth;
                }
            }
        }

        /// <summary>
        /// Gets or sets the yLoc.
        /// </summary>
        /// <value>The yLoc.</value>
        public override int yLoc
        {
            get
            {
                return gridLabel.Location.Y - 2;
            }
            set
            {
                // moves the location of the grids
                gridLabel.Location = new Point(2, value + 2);
                // The grid sits under the label with 4 px of spacing; the getter subtracts the
                // same 2 px, so reading yLoc returns the value that was set.
                grid.Location = new Point(2, value + gridLabel.Height + 4);

                // slides over the button
                if (lastColumnDisplayed != VarsPedDetectors.maxDetectors - 1)
                {
                    extendButton.Location = new Point(grid.Location.X + grid.Width, grid.Location.Y);
                }
            }
        }

        VarsPedDetectors vars = new VarsPedDetectors();
        VarsPedDetectors bVars = new VarsPedDetectors();

        ExtendedDGVColumn[] detectors = new ExtendedDGVColumn[VarsPedDetectors.maxDetectors];
        Button extendButton;
        /// <summary>
        /// Detector numbers currently in use, one entry per column with a nonzero number;
        /// validateCell uses it to keep numbers unique across columns.
        /// </summary>
        private List<int> detNum = new List<int>();
        private int lastColumnDisplayed = 7;

        /// <summary>
        /// Initializes a new instance of the <see cref="PedDetectors"/> class.
        /// </summary>
        /// <param name="p">The panel to which the data will be set.</param>
        /// <param name="mParent">The MainForm</param>
        public PedDetectors(Panel p, OBLENOR mParent)
            : base(p, mParent)
        {
            parentPanel = p;
            extendButton = new Button();
            extendButton.Name = "extendButton_PedDetectors";
            lastColumnDisplayed = 7;

            setupListBox(p, sgList);

            // add the value to the group box label
            gridLabel.Text = "Ped Detectors";

            // set the name of the grid and the row for the grid -- used for debugging
            grid.Name = "detectorGrid";
            grid.TopLeftHeaderCell.Value = "Detectors :";
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader;

            //Adding handlers
            grid.CellClick += new DataGridViewCellEventHandler(grid_CellClick);
            grid.CellEnter += new DataGridViewCellEventHandler(grid_CellEnter);
            grid.Scroll += new ScrollEventHandler(grid_Scroll);

            grid.ColumnHeadersVisible = false;

            Directory.SetCurrentDirectory(Application.StartupPath);
            // If this resource name is missing from the assembly the stream is null and
            // Image.FromStream throws, which aborts construction.
            extendButton.Image = Image.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("RenreTor.Graphics.expandplus.ico"));
            extendButton.ImageAlign = ContentAlignment.MiddleCenter;
            extendButton.Click += new EventHandler(extendButton_Click);
            extendButton.Location = new Point(grid.Location.X + grid.Width, grid.Location.Y);
            extendButton.Size = new Size(20, grid.Height);
            // Kept hidden here; Show() makes it visible only while columns remain hidden.
            extendButton.Visible = false;

            // double check for a duplicate button to avoid double buttons
            for (int i = p.Controls.Count - 1; i >= 0; i--)
            {
                if (p.Controls[i].Name.Equals(extendButton.Name, StringComparison.CurrentCultureIgnoreCase))
                {
                    p.Controls.RemoveAt(i);
                    break;
                }
            }

            p.Controls.Add(extendButton);
        }

        /// <summary>
        /// Used to obtian the height
        /// </summary>
        /// <returns></returns>
        public override int CalculateHeight()
        {
            // height should be based on how many rows are displaying and hidden columns
            return grid.Rows.Count * 22 + 3 + (horizShowing ? 18 : 0);
        }

        /// <summary>
        /// Shows this instance.
        /// </summary>
        public override void Show()
        {
            gridLabel.Show();
            extendButton.Show();
            grid.Show();
            if (lastColumnDisplayed != VarsPedDetectors.maxDetectors - 1)
            {
                extendButton.Visible = true;
                extendButton.Location = new Point(grid.Location.X + grid.Width, grid.Location.Y);
                extendButton.Height = grid.Height;
                extendButton.Width = 20;
            }
            checkHoriz();
        }

        /// <summary>
        /// Hides this instance.
        /// </summary>
        public override void Hide()
        {
            gridLabel.Hide();
            grid.Hide();
            extendButton.Hide();
        }

        /// <summary>
        /// Sets the list box with the detectors -- overrides the SG list of DropDownNodeTable
        /// </summary>
        /// <param name="RowHeader">The row header of the grid</param>
        /// <param name="colIdx">The index of the column from the grid</param>
        protected override void setListBox(string RowHeader, int colIdx)
        {
            sgList.Items.Clear();
            sgList.SelectionMode = SelectionMode.MultiExtended;
            // Positive entries list their SG number, -1 lists as D plus the 1-based slot, and 0 or
            // other negatives are left out, while CollectionMap still gets the full array.
            for (int i = 0; i < 16; i++)
            {
                if (pedsgNums[i] > 0)
                    sgList.Items.Add(pedsgNums[i] + "");
                else if (pedsgNums[i] == -1)
                    sgList.Items.Add("D" + (i + 1));
            }

            sgList.CollectionMap = pedsgNums;
        }

        /// <summary>
        /// Helper function for the colors and styles of headers -- same with  grid.
        /// </summary>
        /// <param name="sender">Who fired this event.</param>
        /// <param name="e">The arguments.</param>
        protected override void grid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Only this exact combination of flags skips the custom painting; a cell that has any
            // further state flag set is still painted with the gradients below.
            if (e.State == (DataGridViewElementStates.Displayed | DataGridViewElementStates.Selected | DataGridViewElementStates.Visible))
                return;

            if (e.RowIndex == (int)PedDetectorRows.DetectorRow && e.ColumnIndex > -1) //detectors
            {
                // A new brush is made per cell and disposed right after filling, so nothing is
                // held between paints.
                Brush b = new LinearGradientBrush(e.CellBounds, Color.White, SystemColors.ButtonFace, LinearGradientMode.Vertical);
                e.Graphics.FillRectangle(b, e.CellBounds);
                b.Dispose();
                e.Paint(e.CellBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentForeground);
                e.Handled = true;
            }
            else if (e.RowIndex == (int)PedDetectorRows.DetectorRow && e.ColumnIndex == -1) //detector number header
            {
                Brush b = new LinearGradientBrush(e.CellBounds, Color.White, SystemColors.ButtonFace, LinearGradientMode.ForwardDiagonal);
                e.Graphics.FillRectangle(b, e.CellBounds);
                b.Dispose();
                e.Paint(e.CellBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentForeground);
                e.Handled = true;

            }
            else if (e.RowIndex > 0 && e.ColumnIndex == -1) //ring headers
            {
                Brush b = new LinearGradientBrush(e.CellBounds, Color.White, SystemColors.ButtonFace, LinearGradientMode.Horizontal);
                e.Graphics.FillRectangle(b, e.CellBounds);
                b.Dispose();
                e.Paint(e.CellBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ContentForeground);
                e.Handled = true;
            }
        }

        /// <summary>
        /// The button event of the extended grid
        /// </summary>
        /// <param name="sender">the object that fired this event</param>
        /// <param name="e">the event data</param>
        void extendButton_Click(object sender, EventArgs e)
        {
            // do this stuff first because it controls the unlocking of the thing
            if (GUI != null)
            {
                // With no current table this one becomes current; otherwise the current table
                // commits its grid edits and cleans up before any columns change.
                if (GUI.CurrentTable == null)
                {
                    GUI.CurrentTable = this;
                }
                else
                {
                    GUI.CurrentTable.updateGrid(sender, new EventArgs());
                    GUI.CurrentTable.grid_cleanup();
                }
            }

            if (lastColumnDisplayed != VarsPedDetectors.maxDetectors - 1)
            {
                // Each click reveals the next four columns. Example: with lastColumnDisplayed at
                // 7, columns 8 to 11 become visible and it moves to 11.
                for (int i = lastColumnDisplayed + 1; i < lastColumnDisplayed + 5; i++)
                   grid.Columns[i].Visible = true;

                lastColumnDisplayed += 4;
            }

            // get out the button
            if (lastColumnDisplayed == VarsPedDetectors.maxDetectors - 1)
            {
                // All columns are visible, so the button is removed and PanelSize is reapplied,
                // which now uses the 4 px margin and lets the grid use the button's space.
                parentPanel.Controls.Remove(extendButton);
                PanelSize = parentPanel.Width;
            }

            checkHoriz();
        }

        /// <summary>
        /// Creates the columns -- overrides a empty routine
        /// </summary>
        protected override void addColumns()
        {
            // add 16 columns
            for (int i = 0; i < VarsPedDetectors.maxDetectors; i++)
            {
                detectors[i] = new ExtendedDGVColumn();
                detectors[i].HeaderText = " ";
                detectors[i].Name = "detector" + (i + 1);
                detectors[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                detectors[i].Width = 38;
                detectors[i].MinimumWidth = 38;
                detectors[i].Resizable = DataGridViewTriState.False;
                columnsDisplayed++;

                // Columns past lastColumnDisplayed start hidden; columnsDisplayed still counts
                // every created column.
                if (i > lastColumnDisplayed)
                    detectors[i].Visible = false;
            }

            // add the columns in the grid
            grid.Columns.AddRange(detectors);
        }

        /// <summary>
        /// Adds the rows to the grid -- overrides a empty routine
        /// </summary>
        protected override void addRows()
        {
            // add the simple boolean
            addTextRow("Detector Number", true);
            addTextRow("Call Peds", false);
        }

        #region updates

        /// <summary>
        /// Updates the SG with the selected value.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="SG">The SG.</param>
        public override void updateSG(int index, int SG)
        {
            // do not need this
        }

        public void updatePedSG(int index, int SG)
        {
            // The previous SG is read before it is overwritten, so each cell can be validated
            // going from the old value to the new one.
            int sgNum = pedsgNums[index];
            
            // assign the new SG to the buffer
            pedsgNums[index] = SG;

            // validate all cells in the row if there are columns
            for (int i = 0; i < grid.Columns.Count; i++)
                ((ExtendedDGVCell)grid.Rows[(int)PedDetectorRows.PedsRow].Cells[i]).validate(sgNum, SG, index);
        }

        #endregion

        #region reading/writng

        /// <summary>
        /// Clears the table
        /// </summary>
        public override void clear()
        {
            // clear the grid itself
            if (!locked)
            {
                Lock();
                clear(grid);
                UnLock();
            }

            // clear the local buffers
            detNum.Clear();
            vars.clear();
            bVars.clear();

            // When every column was shown, the button had been removed from the panel, so it is
            // put back and the grid gives up its width again before the columns are reset.
            if (lastColumnDisplayed == VarsPedDetectors.maxDetectors - 1 && Parent != null)
            {
                Parent.Controls.Add(extendButton);
                grid.Width -= extendButton.Width;
                extendButton.Location = new Point(grid.Location.X + grid.Width, grid.Location.Y);
            }

            // Back to the first eight columns, 0 to 7, matching the constructor.
            lastColumnDisplayed = 7;
            for (int i = 0; i < grid.Columns.Count; i++)
                grid.Columns[i].Visible = i <= lastColumnDisplayed;
        }

        /// <summary>
        /// Reverts the table back to the last written and read instance of the table. 
        /// </summary>
        public override void revert()
        {
            // Only the live buffer is restored; the grid cells are not refreshed here.
            vars.Copy(bVars);
        }

        /// <summary>
        /// Reads the information into this instance of the table from the file.
        /// </summary>
        /// <param name="reader">The reader to read the file with.</param>
        public override void readFromFile(Reader reader)
        {
            // clear() empties detNum and resets visible columns, so neither the uniqueness check
            // nor the extend clicks below carry anything over from the previous file.
            clear();
            grid.CancelEdit();

            vars.readFromFile(reader);

            for (int i = 0; i < VarsPedDetectors.maxDetectors; i++)
            {
                // Zero means no detector, so only positive numbers take part in the uniqueness
                // check, while every column's cell still gets its value.
                if (DetectorNumber[i] > 0)
                    detNum.Add(DetectorNumber[i]);

                grid.Rows[(int)PedDetectorRows.DetectorRow].Cells[i].Value = DetectorNumber[i];
            }

            // The arguments are not used by this override; the list is rebuilt from pedsgNums
            // after the load.
            setListBox("", 0);

            // set the rest of the columns
            setPedValue((int)PedDetectorRows.PedsRow, vars.CallPeds, VarsPedDetectors.maxDetectors);
            
            // see if we need to block out more columns, can use the button here
            if ((vars.MaxColumn / 4) > 2)
            {
                for (int i = 2; i < (vars.MaxColumn / 4); i++)
                    extendButton_Click(extendButton, new EventArgs());
            }

            // copy values to the old buffer
            bVars.Copy(vars);
        }

        /// <summary>
        /// Writes the table data to the writer.
        /// </summary>
        /// <param name="writer">The current instance of the Writer class.</param>
        /// <returns>Returns a boolean indicating whether or not the table should be written to the file.</returns>
        public override bool writeToFile(Writer writer)
        {
            // The backup is refreshed both before the grid is read and again after writing, so it
            // ends up matching what was written.
            bVars.Copy(vars); 
            grid.EndEdit();

            for (int i = 0; i < VarsPedDetectors.maxDetectors; i++)
                getCell((int)PedDetectorRows.DetectorRow, i, ref DetectorNumber[i]);

            // get the ped values
            CallPeds = GetPedValue((int)PedDetectorRows.PedsRow, VarsPedDetectors.maxDetectors);

            vars.writeToFile(writer);

            // copy to buffer
            bVars.Copy(vars);

            return true;
        }

        /// <summary>
        /// Writes the table data to the writer. This routine is called when the 
        /// table is locked with a password and not available for processing. This
        /// routine then takes over to write the information.
        /// </summary>
        /// <param name="writer">The current instance of the Writer class.</param>
        /// <returns>Returns a boolean indicating whether or not the table should be written to the file.</returns>
        public override bool writeDirectToFile(Writer writer)
        {
            // Writes the buffer as it stands, without reading the grid or refreshing the backup.
            vars.writeToFile(writer);

            return true;
        }
        #endregion

        #region validators
        /// <summary>
        /// Validates the cell smartly by checking to see if another cell needs to
        /// be set. Typically this routine is overidden by the individual data table 
        /// class and sees if the other correcponding cell should be updated. In the 
        /// case of the sg's are dependent upon if there is more than one phase allowed
        /// in the ring. 
        /// </summary>
        /// <param name="rowIndex">the row index field that is cuing the event</param>
        /// <param name="colIndex">the column index field that is cuing the event</param>
        protected override void validateCell(int rowIndex, int colIndex, DataGridViewExt gr)
        {
            if (rowIndex == (int)PedDetectorRows.DetectorRow) // this is the only one we don't handle at the end because we have to validate it here and it is always unique
            {
                string output = "";

                double val = 0.0;
                getCell(rowIndex, colIndex, ref val);
                int value = getIntValue(val, 0xffff);

                // A number is accepted when it is nonzero and either unused or equal to this
                // column's current number. In the equal case it is added and then one copy is
                // removed again, so the list still holds it exactly once.
                if (value != 0 && (!detNum.Contains(value) || DetectorNumber[colIndex] == value))
                {
                    output = value + "";
                    detNum.Add(value);

                    if (detNum.Contains(DetectorNumber[colIndex]))
                        detNum.Remove(DetectorNumber[colIndex]);

                    // remove and reassign the detector number
                    DetectorNumber[colIndex] = value;
                }
                else if (detNum.Contains(value)) // this means that there is a double value out there and its invalid
                {
                    // reassign the original value if there is one
                    if (DetectorNumber[colIndex] != 0)
                        output = DetectorNumber[colIndex] + "";
                }
                else
                {
                    detNum.Remove(DetectorNumber[colIndex]);
                    DetectorNumber[colIndex] = 0;
                }

                // reset the value if needed
                if (gr.Rows[rowIndex].Cells[colIndex].Value != null && output != gr.Rows[rowIndex].Cells[colIndex].Value.ToString())
                    gr.Rows[rowIndex].Cells[colIndex].Value = output;
            }
            else // this is the other ones
                setMultipleCells(rowIndex, colIndex, gr.Rows[rowIndex].Cells[colIndex].Value, gr);

            // Warnings and errors are re-evaluated after every cell validation, whatever branch
            // ran.
            string debugMsg = "PedDetectors::validateCell(" + rowIndex + ", " + colIndex + ")";
            GUI.MessageContainer.WarningsList.CheckForAnyWarnings(debugMsg);
            GUI.MessageContainer.ErrorsList.CheckForAnyErrors(debugMsg);
        }

        /// <summary>
        /// This event is triggered after the grid cell paints.
        /// </summary>
        /// <param name="rowIndex">The row index of the cell.</param>
        /// <param name="colIndex">The column index of the cell.</param>
        protected override void grid_CellUpdate(int rowIndex, int colIndex)
        {
            // Runs only when an update was scheduled; the finally block clears the flag even after
            // an error, so every update needs a fresh schedule.
            if (!isScheduledForUpdate)
                return;

            currentGrid.Columns[colIndex].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;

            try
            {
                // Header indices of -1 and anything past the grid are ignored.
                if (rowIndex >= 0 && colIndex >= 0 && rowIndex < grid.Rows.Count && colIndex < grid.Columns.Count)
                {
                    if (grid.Rows[rowIndex].Cells[colIndex].GetType() == typeof(ExtendedDGVCell)) // part of boolean checks
                    {
                        ((ExtendedDGVCell)grid.Rows[rowIndex].Cells[colIndex]).SetSelected(sgListCopy.SelectedItems, sgListCopy.Items);

                        // CallPeds is indexed by column, so it must have an entry for every column
                        // edited here.
                        if (rowIndex == (int)PedDetectorRows.PedsRow)
                            CallPeds[colIndex] = GetPedCellValue(rowIndex, colIndex, grid);
                    }

                    sgList.SelectedItems.Clear();
                }
            }
            catch (Exception ex)
            {
                GUI.Messenger.WriteMessage(ErrorLevel.Error, ex.Message, tableName + "::grid_CellUpdate(" + rowIndex + ", " + colIndex + ")");
            }
            finally // make certain to reset the scedule for update
            {
                isScheduledForUpdate = false;

                string debugMsg = tableName + 
                    "::grid_CellUpdate(" + rowIndex + ", " + colIndex + ")";
                GUI.MessageContainer.WarningsList.CheckForAnyWarnings(debugMsg);
                GUI.MessageContainer.ErrorsList.CheckForAnyErrors(debugMsg);
            }
        }
        #endregion

        /// <summary>
        /// Gets the cell text of the stored value.
        /// </summary>
        /// <param name="row">The row index.</param>
        /// <param name="col">The column index.</param>
        /// <param name="ver">Get the value from the actual vars <c>true</c> or the backup <c>false</c>.</param>
        /// <returns>the string of the stored value at the specified cell</returns>
        public override string GetStoredValueAsString(int row, int col, bool ver)
        {
            string rt = "";

            // ver true reads the live buffer, false the backup taken at the last read or write.
            VarsPedDetectors v = ver ? vars : bVars;
            switch (row)
            {
                case (int)PedDetectorRows.DetectorRow:
                    rt = ConvertValToString(v.DetectorNumber[col]);
                    break;
                case (int)PedDetectorRows.PedsRow:
                    // CallPeds can be shorter than the column count; columns without an entry give
                    // an empty string.
                    if (v.CallPeds.Count > col)
                    {
                        rt = ConvertValToString(v.CallPeds[col]);
                    }
                    break;
            }

            return rt;
        }

        /// <summary>
        /// Checks the horizontal scroll bar status.
        /// </summary>
        public override void checkHoriz()
        {
            base.checkHoriz();

            try
            {
                // The button matches the visible grid height. Example: two rows give 2*22+3 = 47,
                // or 65 with the horizontal bar, less whatever HiddenHeight reports.
                extendButton.Height = CalculateHeight() - HiddenHeight();
            }
            catch
            { }
        }
    }

    /// <summary>
    /// Structure of the data on the lists
    /// </summary>
    public class VData
    {
        /// <summary>
        /// The index of the phase
        /// </summary>
        public int PhaseIndex;
        
        /// <summary>
        /// The index of this object in the list
        /// </summary>
        public int index = -1;
        
        /// <summary>
        /// if the pedestrian clearance ever existed
        /// </summary>
        public bool exists = true;

        /// <summary>
        /// Initializes the pedestrian clearance top
        /// </summary>
        /// <param name="ind"></param>
        /// <param name="ex"></param>
        public VData(int ind, bool ex)
        {
            index = ind;
            exists = ex;
        }
    }

    /// <summary>
    /// Return type for list
    /// </summary>
    public class SGReturn
    {
        /// <summary>
        /// Stores the SG number
        /// </summary>
        public int SGNum;
        
        /// <summary>
        /// Stores the index
        /// </summary>
        public int Index = -1;
        
        /// <summary>
        /// Stores the phase name
        /// </summary>
        public string Name = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="SGReturn"/> class.
        /// </summary>
        /// <param name="sg">The SG num.</param>
        /// <param name="ind">The index.</param>
        /// <param name="name">The name.</param>
        public SGReturn(int sg, int ind, string name)
        { Index = ind;  SGNum = sg; Name = name; }
    }

}
