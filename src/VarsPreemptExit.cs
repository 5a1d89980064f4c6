/*
 * Holds five permit tables, one list each for DwellVehPermit, DwellPedPermit, DwellOvlPermit,
 * ExitVehPermit and ExitPedPermit, where each list entry is a 16-element bool array for one
 * preempt. The constructor sizes every list to noPres rows of 16 values, but clear empties the
 * lists to zero rows. readFromFile clears and then leaves the refilling to reader.read, and
 * writeToFile passes the lists through fillList with the constructor's dimensions before
 * writer.write. Copy deep-copies the rows so the two objects share no arrays.
 */
using System.Collections.Generic;

namespace RenreTor
{
    public class VarsPreemptExit : Vars
    {
        /// <summary>
        /// Static and therefore shared by all instances; it sets how many rows the constructor and
        /// writeToFile use, and PreemptSize exposes it.
        /// </summary>
        private static int noPres = 10;
        private List<bool[]> dwellVeh;
        private List<bool[]> dwellPed;
        private List<bool[]> dwellOvl;
        private List<bool[]> eVehPerm;
        private List<bool[]> ePedPerm;
        /// <summary>
        /// Only grows: the MaxColumn setter ignores smaller values, so setting 5 and then 3 leaves
        /// 5. Neither clear nor Copy resets it.
        /// </summary>
        private int maxCol;

        public VarsPreemptExit()
        {
            dwellVeh = new List<bool[]>();
            dwellPed = new List<bool[]>();
            dwellOvl = new List<bool[]>();
            eVehPerm = new List<bool[]>();
            ePedPerm = new List<bool[]>();
            for (int i = 0; i < noPres; i++)
            {
                dwellVeh.Add(new bool[16]);
                dwellPed.Add(new bool[16]);
                dwellOvl.Add(new bool[16]);
                eVehPerm.Add(new bool[16]);
                ePedPerm.Add(new bool[16]);
            }
            maxCol = 0;
        }

        public void Copy(VarsPreemptExit src)
        {
            // Each row is cloned, so later edits to src do not reach this object; the row counts
            // follow src, so an empty src leaves these lists empty.
            DwellVehPermit.Clear(); DwellPedPermit.Clear(); DwellOvlPermit.Clear(); ExitPedPermit.Clear(); ExitVehPermit.Clear();

            for (int i = 0; i < src.DwellVehPermit.Count; i++)
                DwellVehPermit.Add((bool[])src.DwellVehPermit[i].Clone());
            for (int i = 0; i < src.DwellPedPermit.Count; i++)
                DwellPedPermit.Add((bool[])src.DwellPedPermit[i].Clone());
            for (int i = 0; i < src.DwellOvlPermit.Count; i++)
                DwellOvlPermit.Add((bool[])src.DwellOvlPermit[i].Clone());
            for (int i = 0; i < src.ExitPedPermit.Count; i++)
                ExitPedPermit.Add((bool[])src.ExitPedPermit[i].Clone());
            for (int i = 0; i < src.ExitVehPermit.Count; i++)
                ExitVehPermit.Add((bool[])src.ExitVehPermit[i].Clone());
        }//Copy()

        public List<bool[]> DwellVehPermit { get { return dwellVeh; } set { dwellVeh = value; } }
        public List<bool[]> DwellPedPermit { get { return dwellPed; } set { dwellPed = value; } }
        public List<bool[]> DwellOvlPermit { get { return dwellOvl; } set { dwellOvl = value; } }
        public List<bool[]> ExitVehPermit { get { return eVehPerm; } set { eVehPerm = value; } }
        public List<bool[]> ExitPedPermit { get { return ePedPerm; } set { ePedPerm = value; } }
        public int PreemptSize { get { return noPres; } }
        public int MaxColumn { get { return maxCol; } set { if (value > maxCol) maxCol = value; } }

        #region File Functions

        public override void readFromFile(Reader reader)
        {
            clear();
            reader.read(this);
        }//readFromFile()

        public override bool writeToFile(Writer writer)
        {
            // Called with noPres and 16, the same shape the constructor builds, because clear or
            // Copy may have left the lists shorter.
            fillList(ref dwellVeh, noPres, 16);
            fillList(ref dwellPed, noPres, 16);
            fillList(ref dwellOvl, noPres, 16);
            fillList(ref eVehPerm, noPres, 16);
            fillList(ref ePedPerm, noPres, 16);
            writer.write(this);
            return true;
        }//writeToFile()

        public override void clear()
        {
            DwellVehPermit.Clear();
            DwellPedPermit.Clear();
            DwellOvlPermit.Clear();
            ExitPedPermit.Clear();
            ExitVehPermit.Clear();
        }

        #endregion

    }//VarsPreemptExit class

}//namespace RenreTor
