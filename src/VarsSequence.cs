/*
 * Holds a ring-and-barrier phase sequence: a grid of 4 rings by 16 columns of signal group numbers
 * whose sign is ignored when searching. One barrier flag per column splits every ring into the
 * same segments. The search helpers locate a signal group, or a free slot within a barrier
 * segment. MakeCustomSequence flattens the grid into a byte order that puts lead phases first
 * within each segment, and reading and writing go through the Reader and Writer objects.
 */
using System;
using System.Collections.Generic;

namespace RenreTor
{
    public class VarsSequence : Vars
    {
        /// <summary>
        /// Static, so every instance is sized 4 by 16 when constructed; MaxNumRings and
        /// MaxSequenceWidth report these values.
        /// </summary>
        protected static int PhaseHeight = 4;
        protected static int PhaseWidth = 16;
        protected int[,] Phases;
        /// <summary>
        /// barriers[c] being true closes a segment after column c in every ring.
        /// </summary>
        protected bool[] barriers;
        protected VarsBasic basic;
        public virtual int[,] Cell
        {
            get { return Phases; }
            set { Phases = value; }
        }
        public virtual bool[] Barriers
        {
            get { return barriers; }
            set { barriers = value; }
        }
        public virtual VarsBasic Basic
        {
            get { return basic; }
            set { basic = value; }
        }

        public virtual int MaxSequenceWidth
        {
            get { return PhaseWidth; }
        }

        public virtual int MaxNumRings
        {
            get { return PhaseHeight; }
        }
        public VarsSequence()
        {
            Phases = new int[PhaseHeight, PhaseWidth];            
            barriers = new bool[PhaseWidth];
            clearPhases();
        }

        /// <summary>
        /// Only the phase grid and barriers are taken; Basic keeps its current reference.
        /// </summary>
        public void Copy(VarsSequence src)
        {
            // clone the arrays as opposed to just creating a new reference
            Phases = (int[,])src.Phases.Clone();
            barriers = (bool[])src.Barriers.Clone();
        }    

        public virtual void clearPhases()
        {
            for (int r = 0; r < PhaseHeight; r++)
                for (int c = 0; c < PhaseWidth; c++)
                    Phases[r, c] = 0;
            Array.Clear(barriers, 0, barriers.Length);
        }
        public override void readFromFile(Reader reader)
        {
            reader.read(this);
        }
        public override bool writeToFile(Writer writer)
        {
            writer.write(this);
            return true;
        }
        /// <summary>
        /// Scans rings top to bottom and columns left to right, stopping at the first cell whose
        /// absolute value equals sgNum. barIdx counts the barriers passed before that column, and
        /// firstColCurBar is the column after the last of them: with barriers at 3 and 7 and the
        /// group in column 9, that gives 2 and 8. A barrier on the matching column itself is not
        /// counted. Returns false, leaving the refs untouched, for sgNum of 0 or below or when
        /// nothing matches.
        /// </summary>
        public virtual bool FindRingAndBarrierLoc(int sgNum, ref int ringIdx, ref int barIdx, ref int firstColCurBar)
        {
            if (sgNum <= 0)
                return false;
            for (int r = 0; r < PhaseHeight; r++)
            {
                int barStart = 0;
                int numBarriersCounted = 0;
                for (int c = 0; c < PhaseWidth; c++)
                {
                    if (Math.Abs(Phases[r, c]) == sgNum)
                    {
                        ringIdx = r;
                        barIdx = numBarriersCounted;
                        firstColCurBar = barStart;
                        return true;
                    }
                    if (barriers[c])
                    {
                        barStart = c + 1;
                        numBarriersCounted++;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Returns startCol if it is empty. Otherwise it returns the first empty column after
        /// startCol up to the closing barrier, then wraps to the start of the segment. With
        /// barriers at 3 and 7 and startCol 5 filled, it tries 6, 7, then 4. With no barrier at or
        /// after startCol, the search runs to column 15. Returns -1 for out-of-range arguments or a
        /// full segment.
        /// </summary>
        public virtual int FindNextAvailableColumnIndex(int startCol, int ringIdx)
        {
            if (ringIdx < 0 || ringIdx >= PhaseHeight || startCol < 0 || startCol >= PhaseWidth)
                return -1;
            if (Phases[ringIdx, startCol] == 0)
                return startCol;
            int barStart = 0;
            int startBar = -1;
            int endBar = -1;
            for (int c = 0; c < PhaseWidth; c++)
            {
                if (c == startCol)
                    startBar = barStart;
                if (barriers[c])
                {
                    if (startBar >= 0)
                    {
                        endBar = c;
                        break;
                    }
                    else
                        barStart = c + 1;
                }
            }
            if (startBar < 0)
                startBar = 0;
            if (endBar < startBar)
                endBar = PhaseWidth - 1;
            for (int c = startCol + 1; c <= endBar; c++)
            {
                if (Phases[ringIdx, c] == 0)
                    return c;
            }
            for (int c = startBar; c < startCol; c++)
            {
                if (Phases[ringIdx, c] == 0)
                    return c;
            }
            return -1;
        }

        /// <summary>
        /// Does nothing when p or p.Basic is null. Otherwise it clears cSeq and walks each ring's
        /// segments; at each barrier, and at column 15, the collected phases are emitted, lead
        /// phases first and then the rest in column order. Phase numbers outside 1 to 16 are
        /// skipped.
        /// </summary>
        public void MakeCustomSequence(VarsPattern p, ref byte[] cSeq)
        {
            if (p == null || p.Basic == null)
                return;
            Array.Clear(cSeq, 0, cSeq.Length);
            List<int> phases = new List<int>();
            List<int> leadPhases = new List<int>();
            List<int> cSeqT = new List<int>();
            for (int r = 0; r < PhaseHeight; r++)
            {
                for (int c = 0; c < PhaseWidth; c++)
                {
                    int ph = Math.Abs(Phases[r, c]);
                    if (ph > 0 && ph <= 16)
                        phases.Add(ph);
                    if (barriers[c] || c == 15)
                    {
                        for (int i = 0; i < phases.Count; i++)
                            if (p.Lead[phases[i] - 1])
                            {
                                leadPhases.Add(phases[i]);
                                phases.RemoveAt(i);
                                i--;
                            }

                        // Lead phases leave in ascending order of their p.Basic.SigGrNum entry,
                        // with the earlier one winning a tie. For example, leads 3 and 1 with
                        // entries 2 and 1 come out as 1, 3.
                        while (leadPhases.Count > 0)
                        {
                            int idx = 0;
                            int ringNum = p.Basic.SigGrNum[leadPhases[0] - 1];
                            for (int i = 0; i < leadPhases.Count; i++)
                            {
                                int ring = p.Basic.SigGrNum[leadPhases[i] - 1];
                                if (ring < ringNum)
                                {
                                    idx = i;
                                    ringNum = ring;
                                }
                            }
                            cSeqT.Add(leadPhases[idx]);
                            leadPhases.RemoveAt(idx);
                        }


                        for (int i = 0; i < phases.Count; i++)
                            cSeqT.Add(phases[i]);
                        phases.Clear();
                        leadPhases.Clear();
                    }
                }
            }
            // If the order does not fit, cSeq stays all zeros from the clear above.
            if (cSeqT.Count > cSeq.Length)
                return;

            for (int i = 0; i < cSeqT.Count; i++)
                cSeq[i] = (byte)cSeqT[i];
        }
    }
}
