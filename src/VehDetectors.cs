using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;


namespace RenreTor
{
    /// <summary>
    /// Class representing the veh_detectors and related structures
    /// </summary>
    public class VehDetectors : DropDownNodeTable
    {

        #region private_variables
        /// <summary>
        /// vars holds the values being edited. bVars is the snapshot taken at the last read or
        /// write; revert() copies it back, and GetStoredValueAsString reads it when ver is false.
        /// </summary>
        private VarsDetectors vars = new VarsDetectors();
        private VarsDetectors bVars = new VarsDetectors();
        private ExtendedDGVColumn[] detectors = new ExtendedDGVColumn[VarsDetectors.maxDetectors];
        /// <summary>
        /// Detector numbers currently entered in the grid. validateCell uses it to reject a number
        /// already used by another column.
        /// </summary>
        private List<int> detNum = new List<int>();    //List of all the detectors on table

        /// <summary>
        /// Index of the last visible column. It starts at 7 (eight columns) and each extend click
        /// shows four more. When it reaches maxDetectors - 1, the extend button is taken off the
        /// panel.
        /// </summary>
        private int lastColumnDisplayed = 7;            //last column displayed on the grid view
        private Button extendButton;
        #endregion

        #region public_accessors
        /// <summary>
        /// Array of Detectors
        /// </summary>
        public int[] DetectorNumber { get { return vars.DetectorNumber; } set { vars.DetectorNumber = value; } }
        /// <summary>
        /// Array of Delays
        /// </summary>
        public double[] Delay       { get { return vars.Delay; }          set { vars.Delay = value; } }
        /// <summary>
        /// Array of Extends
        /// </summary>
        public double[] Extend      { get { return vars.Extend; }         set { vars.Extend = value; } }
        /// <summary>
        /// Array of CarryOvers
        /// </summary>
        public double[] CarryOver   { get { return vars.CarryOver; }      set { vars.CarryOver = value; } }
        /// <summary>
        /// Array of Queue Limits
        /// </summary>
        public int[] QueueLimit { get { return vars.QueueLimit; } set { vars.QueueLimit = value; } }
        /// <summary>
        /// Array of Detector Modes
        /// </summary>
        public int[] DetectorMode { get { return vars.DetectorMode; } set { vars.DetectorMode = value; } }
        /// <summary>
        /// Array of Added Initial Modes
        /// </summary>
        public int[] AddedInitialMode { get { return vars.AddedInitialMode; } set { vars.AddedInitialMode = value; } }
        /// <summary>
        /// Array of Balance ID Numbers for The Balance Detectors
        /// </summary>
        public int[] BalanceCallID { get { return vars.BalanceCallID; } set { vars.BalanceCallID = value; } }
        /// <summary>
        /// Array of Additional Balance ID Numbers for the Balance Detectors
        /// </summary>
        public int[] BalanceSubCallID { get { return vars.BalanceSubCallID; } set { vars.BalanceSubCallID = value; } }
        /// <summary>
        /// Matrix of allowed calls for each detector
        /// </summary>
        public List<bool[]> Call { get { return vars.Call; } set { vars.Call = value; } }
        /// <summary>
        /// Matrix of yellow locks for each detector
        /// </summary>
        public List<bool[]> YellowLock { get { return vars.YellowLock; } set { vars.YellowLock = value; } }
        /// <summary>
        /// Matrix of red locks for each detector
        /// </summary>
        public List<bool[]> RedLock { get { return vars.RedLock; } set { vars.RedLock = value; } }
        /// <summary>
        /// Matrix of allowed extends for each detector
        /// </summary>
        public List<bool[]> ExtendPhases { get { return vars.ExtendPhases; } set { vars.ExtendPhases = value; } }
        /// <summary>
        /// Matrix of allowed xswitches for each detector
        /// </summary>
        public List<bool[]> XSwitchPhases { get { return vars.XSwitchPhases; } set { vars.XSwitchPhases = value; } }

        /// <summary>
        /// The width of the panel storing the table
        /// </summary>
        public override int PanelSize
        {
            get { return panelWidth; }
            set
            {
                // While the extend button is present, its width plus 4 px is kept free to the
                // right of the grid. Example: value 500 with a 20 px button gives a grid width of
                // 476.
                if (lastColumnDisplayed != VarsDetectors.maxDetectors - 1)
                {
                    panelWidth = value - extendButton.Width - 4;
                    grid.Width = panelWidth;
                    extendButton.Location = new Point(grid.Location.X + grid.Width, grid.Location.Y);
                }
                else
                {
                    panelWidth = value - 4;
                    grid.Width = panelWidth;
                }
            }
        }
        /// <summary>
        /// The y-location of the top of the table. This isn't necessarially
        /// the the top of the label, since not all space is taken up
        /// by the table. Subclasses can overload this value to leave space
        /// at the top, if necessary.
        /// </summary>
        public override int yLoc
        {
            // Subtracts the 2 px added in the setter, so reading yLoc after setting it returns the
            // same value.
            get { return gridLabel.Location.Y - 2; }
            set
            {
                gridLabel.Location = new Point(2, value + 2);
                grid.Location = new Point(2, value + gridLabel.Height + 4);
                // Once every column is shown, the button is no longer on the panel and is not
                // repositioned.
                if (lastColumnDisplayed == VarsDetectors.maxDetectors - 1) return;
                extendButton.Location = new Point(grid.Location.X + grid.Width, grid.Location.Y);
            }
        }

