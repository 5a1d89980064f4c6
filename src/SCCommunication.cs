/*
 * Edits per-column SC communication settings in a 16-column grid with four rows: Channel Number,
 * Connect To, In / Out and Index, backed by a live settings object (vars) and a backup copy
 * (bVars). Connect To and In / Out are stored as codes, where None is 0, Preempt Detector is 1 and
 * SG Status is 2, and where In is 1 and Out is 2. The parse helper pairs convert these codes to
 * and from the displayed names. Index is stored as a phase index for SG Status columns but as a
 * raw value for preempt columns, and isPreemptInput records which reading applies. readFromFile
 * and validateCell keep that flag current, and it must be set before parseIndex runs. setListBox
 * builds each drop-down from the column's Connect To code.
 */
using System;

using System.Collections.Generic;


using System.Windows.Forms;





namespace RenreTor



{
  public class SCCommunication : DropDownNodeTable



  {

    /// <summary>
    /// vars is the working copy; bVars is the snapshot used by revert and by GetStoredValueAsString
    /// when ver is false.
    /// </summary>
    private VarsSCCommunication vars = new VarsSCCommunication();

    private VarsSCCommunication bVars = new VarsSCCommunication();

    private ExtendedDGVColumn[] phases = new ExtendedDGVColumn[16];

    /// <summary>
    /// Marks whether a column's Index holds a preempt value (true) or a signal group (false). All
    /// entries start false, and clear does not reset them.
    /// </summary>
    private bool[] isPreemptInput = new bool[16];





    public SCCommunication(Panel p, OBLENOR mParent) : base(p, mParent)

    {

      setupListBox(p, sgList);

      gridLabel.Text = "SC Communication";

      // Widens the label by a quarter, for example from 80 to 100 pixels.
      labelSize.Width = (int)(labelSize.Width * 1.25);

      grid.Name = "sccommGrid";

      grid.TopLeftHeaderCell.Value = "SC Comm Numbers";

      grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader;

      grid.CellClick += new DataGridViewCellEventHandler(grid_CellClick);

      grid.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(grid_CellEnter);

    }



    public int[] ChannelNumber

    {

      get { return vars.ChannelNumber; }

      set { vars.ChannelNumber = value; }

    }

    public int[] InOut

    {

      get { return vars.InOut; }

      set { vars.InOut = value; }

    }

    public int[] ConnectTo

    {

      get { return vars.ConnectTo; }

      set { vars.ConnectTo = value; }

    }

    public int[] Index

    {

      get { return vars.Index; }

      set { vars.Index = value; }

    }



    #region NodeTable Functions

    /// <summary>
    /// Channel numbers of 0 or less show as blank. Index is shown only when Connect To is set and
    /// Index is positive. A Connect To code of 2 marks the column as SG Status; any other non-zero
    /// code is treated as a preempt input. Each flag is set just before parseIndex reads it. For
    /// example, Connect To 2 with Index 3 shows the signal group that GUI.BasicTable maps phase 3
    /// to.
    /// </summary>
    public override void readFromFile(Reader reader)

    {

      clear();



      vars.readFromFile(reader);



      for (int i = 0; i < grid.Columns.Count; i++)

      {

        if (ChannelNumber[i] > 0)

          grid.Rows[(int)SCCommRowNames.ChannelNumber].Cells[i].Value = ChannelNumber[i];

        else

          grid.Rows[(int)SCCommRowNames.ChannelNumber].Cells[i].Value = " ";



        grid.Rows[(int)SCCommRowNames.InOut].Cells[i].Value = parseInOut(InOut[i]);

        grid.Rows[(int)SCCommRowNames.ConnectTo].Cells[i].Value = parseConnectTo(ConnectTo[i]);



        if (ConnectTo[i] != 0 && Index[i] > 0)

        {

          if (ConnectTo[i] == 2)

          {

            isPreemptInput[i] = false;

            grid.Rows[(int)SCCommRowNames.Index].Cells[i].Value = parseIndex(Index[i], i);

          }

          else

          {

            isPreemptInput[i] = true;

            grid.Rows[(int)SCCommRowNames.Index].Cells[i].Value = parseIndex(Index[i], i);

          }

        }

        else

          grid.Rows[(int)SCCommRowNames.Index].Cells[i].Value = "";

      }



      bVars.Copy(vars);



      grid.CancelEdit();

    }



    /// <summary>
    /// EndEdit commits the active edit before the loop reads every column back. Display names are
    /// turned into codes. parseIndex uses each column's current isPreemptInput flag to decide
    /// whether to convert a signal group number into a phase index.
    /// </summary>
    public override bool writeToFile(Writer writer)

