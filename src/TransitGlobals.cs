/*
 * Shows and edits four global values in a one-column grid: detector slack, detector adjust
 * threshold, and the free and coordinated alternate sequences. The numeric rows are typed in and
 * checked by validateCell. The sequence rows use the inherited pop-up list with a single choice
 * from "None" and "Pattern 1" to "Pattern 8", and grid_CellUpdate turns that text into 0-8 through
 * ParseAltSequence. vars holds the live values read from and written to file. bVars is a backup
 * copied after each read and around each write, and revert copies it back into vars.
 */
using System;
using System.Windows.Forms;

namespace RenreTor
{
    public class TransitGlobals : DropDownNodeTable
    {
        #region Getters And Setters
        /// <summary>
        /// These properties forward to vars, so every setter changes the values writeToFile will
        /// save.
        /// </summary>
        public int DetectorSlack
        {
            get { return vars.DetectorSlack; }
            set { vars.DetectorSlack = value; }
        }
        public int DetectorThreshold
        {
            get { return vars.DetectorThreshold; }
            set { vars.DetectorThreshold = value; }
        }
        public int FreeAltSequence
        {
            get { return vars.FreeAltSequence; }
            set { vars.FreeAltSequence = value; }
        }
        public int CoordAltSequence
        {
            get { return vars.CoordAltSequence; }
            set { vars.CoordAltSequence = value; }
        }
        #endregion //Getters And Setters

        #region Fields
#pragma warning disable 0414
        /// <summary>
        /// Live values that the grid reads and writes.
        /// </summary>
        public VarsTransitGlobals vars = new VarsTransitGlobals();
        /// <summary>
        /// Backup of vars; revert restores vars from it.
        /// </summary>
        private VarsTransitGlobals bVars = new VarsTransitGlobals();
#pragma warning restore 0414
        #endregion //Fields

        #region Constructors
        public TransitGlobals(Panel p, OBLENOR mParent)
            : base(p, mParent)
        {
            // Registers the pop-up list and its handlers; CellClick and CellEnter below hook the
            // grid to the inherited list logic.
            setupListBox(p, sgList);
            gridLabel.Text = "Transit Globals";
            labelSize.Width += 20;
            labelSize.Height = 0;
            grid.Name = "transitglobals";
            grid.TopLeftHeaderCell.Value = "";

            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader;
            grid.RowHeadersWidth += 30;
            grid.CellClick += new DataGridViewCellEventHandler(grid_CellClick);
            grid.CellEnter += new DataGridViewCellEventHandler(grid_CellEnter);
        }
        #endregion //Constructors

        #region Methods
        /// <summary>
        /// The two sequence rows get a single-select list of nine items, "None" plus "Pattern 1" to
        /// "Pattern 8". They return early, so CollectionMap is left as it is. Any other header
        /// falls back to the signal-group list with multi-select.
        /// </summary>
        protected override void setListBox(string rowHeader, int colIdx)
        {
            sgList.Items.Clear();
            sgList.SelectionMode = System.Windows.Forms.SelectionMode.One;
            switch (rowHeader)
            {
                case "Free Alt. Sequence":
                case "Coord. Alt. Sequence":
                    // grid_CellEnter sets the list width before calling this method, so this width
                    // wins for the sequence rows.
                    sgList.Width = 80;
                    sgList.Items.Add("None");
                    for (int i = 1; i <= 8; i++)
                    {
                        sgList.Items.Add("Pattern " + i);
                    }
                    return;
                default:
                    sgList.SelectionMode = SelectionMode.MultiExtended;
                    for (int i = 0; i < 16; i++)
                    {
                        if (sgNums[i] > 0)
                            sgList.Items.Add(sgNums[i] + "");
                        else if (sgNums[i] == -1)
                            sgList.Items.Add("D" + (i + 1));
                    }
                    break;
            }
            sgList.CollectionMap = sgNums;
        }
        public override void Show()
        {
            gridLabel.Show();
            grid.Show();
        }
        public override void Hide()
        {
            gridLabel.Hide();
            grid.Hide();
        }

        /// <summary>
        /// Clearing first resets the grid and both value sets. CancelEdit drops any half-typed
        /// edit, so it cannot overwrite the loaded values. The sequence rows show pattern text
        /// rather than numbers.
        /// </summary>
        public override void readFromFile(Reader reader)
        {
            clear();
            grid.CancelEdit();
            vars.readFromFile(reader);
            grid.Rows[(int)TransitGlobalsRowNames.DetectorSlack].Cells[0].Value = DetectorSlack;
            grid.Rows[(int)TransitGlobalsRowNames.DetectorThreshold].Cells[0].Value = DetectorThreshold;
            grid.Rows[(int)TransitGlobalsRowNames.FreeAltSequence].Cells[0].Value = ParseAltSequence(FreeAltSequence);
            grid.Rows[(int)TransitGlobalsRowNames.CoordAltSequence].Cells[0].Value = ParseAltSequence(CoordAltSequence);
            // The backup now equals the loaded state, which is what revert returns to.
            bVars.Copy(vars);
        }

