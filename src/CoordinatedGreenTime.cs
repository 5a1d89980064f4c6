/*
 * Shows and edits coordinated minimum green settings in a 16-column grid with two numeric rows and
 * one checkbox row, backed by a live settings object (vars) and a backup copy (bVars). Loading
 * fills vars from the reader, copies it into the cells and snapshots it into bVars. Saving first
 * commits any pending cell edit, then pulls each cell back into vars before writing. User edits go
 * through grid_CellEndEdit under the lock. revert restores vars from the last snapshot, and
 * GetStoredValueAsString can read either copy.
 */
using System;

using System.Collections.Generic;


using System.Drawing;


using System.Windows.Forms;

using RenreTor;





namespace RenreTor



{
  public class CoordinatedGreenTime : NodeTable



  {

    /// <summary>
    /// Each of these three properties passes straight through to the matching array on vars.
    /// Elements 0–15 line up with grid columns 0–15, and assigning through the property replaces
    /// the array reference.
    /// </summary>
    public int[] MinGreen

    {

      get { return vars.MinGreen; }

      set { vars.MinGreen = value; }

    }

    public int[] RecoveryMinGreen

    {

      get { return vars.RecoveryMinGreen; }

      set { vars.RecoveryMinGreen = value; }

    }

    public bool[] PriorityProgression

    {

      get { return vars.PriorityProgression; }

      set { vars.PriorityProgression = value; }

    }



    /// <summary>
    /// Holds one grid column per signal group; the columns are created in addColumns.
    /// </summary>
    private ExtendedDGVColumn[] phases = new ExtendedDGVColumn[16];



    /// <summary>
    /// vars is the working copy that edits update; bVars is the snapshot that revert restores and
    /// that GetStoredValueAsString reads when ver is false.
    /// </summary>
    public VarsCoordinatedGreenTime vars = new VarsCoordinatedGreenTime();

    private VarsCoordinatedGreenTime bVars = new VarsCoordinatedGreenTime();



    public CoordinatedGreenTime(Panel p, OBLENOR mParent)

      : base(p, mParent)

    {

      gridLabel.Text = "Coordinated Min Green";



      labelSize.Width += 20;

      // A zero label height matches LabelHeight, which also reports 0 for this table.
      labelSize.Height = 0;



      grid.Name = "coordmingreen";

      grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader;

    }



    /// <summary>
    /// Reports the grid height plus a 4-pixel margin only while the grid is visible, so a hidden
    /// table takes no space. The setter applies the value to the grid without that margin.
    /// </summary>
    public override int Height

    {

      get

      {

        if (grid.Visible)

          return grid.Height + 4;



        return 0;

      }



      set

      {

        grid.Height = value;

      }

    }



    public override int LabelHeight

    {

      get

      {

        return 0;

      }

    }



    /// <summary>
    /// The setter places the label and the grid at value + 2, and the getter subtracts 2, so the
    /// value round-trips: setting 100 puts the grid at Y = 102 and reads back as 100.
    /// </summary>
    public override int yLoc

    {

      get

      {

        return grid.Location.Y - 2;

      }

      set

      {

        gridLabel.Location = new Point(2, value + 2);

        grid.Location = new Point(2, value + 2);

      }

    }



    public override void Show()

    {

      grid.Show();

      checkHoriz();

    }



    public override void Hide()

    {

      grid.Hide();

    }



    /// <summary>
    /// clear resets the grid and both settings copies. CancelEdit drops any half-finished edit so
    /// it is not committed over the loaded values. The final copy makes the loaded state the
    /// baseline that revert returns to.
    /// </summary>
    public override void readFromFile(Reader reader)

    {

      clear();



      grid.CancelEdit();

      vars.readFromFile(reader);

      

      for (int i = 0; i < 16; i++)

      {

        grid.Rows[(int)CoordMinGreenRowNames.TransMinGreen].Cells[i].Value = MinGreen[i];

        grid.Rows[(int)CoordMinGreenRowNames.RecovMinGreen].Cells[i].Value = RecoveryMinGreen[i];

        grid.Rows[(int)CoordMinGreenRowNames.Progression].Cells[i].Value = PriorityProgression[i];

      }



      bVars.Copy(vars);

    }



    /// <summary>
    /// EndEdit commits the cell being edited so the loop sees its value. Each getCell writes
    /// directly into the vars array element passed by ref. The copy after writing makes the backup
    /// match what was saved.
    /// </summary>
    public override bool writeToFile(Writer writer)

    {

      bVars.Copy(vars);



      grid.EndEdit();



      for (int i = 0; i < 16; i++)

      {

        getCell((int)CoordMinGreenRowNames.TransMinGreen, i, ref MinGreen[i]);

        getCell((int)CoordMinGreenRowNames.RecovMinGreen, i, ref RecoveryMinGreen[i]);

        getCell((int)CoordMinGreenRowNames.Progression, i, ref PriorityProgression[i]);

      }



      vars.writeToFile(writer);



      bVars.Copy(vars);

      return true;

    }



