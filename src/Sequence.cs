namespace RenreTor
{
	/// <summary>
	/// ** Remarks **
	/// This inherits from NodeTable.
	///
	/// Sequence is a subclass of the NodeTable.
	/// </summary>
	public class Sequence : NodeTable
	{
		private int dividerWidth;
		/// <summary>
		/// Count of barriers set through addBarrier and the end-barrier fallbacks, checked against
		/// the limit of 7.
		/// </summary>
		private int barriers;

		private RingBarrier RB;
		private SubSequenceEditor ase;
		private bool skipASESynch;

		private VarsSequence vars = new VarsSequence();
		/// <summary>
		/// Backup copy restored by revert and read by GetStoredValueAsString.
		/// </summary>
		private VarsSequence bVars = new VarsSequence();
		private System.Windows.Forms.Cursor barrierCursor = new System.Windows.Forms.Cursor(
			System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("RenreTor.Graphics.Cursor1.cur"));
		private System.Windows.Forms.DataGridViewTextBoxColumn[] sequence = new System.Windows.Forms.DataGridViewTextBoxColumn[16];

		/**********************************
		 * Overloaded Functions
		 **********************************/
		/// <summary>
		/// Constructor for Sequence object
		/// </summary>
		/// <param name="p">Panel for Sequence</param>
		/// <param name="ringBar">Reference to RingBarrier</param>
		/// <param name="rbcParent">Reference to parent OBLENOR</param>
		/// <param name="sse">Reference to SequenceEditor(in the aux node)</param>
		public Sequence(
			System.Windows.Forms.Panel p, 
			RingBarrier ringBar, 
			OBLENOR rbcParent, 
			SubSequenceEditor sse) 
			: base(p, rbcParent)
			{
				ase = sse;

				RB = ringBar;

			// Each of the sub-sequence variables has a reference RingBarrier
			// to the "real" RingBarrier
			vars.Basic = RB.Basic.Vars;
			ase.Vars.Basic = RB.Basic.Vars;

				// Add Rows
				for(int r = 0; r < 4; r++) RB.AddRing();
						
			grid.Cursor = System.Windows.Forms.Cursors.Hand;	

			gridLabel.Text = "Sequence";
			grid.Name = "sequenceGrid";
			grid.OnColumnHeaderMouseDoubleClickExt += 
					new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.grid_ColumnHeaderMouseDoubleClick);
			
			grid.CellValueChanged += 
					new System.Windows.Forms.DataGridViewCellEventHandler(this.grid_CellValueChanged);

			grid.MouseMove +=
					new System.Windows.Forms.MouseEventHandler(grid_MouseMove);

			// A column whose DividerWidth exceeds this default marks a barrier after that column;
			// the flagged width is always this value plus 8. Every barrier test in this class
			// compares against it.
			dividerWidth = grid.Columns[0].DividerWidth;		// Default divider width

			grid.TopLeftHeaderCell.Value = 
				" ";						// For now, "Ring" only introduces confusion
			grid.CellEnter +=
				new System.Windows.Forms.DataGridViewCellEventHandler(
				grid_CellEnter);
		}

		// Header area shows the barrier cursor, everything else the default cursor
		private void grid_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Y < grid.ColumnHeadersHeight && e.Y > 0)
				grid.Cursor = barrierCursor;
			else grid.Cursor = System.Windows.Forms.Cursors.Arrow;
		}


		//VariableName: vars
		//Type: VarsSequence
		public VarsSequence Vars {get{return vars;}}

		//VariableName: b0, b1, b2, b3, b4, b5, b6, b7, b8, b9, b10, b11, b12, b13, b14, b15
		//Type: bool[16]
		public bool[] Barriers
		{
			set{vars.Barriers = value;}
			get{return vars.Barriers;}
		}

		//VariableName: cell
		//Type: int[4,16]
		public int[,] Cell
		{
			set{vars.Cell = value;}
			get{return vars.Cell;}
		}

		public RingBarrier RingBarrier { get{return RB;} }
		public SubSequenceEditor AltSeqEdit { get{return ase;} }

		/// <summary>
		/// Sequence::readFromFile()
		///
		/// ** Remarks ** 
		/// Reads the sequence configuration from sequence variable file
		/// </summary>
		/// <param name="reader"></param>
		public override void readFromFile(Reader reader)
		{
			if(rbc == null || rbc.BasicTable == null) return;

			int i, j, k;				//iterators

			// The diagram, barrier count and dividers are reset before the grid is cleared, so no
			// barrier from the previous file survives.
			RB.Clear();		// phases
			barriers = 0;	 // zero barriers
			
			for(i=0; i<16; i++) grid.Columns[i].DividerWidth = dividerWidth;

			grid.CancelEdit();
			this.clear();

			vars.readFromFile(reader);
			ase.Vars.readFromFile(reader, vars);


			//Update Sequence grid from variable
			skipASESynch = true;
			ase.skipSeqSynch = true;

			locked = true;
			for(i = 0; i < 4; i++)
				for(j = 0; j < 16; j++)
				{
					if(vars.Cell[i, j] != 0)
						grid.Rows[i].Cells[j].Value = 
							rbc.BasicTable.GetSignalGroupFromPhaseNumber(vars.Cell[i, j]);
					else
						grid.Rows[i].Cells[j].Value = "";

					if(ase.Vars.Cell[i, j] != 0)
						ase.Control.Rows[i].Cells[j].Value = 
							rbc.BasicTable.GetSignalGroupFromPhaseNumber(ase.Vars.Cell[i, j]);
					else
						ase.Control.Rows[i].Cells[j].Value = "";
				}
			locked = false;
			ase.skipSeqSynch = false;
			skipASESynch = false;

			//Add the barriers
			System.Collections.ArrayList barrierLocations = new System.Collections.ArrayList();
			barrierLocations.Clear();
			barrierLocations.Add(-1);
			for(i = 0; i < vars.Barriers.Length; i++)
			{
				if(vars.Barriers[i] == true)
				{
					barrierLocations.Add(i);
					grid.Columns[i].DividerWidth = dividerWidth + 8;
				}
				// Every column's divider width is mirrored into the sub-sequence editor, barrier
				// or not.
				ase.SetBarriers(i, grid.Columns[i].DividerWidth);
			}

			// Workaround for legacy data: Make sure there's a barrier at the end.
			if(grid.Columns[grid.Columns.Count-1].DividerWidth == dividerWidth) 
			{
				barrierLocations.Add(grid.Columns.Count-1);
				grid.Columns[grid.Columns.Count-1].DividerWidth = dividerWidth + 8;
				ase.SetBarriers(grid.Columns.Count-1, grid.Columns[grid.Columns.Count-1].DividerWidth);
			}

			for(i = 0; i < grid.Rows.Count; i++)
			{
				ase.AlignEmptyColumns(i, vars);
				for(int k2 = 0; k2 < barrierLocations.Count-1; k2++)
				{
					if(isSynchNeeded(i, 
						(int) barrierLocations[k2]+1, (int) barrierLocations[k2+1]))
						synchAseAndSeq(i, 
							(int) barrierLocations[k2]+1, (int) barrierLocations[k2+1]);
				}
			}
			// Leads are refreshed for patterns 1 to 7 after the sequence is loaded.
			for(k=0; k<7; k++) rbc.GetPattern(k+1).UpdateLeads();

			UpdateRingBarrierDiagram(true);

			// The backup becomes the loaded state, so revert returns to it.
			bVars.Copy(vars);
			ase.BackupCopy();
	
		}

		/// <summary>
		/// Sequence::writeToFile()
		///
		/// ** Remarks **
		/// Dump the Sequence to file
		/// </summary>
		/// <param name="writer"></param>
		/// <returns></returns>
		public override bool writeToFile(Writer writer)
		{
			bVars.Copy(vars);

			grid.EndEdit();

			// vars.Cell is overwritten below with phase indices taken from the grid. The copy
			// taken here is handed to bVars afterwards.
			int [,]backup = (int [,])vars.Cell.Clone();

			for(int i = 0; i < grid.Columns.Count; i++)
			{
				int j=0;
				while(j<grid.Rows.Count)
				{
					int sigNum = 0;
					getCell(j, i, ref sigNum);
					int phaseNum = vars.Basic.GetPhaseIndexFromSignalGroupNumber(sigNum);
					// A signal group with no phase index is written as 0, an empty cell.
					if (phaseNum < 0) { phaseNum = 0; }
					vars.Cell[j, i] = phaseNum;
					j++;
				}
			}

			vars.writeToFile(writer);
			bVars.Copy(vars);

			bVars.Cell = backup;

			return true;
		}

		/// <summary>
		/// Sequence::writeDirectToFile()
		/// ** Remarks ** 
		/// Used by "Open with" file to quickly read data to file
		/// </summary>
		/// <param name="writer"></param>
		/// <returns>true</returns>
		public override bool writeDirectToFile(Writer writer)
		{
			vars.writeToFile(writer);
			return true;
		}


		/// <summary>
		/// Sequence::clear()
		///
		/// ** Remarks **
		/// Clear out the configuration
		/// </summary>
		public override void clear()
		{
			// While locked, the grid is left as it is, but the stored phases are still cleared.
			if(locked == false)
			{
				Lock();
				clear(grid);
				for(int i = 0; i < grid.Columns.Count; i++)
					grid.Columns[i].DividerWidth = dividerWidth;
				UnLock();
			}
			vars.clearPhases();
			bVars.clearPhases();
		}


		/// <summary>
		/// Sequence::revert()
		///
		/// ** Remarks **
		/// Revert the variable of Sequence
		/// </summary>
		public override void revert()
		{
			vars.Copy(bVars);
		}




		/// <summary>
		/// Sequence::addColumns(),  
		/// Sequence::addRows()
		///
		/// ** Remarks **
		/// Overloaded functions from parent to add 16 columns and 4 rows
		/// </summary>
		protected override void addColumns()
		{
			for(int i = 0; i < 16; i++)
			{
				sequence[i] = new System.Windows.Forms.DataGridViewTextBoxColumn();
				sequence[i].HeaderText = " ";
				sequence[i].Name = "sequence" + (i+1);
				sequence[i].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
				sequence[i].Width = 38;
				sequence[i].Resizable = System.Windows.Forms.DataGridViewTriState.False;
			}

			grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {sequence[0],sequence[1],sequence[2],sequence[3],sequence[4],sequence[5],sequence[6],sequence[7],sequence[8],sequence[9],sequence[10],sequence[11],sequence[12],sequence[13],sequence[14],sequence[15]});
		}
		protected override void addRows()
		{
			for(int i = 0; i < 4; i++)
				addRow("Ring " + (i+1), false);
		}

		#region Phase Splitting support for sequences
		// Clicking a barrier in a sequence that would break up a ped phase must correctly divide it.
		// This just erases any original double duplicates, so the user hasn;t to think about anything except where
		// the barriers are.
		protected void EraseAnyOriginalDuplicates(int updRow, int updCol)
		{
			int sigNum = 0;		// sg number at current cell
			int sigNum2 = 0;		// sg number to compare above one to
			if(!(updRow >= 0 && updRow < grid.Rows.Count && updCol >= 0 && updCol < grid.Columns.Count) || this.locked)
				return;
			this.locked = true;

			for(int i=0; i<grid.Rows.Count; i++)
			{
				int barrier = 0;
				for(int j=0; j<grid.Columns.Count; j++)
				{
					getCell(i, j, ref sigNum);
					if(sigNum != 0)		// Got a signal group number;
					{
						// Need to traverse the sequence table to look for other instances of this
						// signal group number.
						if(RB.Basic.GetPhaseIndexFromSignalGroupNumber(sigNum) < 0)
						{	// If the current sigNum number is an error, just erase it.
							grid.Rows[i].Cells[j].Value = null;
							vars.Cell[i,j] = 0;
						}
						else
						{
							for(int k=i; k<grid.Rows.Count; k++)
							{
								int barrier2 = 0;
								for(int p=0; p<grid.Columns.Count; p++)
								{
									if(k != i || p != j)		// Not inspecting the original cell
									{
										getCell(k, p, ref sigNum2);
										if(sigNum2 != 0)	// Non empty cell
										{
											if(sigNum == sigNum2)		// They match
											{
												if(i == updRow && j == updCol)	// Original cell is the one being updated
												{	// erase the other instance
													grid.Rows[k].Cells[p].Value = null;
													vars.Cell[k,p] = 0;
												}
												else
												{	// erase the original
													grid.Rows[i].Cells[j].Value = null;
													vars.Cell[i,j] = 0;
												}
											}
											if(grid.Columns[p].DividerWidth > dividerWidth) barrier2++;
										}
									}
								}
							}
							if(grid.Columns[j].DividerWidth > dividerWidth) barrier++;
						}
					}
				}
			}

			this.locked = false;
		}
		#endregion

		/// <summary>
		/// Sequence::UpdateRingBarrierDiagram()
		///
		/// ** Remarks **
		/// Uses the variable data to update the ring barrier diagram
		/// </summary>
		public void UpdateRingBarrierDiagram(bool withPanelResize)
		{
			UpdateRingBarrierDiagram(withPanelResize, -1, -1);
		}

		// Rebuilds the whole ring barrier diagram from the grid, after erasing duplicates
		// created by the last edit of cell (updRow, updCol).
		public void UpdateRingBarrierDiagram(bool withPanelResize, int updRow, int updCol)
		{
			if(RB == null || RB.Basic == null) return;
			parentPanel.SuspendLayout();



			int i, j, k;			//Iterators
			int sigNum;
			System.Collections.ArrayList phaseNums = new System.Collections.ArrayList();
			System.Collections.ArrayList phasesWlead = new System.Collections.ArrayList();

			EraseAnyOriginalDuplicates(updRow, updCol);		// Fix ped phases split by the barrier, removing double duplicates

			bool hasBarrier = false;

			/* Clear the ring Barrier */
			RB.Clear();

			/* Add rings	*/
			for(i = 0; i < grid.Rows.Count; i++)
				RB.AddRing();

			for(j = 0; j < grid.Columns.Count; j++)
			{
				// The grid's divider widths are the single source here. vars and the sub-sequence
				// editor are overwritten to match.
				if(grid.Columns[j].DividerWidth > dividerWidth)
				{
					hasBarrier = true;
					vars.Barriers[j] = true;
					if(ase != null)
					{
						ase.Control.Columns[j].DividerWidth = dividerWidth + 8;
						ase.Vars.Barriers[j] = true;
					}
					RB.AddBarrier();
				}
				else
				{
					vars.Barriers[j] = false;
					if(ase != null)
					{
						ase.Control.Columns[j].DividerWidth = dividerWidth;
						ase.Vars.Barriers[j] = false;
					}
				}
			} // end for j=0...

			// Workaround for legacy data: Make sure there's a barrier at the end.
			if(hasBarrier == false) 
			{
				grid.Columns[grid.Columns.Count-1].DividerWidth = dividerWidth + 8;
				vars.Barriers[grid.Columns.Count-1] = true;
				if(ase != null)
				{
					ase.Control.Columns[grid.Columns.Count-1].DividerWidth = dividerWidth + 8;
					ase.Vars.Barriers[grid.Columns.Count-1] = true;
				}
				barriers++;
				RB.AddBarrier();
			}
	

			// Now fill the barriers with phases, and print out the panel only for the non-empty barriers
			int maxRow = 0;		// Represents the maximum number of rings in any node
			for(i=0; i<grid.Rows.Count; i++)
			{
				int barrier = 0;

				// Pattern 8 keeps the sub-sequence editor's column order and does no lead
				// reordering.
				if(RB.Pattern != null && RB.Pattern.PatternNumber == 8 && ase != null)
				{	// Pattern 8 takes each phase in the order of the sub-sequence editor
					for(j=0; j<grid.Columns.Count; j++)
					{
						sigNum = 0;
						ase.getCell(i, j, ref sigNum);
						int pIdx = RB.Basic.GetPhaseIndexFromSignalGroupNumber(sigNum);
						if(pIdx > 0 && pIdx < 17)
						{
							maxRow = i+1;
							int sig = 0;
							RB.Basic.getCell((int)BasicRowNames.PedPhase, pIdx-1, ref sig);
							RB.AddPhase(i, barrier, pIdx, sig);
						}
						if(grid.Columns[j].DividerWidth > dividerWidth) barrier++;
					}
				}
				else
				{
					for(j=0; j<grid.Columns.Count; j++)
					{
						sigNum = 0;
						getCell(i, j, ref sigNum);
						int pIdx = RB.Basic.GetPhaseIndexFromSignalGroupNumber(sigNum);
						// Only phase indices 1 to 16 count, since index minus 1 addresses the
						// 16-entry Lead, SigGrNum and ped-phase arrays.
						if(pIdx > 0 && pIdx < 17)
						{	/* Valid data entry */
							phaseNums.Add(pIdx);
							maxRow = i+1;
						}
						// Phases gathered since the last barrier are flushed here. Lead phases
						// come first, in ascending signal group number, then the rest in column
						// order. For example, cells 2, 5, 1 with phase 5 on lead are placed as 5,
						// 2, 1.
						if(grid.Columns[j].DividerWidth > dividerWidth)	// Add phases to barrier if this is the last one to appear
						{
							if(RB.Pattern != null)
							{
								// Temporarily remove phases with lead to be placed ahead of all others
								for(k=0; k<phaseNums.Count; k++)
								{
									if(RB.Pattern.Lead[(int)phaseNums[k]-1])
									{
										phasesWlead.Add(phaseNums[k]);
										phaseNums.RemoveAt(k);
										k--;		// Try over (since array len dec 1)
									}
								}
								// Now sort in ascending order by sigGrNum
								while(phasesWlead.Count > 0)
								{
									int minIdx = 0;
									int minSigNum = RB.Basic.SigGrNum[(int)phasesWlead[0]-1];
									for(k=1; k<phasesWlead.Count; k++)
									{
										int aSigNum = 
											RB.Basic.SigGrNum[(int)phasesWlead[k]-1];
										if(aSigNum < minSigNum)
										{
											minIdx = k;
											minSigNum = aSigNum;
										}
									}

									int sig = 0;
									RB.Basic.getCell((int)BasicRowNames.PedPhase, (int)phasesWlead[minIdx]-1, ref sig);
									RB.AddPhase(i, barrier, (int) phasesWlead[minIdx], sig);
									phasesWlead.RemoveAt(minIdx);
								}
							}

							for(k=0; k<phaseNums.Count; k++)
							{
								int sig = 0;
								RB.Basic.getCell((int)BasicRowNames.PedPhase, (int)phaseNums[k]-1, ref sig);
      							RB.AddPhase(i, barrier, (int) phaseNums[k], sig);
							}
							barrier++;
							phaseNums.Clear();
							phasesWlead.Clear();
						}
					}	// end for j=0; j<grid.Column...
				}
			}	// end for i=0; i<grid.Rows...		End of phase addition loop



			// Need to synchronize Y drawing coords on each barrier
			foreach(Barrier bar in RB.BarrierList)
				bar.SynchYEndLocation();


			// Update the yLocation to RB
			if(withPanelResize == true && GUI.TimingDiagramExpanded==true)
			{			// Has to stay consistent with the value in HorzDrawPane::MouseDown(...)
				int lastSBValue = rbc.PanelScrollBar.Value;
				int lastLargeChange = rbc.PanelScrollBar.LargeChange;

				// Height covers the last ring holding any phase. For example, 3 used rings with
				// RingHeight 30 and BasePadding 10 give 100.
				RB.PanelHeight = maxRow * RB.RingHeight + RB.BasePadding;

				// Setting PanelHeight can change the scroll bar's LargeChange. The value is
				// shifted back by the difference, clamped to the scroll bar's limits, so the view
				// keeps its place.
				int dwLargeChange = rbc.PanelScrollBar.LargeChange - lastLargeChange;
				if(dwLargeChange != 0)
				{
					if(rbc.PanelScrollBar.Value-dwLargeChange < rbc.PanelScrollBar.Minimum)
						rbc.PanelScrollBar.Value = rbc.PanelScrollBar.Minimum;
					else if(rbc.PanelScrollBar.Value-dwLargeChange > rbc.PanelScrollBar.Maximum)
						rbc.PanelScrollBar.Value = rbc.PanelScrollBar.Maximum;
					else if(rbc.CurrentTable != null && 
						((rbc.CurrentTable.ActiveCellPos()- dwLargeChange) > rbc.PanelScrollBar.LargeChange))
					{
						if(rbc.PanelScrollBar.Value-dwLargeChange < rbc.PanelScrollBar.Minimum)
							rbc.PanelScrollBar.Value = rbc.PanelScrollBar.Minimum;
						else
							rbc.PanelScrollBar.Value -= dwLargeChange;
					}
					if (rbc != null) rbc.CheckAndUpdateIfVScrollBarNeeded();
				}
			}

			parentPanel.ResumeLayout();
		}

		/// <summary>
		/// Returns an empty Pair when there is no RingBarrier or Basic table. Any exception is
		/// swallowed and the rings filled so far are returned.
		/// </summary>
		public System.Web.UI.Pair GetParsedSequence(Pattern p)
		{
			if(RB == null) return new System.Web.UI.Pair();
			if(RB.Basic == null) return new System.Web.UI.Pair();

			System.Collections.ArrayList ringPhases = new System.Collections.ArrayList();

			// This local hides the barrier counter field, which is reached as this.barriers below.
			bool [] barriers = new bool[16];

			int lastPhase = -1;
			System.Collections.ArrayList phaseNums = new System.Collections.ArrayList();
			System.Collections.ArrayList phasesWlead = new System.Collections.ArrayList();
			bool hasBarrier = false;

			/* Return a two col System.Web.UI.Pair:
				First is an ArrayList [which has any number of rows] of arrays with 16 elements each,
				  with the PhaseNumber in order for the sequence table in that ring;
				Second is a bool[16] of barrier identities, with true indicating a barrier after a
				  column */
			try
			{
				for(int i = 0; i < grid.Rows.Count; i++)
					ringPhases.Add(new int[16]);

				/* barriers */
				for(int j = 0; j < grid.Columns.Count; j++)
				{
					if(grid.Columns[j].DividerWidth > dividerWidth)
					{
						hasBarrier = true;
						barriers[j] = true;
					}
					else
						barriers[j] = false;
				} // end for j=0...

				// Workaround for legacy data: Make sure there's a barrier at the end.
				if(hasBarrier == false) 
				{
					barriers[barriers.Length-1] = true;
					grid.Columns[grid.Columns.Count-1].DividerWidth = dividerWidth + 8;
					this.barriers++;
				}
		

				// Now fill the barriers with phases
				for(int i = 0; i < ringPhases.Count; i++)
				{
					int barrier = 0;

					if(p != null && p.PatternNumber == 8 && ase != null)
					{	
						// Pattern 8 takes each phase in the order of the sub-sequence editor
						for(int j=0; j<barriers.Length; j++)
						{
							int sigNum = 0;
							ase.getCell(i, j, ref sigNum);
							int pIdx = RB.Basic.GetPhaseIndexFromSignalGroupNumber(sigNum);
							if(pIdx > 0 && pIdx < 17)
							{
								(ringPhases[i] as int[])[j] = pIdx;
							}
							if(barriers[j] == true) barrier++;
							if(barriers[j] == true) lastPhase = j;


						}
					}
					else
					{
						int prevBarrierCol = -1;
						for(int j = 0; j < barriers.Length; j++)
						{
							int sigNum = 0;
							getCell(i, j, ref sigNum);
							int pIdx = RB.Basic.GetPhaseIndexFromSignalGroupNumber(sigNum);
							if(pIdx > 0 && pIdx < 17)
							{	/* Valid data entry */
								phaseNums.Add(pIdx);
							}

							if(barriers[j] == true)
							{	// Add phases to barrier
								int totalPhases = 0;

								if(p != null)
								{
									// Temporarily remove phases with lead to be placed ahead of all others
									for(int k=0; k<phaseNums.Count; k++)
									{
										if(p.Lead[(int)phaseNums[k]-1])
										{
											phasesWlead.Add(phaseNums[k]);
											phaseNums.RemoveAt(k);
											k--;		// Try over (since array len dec 1)
										}
									}
									// Now sort in ascending order by sigGrNum
									while(phasesWlead.Count > 0)
									{
										int minIdx = 0;
										int minSigNum = RB.Basic.SigGrNum[(int)phasesWlead[0]-1];
										for(int k=1; k<phasesWlead.Count; k++)
										{
											int aSigNum = 
												RB.Basic.SigGrNum[(int)phasesWlead[k]-1];
											if(aSigNum < minSigNum)
											{
												minIdx = k;
												minSigNum = aSigNum;
											}
										}

										(ringPhases[i] as int[])[prevBarrierCol+1+totalPhases] = (int) phasesWlead[minIdx];
										phasesWlead.RemoveAt(minIdx);
										totalPhases++;
									}
								}

								for(int k = 0; k < phaseNums.Count; k++)
								{
									(ringPhases[i] as int[])[prevBarrierCol + 1 + totalPhases + k] = (int) phaseNums[k];
								}

								phaseNums.Clear();
								phasesWlead.Clear();

								barrier++;
								prevBarrierCol = j;
							}
						}	// end for j=0; j<barriers.Length; j++
					}// end else
				}	// end for i=0; i<ringPhases.Count; i++
			}
			catch(System.Exception E)
			{
				E.ToString();
			}

			return new System.Web.UI.Pair(ringPhases, barriers);
		}

		private void grid_ColumnHeaderMouseDoubleClick(
				object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
		{
			// The last column is never toggled, because it must keep the closing barrier.
			if(e.ColumnIndex == grid.Columns.Count-1) return;

			addBarrier(e.ColumnIndex);
		}

		/// <summary>
		/// Sequence::addBarrier()
		///
		/// ** Remarks **
		/// Toggles the barrier after the given column
		/// </summary>
		/// <param name="index"></param>
		public void addBarrier(int index)
		{
			string descr;
			if(grid.Columns[index].DividerWidth > dividerWidth)
			{
				grid.Columns[index].DividerWidth = dividerWidth;	// Remove barrier and
				barriers--;										// decrement barrier total
				Barriers[index] = false;
				ase.SetBarriers(index, dividerWidth);
			}
			else if(barriers < 7)
			{
				int prevBarrier = 0;
				int nextBarrier = grid.Columns.Count;
				for(int i = index + 1; i < grid.Columns.Count; i++)
				{
					if(grid.Columns[i].DividerWidth > dividerWidth)
					{
						nextBarrier = i;
						break;
					}
				}
				for(int i = index - 1; i > 0; i--)
				{
					if(grid.Columns[i].DividerWidth > dividerWidth)
					{
						prevBarrier = i;
						break;
					}
				}
				// When a ring's segment before the new barrier differs between the two editors,
				// both segments on either side are copied from the sequence into the sub-sequence
				// editor.
				for(int r = 0; r < grid.Rows.Count; r++)
				{
					if(isSynchNeeded(r, prevBarrier, index))
					{
						synchAseAndSeq(r, prevBarrier, index);
						synchAseAndSeq(r, index + 1, nextBarrier);
					}
				}
				grid.Columns[index].DividerWidth = dividerWidth + 8;	// Flag barrier and
				barriers++;											// increment barrier total
				Barriers[index] = true;
				ase.SetBarriers(index, grid.Columns[index].DividerWidth);
			}
			UpdateRingBarrierDiagram(RB.PanelHeight > 0);

			descr = "Sequence::ToggleBarrier()";
			GUI.MessageContainer.WarningsList.CheckForAnyWarnings(descr);
			GUI.MessageContainer.ErrorsList.CheckForAnyErrors(descr);
		}


		///////////////////////////////////////////////////////////////////////////
		//	The only parameters checked are ringIdx, bIdx1 (the barrier index
		//	before the one being removed/added, and bIdx2 (the barrier after the
		//	one being removed/added).  Default behavior is to return true if the
		//	indices are out of bounds.  This is probably okay because having the
		//	check go through won't actually do anything anyway.
		public bool isSynchNeeded(int ringIdx, int bIdx1, int bIdx2)
		{
			if(ringIdx < 0 || ringIdx >= this.grid.Rows.Count		||
			   bIdx1 < 0 ||  bIdx1 >= this.grid.Columns.Count		||
			   bIdx2 < 0 ||  bIdx2 >= this.grid.Columns.Count)		return true;

			bool found1 = true;
			bool found2 = true;
			for(int i=bIdx1; i<=bIdx2 && found1 && found2; i++)
			{	
				found1 = false;
				for(int j=bIdx1; j <= bIdx2; j++)
				{
					if(this.vars.Cell[ringIdx, j] == this.ase.Vars.Cell[ringIdx, i])
					{
						found1 = true;
						break;
					}
				}

				found2 = false;
				for(int j=bIdx1; j <= bIdx2; j++)
				{
					if(this.vars.Cell[ringIdx, i] == this.ase.Vars.Cell[ringIdx, j])
					{
						found2 = true;
						break;
					}
				}
			}
			// Sync is skipped only when every value in the sequence range also appears in the
			// sub-sequence range and the other way round, as the same set in any order; a miss on
			// either side returns true. Empty cells hold 0, so they match each other.
			return found1 ? !found2 : true;
		}
		public void synchAseAndSeq(int ringIdx, int bIdx1, int bIdx2)
		{
			if(ringIdx < 0 || ringIdx >= this.grid.Rows.Count		||
				bIdx1 < 0 || bIdx1 >= this.grid.Columns.Count		||
				bIdx2 < 0 || bIdx2 >= this.grid.Columns.Count)		return;

			// Copy values from the sequence table into the sub-sequence editor
			for(int i=bIdx1; i<=bIdx2; i++)
			{
				// Set around each write so the sub-sequence editor does not echo the change back
				// into the sequence.
				this.ase.skipSeqSynch = true;
				// Absolute value, because barrier columns hold negated phase indices.
				this.ase.Vars.Cell[ringIdx, i] = System.Math.Abs(this.vars.Cell[ringIdx, i]);
				this.ase.Control.Rows[ringIdx].Cells[i].Value = this.grid.Rows[ringIdx].Cells[i].Value;
				this.ase.skipSeqSynch = false;
			}

		}

		///////////////////////////////////////////////////////////////////////////
		//	If the SG Num entered into the cell raises an invalid index,
		//	the cell is not valid.
		private bool ValidateCell(int row, int col)
		{
			if(RB == null || RB.Basic == null)	return false;
			if(row < 0 || row >= grid.Rows.Count)	return false;
			if(col < 0 || col >= grid.Columns.Count)	return false;
				
			{
				if(grid.Rows[row].Cells[col].Value == null)
					return true;

				string str;
				str = grid.Rows[row].Cells[col].Value.ToString();
				if(str.Length == 0)
					return true;

				char [] strChar;
				strChar = str.ToCharArray(0,str.Length);

				int i;
				for(i=0; i<str.Length; i++)
				{
					if(strChar[i] < '0' || strChar[i] > '9')
						return false;
				}

				int pNum;
				// Only plain digits reach this point, so signs are rejected. A valid entry must
				// map to phase index 1 to 16; null or empty stays valid as a cleared cell.
				pNum = RB.Basic.GetPhaseIndexFromSignalGroupNumber(int.Parse(str));
				if(pNum < 1 || pNum > 16)				
					return false;

				return true;
			}
		}

		/// <summary>
		/// Sequence::grid_CellValueChanged()
		///
		/// ** Remarks **
		/// When the cell value is changed (new value entered, copied or deleted), this
		/// gets called and the variable gets updated as well as the ring barrier diagram
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void grid_CellValueChanged(object sender,System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			if(locked) return;

			if(ValidateCell(e.RowIndex, e.ColumnIndex)==false && 
				e.RowIndex < grid.Rows.Count && e.RowIndex > -1 &&
				e.ColumnIndex < grid.Columns.Count && e.ColumnIndex > -1)
			{	/* Undo if out of range */
				// Rebuilds the diagram position of the rejected cell so the old phase can be
				// restored. Non-empty cells before it in the same barrier are counted, and a
				// non-ped phase with a ped phase attached takes two slots. For example, two filled
				// cells earlier in the barrier, the first with an attached ped phase, give slot 3.
				int sel_Barrier = 0; int sel_Col = 0;
				int i;
				for(i=0; i<e.ColumnIndex; i++)
				{
					if(grid.Rows[e.RowIndex].Cells[i].Value != null && grid.Rows[e.RowIndex].Cells[i].Value.ToString().Length > 0)
					{
						sel_Col++;
						if(RB.NonPedPhaseWithPedPhaseAttached(e.RowIndex, sel_Barrier, sel_Col-1)) sel_Col++;
					}

					if(grid.Columns[i].DividerWidth > dividerWidth)
					{
						sel_Barrier++;
						sel_Col = 0;
					}
				}

				int phase = RB.GetPhaseNumber(e.RowIndex, sel_Barrier, sel_Col);
				Lock();	// the undo needs no second pass (Mono raises this event again even for an equal value, endlessly)
				if(phase > 0 && phase < 17)
				{
					grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = RB.Basic.GetSignalGroupFromPhaseNumber(phase);
					vars.Cell[e.RowIndex, e.ColumnIndex] = phase;
				}
				else
				{
					grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = null;
					vars.Cell[e.RowIndex, e.ColumnIndex] = 0;
				}
				UnLock();
			}
			else
			{
				int sigNum = 0;
				if(e.ColumnIndex>=0 && e.ColumnIndex<grid.Columns.Count &&
					e.RowIndex>=0 && e.RowIndex<grid.Rows.Count)
				{
					getCell(e.RowIndex, e.ColumnIndex, ref sigNum);

					if(grid.Columns[e.ColumnIndex].DividerWidth > dividerWidth)
					{
						int pIdx = RB.Basic.GetPhaseIndexFromSignalGroupNumber(sigNum);
						if(pIdx < 0) pIdx = 0;
						// In a column that carries a barrier, the cell is stored as the negated
						// phase index, not the signal group number. Readers of vars.Cell must take
						// the absolute value, as the lines that follow and synchAseAndSeq do.
						sigNum = -1 * pIdx;
					}

					int prevSigNum = System.Math.Abs(vars.Cell[e.RowIndex, e.ColumnIndex]);

					vars.Cell[e.RowIndex, e.ColumnIndex] = sigNum;


					if(!skipASESynch)
					{
						if(sigNum == 0)		// User deleted the cell data
						{
							// Deleting a value clears only the first cell of the same ring in the
							// sub-sequence editor that held the old value.
							for(int i=0; i < ase.Control.ColumnCount; i++)
							{
								if(ase.Vars.Cell[e.RowIndex, i] == prevSigNum)
								{
									ase.skipSeqSynch = true;
									ase.SetSG(i, e.RowIndex, "");
									ase.skipSeqSynch = false;
									break;
								}
							}
						}
						else
						{
							// A new value is first removed from wherever it already sits in the
							// sub-sequence editor, so it appears there once. Setting i to RowCount
							// ends the outer loop as well.
							for(int i=0; i < ase.Control.RowCount; i++)
							{
								for(int j=0; j < ase.Control.ColumnCount; j++)
								{
									if(ase.Vars.Cell[i,j] == (System.Math.Abs(sigNum)))
									{
										ase.skipSeqSynch = true;
										ase.SetSG(j, i, "");
										ase.skipSeqSynch = false;
										i = ase.Control.RowCount;
										break;
									}
								}
							}

							// The new value then takes the old value's slot in the editor, or the
							// next free column when the cell was empty before.
							if(prevSigNum != 0)
							{
								for(int i=0; i < ase.Control.ColumnCount; i++)
								{
									if(ase.Vars.Cell[e.RowIndex, i] == prevSigNum)
									{
										ase.SetSG(
											i, e.RowIndex, 
											RB.Basic.GetSignalGroupFromPhaseNumber(System.Math.Abs(sigNum)) + "");
										break;
									}
								}
							}
							else
							{
								int colIdx = ase.Vars.FindNextAvailableColumnIndex(e.ColumnIndex, e.RowIndex);
								if(colIdx >= 0)
								{
									ase.skipSeqSynch = true;
									ase.SetSG(
										colIdx, e.RowIndex, 
										RB.Basic.GetSignalGroupFromPhaseNumber(System.Math.Abs(sigNum))+"");
									ase.skipSeqSynch = false;
								}
							}
						}
					}

				}	// end if(e.ColumnIndex>=0......
			}	// end else...

			// The edited cell is passed so that EraseAnyOriginalDuplicates keeps this entry and
			// erases other copies of the same signal group.
			UpdateRingBarrierDiagram(RB.PanelHeight > 0, e.RowIndex, e.ColumnIndex);

			this.ase.AlignEmptyColumns(e.RowIndex, this.vars);

			GUI.recalcForceOffs();

			string descr;
			descr = "Sequence::CellValueChanged(" + e.RowIndex + ", " + e.ColumnIndex + ")";
			GUI.MessageContainer.WarningsList.CheckForAnyWarnings(descr);
			GUI.MessageContainer.ErrorsList.CheckForAnyErrors(descr);

		}	// End of DataGridView.CellValueChanged

		/* Change all occurences of the signal group in sequence to a new number */
		/// <summary>
		/// Sequence::updateSG()
		///
		/// ** Remarks **
		/// Update the signal group when there is a change in the phase table. It is
		/// effective in that all the other occurence of the present signal group
		/// becomes changed as well
		/// </summary>
		/// <param name="index"></param>
		/// <param name="SG"></param>
		public override void updateSG(int index, int SG)
		{
			int updSG = 0;
			int origSG;
			int i, j;

			// The index is reduced modulo 16 to address the 16 signal group numbers.
			origSG = RB.Basic.SigGrNum[index%16];	
			for(i=0; i<this.grid.Rows.Count; i++)
			{
				for(j=0; j<this.grid.Rows[i].Cells.Count; j++)
				{
					getCell(i, j, ref updSG);
					// Each rewritten cell raises CellValueChanged unless the table is locked. An
					// SG of 0 clears the cell.
					if(updSG != 0 && updSG == origSG && updSG != SG)
					{
						if(SG == 0)
							this.grid.Rows[i].Cells[j].Value = null;
						else
							this.grid.Rows[i].Cells[j].Value = SG;
					}
				}
			}
			UpdateRingBarrierDiagram(RB.PanelHeight > 0);
		}

		/// <summary>
		/// Sequence::grid_CellEnter()
		///
		/// ** Remarks **
		/// Delegate when the focus is brought onto the table
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void grid_CellEnter(object sender,System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			if(locked) return;
			try {
				// Locked for the handler's run so focus updates do not re-enter it; exceptions are
				// dropped and the lock is always released.
				Lock();
				if(GUI.CurrentTable == null)
				{
					GUI.CurrentTable = this;
					this.grid_OnGotFocus(sender, new System.EventArgs());
				}
				else if(GUI.CurrentTable != this)
				{
					GUI.CurrentTable.updateGrid(sender, new System.EventArgs());
				}
			}
			catch{}
			finally{UnLock();}
		}

		// A search through the current sequence table to come up with these values.
		// If false, ring and barrier postions are irrelevant.  (Signal not found in table.)
		// If true, the integer passed in by reference are valid as well.
		public bool get_ringBarrierPos(int sgNum, ref int ringPos, ref int barrierPos)
		{
			int barCount;
			int tempSgNum;

			for(int i=0; i<grid.Rows.Count; i++)
			{
				barCount = 0;
				for(int j=0; j<grid.Rows[i].Cells.Count; j++)
				{
					tempSgNum = 0;
					getCell(i, j, ref tempSgNum);
					if(tempSgNum == sgNum)
					{
						ringPos = i;
						barrierPos = barCount;
						return true;
					}
					if(grid.Columns[j].DividerWidth > dividerWidth) barCount++;
				}
			}
			return false;
		}
		public bool ringBarrierHasCoordinatedPhase(int ringPos, int barPos, int curPatternIdx)
		{
			/* This traverses through the sequence using the ringPos and barPos to locate the
			* proper barrier cell for a cell in the sequence and then determine whether there's
			* a coordinated phase anywhere.  An empty barrier also counts as true. */

			bool nonEmptyBar = false;
			int barCount = 0;
			// The scan stops once the barrier count passes barPos. A barrier with no valid phase
			// counts as coordinated.
			for(int j=0; j<grid.Rows[ringPos].Cells.Count && barCount<=barPos; j++)
			{
				if(barCount == barPos)
				{
					int sigNum = -1;
					getCell(ringPos, j, ref sigNum);
					int phase = rbc.BasicTable.GetPhaseIndexFromSignalGroupNumber(sigNum)-1;
					if(phase >= 0)
					{
						nonEmptyBar = true;
						if(rbc.GetPattern(curPatternIdx).Coordinated[phase])
							return true;
					}
				}
				if(grid.Columns[j].DividerWidth > dividerWidth) barCount++;
			}
			if(!nonEmptyBar) return true; else return false;
		}
		/* True if the given ring has no valid phase in the given barrier */
		public bool ringBarrierIsEmpty(int ringPos, int barPos)
		{
			int barCount = 0;
			for(int j=0; j<grid.Rows[ringPos].Cells.Count && barCount<=barPos; j++)
			{
				if(barCount == barPos)
				{
					int sigNum = -1;
					getCell(ringPos, j, ref sigNum);
					int phase = rbc.BasicTable.GetPhaseIndexFromSignalGroupNumber(sigNum) - 1;
					if(phase >= 0) return false;
				}
				if(grid.Columns[j].DividerWidth > dividerWidth) barCount++;
			}
			return true;
		}

		public override string GetStoredValueAsString(int row, int col, bool ver)
		{
			// ver selects the current values; otherwise the backup taken at load or write is read.
			return ConvertValToString((ver ? vars : bVars).Cell[row,col]);
		}

		// Less exhaustive if just the barrier needed
		public int getBarrier(int sgNum)
		{
			// Stays -1 when the signal group is not in the table.
			int barPos = -1;
			int ringPos = -1;
			get_ringBarrierPos(sgNum, ref ringPos, ref barPos);
			return barPos;
		}
		public int getRing(int sgNum)
		{
			int barPos = -1;
			int ringPos = -1;
			get_ringBarrierPos(sgNum, ref ringPos, ref barPos);
			return ringPos;
		}
		/// <summary>
		/// Reapplies the divider widths from the Barriers flags, up to the shorter of the two
		/// lengths.
		/// </summary>
		public void SynchBarrierColWidths()
		{
			for(int i=0; i<Barriers.Length && i<grid.Columns.Count; i++)
				grid.Columns[i].DividerWidth = Barriers[i] ? (dividerWidth + 8) : dividerWidth;
		}

	}
}
