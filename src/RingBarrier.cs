/*
 * Lays out a ring-and-barrier timing diagram on a WinForms panel. Rings are stacked horizontal
 * bands and barriers are vertical spans along x, and each ring/barrier cell holds an ordered list
 * of simplePhase blocks. Phase widths come from pattern timings in seconds multiplied by
 * CycleFactor (pixels per second). Refresh recomputes those widths, then Move pushes later phases
 * and barriers to fit and brings the scroll bar in line. Scrolling shifts every shape by the
 * change in scroll value, so stored x positions are always in scrolled screen coordinates. Rings
 * and barriers must exist before AddPhase puts phases into their cell.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenreTor
{
	public class RingBarrier
	{
		#region OVERRIDES
		#endregion

		#region PRIVATE
		private System.Collections.Generic.List<Barrier> barrierList = new System.Collections.Generic.List<Barrier>();
		private System.Collections.Generic.List<Ring> ringList = new System.Collections.Generic.List<Ring>();
		/// <summary>
		/// Keys look like "Ring0:Barrier1"; AddRing and AddBarrier create one empty list per
		/// ring/barrier pair. A ped phase sits right after the non-ped phase with the same phase
		/// number and shares its start x.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<simplePhase>> phaseMap = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<simplePhase>>();

		private Panel diagramPanel;
		private ScrollBar diagramScrollBar;
		private ContextMenuStrip cMenu;
		private ToolStripMenuItem cMenuItem;
		public CheckBox locked;
		
		//from GUI
		private Basic mBasic;
		private Advanced mAdv;
		private Pattern mPatt;
		private Sequence mSeq;

		//calculated
		private int cycle;
		private double cycleLengthFactor;
		/// <summary>
		/// Pixels per second used when there is no pattern or no cycle length; FitDiagramToScreen
		/// rescales it.
		/// </summary>
		private double freeFactor = 4.0;

		private int numBarriers;
		private int numRings;
		private int numPhases;
		/// <summary>
		/// End x of the last barrier in current scrolled coordinates, so the full content width is
		/// this plus the scroll value.
		/// </summary>
		private int barrierEnd;
		private int ringHeight = 50;
		private int pedHeight = 15;

		private int oldOffset;	//set in scrollBar_ValueChanged
		private bool maxed;
		public bool updateSizeFromWithin;
		
		#endregion

		#region CONSTRUCTORS
		public RingBarrier(Panel p, Basic b, Advanced adv, Pattern patt)
		{
			this.diagramPanel = p;
			this.mBasic = b;
			this.mAdv = adv;				
			this.mPatt = patt;
			this.mSeq = null;

			locked = new CheckBox();
			locked.Text = "Lock Diagram";
			// Puts the checkbox in the panel's bottom-right corner; the anchors keep it there when
			// the panel resizes.
			locked.Location = new Point(diagramPanel.Width - locked.Width, diagramPanel.Height - locked.Height);
			locked.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			locked.Checked = false;
			b.GUI.helpProvider1.SetHelpKeyword(locked, "Lock Diagram");
			b.GUI.helpProvider1.SetHelpNavigator(locked, HelpNavigator.KeywordIndex);

			diagramScrollBar = new HScrollBar();
			// Leaves room for the checkbox plus a 10 px gap to the right of the scroll bar.
			diagramScrollBar.Size = new Size(diagramPanel.Width - (locked.Width + 10), 20);
			diagramScrollBar.Location = new Point(0, diagramPanel.Height - diagramScrollBar.Height);
			diagramScrollBar.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			// One page click scrolls by one visible panel width.
			diagramScrollBar.LargeChange = diagramPanel.Width;
			diagramScrollBar.SmallChange = 4;
			// Stays hidden until Refresh finds content wider than the panel.
			diagramScrollBar.Visible = false;
			diagramScrollBar.ValueChanged += new EventHandler(this.diagramScrollBar_ValueChanged);

			//Context Menu
			cMenu = new ContextMenuStrip();
			cMenuItem = new ToolStripMenuItem();
			cMenu.SuspendLayout();
			
			cMenu.Items.AddRange(new ToolStripItem[] {cMenuItem});
			cMenu.Name = "cMenu";
			cMenu.Size = new Size(178, 48);

			cMenuItem.Name = "cMenuItem";
			cMenuItem.Size = new Size(177, 22);
			cMenuItem.Text = "Resize to fit screen";

			cMenuItem.Click += new EventHandler(this.cMenuItem_Click);
			cMenu.ResumeLayout(false);

			//add controls to the winform
			p.Controls.Add(locked);
			p.Controls.Add(diagramScrollBar);
			p.ContextMenuStrip = cMenu;

		}
		#endregion

		#region PUBLIC
		#region PROPERTIES
		public Basic Basic
		{
			get {return mBasic;}
		}

		public Advanced Advanced
		{
			get {return mAdv;}
		}

		public Pattern Pattern
		{
			get { return mPatt; }
			set { mPatt = value; }
		}

		public Sequence Sequence
		{
			get { return mSeq; }
			set { mSeq = value; }
		}

		public int PanelHeight
		{
			get { return diagramPanel.Height; }
			set 
			{ 
				updateSizeFromWithin = true;
				diagramPanel.Height = value; 
			}
		}

		public int RingHeight
		{
			get { return ringHeight; }
		}

		public int PedHeight
		{
			get { return pedHeight; }
		}

		public System.Collections.Generic.List<Ring> RingList
		{
			get { return ringList; }
		}

		public System.Collections.Generic.List<Barrier> BarrierList
		{
			get { return barrierList; }
		}

		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<simplePhase>> PhaseMap
		{
			get { return phaseMap; }
		}

		/// <summary>
		/// Bottom space to keep clear: the checkbox height plus 4, or the scroll bar height when it
		/// is showing and taller. For example, with a 20 px bar and a 24 px checkbox this gives 28.
		/// </summary>
		public int BasePadding
		{
			get 
			{ 
				if (!diagramScrollBar.Visible)
					return locked.Height + 4;
				else if (diagramScrollBar.Height > locked.Height + 4)
					return diagramScrollBar.Height;
				else return locked.Height + 4;
			}
		}

		public int LastBarrierEnd
		{
			get { return barrierEnd;}
		}

		public bool BarriersMaxed
		{
			get { return maxed;}
		}

		public int TimeDiagramWidth
		{
			get { return diagramPanel.Width; }
		}

		/// <summary>
		/// A negative value is ignored. Zero is stored but leaves cycleLengthFactor unchanged, so
		/// CycleFactor falls back to freeFactor. For example, an 800 px panel with a 100 s cycle
		/// gives 8 px per second.
		/// </summary>
		public int CycleLength
		{
			get { return cycle;}
			set
			{
				if (value < 0)
					return;
				cycle = value;
				if (value > 0 && mPatt != null)
					cycleLengthFactor = TimeDiagramWidth / (double)(cycle);
			}
		}

		public double CycleFactor
		{
			get 
			{
				if (cycle == 0 || mPatt == null)
					return freeFactor;
				else if (cycle > 0 && mPatt != null)
					return cycleLengthFactor;
				return 0.0;
			}
		}

		public bool IsLocked
		{
			get {return locked.Checked;}
		}

		public int ScrollBarValue
		{
			get {return diagramScrollBar.Value;}
			set 
			{
				// Clamps the value first, because the ScrollBar Value setter throws on values
				// outside Minimum..Maximum.
				if (value < diagramScrollBar.Minimum)
					diagramScrollBar.Value = diagramScrollBar.Minimum;
				else if (value > diagramScrollBar.Maximum)
					diagramScrollBar.Value = diagramScrollBar.Maximum;
				else
					diagramScrollBar.Value = value;
			}
		}

		public int ScrollBarMax
		{
			get {return diagramScrollBar.Maximum;}
			set {diagramScrollBar.Maximum = value;}
		}

		public int ScrollBarLargeChange
		{
			get {return diagramScrollBar.LargeChange;}
			set {diagramScrollBar.LargeChange = value;}
		}

		public bool ScrollBarVisibility
		{
			get { return diagramScrollBar.Visible;}
			set { diagramScrollBar.Visible = value;}
		}
		#endregion

		public void Refresh(bool withFullPhaseRefresh)
		{
			diagramPanel.SuspendLayout();
			// Setting CycleLength here recomputes the pixels-per-second factor before any width is
			// rescaled.
			CycleLength = (mPatt == null) ? 0 : mPatt.Globals.cyLen;

			//adjust each simplePhase
			foreach(System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.List<simplePhase>> pair in phaseMap)
			{
				if (pair.Value.Count > 0)
				{
					foreach (simplePhase p in pair.Value)
					{
						//Splits
						double newSplit = (p.GetMaxGreen(this.Pattern) * CycleFactor);
						int locationChange = (int)newSplit - p.Splits;
						p.Splits = (int)newSplit;
						Move(p, locationChange);

						//ClearTime, PedTime, AmberTime
						if (p.IsPedPhase)
						{
							// Timing arrays are indexed by PhaseNumber - 1, so phase numbers start
							// at 1. A ped phase is drawn in the lower strip of its ring,
							// RingHeight - PedHeight = 35 px below the ring top.
							p.PreGreenTime = (int)(this.Advanced.DelayWalk[p.PhaseNumber - 1] * CycleFactor);
							p.AmberTime = (int)(this.Basic.PedClr[p.PhaseNumber - 1] * CycleFactor);
							p.RedTime = 0;
							p.SetLocation(p.StartLocation, p.Ring.StartLocation + (RingHeight - PedHeight));//set ring start location
						}
						else
						{
							p.PreGreenTime = 0;
							p.AmberTime = (int)(this.Basic.Yellow[p.PhaseNumber - 1] * CycleFactor);
							p.RedTime = (int)(this.Basic.RedClr[p.PhaseNumber - 1] * CycleFactor);
							p.SetLocation(p.StartLocation, p.Ring.StartLocation);//set ring start location
						}
						if (withFullPhaseRefresh)
							p.RequestTextUpdate();
					}
				}
			}

			/****************Make sure the diagram is consistent with the scroll bar****************/
			if (LastBarrierEnd + ScrollBarValue > TimeDiagramWidth)	//check
			{
				ScrollBarMax = LastBarrierEnd + ScrollBarValue;
				ScrollBarVisibility = true;
			}

			// If scrolled content now ends short of the panel's right edge, scroll back by the
			// gap, but no further than the current value. Setting the value fires
			// diagramScrollBar_ValueChanged, which shifts everything right. For example, width
			// 800, end 700 and value 150 give value 50, end 800 and Maximum 850, so the bar stays.
			if (LastBarrierEnd < TimeDiagramWidth && ScrollBarValue > 0)
			{
				int change = TimeDiagramWidth - LastBarrierEnd;
				if (change > ScrollBarValue)	//this means everything's off screen and we need to shift back to the intended position
					change = ScrollBarValue;

				ScrollBarValue -= change;
				ScrollBarMax = LastBarrierEnd + ScrollBarValue;
				if (ScrollBarMax > TimeDiagramWidth)
				{
					//flag to keep scroll bar
				}
				else
					ScrollBarVisibility = false;
			}

			// A Maximum larger than the content means the content has shrunk. The view resets to
			// unscrolled and the bar is hidden.
			if (ScrollBarMax > LastBarrierEnd + ScrollBarValue)
			{
				ScrollBarMax = LastBarrierEnd;
				ScrollBarValue = 0;
				ScrollBarVisibility = false;
			}

			diagramPanel.ResumeLayout();
			diagramPanel.Invalidate();
		}

		public void RequestRepaint()
		{
			diagramPanel.Invalidate();
		}
		
		public int GetPhaseNumber(int ring, int barrier, int idx)
		{
			string mapKey = "Ring" + ring + ":Barrier" + barrier;
			// Returns -1 when the cell does not exist or idx is past its last phase.
			if (phaseMap.ContainsKey(mapKey) && phaseMap[mapKey].Count > idx)
				return phaseMap[mapKey][idx].PhaseNumber;
			return -1;
		}

		public bool NonPedPhaseWithPedPhaseAttached(int ring, int barrier, int idx)
		{
			string mapKey = "Ring" + ring + ":Barrier" + barrier;
			if (phaseMap.ContainsKey(mapKey) && phaseMap[mapKey].Count > idx + 1 && phaseMap[mapKey][idx + 1].IsPedPhase && !phaseMap[mapKey][idx].IsPedPhase)
				return true;
			return false;
		}

		/// <summary>
		/// Does nothing if the ring or barrier has not been added yet. The new phase starts where
		/// the cell's last phase ends. When the last phase is a ped phase, it starts after the
		/// wider of that pair instead. For example, a pair starting at x=100 with widths 40 and 60
		/// puts the new phase at 160.
		/// </summary>
		public void AddPhase(int ring, int barrier, int pNum, int pedNum)//Key is "RingNum:BarrierNum"
		{
			string mapKey = "Ring" + ring + ":Barrier" + barrier;
			if (phaseMap.ContainsKey(mapKey))
			{
				int prevLocation = 0;//acumulates height of all simplePhases
				Barrier bar = barrierList[barrier];
				Ring r = ringList[ring];
				numPhases++;

				if (phaseMap[mapKey].Count > 0) //nonempty
				{
					if (phaseMap[mapKey].Count == 1 || !phaseMap[mapKey][phaseMap[mapKey].Count - 1].IsPedPhase)//case 1: 1 phase, 2: non-ped phase
						prevLocation = phaseMap[mapKey][phaseMap[mapKey].Count - 1].EndLocation;
					else//case 3: print phase
					{
						int height = phaseMap[mapKey][phaseMap[mapKey].Count - 1].Splits;
						int lastHeight = phaseMap[mapKey][phaseMap[mapKey].Count - 2].Splits;
						prevLocation = (phaseMap[mapKey][phaseMap[mapKey].Count - 1].StartLocation) + ((height > lastHeight) ? height : lastHeight);
					}
				}

				// The list count before Add becomes the phase's index, which Move later uses as
				// PhaseID to find its neighbours.
				phaseMap[mapKey].Add(new simplePhase(r, bar, this, prevLocation, phaseMap[mapKey].Count, pNum, false));
				phaseMap[mapKey][phaseMap[mapKey].Count - 1].add(diagramPanel);

				//move barrier to accommodate new phase (only if 1st phase affects barrier)
				if (phaseMap[mapKey].Count == 1)
				{
					int moveDistance = GetHighestPhasesLengthOfBarrier(bar) - (bar.EndLocationX - bar.StartLocationX);
					if (moveDistance < 0)	//move phase away from barrier
						Move(bar, moveDistance);
				}

				//add ped phase immediately after (no duplicate pNums)
				if (pedNum > 0)
				{
					numPhases++;
					phaseMap[mapKey].Add(new simplePhase(r, bar, this, prevLocation, phaseMap[mapKey].Count, pNum, true));
					phaseMap[mapKey][phaseMap[mapKey].Count - 1].add(diagramPanel);
				}

				// New phases are created before their widths are known; Refresh sizes them from
				// the pattern timings.
				Refresh(false);
			}
		}

		public void AddRing()
		{
			// Each ring is RingHeight tall and starts where the previous ring ends, so ring n
			// spans n*50 to (n+1)*50.
			if (numRings == 0)
				ringList.Add(new Ring(0, RingHeight, numRings, this));
			else
				ringList.Add(new Ring(ringList[numRings - 1].EndLocation, ringList[numRings - 1].EndLocation + RingHeight, numRings, this));

			// Creates an empty cell for every existing barrier, so the grid stays complete
			// whatever order rings and barriers are added in.
			foreach (Barrier bar in barrierList)
				phaseMap.Add("Ring" + numRings + ":Barrier" + bar.Number, new System.Collections.Generic.List<simplePhase>());
			numRings++;
			Refresh(false);
		}

		public Barrier AddBarrier()
		{
			int moveDistance = 0;
			// When scrolled, the first barrier starts left of the panel by the scroll value, to
			// match the shifted content.
			if (ScrollBarVisibility)
				moveDistance = -ScrollBarValue;
			Barrier b;
			if (numBarriers == 0)
			{
				b = new Barrier(moveDistance, 0, 0, numBarriers, this);
				b.SynchYEndLocation();
			}
			else
				b = new Barrier(barrierList[numBarriers - 1].EndLocationX, barrierList[numBarriers - 1].EndLocationX, barrierList[numBarriers - 1].EndLocationY, numBarriers, this);

			barrierList.Add(b);
			barrierEnd = barrierList[numBarriers].EndLocationX;
			foreach (Ring r in ringList)
				phaseMap.Add("Ring" + r.Number + ":Barrier" + numBarriers, new System.Collections.Generic.List<simplePhase>());
			numBarriers++;
			Refresh(false);
			return b;
		}

		public void RemoveBarrier(int barNumber)
		{
			// Cells of the removed barrier are dropped before renumbering, so the lower keys are
			// free when later cells move down.
			foreach (Ring r in ringList)
				phaseMap.Remove("Ring" + r.Number + ":Barrier" + barNumber);
			foreach (Barrier bar in barrierList)
			{
				if (bar.Number == barNumber)
				{
					barrierList.Remove(bar);
					break;
				}
			}
			// Later barriers drop one number and their cells are re-keyed to match, so barrier
			// numbers stay equal to list indexes, which Move(Barrier) relies on. For example,
			// removing 1 from 0..3 re-keys 2 as 1, then 3 as 2.
			foreach (Barrier bar in barrierList)	//the barriers after it take the numbers down by one
			{
				if (bar.Number > barNumber)
				{
					foreach (Ring r in ringList)
					{
						phaseMap.Add("Ring" + r.Number + ":Barrier" + (bar.Number - 1), phaseMap["Ring" + r.Number + ":Barrier" + bar.Number]);
						phaseMap.Remove("Ring" + r.Number + ":Barrier" + bar.Number);
					}
					bar.Number--;
				}
			}
			numBarriers--;
			Refresh(false);
		}

		/// <summary>
		/// Sums phase widths in pixels along one ring of a barrier. A non-ped phase followed by its
		/// ped phase counts once, as the wider of the two. For example, widths [30, ped 50, 20]
		/// give 70.
		/// </summary>
		public int GetPhaseCollectionLength(Barrier b, Ring r)
		{
			int total = 0;
			string mapKey = "Ring" + r.Number + ":Barrier" + b.Number;
			if (!phaseMap.ContainsKey(mapKey))
				return total;
			else
			{
				for (int i=0; i<phaseMap[mapKey].Count; i++)
				{
					if (i < phaseMap[mapKey].Count - 1)	//non-last element
					{
						if (phaseMap[mapKey][i + 1].IsPedPhase)
						{
							int x = phaseMap[mapKey][i].Splits;
							int y = phaseMap[mapKey][i + 1].Splits;
							total += ((x > y) ? x : y);
							i++;
						}
						else
							total += phaseMap[mapKey][i].Splits;
					}
					else
						total += phaseMap[mapKey][i].Splits;
				}
				return total;
			}
		}


		/// <summary>
		/// The same walk in seconds from GetMaxGreen, using this diagram's pattern when none is
		/// given. Each value is truncated to int before it is summed.
		/// </summary>
		public int GetPhaseCollectionLengthTime(Barrier b, Ring r, Pattern curPattern)//Time instead of Splits
		{
			Pattern p = (curPattern == null) ? this.Pattern : curPattern;
			int total = 0;
			string mapKey = "Ring" + r.Number + ":Barrier" + b.Number;
			if (!phaseMap.ContainsKey(mapKey))
				return total;
			else
			{
				for (int i=0; i<phaseMap[mapKey].Count; i++)
				{
					if (i < phaseMap[mapKey].Count - 1)	//non-last element
					{
						if (phaseMap[mapKey][i + 1].IsPedPhase)
						{
							int x = (int)phaseMap[mapKey][i].GetMaxGreen(p);
							int y = (int)phaseMap[mapKey][i + 1].GetMaxGreen(p);
							total += ((x > y) ? x : y);
							i++;
						}
						else
							total += (int) phaseMap[mapKey][i].GetMaxGreen(p);
					}
					else
						total += (int) phaseMap[mapKey][i].GetMaxGreen(p);
				}
				return total;
			}
		}

		/// <summary>
		/// The widest ring decides how wide a barrier must be.
		/// </summary>
		public int GetHighestPhasesLengthOfBarrier(Barrier b)
		{
			int max = 0, length;
			foreach (Ring r in ringList)//nest do rings inside
			{
				length = GetPhaseCollectionLength(b, r);
				if (length > max)
					max = length;
			}
			return max;
		}

		public int GetHighestPhasesLengthOfBarrierTime(Barrier b, Pattern curPattern)//Time instead of Splits
		{
			int max = 0, length;
			foreach (Ring r in ringList)//nest do rings inside
			{
				length = GetPhaseCollectionLengthTime(b, r, curPattern);
				if (length > max)
					max = length;
			}
			return max;
		}

		/// <summary>
		/// Adds, barrier by barrier, the longest ring's time. For example, barriers needing 60 s
		/// and 40 s give 100.
		/// </summary>
		public int GetTotalPhaseLength(Pattern curPattern)//The actual time it takes to cycle all the phases, NOT the cycle length
		{
			Pattern p = (curPattern == null) ? this.Pattern : curPattern;
			int total = 0;
			foreach (Barrier b in barrierList)
				total += GetHighestPhasesLengthOfBarrierTime(b, p);

			return total;
		}

		/// <summary>
		/// Shifts every barrier and the phases in cells whose key names that barrier by the same
		/// amount. Used for scrolling, so relative layout is kept.
		/// </summary>
		public void MoveAll(int amount)//this may get buggy if CyLen not specified
		{
			foreach (Barrier b in barrierList)
			{
				b.StartLocationX += amount;
				b.EndLocationX += amount;

				foreach (System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.List<simplePhase>> pair in phaseMap)
				{
					if (pair.Key.Contains("Barrier" + b.Number))	//key is formated Ring#:Barrier#
					{
						foreach (simplePhase p in pair.Value)
							p.MoveLocation(amount);
					}
				}
			}
			if (barrierList.Count > 0)
				barrierEnd = barrierList[barrierList.Count - 1].EndLocationX;
		}

		/// <summary>
		/// Works out where p ends now, or where the wider of its ped pair ends, and shifts every
		/// later phase in the cell so the next one starts exactly there. It then grows or shrinks
		/// the barrier to fit. For example, p at x=100 with width 40 and the next phase at 130
		/// shifts later phases by +10.
		/// </summary>
		public void Move(simplePhase p, int amount)//this moves the basic unit (simplePhase) without affecting its neighbors
		{
			string mapKey = "Ring" + p.Ring.Number + ":Barrier" + p.Barrier.Number;

			if (!phaseMap.ContainsKey(mapKey))
				return;

			int moveUp = 0, newEndX, pedFix = 0;
			//first of all, do this math
			if (p.IsPedPhase && p.PhaseID > 0)
			{	//print phase
				int a = phaseMap[mapKey][p.PhaseID - 1].Splits;
				int b = p.Splits;
				// A ped phase shares its start with the phase before it, so the pair ends at the
				// wider of the two.
				newEndX = ((a > b) ? a : b) + phaseMap[mapKey][p.PhaseID].StartLocation;
			}
			else if (phaseMap[mapKey].Count > p.PhaseID + 1 && phaseMap[mapKey][p.PhaseID + 1].IsPedPhase)	//non-ped phase with ped phase following it
			{
				int a = p.Splits;
				int b = phaseMap[mapKey][p.PhaseID + 1].Splits;
				newEndX = ((a > b) ? a : b) + phaseMap[mapKey][p.PhaseID].StartLocation;
				// The next phase is the ped partner, which starts with p, so the shift is measured
				// against the phase after it.
				pedFix = 1;	//we need to add 1 to skip the next index
			}
			else	//normal phase
				newEndX = p.Splits + phaseMap[mapKey][p.PhaseID].StartLocation;

			if (phaseMap[mapKey].Count > p.PhaseID + 1 + pedFix)
				moveUp = newEndX - phaseMap[mapKey][p.PhaseID + 1 + pedFix].StartLocation; //don't update self

			for (int i=p.PhaseID + 1; i<phaseMap[mapKey].Count; i++)
			{
				// Skips the ped partner, which carries the same phase number and must stay at the
				// pair's start.
				if (phaseMap[mapKey][i].PhaseNumber != p.PhaseNumber)
					phaseMap[mapKey][i].MoveLocation(moveUp);
			}

			//push barrier accordingly
			int pEndLocation = phaseMap[mapKey][phaseMap[mapKey].Count - 1].EndLocation, nonPedEndLocation = pEndLocation;
			if (phaseMap[mapKey][phaseMap[mapKey].Count - 1].IsPedPhase && phaseMap[mapKey].Count > 1)
				nonPedEndLocation = phaseMap[mapKey][phaseMap[mapKey].Count - 2].EndLocation;
			int barMove = ((pEndLocation > nonPedEndLocation) ? pEndLocation : nonPedEndLocation) - p.Barrier.EndLocationX;
			
			if (barMove > 0)
				Move(p.Barrier, barMove);

			//we also need to move barrier back if this phase is the highest, but changed to a smaller value!!!!
			int maxMove = GetHighestPhasesLengthOfBarrier(p.Barrier) - (p.Barrier.EndLocationX - p.Barrier.StartLocationX);
			if (maxMove < 0)
				Move(p.Barrier, maxMove);
		}

		public void Move(Barrier b, int amount)
		{
			// The barrier's start stays put and its end moves. Every later barrier moves whole,
			// together with its phases, which are the cells of barrier i+1 at each step. This
			// assumes list index equals barrier number.
			int start = b.Number;
			for (int i=start; i<barrierList.Count; i++)
			{
				if (i > start)	//don't update self
					barrierList[i].StartLocationX += amount;
				barrierList[i].EndLocationX += amount;
				
				foreach(System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.List<simplePhase>> pair in phaseMap)
				{
					if (pair.Key.Contains("Barrier" + (i+1)))	//key is formated Ring#:Barrier#
					{
						foreach (simplePhase p in pair.Value)
							p.MoveLocation(amount);
					}
				}
			}
			barrierEnd = barrierList[barrierList.Count - 1].EndLocationX;
		}

		public void DrawAll(Graphics g)
		{
			// Barriers are drawn after rings, so barrier lines appear on top.
			foreach(Ring r in ringList) r.Draw(diagramPanel, g);
			foreach(Barrier b in barrierList) b.Draw(diagramPanel, g);
		}

		public Size GetContentSize()
		{
			// The width is in scrolled coordinates, so it excludes whatever is scrolled off to the
			// left.
			return new Size
			{
				Width = LastBarrierEnd,
				Height = numRings * RingHeight
			};
		}

		public void DrawToBitmap(Bitmap dest)
		{
			// Phases are drawn first, so the 2 px blue ring, barrier and border lines painted
			// after them sit on top. Each SetPixel is bounds-checked against the bitmap.
			for (int i = 0; i < numRings; i++)//first do the simplePhases
			{
				for (int j = 0; j < barrierList.Count; j++)
				{
					string mapKey = "Ring" + i + ":Barrier" + j;
					if (phaseMap.ContainsKey(mapKey))
					{
						foreach (simplePhase p in phaseMap[mapKey])
							p.DrawToBitmap(dest);
					}
				}
			}

			foreach (Ring r in ringList)	//draw rings
			{
				for (int i = 0; i < dest.Width; i++)
				{
					if (r.StartLocation + 1 < dest.Height)
						dest.SetPixel(i, r.StartLocation, Color.Blue);
					if (r.StartLocation + 2 < dest.Height)
						dest.SetPixel(i, r.StartLocation + 1, Color.Blue);
					if (r.EndLocation + 1 < dest.Height)
						dest.SetPixel(i, r.EndLocation, Color.Blue);
					if (r.EndLocation + 2 < dest.Height)
						dest.SetPixel(i, r.EndLocation + 1, Color.Blue);
				}
			}
			
			for (int i = 0; i < dest.Width; i++)//bottom border
			{
				dest.SetPixel(i, dest.Height - 2, Color.Blue);
				dest.SetPixel(i, dest.Height - 1, Color.Blue);
			}

			foreach (Barrier b in barrierList)	//draw barriers
			{
				for (int i = 0; i < dest.Height; i++)
				{
					// Draws a 3 px line centred on the barrier start, with each column skipped
					// when it falls outside the bitmap. For example, a start of -1 draws only
					// column 0.
					if (b.StartLocationX > 0)
						dest.SetPixel(b.StartLocationX - 1, i, Color.Blue);
					if (b.StartLocationX >= 0 && b.StartLocationX + 1 < dest.Width)
						dest.SetPixel(b.StartLocationX, i, Color.Blue);
					if (b.StartLocationX >= -1 && b.StartLocationX + 2 < dest.Width)
						dest.SetPixel(b.StartLocationX + 1, i, Color.Blue);
				}
			}

			// Stops two rows short, because the bottom border already covers the last two rows.
			for (int i = 0; i < dest.Height - 2; i++)//right border
			{
				dest.SetPixel(dest.Width - 2, i, Color.Blue);
				dest.SetPixel(dest.Width - 1, i, Color.Blue);
			}
		}

		public void Clear()
		{
			ringList.Clear();
			barrierList.Clear();
			phaseMap.Clear();
			// Controls.Clear also removes the checkbox, scroll bar and menu, so they are attached
			// again.
			diagramPanel.Controls.Clear();
			diagramPanel.Controls.Add(locked);
			diagramPanel.Controls.Add(diagramScrollBar);
			diagramPanel.ContextMenuStrip = cMenu;
			
			numBarriers = 0;
			numRings = 0;
			numPhases = 0;
			barrierEnd = 0;

			maxed = false;
		}
		#endregion


		#region EVENTS
		public void diagramScrollBar_ValueChanged(object sender, EventArgs e)
		{
			// The current table's grid is updated before the diagram moves.
			if (this.Basic != null && this.Basic.GUI != null && this.Basic.GUI.CurrentTable != null)
			{
				this.Basic.GUI.CurrentTable.updateGrid();
				this.Basic.GUI.CurrentTable.grid_cleanup();
			}
			
			int offset = diagramScrollBar.Value;

			// The diagram moves by the change since the last value, not the absolute value.
			// Scrolling right by 20 shifts every shape 20 px left.
			int xChange = offset - oldOffset;
			oldOffset = offset;

			MoveAll(-xChange);

			diagramPanel.Invalidate();
		}
		#endregion

		#region functions
		public void FitDiagramToScreen()
		{
			// With a cycle, the factor maps one cycle onto the panel width. Without one,
			// freeFactor is scaled by panel width over total content width; for example, 4 px/s
			// with 1000 px of content in an 800 px panel becomes 3.2. Zero content width gives
			// 1.0.
			if (CycleLength > 0 && mPatt != null)
				cycleLengthFactor = TimeDiagramWidth / (double)(CycleLength);
			else
				freeFactor = (barrierEnd + ScrollBarValue != 0) ? (CycleFactor * TimeDiagramWidth) / (ScrollBarValue + barrierEnd) : 1.0;
			
			// Refresh reapplies the new factor to every phase width and then brings the scroll bar
			// in line.
			Refresh(false);
		}

		private void cMenuItem_Click(object sender, EventArgs e)
		{
			FitDiagramToScreen();
		}

		#endregion
	}
}
