/*
 * Holds one timing pattern as parallel per-phase arrays, each sized by tableWidth so that phase n
 * lives at index n-1, along with a start of green, a PatternGlobal and links to sequence and basic
 * settings. Copy, clear and the file hooks move whole patterns around: readFromFile clears the
 * pattern before handing it to the reader, and writeToFile hands it to the writer. parseSeq turns
 * one ring of a VarsSequence into barrier groups with leading phases moved to the front, which
 * matches the per-ring shape that setForceOffSplits takes. setForceOffSplits first runs
 * CalcMaxClearance to collect clearances per barrier. It then converts the forceoff array into
 * splits and worst-case splits, but only when explicit force-offs are on, some phase is
 * coordinated and the cycle length parses to a positive number.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenreTor
{
    public class VarsPattern : Vars
    {
        /// <summary>
        /// Shared by all instances. Every per-phase array is allocated with this length, and the
        /// split code reads and writes phase number n at index n-1.
        /// </summary>
        protected static int tableWidth = 16; //The width of the Pattern Splits table

        //Pattern Number Info
        protected int PatternNo;            //Signifies the Pattern Number

        protected double[] splits;          //Pattern table split times - user
        protected double[] worstCaseSplits; //Pattern table worst-case split times - user
        protected int[] splitsext;          //Split extension for each phase

        protected bool[] coord;             //True if phase coordinated
        protected double[] floatgreen;      //Float green - not in GUI anymore
        protected double[] permmingreen;    //Permitted min green - not in GUI anymore
        protected bool[] walkrest;          //True if phase init pedestrian interval (walk) after phase recall/lock
        protected bool[] pedrecall;         //True if phase pedestrian recall

        protected bool[] minrecall;         //True if phase minimum recall
        protected bool[] maxrecall;         //True if phase maximum recall
        protected bool[] nsemaxrecall;      //True if phase non-sequential max recall
        protected double[] mingreen;        //Minimum phase time
        protected bool[] max2;              //True if phase maximum 2 timing
        protected bool[] max3;              //True if phase maximum 3 timing
        protected double[] vehext;          //Vehicle extension
        protected bool[] fforceoff;         //True if phase can be forced off before end of minimum green
        protected bool[] maxinhib;          //True if max green interval is suppressed while another phase is timing
        protected bool[] lead;              //True if phase leads

        protected double[] transMin;        //Minimum time added to Transition Interval (MplusWAP) when no time remains for this phase.  For advance reservice only
        protected double[] transMax;        //Maximum time that can be added to Transition Interval (ie WAP).  Override RBC.MaximumWalkAfterProtectedPhases
        /// <summary>
        /// Per-phase force-off points within the cycle. setForceOffSplits reads these at index
        /// phase-1 and never writes them.
        /// </summary>
        protected double[] forceoff;
        protected double[] pstart;
        protected double[] pend;

        protected bool[] vehOmit;
        protected bool[] pedOmit;
        protected bool[] cna;
        protected bool[] vehPedPermissive;
        protected double[] altMax;

        /// <summary>
        /// Balance weight factors. clear resets each entry to 1 rather than 0, while the
        /// constructor leaves them at 0.
        /// </summary>
        protected double[] balWFDelay;
        protected double[] balWFNumStops;
        protected double[] balWFQueueLen;

        protected double startofgreen;      //Start of green for this pattern
        /// <summary>
        /// Supplies the CycleLength text and the ExplicitForceOffs mode that gate
        /// setForceOffSplits.
        /// </summary>
        protected PatternGlobal globals;
        protected VarsSequence vSeq;
        protected VarsBasic vBasic;

        /// <summary>
        /// Allocates every per-phase array at tableWidth entries, all zero or false. Sequence and
        /// Basic stay null until assigned, and unlike clear, the balance weights start at 0.
        /// </summary>
        public VarsPattern()
        {
            PatternNo = 0;
            splits = new double[tableWidth];
            worstCaseSplits = new double[tableWidth];
            splitsext = new int[tableWidth];
            coord = new bool[tableWidth];
            floatgreen = new double[tableWidth];
            permmingreen = new double[tableWidth];
            walkrest = new bool[tableWidth];
            pedrecall = new bool[tableWidth];
            minrecall = new bool[tableWidth];
            maxrecall = new bool[tableWidth];
            nsemaxrecall = new bool[tableWidth];
            mingreen = new double[tableWidth];
            max2 = new bool[tableWidth];
            max3 = new bool[tableWidth];
            vehext = new double[tableWidth];
            fforceoff = new bool[tableWidth];
            maxinhib = new bool[tableWidth];
            lead = new bool[tableWidth];
            transMin = new double[tableWidth];
            transMax = new double[tableWidth];
            forceoff = new double[tableWidth];
            pstart = new double[tableWidth];
            pend = new double[tableWidth];
            vehOmit = new bool[tableWidth];
            pedOmit = new bool[tableWidth];
            cna = new bool[tableWidth];
            vehPedPermissive = new bool[tableWidth];
            altMax = new double[tableWidth];
            balWFDelay = new double[tableWidth];
            balWFNumStops = new double[tableWidth];
            balWFQueueLen = new double[tableWidth];
            startofgreen = 0;
            globals = new PatternGlobal(0, null);
        }

        /// <summary>
        /// Copies the per-phase values and start of green of another pattern into this one.
        /// </summary>
        public void Copy(VarsPattern src)
        {
            // Each array is cloned, so later edits to either pattern do not reach the other.
            // PatternNumber, Globals, Sequence and Basic are not copied and keep this instance's
            // values. Reads go through src's virtual properties, so a subclass override of those
            // getters decides what is copied.
            splits = (double[])src.Splits.Clone();
            worstCaseSplits = (double[])src.WorstCaseSplits.Clone();
            splitsext = (int[])src.SplitsExt.Clone();
            coord = (bool[])src.Coordinated.Clone();
            floatgreen = (double[])src.FloatingGreen.Clone();
            permmingreen = (double[])src.PermMinGreen.Clone();
            walkrest = (bool[])src.WalkRest.Clone();
            pedrecall = (bool[])src.PedRecall.Clone();
            minrecall = (bool[])src.MinRecall.Clone();
            maxrecall = (bool[])src.MaxRecall.Clone();
            nsemaxrecall = (bool[])src.NSEMaxRecall.Clone();
            mingreen = (double[])src.MinGreen.Clone();
            max2 = (bool[])src.Max2.Clone();
            max3 = (bool[])src.Max3.Clone();
            vehext = (double[])src.VehExt.Clone();
            fforceoff = (bool[])src.FloatForceOff.Clone();
            maxinhib = (bool[])src.MaxInhibit.Clone();
            lead = (bool[])src.Lead.Clone();
            transMin = (double[])src.TransitionMin.Clone();
            transMax = (double[])src.TransitionMax.Clone();
            forceoff = (double[])src.ForceOff.Clone();
            pstart = (double[])src.PermStart.Clone();
            pend = (double[])src.PermEnd.Clone();
            vehOmit = (bool[])src.VehOmit.Clone();
            pedOmit = (bool[])src.PedOmit.Clone();
            cna = (bool[])src.CNA.Clone();
            vehPedPermissive = (bool[])src.VehPedPermissive.Clone();
            startofgreen = src.StartOfGreen;
            altMax = (double[])src.AlternativeMax.Clone();
            balWFDelay = (double[])src.BalanceWFDelay.Clone();
            balWFNumStops = (double[])src.BalanceWFNumStops.Clone();
            balWFQueueLen = (double[])src.BalanceWFQueueLen.Clone();
        }

        public virtual VarsSequence Sequence
        {
            get { return vSeq; }
            set { this.vSeq = value; }
        }
        public virtual VarsBasic Basic
        {
            get { return vBasic; }
            set { vBasic = value; }
        }

        /// <summary>
        /// Like every array property here, the setter keeps the caller's array itself rather than a
        /// copy, and it makes no length check against tableWidth.
        /// </summary>
        public virtual double[] Splits
        {
            get { return splits; }
            set { splits = value; }
        }
        public virtual double[] WorstCaseSplits
        {
            get { return worstCaseSplits; }
            set { worstCaseSplits = value; }
        }
        public virtual int[] SplitsExt
        {
            get { return splitsext; }
            set { splitsext = value; }
        }

        public virtual double[] FloatingGreen
        {
            get { return floatgreen; }
            set { floatgreen = value; }
        }

        public virtual double[] PermMinGreen
        {
            get { return permmingreen; }
            set { permmingreen = value; }
        }
        public virtual bool[] Max2
        {
            get { return max2; }
            set { max2 = value; }
        }

        public virtual bool[] Max3
        {
            get { return max3; }
            set { max3 = value; }
        }

        public virtual double[] ForceOff
        {
            get { return forceoff; }
            set { forceoff = value; }
        }
        public virtual double[] PermStart
        {
            get { return pstart; }
            set { pstart = value; }
        }
        public virtual double[] PermEnd
        {
            get { return pend; }
            set { pend = value; }
        }
        public virtual double[] MinGreen
        {
            get { return mingreen; }
            set { mingreen = value; }
        }
        public virtual double[] VehExt
        {
            get { return vehext; }
            set { vehext = value; }
        }

        public virtual bool[] FloatForceOff
        {
            get { return fforceoff; }
            set { fforceoff = value; }
        }

        public virtual bool[] Coordinated
        {
            get { return coord; }
            set { coord = value; }
        }
        public virtual bool[] WalkRest
        {
            get { return walkrest; }
            set { walkrest = value; }
        }

        public virtual bool[] PedRecall
        {
            get { return pedrecall; }
            set { pedrecall = value; }
        }

        public virtual bool[] MinRecall
        {
            get { return minrecall; }
            set { minrecall = value; }
        }

        public virtual bool[] MaxRecall
        {
            get { return maxrecall; }
            set { maxrecall = value; }
        }
        public virtual bool[] NSEMaxRecall
        {
            get { return nsemaxrecall; }
            set { nsemaxrecall = value; }
        }
        public virtual bool[] MaxInhibit
        {
            get { return maxinhib; }
            set { maxinhib = value; }
        }
        public virtual bool[] Lead
        {
            get { return lead; }
            set { lead = value; }
        }

        public virtual double[] TransitionMin
        {
            get { return transMin; }
            set { transMin = value; }
        }
        public virtual double[] TransitionMax
        {
            get { return transMax; }
            set { transMax = value; }
        }
        public virtual bool[] VehOmit
        {
            get { return vehOmit; }
            set { vehOmit = value; }
        }
        public virtual bool[] PedOmit
        {
            get { return pedOmit; }
            set { pedOmit = value; }
        }
        public virtual bool[] CNA
        {
            get { return cna; }
            set { cna = value; }
        }
        public virtual bool[] VehPedPermissive
        {
            get { return vehPedPermissive; }
            set { vehPedPermissive = value; }
        }
        public virtual double[] AlternativeMax
        {
            get { return altMax; }
            set { altMax = value; }
        }

        public virtual double[] BalanceWFDelay
        {
            get { return balWFDelay; }
            set { balWFDelay = value; }
        }
        public virtual double[] BalanceWFNumStops
        {
            get { return balWFNumStops; }
            set { balWFNumStops = value; }
        }
        public virtual double[] BalanceWFQueueLen
        {
            get { return balWFQueueLen; }
            set { balWFQueueLen = value; }
        }

        public virtual PatternGlobal Globals
        {
            get { return globals; }
            set { globals = value; }
        }

        public virtual int PatternNumber
        {
            get { return PatternNo; }
            set { PatternNo = value; }
        }
        public virtual double StartOfGreen
        {
            get { return startofgreen; }
            set { startofgreen = value; }
        }

        public override void readFromFile(Reader reader)
        {
            // Clearing first means any field the reader does not assign ends at the cleared
            // defaults, with balance weights at 1, instead of keeping the previous pattern's
            // values.
            this.clear();
            reader.read(this);
        }

        public override bool writeToFile(Writer writer)
        {
            // Returns true unconditionally; this method does not inspect the writer's outcome.
            writer.write(this);
            return true;
        }

        /// <summary>
        /// Clears current editing pattern's fields.
        /// </summary>
        public override void clear()
        {
            // Array.Clear zeroes in place and the arrays keep their identity, so references
            // obtained earlier through the properties see the cleared values.
            Array.Clear(splits, 0, splits.Length);
            Array.Clear(worstCaseSplits, 0, worstCaseSplits.Length);
            Array.Clear(splitsext, 0, splitsext.Length);
            Array.Clear(coord, 0, coord.Length);
            Array.Clear(floatgreen, 0, floatgreen.Length);
            Array.Clear(permmingreen, 0, permmingreen.Length);
            Array.Clear(walkrest, 0, walkrest.Length);
            Array.Clear(pedrecall, 0, pedrecall.Length);
            Array.Clear(minrecall, 0, minrecall.Length);
            Array.Clear(maxrecall, 0, maxrecall.Length);
            Array.Clear(nsemaxrecall, 0, nsemaxrecall.Length);
            Array.Clear(mingreen, 0, mingreen.Length);
            Array.Clear(max2, 0, max2.Length);
            Array.Clear(max3, 0, max3.Length);
            Array.Clear(vehext, 0, vehext.Length);
            Array.Clear(fforceoff, 0, fforceoff.Length);
            Array.Clear(maxinhib, 0, maxinhib.Length);
            Array.Clear(lead, 0, lead.Length);
            Array.Clear(transMin, 0, transMin.Length);
            Array.Clear(transMax, 0, transMax.Length);
            Array.Clear(forceoff, 0, forceoff.Length);
            Array.Clear(pstart, 0, pstart.Length);
            Array.Clear(pend, 0, pend.Length);
            Array.Clear(vehOmit, 0, vehOmit.Length);
            Array.Clear(pedOmit, 0, pedOmit.Length);
            Array.Clear(cna, 0, cna.Length);
            Array.Clear(vehPedPermissive, 0, vehPedPermissive.Length);
            Array.Clear(altMax, 0, altMax.Length);
            Array.Clear(balWFDelay, 0, balWFDelay.Length);
            Array.Clear(balWFNumStops, 0, balWFNumStops.Length);
            Array.Clear(balWFQueueLen, 0, balWFQueueLen.Length);
            // Balance weights default to 1. The length checks stop this loop from overrunning an
            // array that was replaced through a setter with one shorter than tableWidth.
            for (int i = 0; i < tableWidth; i++)
            {
                if (i < balWFDelay.Length) { balWFDelay[i] = 1; }
                if (i < balWFNumStops.Length) { balWFNumStops[i] = 1; }
                if (i < balWFQueueLen.Length) { balWFQueueLen[i] = 1; }
            }
            startofgreen = 0;
        }

        /// <summary>
        /// Refreshes Dynamic RBC Force Offs based on various criteria.
        /// </summary>
        /// <param name="seq"> List of barrier groups containing lists of phases within each ring</param>
        /// <param name="basic">the VarsBasic object of the RBController</param>
        public void setForceOffSplits(List<List<List<int>>> seq, VarsBasic basic)
        {
            try
            {
                int cycleLength = 0;
                // A missing or non-numeric CycleLength leaves cycleLength at 0, which fails the
                // positive check below and skips the whole recalculation.
                int.TryParse(this.Globals.CycleLength, out cycleLength);
                bool globalCoord = false;
                // Only whether any phase is coordinated matters here, not which one.
                for(int i = 0; i < tableWidth; i++)
                {
                    if (this.Coordinated[i]) { globalCoord = true; break; }
                }
                // If any condition fails, the method returns with splits and worst-case splits
                // unchanged.
                if (this.Globals.ExplicitForceOffs == forceOffMode.On && globalCoord
                    && cycleLength > 0 && seq.Count > 0)
                {
                    Dictionary<int, List<double>> maxRbClear = new Dictionary<int, List<double>>();
                    Dictionary<int, double> maxClr = new Dictionary<int, double>();
                    int maxBarrierNumber = 0;
                    int barrierNum = 0;
                    // Fills maxRbClear, which maps each barrier number to the per-ring clearance
                    // of each ring's last phase in that barrier. Also fills maxClr, the largest of
                    // those, but only for barriers where some ring has a phase. maxBarrierNumber
                    // ends as the highest such barrier, and barrierNum comes back as 1, so groups
                    // below are numbered from 1.
                    CalcMaxClearance(seq, basic, ref maxBarrierNumber, ref barrierNum, ref maxRbClear, ref maxClr);

                    // Ring index, used to exclude the current ring when taking other rings'
                    // clearances.
                    int i = 0;
                    foreach (List<List<int>> ring in seq)
                    {
                        // The ring's final phase is treated as the predecessor of its first phase,
                        // so the first split wraps around the cycle end. If the ring's last
                        // barrier group is empty this is 0, and the check below throws on the
                        // ring's first phase.
                        int last = getLastPhase(ring);
                        int lastProtectedPhase = -1;
                        foreach (List<int> bgroup in ring)
                        {
                            foreach (int phase in bgroup)
                            {
                                // Happens only on the first phase of each ring; afterwards
                                // lastProtectedPhase always holds the previous phase.
                                if (lastProtectedPhase == -1) lastProtectedPhase = last;

                                double phase1fo = 0.0;
                                double phase1offset = 0.0;
                                // When the predecessor is this same phase, as in a ring holding
                                // one phase, the predecessor force-off and offset stay 0, so adjFO
                                // equals the phase's own force-off.
                                if (lastProtectedPhase != phase)
                                {
                                    // Rejects a predecessor outside 1 to forceoff.Length, which
                                    // happens when getLastPhase returned 0.
                                    if (lastProtectedPhase <= 0 || lastProtectedPhase > forceoff.Length)
                                        throw new Exception("This conversion contains a case where no phases exist in this barrier group, " +
                                            "but a phase was reported");
                                    phase1fo = forceoff[lastProtectedPhase - 1];
                                    // How long the predecessor's clearance holds this phase's
                                    // green back. For the ring's first phase it is the largest
                                    // clearance of the highest barrier that has phases (the
                                    // wrap-around barrier), or the predecessor's own clearance if
                                    // no barrier has one. For the first phase of a later group it
                                    // is the previous barrier's largest clearance; otherwise it is
                                    // the predecessor's own clearance.
                                    phase1offset = ring.IndexOf(bgroup) == 0 && bgroup.IndexOf(phase) == 0 ?
                                                        (maxClr.Count > 0 ?
                                                            maxClr[maxBarrierNumber] :
                                                            basic.getClearance(lastProtectedPhase - 1)) :
                                                        maxClr.ContainsKey(barrierNum - 1) && bgroup.IndexOf(phase) == 0 ?
                                                            maxClr[barrierNum - 1] :
                                                            basic.getClearance(lastProtectedPhase - 1);
                                }
                                double phase2fo = forceoff[phase - 1];
                                // The last phase in a group is charged its barrier's largest
                                // clearance across all rings; earlier phases are charged only
                                // their own. The barrier holding this phase always has a maxClr
                                // entry, because CalcMaxClearance found a phase there.
                                double phase2offset = bgroup.IndexOf(phase) != bgroup.Count - 1 ?
                                                        basic.getClearance(phase - 1) :
                                                        maxClr[barrierNum];
                                // The worst case uses this phase's yellow plus red, or a larger
                                // last-phase clearance from another ring in the same barrier.
                                double maxClear = getMaxClearofAllRings(phase - 1, i, maxRbClear[barrierNum], basic);

                                double adjFO = phase2fo - phase1fo;
                                // A force-off earlier in the cycle than its predecessor's means
                                // the interval crosses the cycle boundary. Example: cycle 100,
                                // predecessor force-off 90 and this force-off 20 give -70, which
                                // wraps to 30.
                                if (adjFO < 0) adjFO = cycleLength + adjFO;
                                // The split is the green from the end of the predecessor's
                                // clearance to this force-off, plus this phase's clearance.
                                // Continuing the example with predecessor clearance 5 and own
                                // clearance 4: 30 - 5 + 4 = 29.
                                double gSplit = (adjFO - phase1offset + phase2offset);
                                double wSplit = (adjFO - phase1offset + maxClear);
                                // Rounding to even sends a half value to the nearest even whole
                                // number, so 28.5 becomes 28 and 29.5 becomes 30.
                                splits[phase - 1] = Math.Round(gSplit, MidpointRounding.ToEven);
                                WorstCaseSplits[phase - 1] = Math.Round(wSplit, MidpointRounding.ToEven);
                                lastProtectedPhase = phase;
                            }
                            // Barrier numbers advance per group, in step with CalcMaxClearance's
                            // numbering.
                            barrierNum++;
                        }
                        i++;
                        // Each ring restarts at barrier 1, so its groups line up with the same
                        // keys in maxClr and maxRbClear.
                        barrierNum = 1;
                    }
                }
            }catch(Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Refreshes Dynamic RBC Force Offs based on various criteria.
        /// </summary>
        /// <param name="seq"> List of barrier groups containing lists of phases within each ring</param>
        /// <param name="rbcs">the RBCStructure object</param>
        public void setForceOffSplits(List<List<List<int>>> seq, RBCStructure rbcs)
        {
            // Uses only the structure's Basic settings; nothing else on rbcs is read.
            setForceOffSplits(seq, rbcs.Basic);
        }

        private double getMaxClearofAllRings(int sg, int currRing, List<double> maxs, VarsBasic basic)
        {
            // This function will return the yellow + red clearance times for a given barrier group
            //  taking into account the fact that rings without any phases timing in a given barrier
            //  group are able to extend the clearance beyond the yellow clearance time.
            double ret = basic.Yellow[sg] + basic.RedClr[sg];
            // maxs holds one entry per ring. The current ring's entry is skipped because this
            // phase's own yellow plus red already seeded ret. Example: own 5, other rings 6 and 4,
            // result 6.
            for(int i = 0; i < maxs.Count; i++)
            {
                if (i != currRing && maxs[i] > ret)
                    ret = maxs[i];
            }
            return ret;
        }

        private int getLastPhase(List<List<int>> ring)
        {
            int last = 0;
            // Returns 0 for an empty ring or one whose final group is empty. Phase numbers are
            // 1-based, so 0 never names a phase.
            if (ring.Count > 0 && ring[ring.Count-1].Count > 0)
                last = ring[ring.Count - 1][ring[ring.Count - 1].Count - 1];
            return last;
        }

        private void CalcMaxClearance(List<List<List<int>>> seq, VarsBasic basic, 
            ref int maxBarrierNumber, ref int barrierNum, ref Dictionary<int, List<double>> maxRbClear, ref Dictionary<int, double> maxClr)
        {
            bool timingmarkerfound = false;
            // Walks barrier groups by the count in the first ring and indexes every other ring at
            // the same position, so every ring must have at least as many groups as the first.
            for (int i = 0; i < seq[0].Count; i++)
            {
                List<double> maxs = new List<double>();
                // Rings with no phase in this group keep 0.
                for (int n = 0; n < seq.Count; n++) { maxs.Add(0.0); }
                for (int j = 0; j < seq.Count; j++)
                {
                    if (seq[j][i].Count > 0)
                    {
                        // Each ring contributes the clearance of its last phase in the group, the
                        // one that times up to the barrier.
                        maxs[j] = basic.getClearance(seq[j][i][seq[j][i].Count - 1] - 1);
                        timingmarkerfound = true;
                    }
                }
                // Where an entry already exists for this barrier, each ring keeps the smaller of
                // the stored and new clearance. Otherwise a copy of maxs is stored, so the stored
                // list is separate from maxs.
                if (maxRbClear.ContainsKey(barrierNum + 1))
                {
                    List<double> tmp = maxRbClear[barrierNum + 1];
                    for (int k = 0; k < tmp.Count; k++)
                    {
                        if (tmp[k] > maxs[k])
                        {
                            tmp[k] = maxs[k];
                        }
                    }
                }
                else
                {
                    maxRbClear.Add(barrierNum + 1, new List<double>(maxs));
                }
                // A barrier with no phase in any ring gets a number but no maxClr entry. This is
                // why the previous-barrier lookup in setForceOffSplits checks ContainsKey first.
                if (timingmarkerfound)
                {
                    double tmpmax = 0.0;
                    foreach (double m in maxs) { tmpmax = Math.Max(tmpmax, m); }
                    // Pre-increment stores the maximum under the barrier's 1-based number.
                    maxClr[++barrierNum] = tmpmax;
                    maxBarrierNumber = barrierNum;
                }
                else { barrierNum++; }
                timingmarkerfound = false;
            }
            // Resets the caller's counter so it can number barrier groups from 1 again.
            barrierNum = 1;
        }

        public List<List<int>> parseSeq(int ring, bool[] barriers, bool[] leads, VarsSequence seq)
        {
            List<List<int>> bgroups = new List<List<int>>();
            List<int> markerIndex = new List<int>();
            //Determine indices of barrier markers (0 - 15) 
            for(int i = 0; i < barriers.Length; i++)
            {
                // barriers marks the column that closes each barrier group. Columns after the last
                // marker belong to no group and are dropped.
                if (barriers[i]) { markerIndex.Add(i); }
            }

            int pos = 0;
            
            //Parse all the barrier groups from the sequence
            foreach(int j in markerIndex)
            {
                List<int> bgroup = new List<int>();
                // The range includes the marker column itself, so the phase in that cell ends the
                // group. Example: markers at 3 and 7 give columns 0 to 3 and 4 to 7.
                for (int k = pos; k <= j; k++)
                {
                    // Cells of 0 or less are empty slots and are skipped, so a group can end up
                    // empty.
                    if (seq.Cell[ring, k] > 0)
                        bgroup.Add(seq.Cell[ring, k]);
                }
                bgroups.Add(bgroup);
                pos = j+1;
            }

            //Sort the leading members of barrier group to the beginning of the list.
            foreach(List<int> bg in bgroups) { sortBarrierGroup(bg, leads); }

            // One list per barrier marker, in column order.
            return bgroups;
        }

        private void sortBarrierGroup(List<int> barrierGroup, bool[] leads)
        {
            //Rearrange members of the barrier group
            List<int> leadingMembers = new List<int>();
            for (int i = 0; i < barrierGroup.Count; i++)
            {
                int phase = barrierGroup[i];
                // leads is indexed by phase-1, so every phase number must be between 1 and
                // leads.Length.
                if (leads[phase - 1])
                {
                    leadingMembers.Add(phase);
                    barrierGroup.Remove(phase);
                    // Removing an item shifts later items left, so i steps back to revisit the
                    // same index.
                    i--;
                }
            }

            //Sort the groups consecutively
            leadingMembers.Sort();
            // Leading phases go first in ascending order, and the rest keep their original order.
            // Example: [3, 2, 1] with phases 1 and 3 leading becomes [1, 3, 2].
            barrierGroup.InsertRange(0, leadingMembers);
        }
    }
}