        #endregion
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="p">The Parent Panel</param>
        public VehDetectors(Panel p, OBLENOR mParent)
            : base(p, mParent)
        {
            extendButton = new System.Windows.Forms.Button();
            extendButton.Name = "extendButton_VehDetectors";
            lastColumnDisplayed = 7;
            setupListBox(p, sgList);

            gridLabel.Text = "Veh Detectors"; 
            grid.Name = "detectorGrid";
            grid.TopLeftHeaderCell.Value = "Detectors :";
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader;

            //events for the grid view
            grid.CellClick +=new DataGridViewCellEventHandler(grid_CellClick);
            grid.CellEnter += new DataGridViewCellEventHandler(grid_CellEnter);
            grid.Scroll += new ScrollEventHandler(grid_Scroll);

            //make the column headers unviable
            grid.ColumnHeadersVisible = false;

            //button for hiding and showing detectors
            Directory.SetCurrentDirectory(Application.StartupPath);
            // The name must match the embedded resource name exactly. With no match,
            // GetManifestResourceStream returns null and Image.FromStream throws.
            extendButton.Image = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("RenreTor.Graphics.expandplus.ico"));
            extendButton.Click += new System.EventHandler(extendButton_Click);

            //setup button
            extendButton.Location = new Point(grid.Location.X + grid.Width, grid.Location.Y);
            extendButton.Size = new Size(20, grid.Height);
            extendButton.Visible = false;

            // Removes one earlier control with the same name from the panel (case-insensitive) so
            // that building the table again on the same panel does not stack two extend buttons.
            for (int c = p.Controls.Count - 1; c >= 0; c--)
            {
                if (p.Controls[c].Name.Equals(extendButton.Name, StringComparison.CurrentCultureIgnoreCase))
                {
                    p.Controls.RemoveAt(c);
                    break;
                }
            }
            
            //add the controls to the panel
            p.Controls.Add(extendButton);
        }//end constructor

        #region methods 
        /// <summary>
        /// Calculates the height of the table
        /// </summary>
        /// <returns>the height of the table</returns>
        public override int CalculateHeight()
        {
            // 22 px per row plus 3 px, plus 18 px while the horizontal scroll bar shows. Example:
            // 14 rows give 311 px, or 329 px with the scroll bar.
            return grid.Rows.Count * 22 + 3 + (horizShowing ? 18 : 0);
        }//end calculateheight

        public override void Show()
        {
            gridLabel.Show();
            extendButton.Show();
            grid.Show();
            if (lastColumnDisplayed != VarsDetectors.maxDetectors - 1)
            {
                extendButton.Visible = true;
                extendButton.Location = new Point(grid.Location.X + grid.Width, grid.Location.Y);
                extendButton.Height = grid.Height;
                extendButton.Width = 20;
            }
            checkHoriz();
        }//end show
        public override void Hide()
        {
            gridLabel.Hide();
            grid.Hide();
            extendButton.Hide();

        }//end hide

        #region overriden_methods
        //essentially taken from Phases
        /// <summary>
        /// Builds a list box from which various values can be selected, if need be; This overrides the standard setListBox in DropDownNodeTable
        /// </summary>
        /// <param name="rowHeader">The name of the desired listbox(or the value on the header cell)</param>
        protected override void setListBox(string rowHeader, int colIdx)
        {
            // The two mode rows get single-select fixed text. Every other row gets a multi-select
            // list of signal groups: a positive sgNums entry shows as its number, -1 at index c
            // shows as "D" + (c + 1), and 0 is left out.
            sgList.Items.Clear();
            sgList.SelectionMode = SelectionMode.One;
            switch (rowHeader)
            {
                // These texts must match ParseDetectorMode(string) and ParseInitial(string)
                // exactly; any other text parses as 0.
                case "Detector Mode":
                    sgList.Width = 80;
                    sgList.Items.Add("No Disconnect");
                    sgList.Items.Add("Disconnect");
                    sgList.Items.Add("Disconnect2");
                    sgList.Items.Add("XSwitchExt");
                    return;
                case "Added Initial Mode":
                    sgList.Width = 80;
                    sgList.Items.Add("Enabled");
                    sgList.Items.Add("Disabled");
                    return;
                default:
                    sgList.SelectionMode = SelectionMode.MultiExtended;
                    for (int c = 0; c < 16; c++)
                    {
                        if (sgNums[c] > 0)
                        {
                            sgList.Items.Add(sgNums[c] + "");
                        }
                        else if (sgNums[c] == -1)
                        {
                            sgList.Items.Add("D" + (c + 1));
                        }
                    }
                    break;
            }//end switch
            // Only the signal-group branch gets here, because the mode cases return before setting
            // CollectionMap.
            sgList.CollectionMap = sgNums;

        }//end setListBox

