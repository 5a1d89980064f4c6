/*
 * Holds settings for up to maxDetectors detectors as parallel arrays indexed by detector slot,
 * plus five lists that hold one 16-flag array per detector. Copy makes a deep copy so an owner can
 * keep an independent snapshot. clear zeroes the arrays but empties the lists, and writeToFile
 * calls fillList on each list with maxDetectors and 16 before handing the object to the writer.
 * The values themselves are read and written by Reader and Writer, through read/write and through
 * readDetectorsExt/writeDetectorsExt.
 */
using System;
using System.Collections.Generic;

namespace RenreTor
{
    public class VarsDetectors: Vars
    {
        /// <summary>
        /// Public and mutable, but read only when a new instance sizes its arrays and in
        /// writeToFile. Arrays that already exist keep their length.
        /// </summary>
        public static int maxDetectors = 64;
        public VarsDetectors()
        {
            detectorNum = new int[maxDetectors];
            delayVal = new double[maxDetectors];
            extendVal = new double[maxDetectors];
            carryOver = new double[maxDetectors];
            queueLim = new int[maxDetectors];
            detMode = new int[maxDetectors];
            initMode = new int[maxDetectors];
            callPhases = new List<bool[]>();
            yellow = new List<bool[]>();
            red = new List<bool[]>();
            ext = new List<bool[]>();
            xSwitch = new List<bool[]>();
            balCallID = new int[maxDetectors];
            balSubCallID = new int[maxDetectors];
            // Each detector gets one zeroed 16-entry row in every flag list, so index i of any
            // list lines up with index i of the arrays.
            for (int i = 0; i < maxDetectors; i++)
            {
                callPhases.Add(new bool[16]);
                yellow.Add(new bool[16]);
                red.Add(new bool[16]);
                ext.Add(new bool[16]);
                xSwitch.Add(new bool[16]);
            }
            maxCol = 0;
        }
        /// <summary>
        /// Deep copy. The arrays are replaced with clones, so this object no longer shares them
        /// with src. The flag lists keep their own List objects and are refilled with cloned rows,
        /// so references to these lists held elsewhere see the new rows. Afterwards each list has
        /// the same length as src's, which is zero if src was cleared.
        /// </summary>
        public void Copy(VarsDetectors src)
        {
            detectorNum = (int[])src.DetectorNumber.Clone();
            delayVal = (double[])src.Delay.Clone();
            extendVal = (double[])src.Extend.Clone();
            detMode = (int[])src.DetectorMode.Clone();
            initMode = (int[])src.AddedInitialMode.Clone();
            carryOver = (double[])src.CarryOver.Clone();
            queueLim = (int[])src.QueueLimit.Clone();
            balCallID = (int[])src.BalanceCallID.Clone();
            balSubCallID = (int[])src.BalanceSubCallID.Clone();
            callPhases.Clear(); // Use the copying of the list.
            yellow.Clear();
            red.Clear();
            ext.Clear();
            xSwitch.Clear();
            for (int i = 0; i < src.Call.Count; i++)
                callPhases.Add((bool[])src.Call[i].Clone());
            for (int i = 0; i < src.YellowLock.Count; i++)
                yellow.Add((bool[])src.YellowLock[i].Clone());
            for (int i = 0; i < src.RedLock.Count; i++)
                red.Add((bool[])src.RedLock[i].Clone());
            for (int i = 0; i < src.ExtendPhases.Count; i++)
                ext.Add((bool[])src.ExtendPhases[i].Clone());
            for (int i = 0; i < src.XSwitchPhases.Count; i++)
                xSwitch.Add((bool[])src.XSwitchPhases[i].Clone());
        }
        public int[] DetectorNumber
        {
            get { return detectorNum; }
            set { detectorNum = value; }
        }
        public double[] Delay
        {
            get { return delayVal; }
            set { delayVal = value; }
        }
        public double[] Extend
        {
            get { return extendVal; }
            set { extendVal = value; }
        }
        public double[] CarryOver
        {
            get { return carryOver; }
            set { carryOver = value; }
        }
        public int[] QueueLimit
        {
            get { return queueLim; }
            set { queueLim = value; }
        }
        public int[] DetectorMode
        {
            get { return detMode; }
            set { detMode = value; }
        }
        public int[] AddedInitialMode
        {
            get { return initMode; }
            set { initMode = value; }
        }
        public List<bool[]> Call
        {
            get { return callPhases; }
            set { callPhases = value; }
        }
        public List<bool[]> YellowLock
        {
            get { return yellow; }
            set { yellow = value; }
        }
        public List<bool[]> RedLock
        {
            get { return red; }
            set { red = value; }
        }
        public List<bool[]> ExtendPhases
        {
            get { return ext; }
            set { ext = value; }
        }
        public List<bool[]> XSwitchPhases
        {
            get { return xSwitch;  }
            set { xSwitch = value; }
        }
        public int[] BalanceCallID
        {
            get { return balCallID; }
            set { balCallID = value; }
        }
        public int[] BalanceSubCallID
        {
            get { return balSubCallID;  }
            set { balSubCallID = value; }
        }

