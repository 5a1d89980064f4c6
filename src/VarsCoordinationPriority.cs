/*
 * Holds coordination priority settings: eight priority-mode values, eight extend limits, and two
 * lists of rows with sixteen flags each for vehicle and pedestrian phase omits. readFromFile
 * clears everything before the Reader fills the object, and writeToFile hands it to the Writer.
 * Copy makes an independent copy of another instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RenreTor
{
    #region Vars for Coordination Priority
    public class VarsCoordinationPriority : Vars
    {
        private List<bool[]> vehPhase;
        private List<bool[]> pedPhase;
        private int[] priRow;
        private int[] extend;

        public VarsCoordinationPriority()
        {
            vehPhase = new List<bool[]>();
            pedPhase = new List<bool[]>();
            priRow = new int[8];
            extend = new int[8];
            // The loop body is empty. The iterator clause adds one sixteen-flag row to each omit
            // list and sets the extend limit to 1, so after eight passes each list has 8 rows and
            // every extend limit is 1.
            for (int i = 0; i < this.extend.Length; vehPhase.Add(new bool[16]), pedPhase.Add(new bool[16]), this.extend[i++] = 1);
        }

        /// <summary>
        /// The arrays are replaced by clones, and the lists are rebuilt from cloned rows, so later
        /// edits to src never reach this object. Arrays fetched earlier through the properties
        /// still point at the old arrays. Row counts follow src, not the constructor's 8.
        /// </summary>
        public void Copy(VarsCoordinationPriority src)
        {
            priRow = (int[]) src.PriorityMode.Clone();
            extend = (int[])src.ExtendLimit.Clone();

            vehPhase.Clear();
            pedPhase.Clear();
            for (int i = 0; i < src.VehiclePhaseOmits.Count; i++)
                vehPhase.Add((bool[])src.VehiclePhaseOmits[i].Clone());
            for (int i = 0; i < src.PedPhaseOmits.Count; i++)
                pedPhase.Add((bool[])src.PedPhaseOmits[i].Clone());
        }

        public List<bool[]> VehiclePhaseOmits
        {
            get { return vehPhase; }
            set { vehPhase = value; }
        }

        public List<bool[]> PedPhaseOmits
        {
            get { return pedPhase; }
            set { pedPhase = value; }
        }

        public int[] PriorityMode
        {
            get { return priRow; }
            set { priRow = value; }
        }

        public int[] ExtendLimit
        {
            get { return extend; }
            set { extend = value; }
        }

        /// <summary>
        /// Read from File interface
        /// To be used by Reader class
        /// </summary>
        /// <param name="reader">Reader object...see Reader for more info</param>
        public override void readFromFile(Reader reader)
        {
            clear();
            reader.read(this);
        }

        /// <summary>
        /// Write to file interface
        /// </summary>
        /// <param name="writer">Writer object...see Writer for more info</param>
        public override bool writeToFile(Writer writer)
        {
            // After clear the omit lists have no rows. Both are passed to fillList with 8 rows of
            // 16, the shape the constructor builds, before the writer sees the object.
            fillList(ref vehPhase, 8, 16);
            fillList(ref pedPhase, 8, 16);
            
            writer.write(this);
            return true;
        }

        /// <summary>
        /// Clear the values of all of the private variables to default states
        /// </summary>
        public override void clear()
        {
            // Unlike the constructor, this leaves both omit lists with no rows at all. It then
            // sets every extend limit back to 1 rather than 0.
            vehPhase.Clear();
            pedPhase.Clear();
            Array.Clear(priRow, 0, this.priRow.Length);
            Array.Clear(extend, 0, this.extend.Length);
            for (int i = 0; i < this.extend.Length; this.extend[i++] = 1) {}
        }
    }
    #endregion
}
