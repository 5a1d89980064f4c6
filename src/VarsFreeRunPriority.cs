/*
 * Holds free-run priority settings for eight entries. Each entry has vehicle and pedestrian
 * phase-omit flags, 16 each, plus integer priority mode, extend limit and free recovery values.
 * Copy clones every array so the copy shares no storage with its source. Reading and writing go
 * through Reader and Writer. The extend limit defaults to 1 after both construction and clear.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenreTor
{
    public class VarsFreeRunPriority : Vars
    {
        List<bool[]> vehPhase, pedPhase;    // arrays of VehiclePhaseOmit and PedPhaseOmit
        int[] priRow;								// priority enables
        int[] extend;								// extend is initialized to 1's
        int[] freerecovery;							// free recovery

        public VarsFreeRunPriority()
        {
            vehPhase = new List<bool[]>();
            pedPhase = new List<bool[]>();
            priRow = new int[8];
            extend = new int[8];
            freerecovery = new int[8];

            // The loop is bounded by extend.Length, which is 8, so both flag lists get 8 rows of
            // 16 false values.
            for (int i = 0; i < extend.Length; i++)
            {
                vehPhase.Add(new bool[16]);
                pedPhase.Add(new bool[16]);
                extend[i] = 1;
            }
        }
        /// <summary>
        /// Replaces the integer arrays with clones and refills the same list objects with cloned
        /// rows. Row counts follow the source, not a fixed 8.
        /// </summary>
        public void Copy(VarsFreeRunPriority src)
        {
            priRow = (int[])src.PriorityMode.Clone();
            extend = (int[])src.ExtendLimit.Clone();
            freerecovery = (int[])src.FreeRecovery.Clone();

            vehPhase.Clear();
            pedPhase.Clear();

            for (int i = 0; i < src.VehiclePhaseOmits.Count; i++)
                vehPhase.Add((bool[])src.VehiclePhaseOmits[i].Clone());
            for (int i = 0; i < src.PedPhaseOmits.Count; i++)
                pedPhase.Add((bool[])src.PedPhaseOmits[i].Clone());
        }

        public List<bool[]> VehiclePhaseOmits
        {
            get { return this.vehPhase; }
            set { this.vehPhase = value; }
        }
        public List<bool[]> PedPhaseOmits
        {
            get { return this.pedPhase; }
            set { this.pedPhase = value; }
        }
        public int[] PriorityMode
        {
            get { return this.priRow; }
            set { this.priRow = value; }
        }
        public int[] ExtendLimit
        {
            get { return this.extend; }
            set { this.extend = value; }
        }
        public int[] FreeRecovery
        {
            get { return this.freerecovery; }
            set { this.freerecovery = value; }
        }

        public override void readFromFile(Reader reader)
        {
            // Clears first so the reader starts from empty lists and default extend limits.
            this.clear();

            reader.read(this);
        }
        public override bool writeToFile(Writer writer)
        {
            // fillList is called with 8 and 16, the sizes the constructor uses, before writing.
            fillList(ref vehPhase, 8, 16);
            fillList(ref pedPhase, 8, 16);

            writer.write(this);

            return true;
        }

        public override void clear()
        {
            // Leaves both lists with zero rows, unlike the 8 rows the constructor creates.
            vehPhase.Clear();
            pedPhase.Clear();
            Array.Clear(priRow, 0, priRow.Length);
            Array.Clear(extend, 0, extend.Length);
            Array.Clear(freerecovery, 0, freerecovery.Length);
            for (int i = 0; i < extend.Length; i++)
                extend[i] = 1;
        }
    }
}