    /// <summary>
    /// Writes vars exactly as it stands, without reading anything back from the grid.
    /// </summary>
    public override bool writeDirectToFile(Writer writer)

    {

      vars.writeToFile(writer);

      return true;

    }



    /// <summary>
    /// Every header starts blank and is filled in later by updateSG.
    /// </summary>
    protected override void addColumns()

    {

      int i;



      for (i = 0; i < 16; i++)

      {

        phases[i] = new ExtendedDGVColumn();

        phases[i].HeaderText = " ";

        phases[i].Name = "SignalGroup" + (i + 1);

        phases[i].SortMode = DataGridViewColumnSortMode.NotSortable;

        phases[i].Width = 38;

        phases[i].MinimumWidth = 38;

        phases[i].Resizable = DataGridViewTriState.False;



        columnsDisplayed++;

      }



      grid.Columns.AddRange(phases);

    }



    protected override void addRows()

    {

      addTextRow("Priority Min Green", true);

      addTextRow("Recovery Min Green", true);

      addRow("Priority Progression", true);

    }



    /// <summary>
    /// The grid is cleared under the lock only when it is not already locked, but both settings
    /// copies are reset either way.
    /// </summary>
    public override void clear()

    {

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
    /// Only the settings are restored; the grid cells keep whatever they currently show.
    /// </summary>
    public override void revert()

    {

      vars.Copy(bVars);

    }



    /// <summary>
    /// A signal group of 0 or -1 gives a blank header; any other value is shown as its number, so 5
    /// becomes "5".
    /// </summary>
    public override void updateSG(int index, int SG)

    {

      sgNums[index] = SG;



      if (SG == 0 || SG == -1)

        grid.Columns[index].HeaderText = " ";

      else

        grid.Columns[index].HeaderText = "" + SG;

    }



    /// <summary>
    /// Indices outside the grid are ignored. Checkbox cells are spread to the other selected cells
    /// unchanged, and vars is not updated here. Text cells are read as a double and passed through
    /// getIntValue with 255. The result is stored in MinGreen or RecoveryMinGreen and spread as
    /// text; for example, 12 becomes "12", while 0 shows as an empty cell.
    /// </summary>
    protected override void validateCell(int rowIndex, int colIndex, DataGridViewExt gr)

    {

      if (!(rowIndex >= 0 && rowIndex < gr.Rows.Count) || !(colIndex >= 0 && colIndex < gr.Columns.Count))

        return;



      if (this.grid[colIndex, rowIndex].GetType() == typeof(DataGridViewCheckBoxCell))

      {

        //no need to validate

        setMultipleCells(rowIndex, colIndex, gr.Rows[rowIndex].Cells[colIndex].Value, gr);

      }

      else

      {

        //convert to string

        string s = "";

        double dVal = 0;

        getCell(rowIndex, colIndex, ref dVal);

        

        //validate value

        int tmpVal = getIntValue(dVal, 255);



        if (tmpVal != 0)

          s = "" + tmpVal;



        //save string

        string str = "";

        getCell(rowIndex, colIndex, ref str);

       

        switch (rowIndex)

        {

          case (int)CoordMinGreenRowNames.TransMinGreen:

            MinGreen[colIndex] = tmpVal;

            setMultipleCells(rowIndex, colIndex, s, gr);

            break;

          case (int)CoordMinGreenRowNames.RecovMinGreen:

            RecoveryMinGreen[colIndex] = tmpVal;

            setMultipleCells(rowIndex, colIndex, s, gr);

            break;

        }

        // Identifies this cell so the warning and error lists can re-check entries tied to it.
        string src = "CoordinatedGreenTime::validateCell(" + rowIndex + ", " + colIndex + ")";

        GUI.MessageContainer.WarningsList.CheckForAnyWarnings(src);

        GUI.MessageContainer.ErrorsList.CheckForAnyErrors(src);

      }



    }



    /// <summary>
    /// The lock is held while validating, so any CellEndEdit raised during validation returns at
    /// once.
    /// </summary>
    protected override void grid_CellEndEdit(object sender, DataGridViewCellEventArgs e)

    {

      if (locked)

        return;



      Lock();

      validateCell(e.RowIndex, e.ColumnIndex, (DataGridViewExt)sender);

      UnLock();

    }



    /// <summary>
    /// ver selects vars (true) or bVars (false). The Progression row and any other row give "".
    /// </summary>
    public override string GetStoredValueAsString(int row, int col, bool ver)

    {

      string storedVal = "";

      VarsCoordinatedGreenTime vars = ver ? this.vars : bVars;



      switch (row)

      {

        case (int)CoordMinGreenRowNames.TransMinGreen:

          storedVal = ConvertValToString(vars.MinGreen[col]);

          break;

        case (int)CoordMinGreenRowNames.RecovMinGreen:

          storedVal = ConvertValToString(vars.RecoveryMinGreen[col]);

          break;

      }

      return storedVal;

    }

  }

}
