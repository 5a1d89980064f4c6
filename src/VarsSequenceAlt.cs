/*
 * Holds an alternate phase sequence: a ring-by-column phase table, barrier flags and a sequence
 * number, layered on VarsSequence. It converts between the table and a flat byte list of phase
 * numbers. PopulateCustomSubSequence lays a flat list into the table using the parent sequence's
 * ring and barrier layout, and MakeCustomSubSequence flattens the table back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenreTor
{
    public class VarsSequenceAlt : VarsSequence
    {
        protected int altSeqNo;

        public int AltSequenceNumber { get { return altSeqNo; } set { altSeqNo = value; } }

        public override int[,] Cell { get { return Phases; } set { Phases = value; } }
        public override bool[] Barriers { get { return barriers; } set { barriers = value; } }
        public override VarsBasic Basic { get { return basic; } set { basic = value; } }

        public VarsSequenceAlt() : base()
        { altSeqNo = 0; }

        /// <summary>
        /// Clones both arrays so later edits do not reach src. The sequence number and basic data
        /// are not copied.
        /// </summary>
        public void Copy(VarsSequenceAlt src)
        {
            this.Phases = (int[,])src.Phases.Clone();
            this.barriers = (bool[])src.Barriers.Clone();
        }

        public void readFromFile(Reader reader, VarsSequence par)
        {
            reader.read(this, par);
        }

        public override bool writeToFile(Writer writer)
        {
            writer.write(this);
            return true;
        }

        /// <summary>
        /// Needs both basic and par, and copies the barrier flags from par. For each nonzero byte,
        /// par gives its ring, barrier and the first column of that barrier. When the ring or
        /// barrier differs from the previous placed phase, the column restarts at that first
        /// column; otherwise it advances by one. Example: {1, 2, 5} with 1 and 2 in ring 0 and 5 in
        /// ring 1, all in barrier 0 starting at column 0, gives Phases[0,0]=1, [0,1]=2 and [1,0]=5.
        /// Phases that par cannot locate are skipped. Cells not written keep their old values.
        /// </summary>
        public void PopulateCustomSubSequence(VarsSequence par, Byte[] cSeq)
        {
            if (basic == null || par == null)
                return;

            barriers = (bool[])par.Barriers.Clone();


            int col = 0;
            int curRing = 0;
            int curBarrier = 0;
            int firstColCurBar = 0;
            int ringIdx = 0;
            int barIdx = 0;

            for (int i = 0; i < cSeq.Length; i++)
            {
                if (cSeq[i] > 0)
                {
                    
                    if (par.FindRingAndBarrierLoc(cSeq[i], ref ringIdx, ref barIdx, ref firstColCurBar))
                    {
                        if (curRing != ringIdx)
                        {
                            curRing = ringIdx;
                            col = firstColCurBar;
                        }
                        if (curBarrier != barIdx)
                        {
                            curBarrier = barIdx;
                            col = firstColCurBar;
                        }
                        Phases[curRing, col] = cSeq[i];
                        col++;
                    }
                }
            }
            
        }

        /// <summary>
        /// Zeroes cSeq, then reads the table row by row. It takes each entry's absolute value and
        /// keeps only 1 to 16. Example: row 0 {1, -2, 0} and row 1 {5, 0, 0} give {1, 2, 5, 0,
        /// ...}. If there are more phases than cSeq holds, it returns with cSeq left all zero.
        /// </summary>
        public void MakeCustomSubSequence(ref Byte[] cSeq)
        {
            if (basic == null)
                return;
            Array.Clear(cSeq, 0, cSeq.Length);

            List<int> phases = new List<int>();
            for (int i = 0; i < PhaseHeight; i++)
            {
                for (int j = 0; j < PhaseWidth; j++)
                {
                    int ph = Math.Abs(Phases[i,j]);
                    if (ph > 0 && ph < 17)
                        phases.Add(ph);
                }
            }


            if (phases.Count > cSeq.Length)
                return;

            for (int i = 0; i < phases.Count; i++)
                cSeq[i] = (byte)phases[i];
        }
        
    }
}
