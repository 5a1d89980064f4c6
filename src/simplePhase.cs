/*
 * Draws one signal phase as four stacked WinForms panels on a ring-barrier timing diagram and lets
 * the user resize it by dragging. The panels are the walk delay, the green bar (the full split),
 * and amber and red clearance set inside the green bar's right end. Widths are seconds multiplied
 * by RB.CycleFactor, so pixels and seconds convert through that one factor. A drag runs PanelDown,
 * then PanelMove for each step, then PanelUp. DoAMove resizes the green bar, asks RingBarrier to
 * shift the phases after it, and writes the new time back into the Basic, Advanced or Pattern
 * tables.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenreTor
{
    public class simplePhase
    {
        const int MIN_SPLIT = 5;

        /// <summary>
        /// Each phase owns these panels. The green panel's width is the phase's total length,
        /// including the clearance drawn over its right end.
        /// </summary>
        Panel amberPanel, redClearance, greenPanel, preGreenPanel;
        int phaseId, phaseNum;
        Ring ring;
        Barrier barrier;
        RingBarrier rb;
        /// <summary>
        /// isDrag and dragX hold drag state between mouse events. dragX is the last pointer X in
        /// green-panel coordinates.
        /// </summary>
        bool isPedPhase, isDrag;
        int dragX;

        #region Properties
        public int PhaseNumber
        {
            get { return phaseNum; }
            set { phaseNum = value; }
        }

        public int PhaseID
        {
            get { return phaseId; }
            set { phaseId = value; }
        }

        public Ring Ring
        {
            get { return ring; }
            set { ring = value; }
        }

        public Barrier Barrier
        {
            get { return barrier; }
            set { barrier = value; }
        }

        public RingBarrier RB
        {
            get { return rb; }
            set { rb = value; }
        }

        public bool IsPedPhase
        {
            get { return isPedPhase; }
        }

        public int StartLocation
        {
            get { return greenPanel.Location.X; }
        }

        public int EndLocation
        {
            // Right edge in pixels, for example a start of 100 plus a 120 wide split gives 220.
            get { return StartLocation + Splits; }
        }

        /// <summary>
        /// Split length in pixels, stored as the green panel's width. Negative values are ignored,
        /// so a width can't go below zero through this setter.
        /// </summary>
        public int Splits
        {
            get { return greenPanel.Width; }
            set { if (value < 0) return; greenPanel.Width = value; }
        }

        public int PreGreenTime
        {
            get { return preGreenPanel.Width; }
            set { if (value < 0) return; preGreenPanel.Width = value; }
        }

        public int AmberTime
        {
            get { return amberPanel.Width; }
            set { if (value < 0) return; amberPanel.Width = value; }
        }

        public int RedTime
        {
            get { return redClearance.Width; }
            set { if (value < 0) return; redClearance.Width = value; }
        }
        #endregion

        /// <summary>
        /// xLoc is an offset from the barrier's start and pNum is 1-based. Clearance and green
        /// widths are taken from the data tables times CycleFactor, then truncated to whole pixels
        /// by the int casts.
        /// </summary>
        public simplePhase(Ring r, Barrier b, RingBarrier ringbar, int xLoc, int pID, int pNum, bool isPed)
        {
            Ring = r;
            Barrier = b;
            RB = ringbar;
            PhaseID = pID;
            PhaseNumber = pNum;
            isPedPhase = isPed;

            double walkTime = 0, yellow = 0, red = 0, greenTime = 0;
            int panelHeight, panelY;

            if (isPed)
            {
                // (pNum + 15) % 16 maps phase 1..16 to index 0..15, the same as pNum - 1 for that
                // range. For example, phase 1 gives 16 % 16 = 0.
                walkTime = RB.Advanced.DelayWalk[(pNum + 15) % 16] * rb.CycleFactor;
                yellow = RB.Basic.PedClr[(pNum + 15) % 16] * rb.CycleFactor;
                red = 0;
                greenTime = this.GetMaxGreen(RB.Pattern) * rb.CycleFactor;
                // The pedestrian strip takes the bottom PedHeight pixels of the ring, and vehicle
                // phases take the rest above it.
                panelY = RB.RingHeight - RB.PedHeight;
                panelHeight = RB.PedHeight;
            }
            else
            {
                walkTime = 0;
                yellow = RB.Basic.Yellow[(pNum + 15) % 16] * rb.CycleFactor;
                red = RB.Basic.RedClr[(pNum + 15) % 16] * rb.CycleFactor;
                greenTime = this.GetMaxGreen(RB.Pattern) * rb.CycleFactor;
                panelY = 0;
                panelHeight = RB.RingHeight - RB.PedHeight;
            }

            // The X positions given here are replaced by the SetLocation call at the end of the
            // constructor. Only Y and the sizes carry through.
            amberPanel = new Panel();
            amberPanel.Location = new Point(50, panelY);
            amberPanel.Name = "amber";
            amberPanel.Size = new Size((int)yellow, panelHeight);
            amberPanel.BackColor = Color.Yellow;
            amberPanel.BorderStyle = BorderStyle.FixedSingle;
            amberPanel.MouseDown += new MouseEventHandler(PanelDown);
            amberPanel.MouseUp += new MouseEventHandler(PanelUp);
            amberPanel.MouseMove += new MouseEventHandler(PanelMove);

            redClearance = new Panel();
            redClearance.Location = new Point(70, panelY);
            redClearance.Name = "clearance";
            redClearance.Size = new Size((int)red, panelHeight);
            redClearance.BackColor = Color.Red;
            redClearance.BorderStyle = BorderStyle.FixedSingle;
            redClearance.MouseDown += new MouseEventHandler(PanelDown);
            redClearance.MouseUp += new MouseEventHandler(PanelUp);
            redClearance.MouseMove += new MouseEventHandler(PanelMove);

            preGreenPanel = new Panel();
            preGreenPanel.Location = new Point(0, panelY);
            preGreenPanel.Name = "pre-green";
            preGreenPanel.Size = new Size((int)walkTime, panelHeight);
            preGreenPanel.BackColor = Color.Red;
            preGreenPanel.BorderStyle = BorderStyle.FixedSingle;
            preGreenPanel.MouseDown += new MouseEventHandler(PanelDown);
            preGreenPanel.MouseUp += new MouseEventHandler(PanelUp);
            preGreenPanel.MouseMove += new MouseEventHandler(PanelMove);
            // Only the pre-green and green panels paint labels. All four panels forward mouse
            // events so a drag can start on any of them.
            preGreenPanel.Paint += new PaintEventHandler(Draw);

            greenPanel = new Panel();
            greenPanel.Location = new Point(10, panelY);
            greenPanel.Name = "green";
            greenPanel.Size = new Size((int)greenTime, panelHeight);
            greenPanel.BackColor = Color.Lime;
            greenPanel.BorderStyle = BorderStyle.FixedSingle;
            greenPanel.MouseDown += new MouseEventHandler(PanelDown);
            greenPanel.MouseUp += new MouseEventHandler(PanelUp);
            greenPanel.MouseMove += new MouseEventHandler(PanelMove);
            greenPanel.Paint += new PaintEventHandler(Draw);

            // A phase that ends past its barrier makes RingBarrier move the barrier by the
            // overflow. For example, an end of 250 against a barrier end of 230 moves it 20
            // pixels.
            SetLocation(b.StartLocationX + xLoc, r.StartLocation + panelY);

            if (this.EndLocation > this.Barrier.EndLocationX)
                this.RB.Move(this.Barrier, this.EndLocation - this.Barrier.EndLocationX);
        }

        /// <summary>
        /// Heights are set again here because RB.PedHeight or RingHeight may differ from when the
        /// phase was built. Controls added earlier sit in front in WinForms z-order, so amber and
        /// red draw over green, and pre-green draws over green's left end.
        /// </summary>
        public void add(Panel p)
        {
            int height = this.isPedPhase ? this.RB.PedHeight : this.RB.RingHeight - this.RB.PedHeight;
            preGreenPanel.Height = height;
            amberPanel.Height = height;
            redClearance.Height = height;
            greenPanel.Height = height;

            p.Controls.Add(amberPanel);
            p.Controls.Add(redClearance);
            p.Controls.Add(preGreenPanel);
            p.Controls.Add(greenPanel);
        }

        /// <summary>
        /// Only the green panel handles the drag. The other panels re-raise the event on it, and
        /// amber and red offset the pointer X and Y by their own location.
        /// </summary>
        void PanelDown(object sender, MouseEventArgs e)
        {
            Panel p = (Panel)sender;

            if (p == this.greenPanel)
            {
                // Before a drag starts, any open table is flushed with updateGrid and
                // grid_cleanup. This runs only when the whole chain of parents is present.
                if (this.RB != null && this.RB.Basic != null && this.RB.Basic.Parent != null && this.RB.Basic.GUI.CurrentTable != null)
                {
                    this.RB.Basic.GUI.CurrentTable.updateGrid();
                    this.RB.Basic.GUI.CurrentTable.grid_cleanup();
                }

                this.isDrag = true;
                this.dragX = e.X;
            }
            else if (p == this.amberPanel || p == this.redClearance)
                this.PanelDown(this.greenPanel, new MouseEventArgs(e.Button, e.Clicks, e.X + p.Location.X, e.Y + p.Location.Y, e.Delta));
            else if (p == this.preGreenPanel)
                this.PanelDown(this.greenPanel, new MouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta));
        }

        /// <summary>
        /// Ends the drag, then snaps the dragged time to whole seconds and runs the warning and
        /// error checks, named with this phase number.
        /// </summary>
        void PanelUp(object sender, MouseEventArgs e)
        {
            Panel p = (Panel)sender;

            if (p == this.greenPanel)
            {
                this.isDrag = false;

                // check to see if signal group max has been rounded to the nearest integer
                double zeroAmount = this.GetMaxGreen(this.RB.Pattern) - ((this.RB.Pattern != null && this.RB.Pattern.Globals != null && this.RB.Pattern.Globals.cyLen > 0) ? 0 : (this.isPedPhase ? Math.Round(this.RB.Advanced.DelayWalk[this.PhaseNumber - 1] + this.RB.Basic.PedClr[this.PhaseNumber - 1]) : Math.Round(this.RB.Basic.Yellow[this.PhaseNumber - 1] + this.RB.Basic.RedClr[this.PhaseNumber - 1], 1, MidpointRounding.ToEven)));
                // zeroAmount is the green time without clearance, or the whole split when the
                // pattern has a cycle length. roundOff is the pixel gap to the nearest whole
                // second. For example, Max1 20.4 with yellow 3 and red 2 gives 25.4 - 5 = 20.4,
                // which rounds to 20. At CycleFactor 10 that is (20 - 20.4) * 10 = -4 pixels,
                // passed to DoAMove.
                int roundOff = (int)(((int)Math.Round(zeroAmount, 0, MidpointRounding.ToEven) - zeroAmount) * this.RB.CycleFactor);

                if (roundOff != 0)
                    DoAMove(roundOff);

                string name = "SimplePhase::PanelUp(" + this.PhaseNumber + ")";
                this.RB.Basic.GUI.MessageContainer.WarningsList.CheckForAnyWarnings(name);
                this.RB.Basic.GUI.MessageContainer.ErrorsList.CheckForAnyErrors(name);
            }
            else if (p == this.amberPanel || p == this.redClearance)
                this.PanelUp(this.greenPanel, new MouseEventArgs(e.Button, e.Clicks, e.X + p.Location.X, e.Y + p.Location.Y, e.Delta));
            else if (p == this.preGreenPanel)
                this.PanelUp(this.greenPanel, new MouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta));
        }

        /// <summary>
        /// Returns the total phase time in seconds, including clearance. A pedestrian phase uses
        /// delay walk + walk + ped clearance. A null pattern falls back to RB.Pattern. Without any
        /// pattern the result is Max1 + yellow + red. A pattern with a cycle length returns its
        /// split as is. Otherwise the first of alternative max (if above zero), Max3, Max2 or Max1
        /// is used, plus yellow and red.
        /// </summary>
        public double GetMaxGreen(Pattern curPattern)
        {
            Pattern pat = (curPattern == null) ? rb.Pattern : curPattern;

            return (this.IsPedPhase) ? RB.Advanced.DelayWalk[this.PhaseNumber - 1] + RB.Basic.Walk[this.PhaseNumber - 1] + RB.Basic.PedClr[this.PhaseNumber - 1] :
                ((pat == null) ? RB.Basic.Max1[this.PhaseNumber - 1] + RB.Basic.Yellow[this.PhaseNumber - 1] + RB.Basic.RedClr[this.PhaseNumber - 1] :
                ((pat.Globals.cyLen > 0) ? pat.Splits[this.PhaseNumber - 1] :
                    (pat.AlternativeMax[this.PhaseNumber - 1] > 0 ? pat.AlternativeMax[this.PhaseNumber - 1] : (pat.Max3[this.PhaseNumber - 1] ? RB.Advanced.Max3[this.PhaseNumber - 1] :
                    (pat.Max2[this.PhaseNumber - 1] ? RB.Advanced.Max2[this.PhaseNumber - 1] : RB.Basic.Max1[this.PhaseNumber - 1]))) + (RB.Basic.Yellow[this.PhaseNumber - 1] + RB.Basic.RedClr[this.PhaseNumber - 1])));
        }

        /// <summary>
        /// A pattern MinGreen of zero counts as unset, so the Basic table's MinGreen is used
        /// instead.
        /// </summary>
        public double GetMinGreen()
        {
            return (this.RB.Pattern != null) ?
                ((this.RB.Pattern.MinGreen[this.PhaseNumber - 1] != 0) ? this.RB.Pattern.MinGreen[this.PhaseNumber - 1] : RB.Basic.MinGreen[this.PhaseNumber - 1]) : RB.Basic.MinGreen[this.PhaseNumber - 1];
        }

        /// <summary>
        /// Applies a pixel change dx to this phase's split and carries it through the layout and
        /// the data tables.
        /// </summary>
        void DoAMove(int dx)
        {
            // Limits dx so the split can't go below zero. For example, with Splits 30 a dx of -50
            // becomes -30.
            dx = Math.Max(dx, -this.Splits);
            this.Splits += dx;

            // The split can't shrink below its clearance, rounded half to even. For example,
            // CycleFactor 5 with yellow 3.5 and red 1.2 gives 23.5, which rounds to 24 pixels. If
            // the split goes below that, it is raised to the minimum and dx grows by the same
            // amount, so the phases after it move consistently.
            int min = (this.isPedPhase) ? (int)Math.Round(this.RB.CycleFactor * (RB.Advanced.DelayWalk[this.PhaseNumber - 1] + RB.Basic.PedClr[PhaseNumber - 1]), 0, MidpointRounding.ToEven) :
                (int)Math.Round(this.RB.CycleFactor * (RB.Basic.Yellow[this.PhaseNumber - 1] + RB.Basic.RedClr[this.PhaseNumber - 1]), 0, MidpointRounding.ToEven);

            if (Splits < min)
            {
                dx += min - Splits;
                Splits = min;
            }

            // The scrollbar is shown when the grown diagram would pass the visible width. Its
            // maximum is based on this ring's length in the barrier minus the barrier's longest
            // phase collection, plus the change.
            if ((dx + this.RB.LastBarrierEnd + this.RB.ScrollBarValue) > this.RB.TimeDiagramWidth)
            {
                int hp_of_barrier = this.RB.GetHighestPhasesLengthOfBarrier(this.Barrier);

                this.RB.ScrollBarMax = this.RB.GetPhaseCollectionLength(this.Barrier, this.Ring) + dx - hp_of_barrier + this.RB.LastBarrierEnd + this.RB.ScrollBarValue;
                this.RB.ScrollBarVisibility = true;
            }
            else
                this.RB.ScrollBarVisibility = false;

            // Re-anchors the panels so amber and red stay flush with the new green right edge.
            // RB.Move then shifts everything after this phase by dx.
            this.SetLocation(this.StartLocation, this.Ring.StartLocation + ((this.isPedPhase) ? this.RB.RingHeight - this.RB.PedHeight : 0));
            this.RB.Move(this, dx);

            // When the content now ends inside the view while scrolled, the scroll value is wound
            // back by up to the empty gap. dragX is reduced by the same amount to follow that
            // shift.
            if (this.RB.LastBarrierEnd < this.RB.TimeDiagramWidth && this.RB.ScrollBarValue > 0)
            {
                int change = this.RB.TimeDiagramWidth - this.RB.LastBarrierEnd;

                if (change > this.RB.ScrollBarValue)
                    change = this.RB.ScrollBarValue;

                this.RB.ScrollBarValue -= change;
                this.RB.ScrollBarMax = this.RB.LastBarrierEnd + this.RB.ScrollBarValue;

                if (this.RB.ScrollBarMax <= this.RB.TimeDiagramWidth)
                    this.RB.ScrollBarVisibility = false;

                this.dragX -= change;
            }

            // Converts pixels back to seconds. max removes vehicle clearance and walk removes walk
            // delay and ped clearance, which inverts the sums used in GetMaxGreen.
            double splits = (double)Splits / rb.CycleFactor;
            double max = splits - (rb.Basic.Yellow[PhaseNumber - 1] + rb.Basic.RedClr[PhaseNumber - 1]);
            double walk = splits - (rb.Advanced.DelayWalk[PhaseNumber - 1] + rb.Basic.PedClr[PhaseNumber - 1]);

            // The grids show whole seconds rounded half to even, while the arrays keep the
            // fractional value.
            int monSplits = (int)Math.Round(splits, 0, System.MidpointRounding.ToEven);
            int monMax = (int)Math.Round(max, 0, System.MidpointRounding.ToEven);
            int monWalk = (int)Math.Round(walk, 0, System.MidpointRounding.ToEven);

            // All tables are locked while cells and arrays are written and unlocked afterwards in
            // the same order. Pattern is locked only when one exists.
            rb.Basic.Lock();
            rb.Advanced.Lock();
            rb.Sequence.Lock();

            if (rb.Pattern != null)
                rb.Pattern.Lock();

            if (isPedPhase)
            {
                rb.Basic.Control.Rows[(int)BasicRowNames.Walk].Cells[PhaseNumber - 1].Value = monWalk;
                rb.Basic.Walk[PhaseNumber - 1] = walk;
            }
            else
            {
                // The target field follows the same order as GetMaxGreen's fallback: split when
                // the cycle length is set, then alternative max, Max3, Max2, and Max1 last.
                if (rb.Pattern != null)
                {
                    if (this.RB.CycleLength > 0)
                    {
                        rb.Pattern.Control.Rows[(int)PatternRowNames.Splits].Cells[PhaseNumber - 1].Value = monSplits;
                        rb.Pattern.Splits[PhaseNumber - 1] = splits;
                    }
                    else
                    {
                        if (rb.Pattern.AlternativeMax[PhaseNumber - 1] > 0)
                        {
                            rb.Pattern.Control.Rows[(int)PatternRowNames.AltMax].Cells[PhaseNumber - 1].Value = monMax;
                            rb.Pattern.AlternativeMax[PhaseNumber - 1] = max;
                        }
                        else if (rb.Pattern.Max3[PhaseNumber - 1])
                        {
                            rb.Advanced.Control.Rows[(int)AdvancedRowNames.Max3].Cells[PhaseNumber - 1].Value = monMax;
                            rb.Advanced.Max3[PhaseNumber - 1] = max;
                        }
                        else if (rb.Pattern.Max2[PhaseNumber - 1])
                        {
                            rb.Advanced.Control.Rows[(int)AdvancedRowNames.Max2].Cells[PhaseNumber - 1].Value = monMax;
                            rb.Advanced.Max2[PhaseNumber - 1] = max;
                        }
                        else
                        {
                            rb.Basic.Control.Rows[(int)BasicRowNames.Max1].Cells[PhaseNumber - 1].Value = monMax;
                            rb.Basic.Max1[PhaseNumber - 1] = max;
                        }
                    }
                }
                else
                {
                    this.RB.Basic.Control.Rows[(int)BasicRowNames.Max1].Cells[this.PhaseNumber - 1].Value = monMax;
                    this.RB.Basic.Max1[this.PhaseNumber - 1] = max;
                }
            }

            rb.Basic.UnLock();
            rb.Advanced.UnLock();
            rb.Sequence.UnLock();

            if (rb.Pattern != null)
                rb.Pattern.UnLock();

            greenPanel.Invalidate();
            rb.RequestRepaint();
        }

        /// <summary>
        /// Ignored unless a drag is active and RingBarrier isn't locked. The change is measured
        /// against the previous pointer X, which is then updated, so each move applies only the new
        /// increment.
        /// </summary>
        void PanelMove(object sender, MouseEventArgs e)
        {
            if (!this.isDrag || this.rb.IsLocked)
                return;

            Panel p = (Panel)sender;

            if (p == this.greenPanel)
            {
                if (e.X == this.dragX)
                    return;

                int dx;

                dx = e.X - dragX;
                this.dragX = e.X;

                DoAMove(dx);
            }
            else if (p == this.amberPanel || p == this.redClearance)
                this.PanelMove(this.greenPanel, new MouseEventArgs(e.Button, e.Clicks, e.X + p.Location.X, e.Y + p.Location.Y, e.Delta));
            else if (p == this.preGreenPanel)
                this.PanelMove(this.greenPanel, new MouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta));
        }

        public void RequestTextUpdate()
        {
            this.greenPanel.Invalidate();
        }

        /// <summary>
        /// Shifts all four panels horizontally by the same offset, keeping their layout relative to
        /// each other.
        /// </summary>
        public void MoveLocation(int xOff)
        {
            this.preGreenPanel.Location = new Point(this.preGreenPanel.Location.X + xOff, this.preGreenPanel.Location.Y);
            this.greenPanel.Location = new Point(this.greenPanel.Location.X + xOff, this.greenPanel.Location.Y);
            this.redClearance.Location = new Point(this.redClearance.Location.X + xOff, this.redClearance.Location.Y);
            this.amberPanel.Location = new Point(this.amberPanel.Location.X + xOff, this.amberPanel.Location.Y);
        }

        /// <summary>
        /// Green and pre-green share the origin, and red is right-aligned to green's right edge
        /// with amber just before it. For example, green at 100 with width 120 and red 10 puts red
        /// at 210, and amber 20 goes at 190.
        /// </summary>
        public void SetLocation(int xLoc, int yLoc)
        {
            Point pnt = new Point(xLoc, yLoc);

            this.greenPanel.Location = pnt;
            this.preGreenPanel.Location = pnt;
            this.redClearance.Location = new Point(this.greenPanel.Location.X + this.greenPanel.Width - this.redClearance.Width, yLoc);
            this.amberPanel.Location = new Point(this.redClearance.Location.X - this.amberPanel.Width, yLoc);
        }

        /// <summary>
        /// Paints the phase label and time onto whichever panel raised the event, starting just
        /// past the pre-green width.
        /// </summary>
        void Draw(object sender, PaintEventArgs e)
        {
            if (this.RB == null || this.RB.Basic == null)
                return;

            Graphics g = e.Graphics;
            string phaseLabel, timeLabel;

            if (this.IsPedPhase)
            {
                // Pedestrian phases show their ped phase number and total time rounded to whole
                // seconds.
                double maxGreen = this.GetMaxGreen(this.RB.Pattern);

                phaseLabel = "Ø" + RB.Basic.PedPhase[PhaseNumber - 1];
                timeLabel = ((int)Math.Round(maxGreen, 0, MidpointRounding.ToEven)).ToString() + "sec";
            }
            else if (this.RB.Pattern != null && this.RB.Pattern.Globals != null && this.RB.Pattern.Globals.cyLen > 0)
            {
                // With a cycle length, the split is shown rounded to whole seconds.
                double maxGreen = Math.Round(this.GetMaxGreen(this.RB.Pattern), 0, MidpointRounding.ToEven);

                phaseLabel = "Ø" + RB.Basic.GetSignalGroupFromPhaseNumber(this.PhaseNumber);
                timeLabel = Math.Round(maxGreen, 1, MidpointRounding.ToEven).ToString() + "sec";
            }
            else
            {
                // Only the green part is rounded, and the clearance is added back unrounded. For
                // example, 25.1 total with 4.7 clearance gives round(20.4) = 20, plus 4.7, shown
                // as 24.7sec.
                double maxGreen = Math.Round(this.GetMaxGreen(this.RB.Pattern) - RB.Basic.Yellow[this.PhaseNumber - 1] - RB.Basic.RedClr[this.PhaseNumber - 1], 0, MidpointRounding.ToEven) + (RB.Basic.Yellow[this.PhaseNumber - 1] + RB.Basic.RedClr[this.PhaseNumber - 1]);

                phaseLabel = "Ø" + RB.Basic.GetSignalGroupFromPhaseNumber(this.PhaseNumber);
                timeLabel = Math.Round(maxGreen, 1, MidpointRounding.ToEven).ToString() + "sec";
            }

            Font phaseFont = new Font("Times New Roman", 8, FontStyle.Bold);
            SolidBrush phaseBrush = new SolidBrush(Color.Black);
            PointF phaseLoc = new PointF(this.preGreenPanel.Width + 2, 2);

            Font timeFont = new Font("Arial", 8, FontStyle.Regular);
            SolidBrush timeBrush = new SolidBrush(Color.Black);
            PointF timeLoc = new PointF(g.MeasureString(phaseLabel, phaseFont).Width + phaseLoc.X + 2, 2);

            // Vehicle phases also show the signal group name under the time label, using the phase
            // label's height to place it.
            if (!this.IsPedPhase)
            {
                string strSignalGroup = RB.Basic.SignalGroupName[PhaseNumber - 1];

                Font signalGroupFont = new Font("Times New Roman", 8, FontStyle.Regular);
                SolidBrush signalGroupBrush = new SolidBrush(Color.Black);
                PointF signalGroupLoc = new PointF(timeLoc.X, g.MeasureString(phaseLabel, phaseFont).Height + phaseLoc.Y + 2);

                g.DrawString(strSignalGroup, signalGroupFont, signalGroupBrush, signalGroupLoc);
            }

            g.DrawString(phaseLabel, phaseFont, phaseBrush, phaseLoc);
            g.DrawString(timeLabel, timeFont, timeBrush, timeLoc);
        }

        /// <summary>
        /// Renders the four panels into dest at their own locations, in back-to-front order. Any
        /// exception is caught and logged to the console with the phase number.
        /// </summary>
        public void DrawToBitmap(Bitmap dest)
        {
            try
            {
                DrawPanelToBitmap(dest, preGreenPanel);
                DrawPanelToBitmap(dest, greenPanel);
                DrawPanelToBitmap(dest, amberPanel);
                DrawPanelToBitmap(dest, redClearance);
            }
            catch
            {
                Console.WriteLine("Error in DrawToBitmap: " + this.PhaseNumber);
            }
        }

        /// <summary>
        /// Panels with zero width or height are skipped.
        /// </summary>
        private void DrawPanelToBitmap(Bitmap dest, Panel src)
        {
            if (src.Width > 0 && src.Height > 0)
                src.DrawToBitmap(dest, new Rectangle(src.Location.X, src.Location.Y, src.Width, src.Height));
        }

        /// <summary>
        /// True only when a pattern exists, its cycle length is above zero, and this phase is
        /// marked coordinated.
        /// </summary>
        bool isSplits()
        {
            return this.rb.Pattern != null && this.rb.Pattern.Globals.cyLen > 0 && this.rb.Pattern.Coordinated[this.PhaseNumber - 1];
        }
    }
}