    {

      bVars.Copy(vars);



      grid.EndEdit();



      string io = "", co = "", idx = "";



      for (int i = 0; i < grid.Columns.Count; i++)

      {

        getCell((int)SCCommRowNames.ChannelNumber, i, ref ChannelNumber[i]);

        getCell((int)SCCommRowNames.InOut, i, ref io);

        getCell((int)SCCommRowNames.ConnectTo, i, ref co);

        getCell((int)SCCommRowNames.Index, i, ref idx);



        InOut[i] = parseInOut(io);

        ConnectTo[i] = parseConnectTo(co);

        Index[i] = parseIndex(idx, i);

      }



      vars.writeToFile(writer);

      bVars.Copy(vars);

      return true;

    }



    public override bool writeDirectToFile(Writer writer)

    {

      vars.writeToFile(writer);

      return true;

    }



    protected override void addColumns()

    {

      int i;



      for (i = 0; i < 16; i++)

      {

        phases[i] = new ExtendedDGVColumn();

        // Headers keep the column number, because updateSG here never rewrites them.
        phases[i].HeaderText = " " + (i + 1);

        phases[i].Name = "phase" + (i + 1);

        phases[i].SortMode = DataGridViewColumnSortMode.NotSortable;

        phases[i].MinimumWidth = 38;

        phases[i].Resizable = DataGridViewTriState.False;

      }



      grid.Columns.AddRange(phases);

    }



    protected override void addRows()

    {

      addTextRow("Channel Number", true);

      addTextRow("Connect To", false);

      addTextRow("In / Out", false);

      addTextRow("Index", false);



      // Shows "None" in these two rows so the display agrees with code 0.
      for (int i = 0; i < phases.Length; i++)

      {

        grid.Rows[(int)SCCommRowNames.InOut].Cells[i].Value = "None";

        grid.Rows[(int)SCCommRowNames.ConnectTo].Cells[i].Value = "None";

      }

    }



    public override void clear()

    {

      if (!locked)

      {

        Lock();

        clear(grid);



        // clear(grid) empties these rows, so "None" is written back to keep them matching the
        // reset codes.
        for (int i = 0; i < grid.Columns.Count; i++)

        {

          grid.Rows[(int)SCCommRowNames.InOut].Cells[i].Value = "None";

          grid.Rows[(int)SCCommRowNames.ConnectTo].Cells[i].Value = "None";

        }

        UnLock();

      }



      vars.clear();

      bVars.clear();

    }



    public override void revert()

    {

      vars.Copy(bVars);

    }



    /// <summary>
    /// A channel number is passed through getIntValue with 999999999, and 0 shows as blank;
    /// ChannelNumber itself is updated only when saving. A Connect To change also fixes the
    /// dependent cells: a preempt detector cannot be Out and SG Status cannot be In, so a
    /// conflicting In / Out cell is reset to "None". Index is cleared when the column switches
    /// between preempt and signal group meaning, or when Connect To becomes None.
    /// </summary>
    protected override void validateCell(int row, int col, DataGridViewExt gr)

    {

      if (!(row >= 0 && row < gr.Rows.Count) || !(col >= 0 && col < gr.Columns.Count))

        return;



      string s = "";



      string src;

      switch (row)

      {

        case (int)SCCommRowNames.ChannelNumber:

          int val = 0;

          getCell(row, col, ref val);

          int channel = getIntValue(val, 999999999);



          if (channel != 0)

            s = "" + channel;



          setMultipleCells(row, col, s, gr);

          break;

        case (int)SCCommRowNames.ConnectTo:

          //use table function...convert from name to number

          getCell(row, col, ref s);

          ConnectTo[col] = parseConnectTo(s);



          /*Make sure that the In/Out selection is correct for

          Connect To preempt detector and Connect to SG Status*/

          if (ConnectTo[col] == parseConnectTo("Preempt Detector"))

          {

            if (InOut[col] == parseInOut("Out"))

              gr[col, (int)SCCommRowNames.InOut].Value = "None"; 

            if (!isPreemptInput[col])

              gr[col, (int)SCCommRowNames.Index].Value = "";  //clear the index value

            isPreemptInput[col] = true;

          }

          if (ConnectTo[col] == parseConnectTo("SG Status"))

          {

            if (InOut[col] == parseInOut("In"))

              gr[col, (int)SCCommRowNames.InOut].Value = "None";

            if (isPreemptInput[col])

              gr[col, (int)SCCommRowNames.Index].Value = "";  //clear the index value

            isPreemptInput[col] = false;

          }

          if (ConnectTo[col] == parseConnectTo("None"))

            gr[col, (int)SCCommRowNames.Index].Value = "";  //clear the index value



          setMultipleCells(row, col, s, gr);

          break;

        case (int)SCCommRowNames.InOut:

          //convert to number

          getCell(row, col, ref s);

          InOut[col] = parseInOut(s);

          setMultipleCells(row, col, s, gr);

          break;

        case (int)SCCommRowNames.Index:

          //taken care of in multiple cells

          //already need to take care of SG or Preempt

          //and No connect to None

          setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);

          break;

        default:

          setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);

