/*
 * Shows sixteen priority minimum green values as a single grid row, one column per signal group,
 * and keeps that row in step with the VarsTransitGreenTime held in vars. Reading a file clears
 * everything, lets vars parse the data, copies the sixteen values into the row, then snapshots
 * vars into bVars. Writing commits any pending edit and pulls the cell values back into vars
 * before vars writes itself. Each finished cell edit goes through validateCell, which normalizes
 * the text and stores the integer in MinGreen at the column index. bVars is the backup that revert
 * restores and that GetStoredValueAsString can read instead of vars.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenreTor
{
   
    public class TransitGreenTime : NodeTable
    {
        #region AccessorsMutators

        /// <summary>
        /// Returns the array owned by vars itself, so writes through MinGreen[i] (as in
        /// validateCell and writeToFile) change vars directly.
        /// </summary>
        public int[] MinGreen { get { return vars.MinGreen; } set { vars.MinGreen = value; } }
        public override int Height
        {
            get
            {
                // A hidden grid reports zero height so it takes no space in the layout; a visible
                // one adds 4 pixels of margin to the grid height.
                if (grid.Visible)
                    return grid.Height + 4;
                else
                    return 0;
            }
            set
            {
                grid.Height = value;
            }
        }
        public override int LabelHeight { get { return 0; } }
        public override int yLoc
        {
            // Subtracts the 2-pixel offset that the setter adds, so reading yLoc gives back the
            // value last assigned.
            get { return grid.Location.Y - 2; }
            set
            {
                gridLabel.Location = new Point(2, value + 2);
                grid.Location = new Point(2, value + 2);
            }
        }//yLoc

        #endregion                                      

        /// <summary>
        /// One column per signal group, created in addColumns; the headers stay blank until
        /// updateSG assigns numbers.
        /// </summary>
        private ExtendedDGVColumn[] phases = new ExtendedDGVColumn[16];
        public VarsTransitGreenTime vars = new VarsTransitGreenTime();
        /// <summary>
        /// Snapshot of the last read or written state; revert copies it back into vars, and
        /// GetStoredValueAsString reads it when ver is false.
        /// </summary>
        private VarsTransitGreenTime bVars = new VarsTransitGreenTime();

       
        public TransitGreenTime(Panel p,  OBLENOR mParent) : base(p, mParent)
        {
            gridLabel.Text = "Priority Min Green"; 
            labelSize.Width += 20; labelSize.Height = 0;

            //Set options for grid
            grid.Name = "prioritymingreen";
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader;
        }//Constructor

        public override void Show()
        {
            grid.Show();
            checkHoriz();

        }//Show()

        public override void Hide()
        {
            grid.Hide();
        }//Hide()

        public override void readFromFile(Reader reader)
        {
            // Empties the grid and both vars objects first, so values that the file does not set
            // come out as 0 instead of keeping older data.
            clear();
            grid.CancelEdit();
            //First call Vars readFromFile - fills vars with correct data
            //Then read them out of vars into the grid
            vars.readFromFile(reader);            
            //Fills the grid with corresponding data
            for (int i = 0; i < 16; i++)
                grid.Rows[(int)TransMinGreenRowNames.TransMinGreen].Cells[i].Value = MinGreen[i];
            // Makes the backup equal to what was just loaded, so a later revert returns to the
            // file contents.
            bVars.Copy(vars);
        }//readFromFile()

        public override bool writeToFile(Writer writer)
        {
            bVars.Copy(vars);
            // Commits any cell still being edited, so the getCell loop below reads the typed value
            // and not the old one.
            grid.EndEdit();
            //First write everything in the grid to vars
            //Then call writeToFile() of Vars
            for (int i = 0; i < 16; i++)
                getCell((int)TransMinGreenRowNames.TransMinGreen, i, ref MinGreen[i]); 
            vars.writeToFile(writer);
            bVars.Copy(vars);
            return true;
        }//writeToFile()

        public override bool writeDirectToFile(Writer writer)
        {
            // Writes vars as it stands without reading the grid first, so an edit that has not
            // gone through validateCell is not included.
            vars.writeToFile(writer);
            return true;
        }//writeDirectToFile()

        #region Grid Related Functions (add Col/Row's, gridChanged, etc)

        protected override void addColumns()
        {
            for (int i = 0; i < 16; i++)
            {
                phases[i] = new ExtendedDGVColumn();
                phases[i].HeaderText = " ";
                phases[i].Name = "SignalGroup" + (i + 1);
                phases[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                // Width and minimum width are both 38 and resizing is off, so every signal group
                // column keeps the same fixed width.
                phases[i].Width = 38; phases[i].MinimumWidth = 38; //added to make default init width
                phases[i].Resizable = DataGridViewTriState.False;
                // Counts each added column, sixteen per call.
                columnsDisplayed += 1;
            }
            grid.Columns.AddRange(phases);
        }//addColumns()

        protected override void addRows()
        {
            addTextRow("Priority Min Green", true);
        }//addRows()

        #endregion //End Grid Related Functions

        public override void clear()
        {
            // The grid is cleared under Lock only when no lock is already held, which keeps
            // grid_CellEndEdit from running during the clear; vars and bVars are cleared in either
            // case.
            if (!locked)
            {
                Lock();
                clear(grid);
                UnLock();
            }
            vars.clear();
            bVars.clear();
        }//clear()

        public override void revert()
        {
            vars.Copy(bVars);
        }//revert()

        /// <summary>
        /// set headers to SG numbers
        /// Called from node Load()
        /// Called from Variables SG_FixControls
        /// </summary>
        public override void updateSG(int index, int SG)
        {
            // SG 0 or -1 shows a blank header; any other value shows its number, so SG 5 gives the
            // header "5".
            sgNums[index] = SG;

            if (SG == 0 || SG == -1)
                grid.Columns[index].HeaderText = " ";
            else
                grid.Columns[index].HeaderText = "" + SG;               
        }//updateSG

        #region Data Entry Validation

        protected override void validateCell(int rowIndex, int colIndex, DataGridViewExt gr)
        {
            // Ignores indices outside the grid, such as the -1 row or column of header cells.
            if (rowIndex < 0 || rowIndex >= gr.Rows.Count || colIndex < 0 || colIndex >= gr.Columns.Count)
                return;

            //Check if value is a valid int
            string newVal = "";
            double cellValue = 0;
            getCell(rowIndex, colIndex, ref cellValue);
            int val = getIntValue(cellValue, 255); 
            // A result of 0 leaves newVal empty, so a zero minimum green is shown as a blank cell.
            if (val != 0)
                newVal = "" + val;

            string strval = "";
            getCell(rowIndex, colIndex, ref strval);
            // Rewrites the cell only when the normalized text differs from what is shown; for
            // example, typed text that yields 0 has newVal "" and is replaced by an empty cell.
            if (newVal != strval)
                gr.Rows[rowIndex].Cells[colIndex].Value = newVal;

            //Set the min green in the correct location
            MinGreen[colIndex] = val;

            setMultipleCells(rowIndex, colIndex, newVal, gr);
            string funcName = "TransitGreenTime::validateCell(" + rowIndex + ", " + colIndex + ")";
            // Rechecks the global warning and error lists after every edit, and funcName names the
            // row and column that triggered the check.
            GUI.MessageContainer.WarningsList.CheckForAnyWarnings(funcName);
            GUI.MessageContainer.ErrorsList.CheckForAnyErrors(funcName);
        }//validateCell()

        protected override void grid_CellEndEdit(Object sender, DataGridViewCellEventArgs e)
        {
            // Edits that end while the table is locked are ignored; otherwise the lock is held for
            // the whole validation.
            if (locked) return;
            Lock();
            validateCell(e.RowIndex, e.ColumnIndex, (DataGridViewExt)sender);
            UnLock();
        }//grid_CellEndEdit()

        #endregion

        #region Supporting Functions

        public override string GetStoredValueAsString(int row, int col, bool ver)
        {
            string val = ""; VarsTransitGreenTime v;
            // When ver is true the current vars is read, and when it is false the bVars backup is
            // read; only the minimum green row produces text, and any other row returns "".
            v = ver ? this.vars : this.bVars;
            if (row == (int)TransMinGreenRowNames.TransMinGreen)
                val = ConvertValToString(v.MinGreen[col]);
            return val;
        }//GetStoredValueAsString

        #endregion
        
    }//TransitGreenTime class
   
}//Namespace RenreTor