        /// <summary>
        /// Overrides the standard behavior on the grid_CellUpdate, allowing for the updateng of more types of cells
        /// Updates the cells that are checked off, etc.; This involves parsing data from the cells and placing them in their respective member variables
        /// As well as disabling the other phase value when needed
        /// </summary>
        /// <param name="rowIndex"> index of the room being updated</param>
        /// <param name="colIndex">column index of the phase being updated</param>
        protected override void grid_CellUpdate(int rowIndex, int colIndex)
        {
            //Should not happen unless there's a weird prexisting set of values
            if (isScheduledForUpdate == false) return;
            // The finally block clears isScheduledForUpdate on every path, including the early
            // returns and a swallowed exception, so each scheduled update applies at most once.
            try
            {

                if (rowIndex < 0) return;
                if (colIndex < 0) return;
                if (rowIndex >= grid.Rows.Count) return;
                if (colIndex >= grid.Columns.Count) return;

                if (grid.Rows[rowIndex].Cells[colIndex].GetType() != typeof(ExtendedDGVCell)) return; //This should not occur, but just in case
                // The header text chooses how the cell text is set. The row index below chooses
                // where the value is stored. The header texts in addRows and the VehDetectorRows
                // values must therefore describe the same rows.
                if (grid.Rows[rowIndex].HeaderCell.Value != null)
                {
                    switch (grid.Rows[rowIndex].HeaderCell.Value.ToString())
                    {
                        case "Detector Mode":
                        case "Added Initial Mode":
                            ((ExtendedDGVCell)grid.Rows[rowIndex].Cells[colIndex]).SetTextSelected(sgListCopy.SelectedItems, sgListCopy.Items); //Updates the text to the selected SG
                            break;
                        default:
                            ((ExtendedDGVCell)grid.Rows[rowIndex].Cells[colIndex]).SetSelected(sgListCopy.SelectedItems, sgListCopy.Items);//Updates the text to the selected SG
                            break;
                    }//end shortcomming switch
                }//end if
                
                string str = "";
                // The mode rows parse back the text that SetTextSelected just wrote into the cell.
                switch (rowIndex)
                {
                    case (int)VehDetectorRows.DetectorModeRow:
                        getCell(rowIndex, colIndex, ref str);
                        DetectorMode[colIndex] = ParseDetectorMode(str);
                        break;
                    case (int)VehDetectorRows.AddedInitialModeRow:
                        getCell(rowIndex, colIndex, ref str);
                        AddedInitialMode[colIndex] = ParseInitial(str);
                        break;
                    case (int)VehDetectorRows.CallRow:
                        Call[colIndex] = GetCellValue(rowIndex, colIndex, grid);
                        break;
                    case (int)VehDetectorRows.YellowLockRow:
                        YellowLock[colIndex] = GetCellValue(rowIndex, colIndex, grid);
                        break;
                    case (int)VehDetectorRows.RedLockRow:
                        RedLock[colIndex] = GetCellValue(rowIndex, colIndex, grid);
                        break;
                    case (int)VehDetectorRows.ExtendPhasesRow:
                        ExtendPhases[colIndex] = GetCellValue(rowIndex, colIndex, grid);
                        break;
                    case (int)VehDetectorRows.XSwitchPhasesRow:
                        XSwitchPhases[colIndex] = GetCellValue(rowIndex, colIndex, grid); //sets our bool array
                        break;
                }

                //Cleanup
                sgList.SelectedItems.Clear();

            }//end try
            catch { }//hide all exceptions in debug version
            finally
            {
                isScheduledForUpdate = false; //turn off cell updating
            }

        }//end grid_CellUpdate