          break;

      }

      // Tags the source with the last two characters of tableName, or "?" when the name has two
      // characters or fewer, for example "SCCommunication(12)::validateCell(1, 3)".
      src = "SCCommunication(" + (tableName.Length > 2 ? tableName.Substring(tableName.Length - 2) : "?") + ")::validateCell(" + row + ", " + col + ")";

      GUI.MessageContainer.WarningsList.CheckForAnyWarnings(src);

      GUI.MessageContainer.ErrorsList.CheckForAnyErrors(src);



      // Clears the lock flag on every path through this method.
      locked = false;

    }



    /// <summary>
    /// For the In / Out and Index rows, the edited value is copied only to selected cells in the
    /// same row whose Connect To text equals that of the edited column, since both rows mean
    /// different things per Connect To. isCopyingCell makes nested calls from validateCell return
    /// at once. For example, editing column 2 set to SG Status, with columns 3 (SG Status) and 5
    /// (None) also selected, updates only column 3.
    /// </summary>
    protected override void setMultipleCells(int rowIdx, int colIdx, object srcVal, DataGridViewExt gr)

    {

      switch (rowIdx)

      {

        case (int)SCCommRowNames.InOut:

        case (int)SCCommRowNames.Index:

          if (!(rowIdx >= 0 && rowIdx < gr.RowCount) || isCopyingCell)

            return;



          isCopyingCell = true;

          for (int j = 0; j < gr.ColumnCount; j++)

          {

            //only applies to selected cells

            if ((gr.Rows[rowIdx].Cells[j].Selected || j == colIdx))

            {

              object destVal = gr.Rows[rowIdx].Cells[j].Value;

              object row1Val = gr.Rows[(int)SCCommRowNames.ConnectTo].Cells[j].Value;

              object row2Val = gr.Rows[(int)SCCommRowNames.ConnectTo].Cells[colIdx].Value;



              // A write happens when at least one of the two values exists. When both exist, only
              // a differing value is written, and only other columns are validated again. When one
              // is null, the edited column itself is also written and validated.
              if ((destVal != null || srcVal != null) &&

                (row1Val != null && row2Val != null &&

                row1Val.Equals(row2Val)))

              {

                if (destVal != null && srcVal != null)

                {

                  if (!destVal.Equals(srcVal))

                  {

                    gr.Rows[rowIdx].Cells[j].Value = srcVal;



                    if (!(j == colIdx))

                    {

                      validateCell(rowIdx, j, gr);

                      gr.Columns[j].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;

                    }

                  }

                }

                else

                {

                  gr.Rows[rowIdx].Cells[j].Value = srcVal;

                  validateCell(rowIdx, j, gr);

                  gr.Columns[j].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;

                }

              }

            }

          }

          

          isCopyingCell = false;

          break;

        default:

          base.setMultipleCells(rowIdx, colIdx, srcVal, gr);

          break;

      }



    }

    #endregion



    /// <summary>
    /// Returns the stored numeric codes, not the display names; for example, SG Status gives the
    /// string of 2.
    /// </summary>
    public override string GetStoredValueAsString(int row, int col, bool ver)

    {

      string storedVal = "";

      VarsSCCommunication v = ver ? vars : bVars;

      switch (row)

      {

        case (int)SCCommRowNames.ChannelNumber:

          storedVal = ConvertValToString(v.ChannelNumber[col]);

          break;

        case (int)SCCommRowNames.ConnectTo:

          storedVal = ConvertValToString(v.ConnectTo[col]);

          break;

        case (int)SCCommRowNames.InOut:

          storedVal = ConvertValToString(v.InOut[col]);

          break;

        case (int)SCCommRowNames.Index:

          storedVal = ConvertValToString(v.Index[col]);

          break;

      }

      return storedVal;

    }





    /// <summary>
    /// In / Out offers only "None" when Connect To is None, then adds "Out" for SG Status and "In"
    /// for anything else. For a preempt detector, Index lists every Presence value followed by
    /// every CheckIn value. For SG Status, it lists signal groups. When Connect To is None, Index
    /// offers nothing.
    /// </summary>
    protected override void setListBox(string rowHeader, int colIdx)

    {

      sgList.Items.Clear();

      sgList.SelectionMode = SelectionMode.One;



      bool noConnect;

      bool preemptOrSG;

      switch (rowHeader)

      {

        case "In / Out":

          sgList.Width = 80;



          sgList.Items.Add("None");

          if (colIdx >= 0 && colIdx < this.ConnectTo.Length)

            noConnect = (ConnectTo[colIdx] == parseConnectTo("None")); 

          else

            noConnect = false;

          if (noConnect)

            return;



          if (colIdx >= 0 && colIdx < this.ConnectTo.Length && this.ConnectTo[colIdx] == this.parseConnectTo("SG Status"))

            sgList.Items.Add("Out");

          else

            sgList.Items.Add("In");



          break;

        case "Connect To":

          sgList.Width = 100;

          sgList.Items.Add("None");

          sgList.Items.Add("Preempt Detector");

          sgList.Items.Add("SG Status");

          break;

        case "Index":

          sgList.Width = 80;

          

          if (colIdx >= 0 && colIdx < this.ConnectTo.Length)

            preemptOrSG = (ConnectTo[colIdx] == parseConnectTo("Preempt Detector"));

          else

            preemptOrSG = false;



          if (preemptOrSG)

          {

            List<string> indexCheckIn = new List<string>();

            for (int i = 0; i < GUI.PreemptInputsTable.CheckIn.Length; i++)

            {

              sgList.Items.Add(GUI.PreemptInputsTable.Presence[i].ToString());

              indexCheckIn.Add(GUI.PreemptInputsTable.CheckIn[i].ToString());

            }

            sgList.Items.AddRange(indexCheckIn.ToArray());

          }

          else if (colIdx >= 0 && colIdx < ConnectTo.Length && ConnectTo[colIdx] == parseConnectTo("SG Status"))

          {

            // Positive signal group numbers are listed as they are, -1 becomes "D" plus the column
            // number, and 0 is skipped; for example, {3, -1, 0} gives "3" and "D2".
            for (int i = 0; i < 16; i++)

            {

              if (sgNums[i] > 0)

                sgList.Items.Add("" + sgNums[i]);

              else if (sgNums[i] == -1)

                sgList.Items.Add("D" + (i + 1));

            }

            sgList.CollectionMap = this.sgNums;

          }

          break; 

        // Any other row allows several signal groups to be selected at once.
        default:

          sgList.SelectionMode = SelectionMode.MultiExtended;

          for (int i = 0; i < 16; i++)

          {

            if (sgNums[i] > 0)

              sgList.Items.Add("" + sgNums[i]);

            else if (sgNums[i] == -1)

              sgList.Items.Add("D" + (i + 1));

          }

          sgList.CollectionMap = this.sgNums;

          break;

      }

    }



    #region Helper Functions 

    //these functions will determine the meaning of the 

    //stored values and convert back and forth.

    private int parseInOut(string i)

    {

      // Any unknown text maps to 0, the same code as "None".
      switch (i)

      {

        case "None":

          return 0;

        case "In":

          return 1;

        case "Out":

          return 2;

      }

      return 0;

    }

    private string parseInOut(int i)

    {

      // Any unknown code maps back to "None".
      switch (i)

      {

        case 0:

          return "None";

        case 1:

          return "In";

        case 2:

          return "Out";

      }

      return "None";

    }

    private int parseConnectTo(string i)

    {

      switch (i)

      {

        case "None":

          return 0;

        case "Preempt Detector":

          return 1;

        case "SG Status":

          return 2;

      }

      return 0;

    }

    private string parseConnectTo(int i)

    {

      switch (i)

      {

        case 0:

          return "None";

        case 1:

          return "Preempt Detector";

        case 2:

          return "SG Status";

      }

      return "None";

    }

    /// <summary>
    /// Empty text gives 0, and text that does not parse leaves 0. For signal group columns, the
    /// parsed number is turned into a phase index through GUI.BasicTable. An exception returns
    /// whatever value was reached before it.
    /// </summary>
    private int parseIndex(string i, int col)

    {

      int tmpIdx = 0;

      try

      {

        if (i == "")

          return 0;



        Int32.TryParse(i, out tmpIdx);

        if (!isPreemptInput[col]) 

        {

          tmpIdx = GUI.BasicTable.GetPhaseIndexFromSignalGroupNumber(tmpIdx);

        }

      }

      catch{}



      return tmpIdx;

    }

    /// <summary>
    /// Index 0 shows as empty. Signal group columns show the signal group mapped from the phase
    /// index, and preempt columns show the raw number.
    /// </summary>
    private string parseIndex(int i, int col)

    {

      if (i == 0)

        return "";

      else if(!isPreemptInput[col])

        return "" + GUI.BasicTable.GetSignalGroupFromPhaseNumber(i);

      else return "" + i;

    }

    #endregion





    #region SignalGroupAccess

    /// <summary>
    /// Only records the number; the list options in setListBox read it, and the column headers stay
    /// unchanged.
    /// </summary>
    public override void updateSG(int index, int SG)

    {

      sgNums[index] = SG;

    }

    #endregion



  }

}