        /// <summary>
        /// The value only grows: a smaller value is ignored, so setting 5 and then 3 leaves 5.
        /// clear is the only way back to 0.
        /// </summary>
        public int MaxColumn
        {
            get { return maxCol; }
            set { if (value > maxCol) maxCol = value; }
        }

        /// <summary>
        /// Clears first, so values the reader does not set stay zero and the lists start empty.
        /// </summary>
        public override void readFromFile(Reader reader)
        {
            clear();
            reader.read(this);
        }
        /// <summary>
        /// Unlike readFromFile, this does not clear first, so values the reader does not set keep
        /// what they held.
        /// </summary>
        public void readExtFromFile(Reader reader)
        {
            reader.readDetectorsExt(this);
        }

        /// <summary>
        /// fillList is called on each list with maxDetectors and 16, the sizes the constructor
        /// uses, because clear and Copy can leave the lists shorter.
        /// </summary>
        public override bool writeToFile(Writer writer)
        {
            fillList(ref callPhases, maxDetectors, 16);
            fillList(ref yellow, maxDetectors, 16);
            fillList(ref red, maxDetectors, 16);
            fillList(ref ext, maxDetectors, 16);
            fillList(ref xSwitch, maxDetectors, 16);
            writer.write(this);
            return true;
        }
        public void writeExtToFile(Writer writer)
        {
            writer.writeDetectorsExt(this);
        }

        /// <summary>
        /// The arrays keep their length and become zero. The lists become empty rather than rows of
        /// false, and writeToFile calls fillList on them before writing.
        /// </summary>
        public override void clear()
        {
            Array.Clear(detectorNum, 0, detectorNum.Length);
            Array.Clear(delayVal, 0, delayVal.Length);
            Array.Clear(extendVal, 0, extendVal.Length);
            Array.Clear(detMode, 0, detMode.Length);
            Array.Clear(initMode, 0, initMode.Length);
            Array.Clear(carryOver, 0, carryOver.Length);
            Array.Clear(queueLim, 0, queueLim.Length);
            Array.Clear(balCallID, 0, balCallID.Length);
            Array.Clear(balSubCallID, 0, balSubCallID.Length);
            callPhases.Clear();
            yellow.Clear();
            red.Clear();
            ext.Clear();
            xSwitch.Clear();
            maxCol = 0;
        }

        /// <summary>
        /// Each array is created with maxDetectors entries and is indexed by detector slot; Copy
        /// swaps in clones of src's arrays.
        /// </summary>
        private int[] detectorNum;
        private double[] delayVal;
        private double[] extendVal;
        private double[] carryOver;
        private int[] queueLim;
        private int[] detMode;
        private int[] initMode;
        private List<bool[]> callPhases;
        private List<bool[]> yellow;
        private List<bool[]> red;
        private List<bool[]> ext;
        private List<bool[]> xSwitch;
        private int[] balCallID;
        private int[] balSubCallID;
        /// <summary>
        /// The highest value passed to MaxColumn since the last clear.
        /// </summary>
        private int maxCol;

    }
}