        public override bool writeToFile(Writer writer)
        {
            // Takes the backup before reading the grid, then again after writing, so the backup
            // matches what was saved.
            bVars.Copy(vars);
            grid.EndEdit();
            for (int i = 0; i < 16; i++)
            {
                string freealt = "", coordalt = "";
                int slack = 0, threshold = 0;

                // Each pass reads the same four cells of column 0 back into vars; the sequence
                // text goes through ParseAltSequence, so unknown text is saved as 0.
                this.getCell((int)TransitGlobalsRowNames.DetectorSlack, 0, ref slack);
                DetectorSlack = slack;

                this.getCell((int)TransitGlobalsRowNames.DetectorThreshold, 0, ref threshold);
                DetectorThreshold = threshold;

                this.getCell((int)TransitGlobalsRowNames.FreeAltSequence, 0, ref freealt);
                FreeAltSequence = ParseAltSequence(freealt);

                this.getCell((int)TransitGlobalsRowNames.CoordAltSequence, 0, ref coordalt);
                CoordAltSequence = ParseAltSequence(coordalt);
            }

            vars.writeToFile(writer);
            bVars.Copy(vars);
            return true;
        }
        public override bool writeDirectToFile(Writer writer)
        {
            // Writes vars as they are, without reading the grid first.
            vars.writeToFile(writer);
            return true;
        }

        /// <summary>
        /// One fixed-width column of 38 pixels, not resizable or sortable; columnsDisplayed is
        /// incremented for the base class's count.
        /// </summary>
        protected override void addColumns()
        {
            ExtendedDGVColumn col = new ExtendedDGVColumn();
            col.HeaderText = " ";
            col.Name = "Value";
            col.SortMode = DataGridViewColumnSortMode.NotSortable;
            col.Width = 38;
            col.MinimumWidth = 38;
            col.Resizable = DataGridViewTriState.False;
            columnsDisplayed++;
            grid.Columns.Add(col);
        }

        /// <summary>
        /// Row order must match the TransitGlobalsRowNames values used as row indexes elsewhere in
        /// this class.
        /// </summary>
        protected override void addRows()
        {
            addTextRow("Detector Slack", true);
            addTextRow("Detector Adjust Threshold", true);
            addTextRow("Free Alt. Sequence", false);
            addTextRow("Coord. Alt. Sequence", false);
        }
        public override void clear()
        {
            // Lock makes the handlers that check locked skip their work while the grid is cleared;
            // a table already locked leaves the grid as is. Both value sets are always cleared.
            if (!locked)
            {
                Lock();
                clear(grid);
                UnLock();
            }
            vars.clear();
            bVars.clear();
        }
        /// <summary>
        /// Only vars change; the grid keeps showing what it had.
        /// </summary>
        public override void revert()
        {
            vars.Copy(bVars);
        }