        /// <summary>
        /// Allows for special pre-painting on the cells before they are painted on screen
        /// </summary>
        /// <param name="sender">not used</param>
        /// <param name="e">The Event arguments</param>
        protected override void grid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            //Skip painting of selected cells
            if (e.State == (DataGridViewElementStates.Displayed | DataGridViewElementStates.Selected | DataGridViewElementStates.Visible))
            { return; }
            if (e.RowIndex == (int)VehDetectorRows.DetectorRow && e.ColumnIndex > -1)
            {
                //Creates gradient that covers the cell, going vertically
                Brush b = new System.Drawing.Drawing2D.LinearGradientBrush(e.CellBounds, Color.White, SystemColors.ButtonFace, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                e.Graphics.FillRectangle(b, e.CellBounds);
                b.Dispose();
                //Applies gride line and text to the cell
                e.Paint(e.CellBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentForeground);
                //stops this event from being handled with the rest of them
                e.Handled = true;
            }
            else if (e.RowIndex == (int)VehDetectorRows.DetectorRow && e.ColumnIndex == -1)
            {
                //Creates gradient that covers the cell, going diagonally
                Brush b = new System.Drawing.Drawing2D.LinearGradientBrush(e.CellBounds, Color.White, SystemColors.ButtonFace, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal);
                e.Graphics.FillRectangle(b, e.CellBounds);
                b.Dispose();
                //Applies gride line and text to the cell
                e.Paint(e.CellBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentForeground);
                //stops this event from being handled with the rest of them
                e.Handled = true;
            }//end if
            else if (e.RowIndex > 0 && e.ColumnIndex == -1)
            {
                //Creates gradient that covers the cell, going horizontally
                Brush b = new System.Drawing.Drawing2D.LinearGradientBrush(e.CellBounds, Color.White, SystemColors.ButtonFace, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                e.Graphics.FillRectangle(b, e.CellBounds);
                b.Dispose();
                //Applies gride line and text to the cell
                e.Paint(e.CellBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ContentForeground);
                //stops this event from being handled with the rest of them
                e.Handled = true;
            }//end else
        }//end grid cellpainting

        private void extendButton_Click(object sender, EventArgs e)
        {       
            if (GUI != null)
            {
                // A pending edit in the table that currently has focus is committed first, so
                // revealing columns does not lose it.
                if (GUI.CurrentTable == null) GUI.CurrentTable = this;
                else
                {
                    GUI.CurrentTable.updateGrid(sender, new EventArgs());
                    GUI.CurrentTable.grid_cleanup();
                }
            }
            if (lastColumnDisplayed != VarsDetectors.maxDetectors - 1)
            {
                // Four more columns are shown per click. lastColumnDisplayed only lands exactly on
                // maxDetectors - 1 when maxDetectors - 8 is a multiple of 4. Example with 16
                // detectors: 7, then 11, then 15, and the button goes away after the second click.
                for (int c = lastColumnDisplayed + 1; c < lastColumnDisplayed + 5; c++)
                    grid.Columns[c].Visible = true;

                lastColumnDisplayed += 4;
            }//end if
            //check for the maximum amount of columns shown
            if (lastColumnDisplayed == VarsDetectors.maxDetectors - 1)
            {
                parentPanel.Controls.Remove(extendButton);
                // With the button removed, the PanelSize setter now takes the branch that gives
                // the grid the full width less 4 px.
                PanelSize = parentPanel.Width;
            }
            checkHoriz();
        }
        #endregion
        #region implementationDetails

        //add columns to the grid
        protected override void addColumns()
        {
            for (int c = 0; c < VarsDetectors.maxDetectors; c++)
            {
                detectors[c] = new ExtendedDGVColumn();
                detectors[c].HeaderText = " ";
                detectors[c].Name = "detector" + (c + 1);
                detectors[c].SortMode = DataGridViewColumnSortMode.NotSortable;
                detectors[c].Width = 38;
                detectors[c].MinimumWidth = 38;
                detectors[c].Resizable = DataGridViewTriState.False;
                // Every eighth column gets a 6 px divider and the fourth of each eight gets 3 px,
                // so with 16 columns that is 3 px after columns 3 and 11 and 6 px after 7 and 15.
                if (c % 8 == 7)
                {
                    detectors[c].DividerWidth = 6;
                }
                else if (c % 8 == 3)
                {
                    detectors[c].DividerWidth = 3;    //Use divider lines to separate groups of detectors
                }//end if else
                columnsDisplayed++;
                // Columns past lastColumnDisplayed start hidden and are revealed by
                // extendButton_Click.
                if (c > lastColumnDisplayed)
                    detectors[c].Visible = false;
            }//end looping through each detector
            grid.Columns.AddRange(detectors);
        }//end addColumns


        //adds rows to the grid
        protected override void addRows()
        {
            //1st row Detector number
            addTextRow("Detector Number", true);
            //2nd row Delay
            addTextRow("Delay", true);
            //3rd row Extend
            addTextRow("Extend", true);
            //4th row Carry Over
            addTextRow("Carry Over", true);
            //5th row Queue Limit
            addTextRow("Queue Limit", true);
            //6th row Detector Mode
            addTextRow("Detector Mode", false);
            //7th row Added Initial Mode
            addTextRow("Added Initial Mode", false);
            //8th row Call
            addTextRow("Call", false);
            //9th row Yellow Lock
            addTextRow("Yellow Lock", false);
            //10th row Red Lock
            addTextRow("Red Lock", false);
            //11th row Extend Allowed
            addTextRow("Extend SGs", false);
            //12th row XSwitch SGs
            addTextRow("XSwitch SGs", false);

            // These defaults are the texts that ParseDetectorMode(0) and ParseInitial(0) produce.
            for (int c = 0; c < grid.Columns.Count; c++)
            {
                grid.Rows[(int)VehDetectorRows.DetectorModeRow].Cells[c].Value = "No Disconnect";
                grid.Rows[(int)VehDetectorRows.AddedInitialModeRow].Cells[c].Value = "Disabled";
            }//end for enabled

            // These two rows are added after the default loop, which touches only the mode rows.
            addTextRow("CallID", true);
            addTextRow("Subtracted CallID", true);

        }//end addrows
        //updates the signalgroup cells
        public override void updateSG(int index, int SG)
        {
            // The old signal group is kept so each set-type cell can swap it for the new one at
            // the same index.
            int previousSG = sgNums[index];
            sgNums[index] = SG;
            for (int c = 0; c < grid.Columns.Count; c++)
            {
                ((ExtendedDGVCell)grid.Rows[(int)VehDetectorRows.CallRow].Cells[c]).validate(previousSG, SG, index);
                ((ExtendedDGVCell)grid.Rows[(int)VehDetectorRows.YellowLockRow].Cells[c]).validate(previousSG, SG, index);
                ((ExtendedDGVCell)grid.Rows[(int)VehDetectorRows.RedLockRow].Cells[c]).validate(previousSG, SG, index);
                ((ExtendedDGVCell)grid.Rows[(int)VehDetectorRows.ExtendPhasesRow].Cells[c]).validate(previousSG, SG, index);
                ((ExtendedDGVCell)grid.Rows[(int)VehDetectorRows.XSwitchPhasesRow].Cells[c]).validate(previousSG, SG, index);
            }
        }
        /// <summary>
        /// Converts the detector mode integer from the vars class to a string
        /// </summary>
        /// <param name="i">The input detector mode</param>
        /// <returns>The detector mode's counterpart in string form</returns>
        private string ParseDetectorMode(int i)
        {
            // Any unknown value displays as "No Disconnect", so it is saved back as 0.
            switch (i)
            {
                case 0: return "No Disconnect";
                case 1: return "Disconnect";
                case 2: return "Disconnect2";
                case 3: return "XSwitchExt";
                default: return "No Disconnect";
            }
        }//end ParseDetectorMode(int)
        /// <summary>
        /// Converts the detector mode string to an integer
        /// </summary>
        /// <param name="i">The input detector mode string</param>
        /// <returns>an integer form of the detector mode</returns>
        private int ParseDetectorMode(string i)
        {
            switch (i)
            {
                case "No Disconnect": return 0;
                case "Disconnect": return 1;
                case "Disconnect2": return 2;
                case "XSwitchExt": return 3;
                default: return 0;
            }//end switch
        }//end ParseDetectorMode
        /// <summary>
        /// Converts the AddedInitialMode integer to a string
        /// </summary>
        /// <param name="i">The integer representing the AddedInitialMode</param>
        /// <returns>A string parsed from the integer</returns>
        private string ParseInitial(int i)
        {
            // Any nonzero value shows as "Enabled" and is written back as 1.
            return i == 0 ? "Disabled" : "Enabled";
        }//end ParseInitial(int)
        /// <summary>
        /// Converts the AddedInitialMode string to an integer
        /// </summary>
        /// <param name="i">The string representing the Added initial Mode</param>
        /// <returns>An integer parsed from the string</returns>
        public int ParseInitial(string i)
        {
            // The match is exact and case-sensitive; anything else, including an empty cell, gives
            // 0.
            return i == "Enabled" ? 1 : 0;
        }//end ParseInitial(string)

        /// <summary>
        /// Clears all the values of this table
        /// </summary>
        public override void clear()
        {
            //Clears the grid
            if (!locked)
            {
                Lock();
                clear(grid);
                for (int c = 0; c < grid.Columns.Count; c++)
                {
                    grid.Rows[(int)VehDetectorRows.DetectorModeRow].Cells[c].Value = "No Disconnect";
                    grid.Rows[(int)VehDetectorRows.AddedInitialModeRow].Cells[c].Value = "Disabled";
                }
                UnLock();
            }//end if
            
            //clears member variables
            detNum.Clear();

            vars.clear();
            bVars.clear();
            //Show all the columns again
            if (lastColumnDisplayed == VarsDetectors.maxDetectors - 1 && Parent != null)
            {
                Parent.Controls.Add(extendButton);
                grid.Width -= extendButton.Width;
                extendButton.Location = new Point(grid.Location.X + grid.Width, grid.Location.Y);
            }//end if
            lastColumnDisplayed = 7;
            for (int c = 0; c < grid.Columns.Count; c++)
                grid.Columns[c].Visible = (c <= lastColumnDisplayed);

        }//end clear


        /// <summary>
        /// Reverts the state of the grid to the previously saved state
        /// </summary>
        public override void revert()
        {
            // Only the data is restored here; the grid cells are not refreshed.
            vars.Copy(bVars);
        }//end undo

        /// <summary>
        /// Reads veh detectors from file
        /// </summary>
        /// <param name="reader">Reader object put in the proper starting location</param>
        /// <remarks>PRE: must be called from a parent, not called directly; Reader is already placed in the correct position</remarks>
        ///<see cref="OBLENOR.openFile(string)"/> 
        public override void readFromFile(Reader reader)
        {
            // clear() resets detNum and the visible columns. CancelEdit drops any cell edit in
            // progress so it cannot overwrite the loaded values.
            clear();
            grid.CancelEdit();

            vars.readFromFile(reader);
            // The extended block is read only when Enable64Detectors is set, matching the order
            // used in writeToFile and writeDirectToFile.
            if (rbc.Enable64Detectors) vars.readExtFromFile(reader);
            
            for (int c = 0; c < VarsDetectors.maxDetectors; c++)
            {
                // A zero number shows as blank and is not added to detNum, so it never counts as a
                // duplicate.
                if (DetectorNumber[c] > 0)
                {
                    detNum.Add(DetectorNumber[c]);
                    grid.Rows[(int)VehDetectorRows.DetectorRow].Cells[c].Value = DetectorNumber[c];
                }
                else grid.Rows[(int)VehDetectorRows.DetectorRow].Cells[c].Value = "";
               
                grid.Rows[(int)VehDetectorRows.DelayRow].Cells[c].Value = Delay[c];
                grid.Rows[(int)VehDetectorRows.ExtendRow].Cells[c].Value = Extend[c];
                grid.Rows[(int)VehDetectorRows.CarryOverRow].Cells[c].Value = CarryOver[c];
                grid.Rows[(int)VehDetectorRows.QueueLimitRow].Cells[c].Value = QueueLimit[c];
                grid.Rows[(int)VehDetectorRows.BalCallID].Cells[c].Value = BalanceCallID[c];
                grid.Rows[(int)VehDetectorRows.BalSubCallID].Cells[c].Value = BalanceSubCallID[c];
                if (grid.Rows[(int)VehDetectorRows.DetectorModeRow].HeaderCell.Value != null)
                {
                    setListBox(grid.Rows[(int)VehDetectorRows.DetectorModeRow].HeaderCell.Value.ToString(), c);
                    grid.Rows[(int)VehDetectorRows.DetectorModeRow].Cells[c].Value = ParseDetectorMode(DetectorMode[c]);
                }//end if
                if (grid.Rows[(int)VehDetectorRows.AddedInitialModeRow].HeaderCell.Value != null)
                {
                    setListBox(grid.Rows[(int)VehDetectorRows.AddedInitialModeRow].HeaderCell.Value.ToString(), c);
                    grid.Rows[(int)VehDetectorRows.AddedInitialModeRow].Cells[c].Value = ParseInitial(AddedInitialMode[c]);
                }//end if

            }//end for
            if (grid.Rows[(int)VehDetectorRows.CallRow].HeaderCell.Value != null)
            { setListBox(grid.Rows[(int)VehDetectorRows.CallRow].HeaderCell.Value.ToString(), 0); setValue((int)VehDetectorRows.CallRow, Call, VarsDetectors.maxDetectors); }
            if (grid.Rows[(int)VehDetectorRows.YellowLockRow].HeaderCell.Value != null) 
            { setListBox(grid.Rows[(int)VehDetectorRows.YellowLockRow].HeaderCell.Value.ToString(), 0); setValue((int)VehDetectorRows.YellowLockRow, YellowLock, VarsDetectors.maxDetectors); }
            if (grid.Rows[(int)VehDetectorRows.RedLockRow].HeaderCell.Value != null)
            { setListBox(grid.Rows[(int)VehDetectorRows.RedLockRow].HeaderCell.Value.ToString(), 0); setValue((int)VehDetectorRows.RedLockRow, RedLock, VarsDetectors.maxDetectors); }
            if (grid.Rows[(int)VehDetectorRows.ExtendPhasesRow].HeaderCell.Value != null) 
            { setListBox(grid.Rows[(int)VehDetectorRows.ExtendPhasesRow].HeaderCell.Value.ToString(), 0); setValue((int)VehDetectorRows.ExtendPhasesRow, ExtendPhases, VarsDetectors.maxDetectors); }
            if (grid.Rows[(int)VehDetectorRows.XSwitchPhasesRow].HeaderCell.Value != null) 
            { setListBox(grid.Rows[(int)VehDetectorRows.XSwitchPhasesRow].HeaderCell.Value.ToString(), 0); setValue((int)VehDetectorRows.XSwitchPhasesRow, XSwitchPhases, VarsDetectors.maxDetectors); }

            //Handles the extending of the column headers
            if (vars.MaxColumn / 4 > 2) //more than the 2 base
            {
                for (int c = 2; c < vars.MaxColumn / 4; c++)
                    extendButton_Click(extendButton, new EventArgs());
            }//end if
            // The snapshot is taken after loading so that revert and the stored-value lookup
            // reflect the file.
            this.bVars.Copy(this.vars);
        }//end readFromFile

        ///<summary>Writes contents of table to file
        ///that the passed Writer goes to</summary>
        ///<param name="writer">Start of writer file should
        ///be at start of hitech TABLE header</param>
        ///<see cref="OBLENOR.WriteFile"/> 
        public override bool writeToFile(Writer writer)
        {
            bVars.Copy(vars);
            // Commits a cell still being edited so its value is included in the save.
            grid.EndEdit();
            for (int c = 0; c < VarsDetectors.maxDetectors; c++)
            {
                string st = "";
                string st2 = "";
                getCell((int)VehDetectorRows.DetectorRow, c, ref DetectorNumber[c]);
                getCell((int)VehDetectorRows.DelayRow, c, ref Delay[c]);
                getCell((int)VehDetectorRows.ExtendRow, c, ref Extend[c]);
                getCell((int)VehDetectorRows.CarryOverRow, c, ref CarryOver[c]);
                getCell((int)VehDetectorRows.QueueLimitRow, c, ref QueueLimit[c]);
                getCell((int)VehDetectorRows.BalCallID, c, ref BalanceCallID[c]);
                getCell((int)VehDetectorRows.BalSubCallID, c, ref BalanceSubCallID[c]);
                getCell((int)VehDetectorRows.DetectorModeRow, c, ref st);
                getCell((int)VehDetectorRows.AddedInitialModeRow, c, ref st2);
                this.DetectorMode[c] = this.ParseDetectorMode(st);
                this.AddedInitialMode[c] = this.ParseInitial(st2);
            }//end for
            // The set-type rows are rebuilt entirely from the grid, replacing the lists held in
            // vars.
            Call = GetValue((int)VehDetectorRows.CallRow, VarsDetectors.maxDetectors);
            YellowLock = GetValue((int)VehDetectorRows.YellowLockRow, VarsDetectors.maxDetectors);
            RedLock = GetValue((int)VehDetectorRows.RedLockRow, VarsDetectors.maxDetectors);
            ExtendPhases = GetValue((int)VehDetectorRows.ExtendPhasesRow, VarsDetectors.maxDetectors);
            XSwitchPhases = GetValue((int)VehDetectorRows.XSwitchPhasesRow, VarsDetectors.maxDetectors);
            vars.writeToFile(writer);
            // The extended block follows the main block, in the order readFromFile expects.
            if (rbc.Enable64Detectors) vars.writeExtToFile(writer);
            this.bVars.Copy(vars);
            return true;
        }//end writeToFile
        /// <summary>
        /// Writes vars as they stand, without pulling values from the grid and without refreshing
        /// bVars.
        /// </summary>
        public override bool writeDirectToFile(Writer writer)
        {
            vars.writeToFile(writer);
            if (rbc.Enable64Detectors) vars.writeExtToFile(writer);
            return true;

        }//end writeDirectToFile
        /// <summary>
        /// Handles the validation of the cell being edited for error reporting, also for editing other fields that may depend on the values
        /// That were updated. An example is that the controller clock can be updated, thus all the clock values must be updated
        /// </summary>
        /// <param name="rowIndex">Row index of the cell in the view</param>
        /// <param name="colIndex">Column index of the cell in the view</param>
        /// <param name="gr"> the grid that the cell is on</param>
        protected override void validateCell(int rowIndex, int colIndex, DataGridViewExt gr)
        {
            if (rowIndex < 0 || rowIndex >= gr.Rows.Count) return; //something went really wrong would like to find out what!
            if (colIndex < 0 || colIndex >= gr.Columns.Count) return;
            else
            {
                string st = "";
                switch (rowIndex)
                {
                    case (int)VehDetectorRows.DetectorRow: //detector number
                        double result = 0;
                        getCell(rowIndex, colIndex, ref result);
                        // 65535 is the limit given to getIntValue for detector numbers.
                        int detector = getIntValue(result, 65535);
                        // A zero, or a number already used in another column, clears this column
                        // and frees its old number. Re-entering the column's own number passes,
                        // because DetectorNumber[colIndex] equals it.
                        if (detector == 0 || (detNum.Contains(detector) && DetectorNumber[colIndex] != detector))
                        {
                            detNum.Remove(DetectorNumber[colIndex]); //Frees the old detector on the column
                            DetectorNumber[colIndex] = 0;
                            if (rowIndex >= 0 && rowIndex < gr.RowCount && colIndex >= 0 && colIndex < gr.ColumnCount)
                                gr.Rows[rowIndex].Cells[colIndex].Value = "";
                        }//end if
                        else
                        {
                            // The old number is removed before the new one is added, keeping one
                            // detNum entry per column.
                            if (detNum.Contains(DetectorNumber[colIndex]))
                                detNum.Remove(DetectorNumber[colIndex]); //Removes the old detector on the column if it exists
                            detNum.Add(detector); //Adds the value of the detector number in the list

                            DetectorNumber[colIndex] = detector;
                            if (rowIndex >= 0 && rowIndex < gr.RowCount && colIndex >= 0 && colIndex < gr.ColumnCount)
                                gr.Rows[rowIndex].Cells[colIndex].Value = detector + "";
                            
                        }//end else
                        break;
                    case (int)VehDetectorRows.DelayRow:
                    case (int)VehDetectorRows.ExtendRow: 
                    case (int)VehDetectorRows.CarryOverRow:
                        result = 0;
                        getCell(rowIndex, colIndex, ref result);
                        // The limit given for these times is 25.5. A zero result is stored as 0
                        // but shown as an empty cell.
                        double constrainedResult = getDoubleValue(result, 25.5);
                        if (constrainedResult == 0) 
                            st = "";
                        else
                            st = "" + constrainedResult;
                        switch (rowIndex)
                        {
                            case (int)VehDetectorRows.DelayRow: Delay[colIndex] = constrainedResult; break;
                            case (int)VehDetectorRows.ExtendRow: Extend[colIndex] = constrainedResult; break;
                            case (int)VehDetectorRows.CarryOverRow: CarryOver[colIndex] = constrainedResult; break;
                        }//end switch
                        setMultipleCells(rowIndex, colIndex, st, gr);
                        break;
                    case (int)VehDetectorRows.QueueLimitRow:
                        string toSet = "";
                        result = 0;
                        getCell(rowIndex, colIndex, ref result);
                        // The limit given for the queue limit is 255; zero shows as blank.
                        int queueLimit = getIntValue(result, 255);
                        if (queueLimit != 0) toSet = "" + queueLimit;
                        QueueLimit[colIndex] = queueLimit;
                        setMultipleCells(rowIndex, colIndex, toSet, gr);
                        break;
                    case (int)VehDetectorRows.AddedInitialModeRow:
                        setMultipleCells(rowIndex, colIndex, gr.Rows[rowIndex].Cells[colIndex].Value, gr);
                        break;
                    case (int)VehDetectorRows.CallRow:
                        string st2 = "";
                        getCell(rowIndex, colIndex, ref st);
                        getCell((int)VehDetectorRows.ExtendPhasesRow, colIndex, ref st2);
                        // An empty Extend SGs cell takes a copy of the new call selection. An
                        // extend set that is already filled is left alone.
                        if (st2 == "") grid.Rows[(int)VehDetectorRows.ExtendPhasesRow].Cells[colIndex].Value = st;
                        setMultipleCells(rowIndex, colIndex, st, gr);
                        break;
                    case (int)VehDetectorRows.BalCallID:
                    case (int)VehDetectorRows.BalSubCallID:
                        string call = "";
                        result = 0;
                        getCell(rowIndex, colIndex, ref result);
                        // The limit given for both call IDs is 127; zero shows as blank.
                        int callid = getIntValue(result, 127);
                        if (callid != 0) call = "" + callid;
                        switch (rowIndex)
                        {
                            case (int)VehDetectorRows.BalCallID: BalanceCallID[colIndex] = callid; break;
                            case (int)VehDetectorRows.BalSubCallID: BalanceSubCallID[colIndex] = callid; break;

                        }//end switch
                        setMultipleCells(rowIndex, colIndex, call, gr);
                        break;
                    default:
                        setMultipleCells(rowIndex, colIndex, gr.Rows[rowIndex].Cells[colIndex].Value, gr);
                        break;
                }//end switch
                // The message lists are rechecked under this source tag after every cell edit.
                string sourceString = "Detectors::validateCell(" + rowIndex + ", " + colIndex + ")";
                GUI.MessageContainer.WarningsList.CheckForAnyWarnings(sourceString);
                GUI.MessageContainer.ErrorsList.CheckForAnyErrors(sourceString);
            }//end else

        }//end validateCell
        /// <summary>
        /// Retrieves the value stored in the array at the specified row and column in the table
        /// </summary>
        /// <param name="row">the row of the value in the table</param>
        /// <param name="col">the column of the value in the table</param>
        /// <returns>the value stored in the file in string form</returns>
        public override string GetStoredValueAsString(int row, int col, bool ver)
        {
            string tval = "";
            // ver true reads the values being edited; false reads the last saved snapshot.
            VarsDetectors v = ver ? vars : bVars;
            switch (row)
            {
                case (int)VehDetectorRows.DetectorRow: 
                    tval = ConvertValToString(v.DetectorNumber[col]);
                    break;
                case (int)VehDetectorRows.DelayRow:
                    tval = ConvertValToString(v.Delay[col]);
                    break;
                case (int)VehDetectorRows.ExtendRow:
                    tval = ConvertValToString(v.Extend[col]);
                    break;
                case (int)VehDetectorRows.CarryOverRow:
                    tval = ConvertValToString(v.CarryOver[col]);
                    break;
                case (int)VehDetectorRows.QueueLimitRow:
                    tval = ConvertValToString(v.QueueLimit[col]);
                    break;
                case (int)VehDetectorRows.DetectorModeRow:
                    tval = ConvertValToString(v.DetectorMode[col]);
                    break;
                case (int)VehDetectorRows.AddedInitialModeRow:
                    tval = ConvertValToString(v.AddedInitialMode[col]);
                    break;
                case (int)VehDetectorRows.CallRow:
                    // The list-backed rows check Count because the lists can hold fewer entries
                    // than there are columns, for example right after clear().
                    if (v.Call.Count > col) 
                        tval = ConvertValToString(v.Call[col]);
                    break;
                case (int)VehDetectorRows.YellowLockRow:
                    if (v.YellowLock.Count > col)
                        tval = ConvertValToString(v.YellowLock[col]);
                    break;
                case (int)VehDetectorRows.RedLockRow:
                    if (v.RedLock.Count > col)
                        tval = ConvertValToString(v.RedLock[col]);
                    break;
                case (int)VehDetectorRows.ExtendPhasesRow:
                    if (v.ExtendPhases.Count > col)
                        tval = ConvertValToString(v.ExtendPhases[col]);
                    break;
                case (int)VehDetectorRows.XSwitchPhasesRow:
                    if (v.XSwitchPhases.Count > col)
                        tval = ConvertValToString(v.XSwitchPhases[col]);
                    break;
                case (int)VehDetectorRows.BalCallID:
                    tval = ConvertValToString(v.BalanceCallID[col]);
                    break;
                case (int)VehDetectorRows.BalSubCallID:
                    tval = ConvertValToString(v.BalanceSubCallID[col]);
                    break;
            }//end switch
            return tval;
        }//end GetStoredValueAsString
        /// <summary>
        /// Checks the horizontal space taken up by the grid and hides/shows based on panel size and grid width
        /// </summary>
        public override void checkHoriz()
        {
            base.checkHoriz(); //call the base one first
            try //try to set the extend buttons height
            {
                extendButton.Height = CalculateHeight() - HiddenHeight();
            }
            catch { }
        }//end checkHoriz

        public int getDetectorFromIndex(int index)
        {
            // index is 1-based and 0 means no detector. Example: index 1 returns
            // DetectorNumber[0]; anything out of range returns 0.
            if (index <= DetectorNumber.Length && index > 0) return DetectorNumber[index - 1];
            else return 0;
        }
        public int getIndexFromDetector(int det)
        {
            // Returns the 1-based column of the first match, or 0 for det 0 or no match, the
            // reverse of getDetectorFromIndex.
            if (det == 0) return 0;
            else
            {
                for (int c = 0; c < DetectorNumber.Length; c++)
                {
                    if (DetectorNumber[c] == det) return c + 1; //account for the 0 empty det
                }
                return 0;
            }
        }
        public bool isValidDetector(int det)
        {
            if (det == 0) return false;
            else
            {
                for (int c = 0; c < DetectorNumber.Length; c++)
                {
                    if (DetectorNumber[c] == det) return true;
                }
                return false;
            }
        }

        #endregion

        #endregion
    }//end class Vehdetectors
}
