/*
 * Holds up to 16 pedestrian detectors, each with a detector number and a row of 16 flags, and
 * reads or writes them through Reader and Writer. Copy builds a deep copy so that two instances
 * can serve as a working set and a snapshot. clear empties the flag list, and writeToFile refills
 * it before writing.
 */
using System;
using System.Collections.Generic;

namespace RenreTor
{
    public class VarsPedDetectors : Vars
    {
        private int[] detectorNum;
        private List<bool[]> peds;
        public static int maxDetectors = 16;
        private int maxCol;

        public VarsPedDetectors()
        {
            detectorNum = new int[maxDetectors];
            peds = new List<bool[]>();
            for (int i = 0; i < maxDetectors; i++)
                peds.Add(new bool[16]);
            maxCol = 0;
        }

        public void Copy(VarsPedDetectors src)
        {
            // Each array is cloned so that later edits to one instance leave the other untouched;
            // maxCol is not copied.
            detectorNum = (int[])src.DetectorNumber.Clone();
            peds.Clear();
            for (int i=0;i<src.CallPeds.Count;i++)
                peds.Add((bool[])src.CallPeds[i].Clone());
        }

        public int[] DetectorNumber
        {
            get
            {
                return detectorNum;
            }
            set
            {
                detectorNum = value;
            }
        }
        public List<bool[]> CallPeds
        {
            get
            {
                return peds;
            }
            set
            {
                peds = value;
            }
        }

        /// <summary>
        /// The setter only ever raises the value; clear sets it back to 0.
        /// </summary>
        public int MaxColumn
        {
            get
            {
                return maxCol;
            }
            set
            {
                if (value > maxCol)
                    maxCol = value;
            }
        }

        public override void readFromFile(Reader reader)
        {
            clear();
            reader.read(this);
        }
        public override bool writeToFile(Writer writer)
        {

            // clear leaves peds empty, so the list is passed with maxDetectors and 16, the shape
            // the constructor builds, before writing.
            fillList(ref peds, maxDetectors, 16);

            writer.write(this);
            return true;
        }
        public override void clear()
        {
            Array.Clear(detectorNum, 0, detectorNum.Length);
            peds.Clear();
            maxCol = 0;
        }

    }
}
