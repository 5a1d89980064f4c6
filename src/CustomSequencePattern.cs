/*
 * Binds the editable grid of one custom-sequence timing pattern to a VarsPatternAlt value store,
 * with 16 columns per row. Every public property reads and writes straight through to `vars`, so
 * the grid, file I/O and the ring-barrier view all share one set of arrays. readFromFile fills the
 * grid from the file. writeToFile pulls the grid back into the arrays before saving. validateCell
 * normalises each edited cell, stores it and refreshes the ring barrier. `bVars` keeps the last
 * loaded or saved state, and revert and GetStoredValueAsString use it to undo edits or compare
 * against them.
 */
using System;
using System.Windows.Forms;

namespace RenreTor
{
	/// <summary>
	/// Each property override holds no state of its own. Assigning a whole array replaces the array
	/// inside `vars`, so the grid loops below index whatever array was last assigned.
	/// </summary>
	public class CustomSequencePattern : Pattern
	{
		public override int PatternNumber
		{
			get { return vars.PatternNumber; }
			set { vars.PatternNumber = value; }
		}	
		public override PatternGlobal Globals
		{
			get { return vars.Globals; }
			set { vars.Globals = value; }
		}
		public override double[] Splits
		{
			get { return vars.Splits; }
			set { vars.Splits = value; }
		}
		public override int[] SplitsExt
		{
			get { return vars.SplitsExt; }
			set { vars.SplitsExt = value; }
		}		
		public override double[] FloatingGreen
		{
			get { return vars.FloatingGreen; }
			set { vars.FloatingGreen = value; }
		}
		public override double[] PermMinGreen
		{
			get { return vars.PermMinGreen; }
			set { vars.PermMinGreen = value; }
		}
		public override bool[] Max2
		{
			get { return vars.Max2; }
			set { vars.Max2 = value; }
		}
		public override bool[] Max3
		{
			get { return vars.Max3; }
			set { vars.Max3 = value; }
		}
		public override double[] ForceOff
		{
			get { return vars.ForceOff; }
			set { vars.ForceOff = value; }
		}
		public override double[] PermStart
		{
			get { return vars.PermStart; }
			set { vars.PermStart = value; }
		}
		public override double[] PermEnd
		{
			get { return vars.PermEnd; }
			set { vars.PermEnd = value; }
		}
		public override double[] MinGreen
		{
			get { return vars.MinGreen; }
			set { vars.MinGreen = value; }
		}
		public override double[] VehExt
		{
			get { return vars.VehExt; }
			set { vars.VehExt = value; }
		}
		public override bool[] FloatForceOff
		{
			get { return vars.FloatForceOff; }
			set { vars.FloatForceOff = value; }
		}
		public override bool[] Coordinated
		{
			get { return vars.Coordinated; }
			set { vars.Coordinated = value; }
		}		
		public override bool[] WalkRest
		{
			get { return vars.WalkRest; }
			set { vars.WalkRest = value; }
		}
		public override bool[] PedRecall
		{
			get { return vars.PedRecall; }
			set { vars.PedRecall = value; }
		}		
		public override bool[] MinRecall
		{
			get { return vars.MinRecall; }
			set { vars.MinRecall = value; }
		}		
		public override bool[] MaxRecall
		{
			get { return vars.MaxRecall; }
			set { vars.MaxRecall = value; }
		}				
		public override bool[] NSEMaxRecall
		{
			get { return vars.NSEMaxRecall; }
			set { vars.NSEMaxRecall = value; }
		}			
		public override bool[] MaxInhibit
		{
			get { return vars.MaxInhibit; }
			set { vars.MaxInhibit = value; }
		}		
		public override bool[] Lead
		{
			get { return vars.Lead; }
			set { vars.Lead = value; }
		}		
		public override double[] TransitionMin
		{
			get { return vars.TransitionMin; }
			set { vars.TransitionMin = value; }
		}
		public override double[] TransitionMax
		{
			get { return vars.TransitionMax; }
			set { vars.TransitionMax = value; }
		}
		public override double[] AlternativeMax
		{
			get { return vars.AlternativeMax; }
			set { vars.AlternativeMax = value; }
		}		
		/// <summary>
		/// The three BalanceWF properties are declared virtual here rather than overridden, so they
		/// exist only on this pattern type; validateCell limits their values to 12.7.
		/// </summary>
		public virtual double[] BalanceWFDelay  
		{
			get { return vars.BalanceWFDelay; }
			set { vars.BalanceWFDelay = value; }
		}
		public virtual double[] BalanceWFNumStops  
		{
			get { return vars.BalanceWFNumStops; }
			set { vars.BalanceWFNumStops = value; }
		}
		public virtual double[] BalanceWFQueueLen  
		{
			get { return vars.BalanceWFQueueLen; }
			set { vars.BalanceWFQueueLen = value; }
		}
		/// <summary>
		/// Storing the ring barrier also points `vars.Sequence` and `vars.Basic` at that barrier's
		/// own value objects, so this pattern shares them rather than holding separate ones. A null
		/// barrier clears `rb` and leaves both links as they were. A barrier with a Sequence but no
		/// Basic links only the Sequence, because the Sequence check runs before the early return
		/// on Basic.
		/// </summary>
		public override RingBarrier RingBarrier
		{
			get { return rb; }
			set 
			{ 
				rb = value; 
				if(rb == null)
					return;
				if(rb.Sequence != null)
					vars.Sequence = rb.Sequence.Vars;
				if(rb.Basic == null)
					return;
				vars.Basic = rb.Basic.Vars;
			}
		}
		/// <summary>
		/// Returns the live store, not a snapshot, so callers that change it change this pattern
		/// directly.
		/// </summary>
		public override VarsPattern PatternVars
		{
            get { return vars; }
		}
		public override bool[] VehOmit
		{
			get { return vars.VehOmit; }
			set { vars.VehOmit = value; }
		}		
		public override bool[] PedOmit
		{
			get { return vars.PedOmit; }
			set { vars.PedOmit = value; }
		}		
		public override bool[] CNA
		{
			get { return vars.CNA; }
			set { vars.CNA = value; }
		}				
		public override bool[] VehPedPermissive
		{
			get { return vars.VehPedPermissive; }
			set { vars.VehPedPermissive = value; }
		}						
		/// <summary>
		/// `vars` is the working copy that every property and grid edit changes. `bVars` is the
		/// snapshot taken after each load or save, used by revert and by the stored-value lookup
		/// below.
		/// </summary>
		private VarsPatternAlt vars = new VarsPatternAlt();
		private VarsPatternAlt bVars = new VarsPatternAlt();
		public CustomSequencePattern(Panel p, int patternNum, OBLENOR mParent)
			: base(p, patternNum, mParent)
		{
			// The base constructor runs first. The number is then copied into `vars` so that the
			// store written by writeToFile carries it.
			vars.PatternNumber = patternNum;
		}
		public override void readFromFile(Reader reader)
		{
            // The store is filled first so the loop can read the new arrays through the
            // properties. CancelEdit drops any half-typed cell before the grid values are
            // replaced.
            vars.readFromFile(reader);
			grid.CancelEdit();
			// Copies the 16 columns of every row into the grid. Each row index comes from the
			// CustomPatternRowNames enum, so the enum must match the row order built in addRows.
			for(int i = 0; i < 16; ++i)
			{
				grid.Rows[(int)CustomPatternRowNames.Splits].Cells[i].Value = Splits[i];
				grid.Rows[(int)CustomPatternRowNames.SplitsExtension].Cells[i].Value = SplitsExt[i];
				grid.Rows[(int)CustomPatternRowNames.FloatingGreen].Cells[i].Value = FloatingGreen[i];
				grid.Rows[(int)CustomPatternRowNames.PermMinGreen].Cells[i].Value = PermMinGreen[i];
				grid.Rows[(int)CustomPatternRowNames.ForceOff].Cells[i].Value = ForceOff[i];
				grid.Rows[(int)CustomPatternRowNames.PermStart].Cells[i].Value = PermStart[i];
				grid.Rows[(int)CustomPatternRowNames.PermEnd].Cells[i].Value = PermEnd[i];
				grid.Rows[(int)CustomPatternRowNames.MinGreen].Cells[i].Value = MinGreen[i];
				grid.Rows[(int)CustomPatternRowNames.AltMax].Cells[i].Value = AlternativeMax[i];
				grid.Rows[(int)CustomPatternRowNames.VehExtension].Cells[i].Value = VehExt[i];
				grid.Rows[(int)CustomPatternRowNames.TransitionMin].Cells[i].Value = TransitionMin[i];
				grid.Rows[(int)CustomPatternRowNames.TransitionMax].Cells[i].Value = TransitionMax[i];
				grid.Rows[(int)CustomPatternRowNames.BalWFDelay].Cells[i].Value = BalanceWFDelay[i];
				grid.Rows[(int)CustomPatternRowNames.BalWFNumStops].Cells[i].Value = BalanceWFNumStops[i];
				grid.Rows[(int)CustomPatternRowNames.BalWFQueueLen].Cells[i].Value = BalanceWFQueueLen[i];
				grid.Rows[(int)CustomPatternRowNames.Max2].Cells[i].Value = Max2[i];
				grid.Rows[(int)CustomPatternRowNames.Max3].Cells[i].Value = Max3[i];
				grid.Rows[(int)CustomPatternRowNames.FloatingForceOff].Cells[i].Value = FloatForceOff[i];
				grid.Rows[(int)CustomPatternRowNames.Coordinated].Cells[i].Value = Coordinated[i];
				grid.Rows[(int)CustomPatternRowNames.WalkRest].Cells[i].Value = WalkRest[i];
				grid.Rows[(int)CustomPatternRowNames.PedRecall].Cells[i].Value = PedRecall[i];
				grid.Rows[(int)CustomPatternRowNames.MinRecall].Cells[i].Value = MinRecall[i];
				grid.Rows[(int)CustomPatternRowNames.MaxRecall].Cells[i].Value = MaxRecall[i];
				grid.Rows[(int)CustomPatternRowNames.NSEMaxRecall].Cells[i].Value = NSEMaxRecall[i];	
				grid.Rows[(int)CustomPatternRowNames.VehOmit].Cells[i].Value = VehOmit[i];
				grid.Rows[(int)CustomPatternRowNames.PedOmit].Cells[i].Value = PedOmit[i];
				grid.Rows[(int)CustomPatternRowNames.MaxInhibit].Cells[i].Value = MaxInhibit[i];
				grid.Rows[(int)CustomPatternRowNames.CNA].Cells[i].Value = CNA[i];
				grid.Rows[(int)CustomPatternRowNames.vehPedPermissive].Cells[i].Value = VehPedPermissive[i];
			}
            // Snapshots the loaded state so revert and GetStoredValueAsString(…, false) compare
            // against what was read from the file.
            bVars.Copy(vars);
		}
		public override bool writeToFile(Writer writer)
		{
			// Takes the snapshot before the grid is read back. The snapshot is taken again after
			// writing, so `bVars` ends up equal to what was saved.
			bVars.Copy(vars);
			// EndEdit commits a cell that is still being edited, so its text is included when the
			// arrays are refreshed below.
			grid.EndEdit();
			// getCell writes each grid value into the array element by reference. This includes
			// Transition Max, whose cells validateCell can set from Splits without touching the
			// array.
			for(int i = 0; i < 16; ++i)
			{
				getCell((int)CustomPatternRowNames.Splits, i, ref Splits[i]);
				getCell((int)CustomPatternRowNames.SplitsExtension, i, ref SplitsExt[i]);
				getCell((int)CustomPatternRowNames.FloatingGreen, i, ref FloatingGreen[i]);
				getCell((int)CustomPatternRowNames.PermMinGreen, i, ref PermMinGreen[i]);
				getCell((int)CustomPatternRowNames.ForceOff, i, ref ForceOff[i]);
				getCell((int)CustomPatternRowNames.PermStart, i, ref PermStart[i]);
				getCell((int)CustomPatternRowNames.PermEnd, i, ref PermEnd[i]);
				getCell((int)CustomPatternRowNames.MinGreen, i, ref MinGreen[i]);
				getCell((int)CustomPatternRowNames.AltMax, i, ref AlternativeMax[i]);
				getCell((int)CustomPatternRowNames.VehExtension, i, ref VehExt[i]);
				getCell((int)CustomPatternRowNames.TransitionMin, i, ref TransitionMin[i]);
				getCell((int)CustomPatternRowNames.TransitionMax, i, ref TransitionMax[i]);
				getCell((int)CustomPatternRowNames.BalWFDelay, i, ref BalanceWFDelay[i]);
				getCell((int)CustomPatternRowNames.BalWFNumStops, i, ref BalanceWFNumStops[i]);
				getCell((int)CustomPatternRowNames.BalWFQueueLen, i, ref BalanceWFQueueLen[i]);
				getCell((int)CustomPatternRowNames.Max2, i, ref Max2[i]);
				getCell((int)CustomPatternRowNames.Max3, i, ref Max3[i]);
				getCell((int)CustomPatternRowNames.FloatingForceOff, i, ref FloatForceOff[i]);
				getCell((int)CustomPatternRowNames.Coordinated, i, ref Coordinated[i]);
				getCell((int)CustomPatternRowNames.WalkRest, i, ref WalkRest[i]);
				getCell((int)CustomPatternRowNames.PedRecall, i, ref PedRecall[i]);
				getCell((int)CustomPatternRowNames.MinRecall, i, ref MinRecall[i]);
				getCell((int)CustomPatternRowNames.MaxRecall, i, ref MaxRecall[i]);
				getCell((int)CustomPatternRowNames.NSEMaxRecall, i, ref NSEMaxRecall[i]);	
				getCell((int)CustomPatternRowNames.VehOmit, i, ref VehOmit[i]);
				getCell((int)CustomPatternRowNames.PedOmit, i, ref PedOmit[i]);
				getCell((int)CustomPatternRowNames.MaxInhibit, i, ref MaxInhibit[i]);
				getCell((int)CustomPatternRowNames.CNA, i, ref CNA[i]);
				getCell((int)CustomPatternRowNames.vehPedPermissive, i, ref VehPedPermissive[i]);
			}
            vars.writeToFile(writer);
			bVars.Copy(vars);
			return true;
		}
		/// <summary>
		/// Saves the arrays as they stand, without committing or reading the grid and without
		/// updating the `bVars` snapshot.
		/// </summary>
		public override bool writeDirectToFile(Writer writer)
		{
			vars.writeToFile(writer);
			return true;
		}
		/// <summary>
		/// Restores the arrays from the last load or save. This method does not rewrite the grid
		/// cells.
		/// </summary>
		public override void revert()
		{
            vars.Copy(bVars);
		}
		/// <summary>
		/// The order of these calls sets the row indices, which must line up with
		/// CustomPatternRowNames. For example, "WF Delay" is the 27th call, so it is row 26, which
		/// validateCell relies on with `row - 26`. Rows added with true are the ones whose cell
		/// values validateCell casts to bool.
		/// </summary>
		protected override void addRows()
		{
			addRow("Splits", false);
			addRow("Splits Extension", false);
			addRow("Floating Green", false);
			addRow("Perm Min Green", false);
			addRow("Min Green", false);
			addRow("Alternate Max", false);
			addRow("Veh Extension", false);
			addRow("Transition Min", false);
			addRow("Transition Max", false);
			addRow("Force Off", false);
			addRow("Permissive Start", false);
			addRow("Permissive End", false);
			addRow("Max 2", true);
			addRow("Max 3", true);
			addRow("Floating Force Off", true);
			addRow("Coordinated", true);
			addRow("Walk Rest", true);
			addRow("Ped Recall", true);
			addRow("Min Recall", true);
			addRow("Max Recall", true);
			addRow("NSE Max Recall", true);	
			addRow("Veh Omit", true);
			addRow("Ped Omit", true);
			addRow("Max Inhibit", true);
			addRow("CNA", true);
			addRow("Veh=Ped Permissive", true);
			addRow("WF Delay", false);
			addRow("WF Num Stops", false);
			addRow("WF Queue Length", false);
		}
		protected override void validateCell(int row, int col, DataGridViewExt gr)
		{
			// Ignores out-of-range coordinates, so a stray event for a header cell or a removed
			// column does nothing.
			if(row < 0 || row >= gr.Rows.Count || col < 0 || col >= gr.Columns.Count)
				return;
			// `val` is the normalised text that the cell is forced to show at the end. It stays
			// empty for zero integer and Veh Extension values, so those cells show blank rather
			// than "0".
			string val = "";
			string errFunc;
			switch(row)
			{
				case (int)CustomPatternRowNames.Splits:
				case (int)CustomPatternRowNames.SplitsExtension:
				case (int)CustomPatternRowNames.FloatingGreen:
				case (int)CustomPatternRowNames.PermMinGreen:
				case (int)CustomPatternRowNames.MinGreen:
				case (int)CustomPatternRowNames.AltMax:
				case (int)CustomPatternRowNames.TransitionMin:
				case (int)CustomPatternRowNames.TransitionMax:
				case (int)CustomPatternRowNames.ForceOff:
				case (int)CustomPatternRowNames.PermStart:
				case (int)CustomPatternRowNames.PermEnd:
				{
					double d = 0;
					getCell(row, col, ref d);
					// The integer timing rows all use a limit of 255, the same ceiling used for
					// the Transition Max value derived from Splits below.
					int i = getIntValue(d, 255);
					if(i != 0)
						val = i + "";
					if(rb != null)
						rb.Refresh(true);
					
					switch(row)
					{
						case (int)CustomPatternRowNames.Splits:
							Splits[col] = i;
							// Derives the Transition Max cell as the split plus 20 percent,
							// truncated and capped at 255. For example, a split of 50 gives 50 +
							// 10 = 60. A split of 240 gives 240 + 48 = 288, which is capped to
							// 255. Only the grid cell is written here; the TransitionMax array
							// receives it in writeToFile.
							currentGrid.Rows[(int)CustomPatternRowNames.TransitionMax].Cells[col].Value = Math.Min(255, i + (int)((0.2) * i));
							setMultipleCells(row, col, val, gr);
							if(rb != null)
								rb.Refresh(true);
							break;
						case (int)CustomPatternRowNames.SplitsExtension:
							SplitsExt[col] = i;
							setMultipleCells(row, col, val, gr);
							break;
						case (int)CustomPatternRowNames.FloatingGreen:
							FloatingGreen[col] = i;
							setMultipleCells(row, col, val, gr);
							break;
						case (int)CustomPatternRowNames.PermMinGreen:
							PermMinGreen[col] = i;
							setMultipleCells(row, col, val, gr);
							break;
						case (int)CustomPatternRowNames.MinGreen:
							MinGreen[col] = i;
							setMultipleCells(row, col, val, gr);
							if(rb != null)
								rb.Refresh(true);
							break;
						case (int)CustomPatternRowNames.AltMax:
							AlternativeMax[col] = i;
							setMultipleCells(row, col, val, gr);
							if(rb != null)
								rb.Refresh(true);
							break;
						case (int)CustomPatternRowNames.TransitionMin:
							TransitionMin[col] = i;
							setMultipleCells(row, col, val, gr);
							break;
						case (int)CustomPatternRowNames.TransitionMax:
							TransitionMax[col] = i;
							setMultipleCells(row, col, val, gr);
							break;
						case (int)CustomPatternRowNames.ForceOff:
							ForceOff[col] = i;
							setMultipleCells(row, col, val, gr);
							// The grid is unlocked around setForceOffSplits so it can change cells
							// while recomputing, then locked again before this handler continues.
							UnLock();
							setForceOffSplits();
							Lock();
							break;
						case (int)CustomPatternRowNames.PermStart:
							PermStart[col] = i;
							setMultipleCells(row, col, val, gr);
							break;
						case (int)CustomPatternRowNames.PermEnd:
							PermEnd[col] = i;
							setMultipleCells(row, col, val, gr);
							break;
					}
					break;
				}
				case (int)CustomPatternRowNames.VehExtension:
				{
					double d = 0;
					getCell(row, col, ref d);
					// Veh Extension keeps its fractional part, limited to 25.5, unlike the integer
					// rows above.
					double db = getDoubleValue(d, 25.5);
					if(db != 0)
						val = db + "";
					VehExt[col] = db;
					setMultipleCells(row, col, val, gr);
					break;
				}
				case (int)CustomPatternRowNames.Max2:
					// The check-box rows cast the cell value straight to bool and pass the raw
					// cell value on to setMultipleCells. `val` stays empty for them.
					Max2[col] = (bool)gr.Rows[row].Cells[col].Value;
					setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
					if(rb != null)
						rb.Refresh(true);
					break;
				case (int)CustomPatternRowNames.Max3:
					Max3[col] = (bool)gr.Rows[row].Cells[col].Value;
					setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
					if(rb != null)
						rb.Refresh(true);
					break;
				case (int)CustomPatternRowNames.FloatingForceOff:
					FloatForceOff[col] = (bool)gr.Rows[row].Cells[col].Value;
					setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
					break;
				case (int)CustomPatternRowNames.Coordinated:
					Coordinated[col] = (bool)gr.Rows[row].Cells[col].Value;
					setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
					// Toggling Coordinated changes which phases are coordinated, so the force-off
					// splits are recomputed and the ring barrier redrawn.
					setForceOffSplits();
					if(rb != null)
						rb.Refresh(true);
					break;
				case (int)CustomPatternRowNames.WalkRest:
					WalkRest[col] = (bool)gr.Rows[row].Cells[col].Value;
					setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
					break;
				case (int)CustomPatternRowNames.PedRecall:
					PedRecall[col] = (bool)gr.Rows[row].Cells[col].Value;
					setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
					break;
				case (int)CustomPatternRowNames.MinRecall:
					MinRecall[col] = (bool)gr.Rows[row].Cells[col].Value;
					setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
					break;
				case (int)CustomPatternRowNames.MaxRecall:
					MaxRecall[col] = (bool)gr.Rows[row].Cells[col].Value;
					setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
					break;
				case (int)CustomPatternRowNames.NSEMaxRecall:
					NSEMaxRecall[col] = (bool)gr.Rows[row].Cells[col].Value;
					setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
					break;		
				case (int)CustomPatternRowNames.VehOmit:
					VehOmit[col] = (bool)gr.Rows[row].Cells[col].Value;
					setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
					break;
				case (int)CustomPatternRowNames.PedOmit:
					PedOmit[col] = (bool)gr.Rows[row].Cells[col].Value;
					setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
					break;
				case (int)CustomPatternRowNames.MaxInhibit:
					MaxInhibit[col] = (bool)gr.Rows[row].Cells[col].Value;
					setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
					break;
				case (int)CustomPatternRowNames.CNA:
					CNA[col] = (bool)gr.Rows[row].Cells[col].Value;
					setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
					break;
				case (int)CustomPatternRowNames.vehPedPermissive:
					VehPedPermissive[col] = (bool)gr.Rows[row].Cells[col].Value;
					setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
					break;
				case (int)CustomPatternRowNames.BalWFDelay:
				case (int)CustomPatternRowNames.BalWFNumStops:
				case (int)CustomPatternRowNames.BalWFQueueLen:
				{
					double d = 0;
					getCell(row, col, ref d);
					// The balance weighting rows allow decimals up to 12.7. Unlike the other
					// numeric rows, they always show the number, including 0.
					double db = getDoubleValue(d, 12.7);
					val = db + "";
					// Subtracting 26, the index of WF Delay, maps the three adjacent rows to 0, 1
					// and 2. For example, row 27 (WF Num Stops) gives case 1.
					switch(row - 26)
					{
						case 0:
 							BalanceWFDelay[col] = db;
							break;
						case 1:
							BalanceWFNumStops[col] = db;
							break;
						case 2:
							BalanceWFQueueLen[col] = db;
							break;
					}
					setMultipleCells(row, col, val, gr);
					break;
				}
			}
			// Overwrites a text cell only when its text differs from the normalised value. A typed
			// "007" becomes "7", and a zero becomes blank. Check-box cells are skipped, so their
			// empty `val` is never written to them.
			if(gr.Rows[row].Cells[col].GetType() == typeof(DataGridViewTextBoxCell))
				if(gr.Rows[row].Cells[col].Value != null)
					if(val != gr.Rows[row].Cells[col].Value.ToString())
						gr.Rows[row].Cells[col].Value = val;
			// Builds a source tag from the last two characters of tableName, or "?" when the name
			// has two characters or fewer. For example, a name ending in "12" gives
			// "Pattern(12)::validateCell(3, 5)". The warning and error lists are checked against
			// this tag.
			errFunc = "Pattern(" + (tableName.Length > 2 ? tableName.Substring(tableName.Length - 2) : "?") + ")::validateCell(" + row + ", " + col + ")";
			GUI.MessageContainer.WarningsList.CheckForAnyWarnings(errFunc);
			GUI.MessageContainer.ErrorsList.CheckForAnyErrors(errFunc);
			// Clears the base class's lock flag once the edit has been fully handled.
			locked = false;
		}
		/// <summary>
		/// Returns one stored value as text. With `ver` true it reads the working copy, and with
		/// `ver` false it reads the snapshot from the last load or save, so callers can show the
		/// current value next to the saved one.
		/// </summary>
		public override string GetStoredValueAsString(int row, int col, bool ver)
		{
			string val = "";
			VarsPatternAlt vars2 = (ver == true) ? vars : bVars;
			// A row that matches no case returns an empty string. Every row added in addRows has a
			// case here.
			switch(row)
			{
				case (int)CustomPatternRowNames.Splits:
					val  = ConvertValToString(vars2.Splits[col]);
					break;
				case (int)CustomPatternRowNames.SplitsExtension:
					val = ConvertValToString(vars2.SplitsExt[col]);
					break;
				case (int)CustomPatternRowNames.FloatingGreen:
					val = ConvertValToString(vars2.FloatingGreen[col]);
					break;
				case (int)CustomPatternRowNames.PermMinGreen:
					val = ConvertValToString(vars2.PermMinGreen[col]);
					break;
				case (int)CustomPatternRowNames.MinGreen:
					val = ConvertValToString(vars2.MinGreen[col]);
					break;
				case (int)CustomPatternRowNames.AltMax:
					val = ConvertValToString(vars2.AlternativeMax[col]);
					break;
				case (int)CustomPatternRowNames.VehExtension:
					val = ConvertValToString(vars2.VehExt[col]);
					break;
				case (int)CustomPatternRowNames.TransitionMin:
					val = ConvertValToString(vars2.TransitionMin[col]);
					break;
				case (int)CustomPatternRowNames.TransitionMax:
					val = ConvertValToString(vars2.TransitionMax[col]);
					break;
				case (int)CustomPatternRowNames.ForceOff:
					val = ConvertValToString(vars2.ForceOff[col]);
					break;
				case (int)CustomPatternRowNames.PermStart:
					val = ConvertValToString(vars2.PermStart[col]);
					break;
				case (int)CustomPatternRowNames.PermEnd:
					val = ConvertValToString(vars2.PermEnd[col]);
					break;
				case (int)CustomPatternRowNames.Max2:
					val = ConvertValToString(vars2.Max2[col]);
					break;
				case (int)CustomPatternRowNames.Max3:
					val = ConvertValToString(vars2.Max3[col]);
					break;
				case (int)CustomPatternRowNames.FloatingForceOff:
					val = ConvertValToString(vars2.FloatForceOff[col]);
					break;
				case (int)CustomPatternRowNames.Coordinated:
					val = ConvertValToString(vars2.Coordinated[col]);
					break;
				case (int)CustomPatternRowNames.WalkRest:
					val = ConvertValToString(vars2.WalkRest[col]);
					break;
				case (int)CustomPatternRowNames.PedRecall:
					val = ConvertValToString(vars2.PedRecall[col]);
					break;
				case (int)CustomPatternRowNames.MinRecall:
					val = ConvertValToString(vars2.MinRecall[col]);
					break;
				case (int)CustomPatternRowNames.MaxRecall:
					val = ConvertValToString(vars2.MaxRecall[col]);
					break;
				case (int)CustomPatternRowNames.NSEMaxRecall:
					val = ConvertValToString(vars2.NSEMaxRecall[col]);
					break;
				case (int)CustomPatternRowNames.VehOmit:
					val = ConvertValToString(vars2.VehOmit[col]);
					break;
				case (int)CustomPatternRowNames.PedOmit:
					val = ConvertValToString(vars2.PedOmit[col]);
					break;
				case (int)CustomPatternRowNames.MaxInhibit:
					val = ConvertValToString(vars2.MaxInhibit[col]);
					break;
				case (int)CustomPatternRowNames.CNA:
					val = ConvertValToString(vars2.CNA[col]);
					break;
				case (int)CustomPatternRowNames.vehPedPermissive:
					val = ConvertValToString(vars2.VehPedPermissive[col]);
					break;
				case (int)CustomPatternRowNames.BalWFDelay:
					val = ConvertValToString(vars2.BalanceWFDelay[col]);
					break;
				case (int)CustomPatternRowNames.BalWFNumStops:
					val = ConvertValToString(vars2.BalanceWFNumStops[col]);
					break;
				case (int)CustomPatternRowNames.BalWFQueueLen:
					val = ConvertValToString(vars2.BalanceWFQueueLen[col]);
					break;
			}
			return val;
		}
	}
}