        /// <summary>
        /// "Pattern n" gives n, and "None" or any other text gives 0. For example, "Pattern 3"
        /// gives 3 and "" gives 0.
        /// </summary>
        private int ParseAltSequence(string str)
        {
            switch (str)
            {
                case "None":
                    return 0; 
                case "Pattern 1":
                    return 1;
                case "Pattern 2":
                    return 2;
                case "Pattern 3":
                    return 3;
                case "Pattern 4":
                    return 4;
                case "Pattern 5":
                    return 5;
                case "Pattern 6":
                    return 6;
                case "Pattern 7":
                    return 7;
                case "Pattern 8":
                    return 8;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Reverse of the string overload: 0-8 map to "None" or "Pattern n", and any other number
        /// gives "None".
        /// </summary>
        private string ParseAltSequence(int pattern)
        {
            switch (pattern)
            {
                case 0:
                    return "None";
                case 1:
                    return "Pattern 1";
                case 2:
                    return "Pattern 2";
                case 3:
                    return "Pattern 3";
                case 4:
                    return "Pattern 4";
                case 5:
                    return "Pattern 5";
                case 6:
                    return "Pattern 6";
                case 7:
                    return "Pattern 7";
                case 8:
                    return "Pattern 8";
                default:
                    return "None";
            }
        }
        public override void updateSG(int index, int SG)
        {
        }

        /// <summary>
        /// The numeric rows are read as a double, turned into an int by getIntValue with 255, and
        /// stored in vars. A result of 0 shows as an empty cell, and the text is only rewritten
        /// when it differs. For example, "12" gives 12, while 0 stores 0 and blanks the cell. Other
        /// rows only run the message checks.
        /// </summary>
        protected override void validateCell(int rowIndex, int colIndex, DataGridViewExt gr)
        {
            if (rowIndex < 0 || rowIndex >= gr.Rows.Count || colIndex < 0 || colIndex >= gr.Columns.Count)
                return;
            string str = "";
            double d = 0;
            switch (rowIndex)
            {
                case (int)TransitGlobalsRowNames.DetectorSlack:
                case (int)TransitGlobalsRowNames.DetectorThreshold:
                    getCell(rowIndex, colIndex, ref d);
                    int i = getIntValue(d, 255);
                    if (i != 0)
                        str = i + "";
                    if (str != gr.Rows[rowIndex].Cells[colIndex].Value.ToString())
                        gr.Rows[rowIndex].Cells[colIndex].Value = str;

                    switch (rowIndex)
                    {
                        case (int)TransitGlobalsRowNames.DetectorSlack:
                            DetectorSlack = i;
                            break;
                        case (int)TransitGlobalsRowNames.DetectorThreshold:
                            DetectorThreshold = i;
                            break;
                    }

                    break;
                default:
                    break;
            }

            string loc = "TransitGlobals::validateCell(" + rowIndex + ", " + colIndex + ")";
            GUI.MessageContainer.WarningsList.CheckForAnyWarnings(loc);
            GUI.MessageContainer.ErrorsList.CheckForAnyErrors(loc);
        }

        protected override void grid_CellUpdate(int rowIndex, int colIndex)
        {
            if (!isScheduledForUpdate)
                return;
            // Like the inherited version, it applies the pending list snapshot to the cell. Then,
            // for the sequence rows, it reads the cell text back and stores its pattern number,
            // for example "Pattern 2" into FreeAltSequence as 2. Unlike the inherited version, it
            // does not call validateCell.
            currentGrid.Columns[colIndex].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            try
            {
                if (rowIndex < 0 || colIndex < 0 || rowIndex >= grid.Rows.Count || colIndex >= grid.Columns.Count)
                    return;

                if (grid.Rows[rowIndex].Cells[colIndex].GetType() == typeof(ExtendedDGVCell))
                {
                    ((ExtendedDGVCell)grid.Rows[rowIndex].Cells[colIndex]).SetSelected(sgListCopy.SelectedItems, sgListCopy.Items);
                    string str = "";
                    switch (rowIndex)
                    {
                        case (int)TransitGlobalsRowNames.FreeAltSequence:
                            this.getCell(rowIndex, colIndex, ref str);
                            FreeAltSequence = ParseAltSequence(str);
                            break;
                        case (int)TransitGlobalsRowNames.CoordAltSequence:
                            this.getCell(rowIndex, colIndex, ref str);
                            CoordAltSequence = ParseAltSequence(str);
                            break;
                    }
                }

                sgList.SelectedItems.Clear();
            }
            catch { }
            finally
            {
                isScheduledForUpdate = false;

                string loc = tableName + "::grid_CellUpdate(" + rowIndex + ", " + colIndex + ")";
                GUI.MessageContainer.WarningsList.CheckForAnyWarnings(loc);
                GUI.MessageContainer.ErrorsList.CheckForAnyErrors(loc);
            }
        }

        /// <param name="ver">
        /// When true, the results passed are from the current version of the
        /// TransitGlobals. When false, using the backup version.
        /// </param>
        /// <returns>
        /// A string value that represents the desired value for the given 
        /// row and col.
        /// </returns>
        public override string GetStoredValueAsString(int row, int col, bool ver)
        {
            string ret = "";
            // ver selects the live values or the backup. Sequence rows return the stored number,
            // not pattern text, and an unknown row returns "".
            VarsTransitGlobals tg = (ver == true ? vars : bVars);
            switch (row)
            {
                case (int)TransitGlobalsRowNames.DetectorSlack:
                    ret = ConvertValToString(tg.DetectorSlack);
                    break;
                case (int)TransitGlobalsRowNames.DetectorThreshold:
                    ret = ConvertValToString(tg.DetectorThreshold);
                    break;
                case (int)TransitGlobalsRowNames.FreeAltSequence:
                    ret = ConvertValToString(tg.FreeAltSequence);
                    break;
                case (int)TransitGlobalsRowNames.CoordAltSequence:
                    ret = ConvertValToString(tg.CoordAltSequence);
                    break;
            }
            return ret;
        }
        #endregion //Methods
    }
}
