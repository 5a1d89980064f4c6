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
            for (int i = 0; i < this.extend.Length; vehPhase.Add(new bool[16]), pedPhase.Add(new bool[16]), this.extend[i++] = 1);
        }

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
            vehPhase.Clear();
            pedPhase.Clear();
            Array.Clear(priRow, 0, this.priRow.Length);
            Array.Clear(extend, 0, this.extend.Length);
            for (int i = 0; i < this.extend.Length; this.extend[i++] = 1) {}
        }
    }
    #endregion

    #region Vars for Coordination Green
    public class VarsCoordinatedGreenTime : Vars
    {
        private int[] mingreen;
        private int[] recovmingreen;
        private bool[] progression;

        public VarsCoordinatedGreenTime()
        {
            mingreen = new int[16];
            recovmingreen = new int[16];
            progression = new bool[16];
        }

        public void Copy(VarsCoordinatedGreenTime src)
        {
            mingreen = (int[])src.MinGreen.Clone();
            recovmingreen = (int[])src.RecoveryMinGreen.Clone();
            progression = (bool[])src.PriorityProgression.Clone();
        }

        public int[] MinGreen
        {
            get { return mingreen; }
            set { mingreen = value; }
        }

        public int[] RecoveryMinGreen
        {
            get { return recovmingreen; }
            set { recovmingreen = value; }
        }

        public bool[] PriorityProgression
        {
            get { return progression; }
            set { progression = value; }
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
            writer.write(this);
            return true;
        }

        /// <summary>
        /// Clear the values of all of the private variables to default states
        /// </summary>
        public override void clear()
        {
            Array.Clear(mingreen, 0, this.mingreen.Length);
            Array.Clear(recovmingreen, 0, this.recovmingreen.Length);
            Array.Clear(progression, 0, this.progression.Length);
        }
    }
    #endregion

    #region Vars for SC Communication
    public class VarsSCCommunication : Vars
    {
        private int[] channelNumber;
        private int[] inout;
        private int[] connectTo;
        private int[] index;

        public VarsSCCommunication()
        {
            channelNumber = new int[16];
            inout = new int[16];
            connectTo = new int[16];
            index = new int[16];
        }

        public int[] ChannelNumber
        {
            get { return channelNumber; }
            set { channelNumber = value; }
        }

        public int[] InOut
        {
            get { return inout; }
            set { inout = value; }
        }

        public int[] ConnectTo
        {
            get { return connectTo; }
            set { connectTo = value; }
        }

        public int[] Index
        {
            get { return index; }
            set { index = value; }
        }

         public void Copy(VarsSCCommunication src)
        {
            channelNumber = (int[]) src.ChannelNumber.Clone();
            inout = (int[]) src.InOut.Clone();
            connectTo = (int[]) src.ConnectTo.Clone();
            index = (int[])src.Index.Clone();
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
            writer.write(this);
            return true;
        }

        /// <summary>
        /// Clear the values of all of the private variables to default states
        /// </summary>
        public override void clear()
        {
            Array.Clear(channelNumber, 0, this.channelNumber.Length);
            Array.Clear(inout, 0, this.inout.Length);
            Array.Clear(connectTo, 0, this.connectTo.Length);
            Array.Clear(index, 0, this.index.Length);
        }
    }
    #endregion

    #region Vars For Overlap
    public class VarsOverlap : Vars
    {
        private double[] delGrn;
        private double[] trGrn;
        private double[] yelClr;
        private double[] redClr;
        private int[] overlaps;

        private List<bool[]> parents;
        private List<bool[]> negGrn;
        private List<bool[]> delEna;
        private List<bool[]> trailEna;
        private List<bool[]> negVeh;
        private List<bool[]> negOVL;

        public VarsOverlap()
        {
            delGrn = new double[16];
            trGrn = new double[16];
            yelClr = new double[16];
            redClr = new double[16];
            overlaps = new int[16];
            parents = new List<bool[]>();
            negGrn = new List<bool[]>();
            delEna = new List<bool[]>();
            trailEna = new List<bool[]>();
            negVeh = new List<bool[]>();
            negOVL = new List<bool[]>();

            for (int i = 0; i < 16; parents.Add(new bool[16]), 
                negGrn.Add(new bool[16]), delEna.Add(new bool[16]),
                trailEna.Add(new bool[16]), negVeh.Add(new bool[16]),
                negOVL.Add(new bool[16]), ++i) {}
        }

        public void Copy(VarsOverlap src)
        {
            delGrn = (double[])src.DelayGreen.Clone();
            trGrn = (double[])src.TrailGreen.Clone();
            yelClr = (double[])src.YellowClr.Clone();
            redClr = (double[])src.RedClr.Clone();
            overlaps = (int[])src.OverlapNumbers.Clone();
            parents.Clear();
            negGrn.Clear();
            delEna.Clear();
            trailEna.Clear();
            negVeh.Clear();
            negOVL.Clear();
            for (int i = 0; i < src.ParentPhase.Count; i++)
                parents.Add((bool[])src.ParentPhase[i].Clone());
            for (int i = 0; i < src.NegativeGreen.Count; i++)
                negGrn.Add((bool[])src.NegativeGreen[i].Clone());
            for (int i = 0; i < src.DelayEnable.Count; i++)
                delEna.Add((bool[])src.DelayEnable[i].Clone());
            for (int i = 0; i < src.TrailEnable.Count; i++)
                trailEna.Add((bool[])src.TrailEnable[i].Clone());
            for (int i = 0; i < src.NegativeVehicle.Count; i++)
                negVeh.Add((bool[])src.NegativeVehicle[i].Clone());
            for (int i = 0; i < src.NegativeOverlap.Count; i++)
                negOVL.Add((bool[])src.NegativeOverlap[i].Clone());
        }

        public double[] DelayGreen
        {
            get { return delGrn; }
            set { delGrn = value; }
        }

        public double[] TrailGreen
        {
            get { return trGrn; }
            set { trGrn = value; }
        }

        public double[] YellowClr
        {
            get { return yelClr; }
            set { yelClr = value; }
        }

        public double[] RedClr
        {
            get { return redClr; }
            set { redClr = value; }
        }

        public int[] OverlapNumbers
        {
            get { return overlaps; }
            set { overlaps = value; }
        }

        public List<bool[]> ParentPhase
        {
            get { return parents; }
            set { parents = value; }
        }

        public List<bool[]> NegativeGreen
        {
            get { return negGrn; }
            set { negGrn = value; }
        }

        public List<bool[]> DelayEnable
        {
            get { return delEna; }
            set { delEna = value; }
        }

        public List<bool[]> TrailEnable
        {
            get { return trailEna; }
            set { trailEna = value; }
        }

        public List<bool[]> NegativeVehicle
        {
            get { return negVeh; }
            set { negVeh = value; }
        }

        public List<bool[]> NegativeOverlap
        {
            get { return negOVL; }
            set { negOVL = value; }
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
            fillList(ref parents, 16, 16);
            fillList(ref negGrn, 16, 16);
            fillList(ref delEna, 16, 16);
            fillList(ref trailEna, 16, 16);
            fillList(ref negVeh, 16, 16);
            fillList(ref negOVL, 16, 16);
            writer.write(this);
            return true;
        }

        /// <summary>
        /// Clear the values of all of the private variables to default states
        /// </summary>
        public override void clear()
        {
            Array.Clear(delGrn, 0, this.delGrn.Length);
            Array.Clear(trGrn, 0, this.trGrn.Length);
            Array.Clear(yelClr, 0, this.yelClr.Length);
            Array.Clear(redClr, 0, this.redClr.Length);
            Array.Clear(overlaps, 0, this.overlaps.Length);
            parents.Clear();
            negGrn.Clear();
            delEna.Clear();
            trailEna.Clear();
            negVeh.Clear();
            negOVL.Clear();
        }
    }
    #endregion
}
