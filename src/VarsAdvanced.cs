using System;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace RenreTor
{
    /// <summary>
    /// Holds twenty-one settings, each an array of 16 entries sized by the constructor. Copy and
    /// clear treat them alike, entry by entry.
    /// </summary>
    public class VarsAdvanced : Vars
    {
        #region Properties

        private double[] max2;
        private double[] max3;
        private double[] maxExt;
        private bool[] walkEx;
        private double[] init;
        private double[] maxInit;
        private double[] minGap;
        private double[] redAfter;
        private double[] ttReduce;
        private double[] delaywalk;
        private bool[] walkrest;
        private bool[] pedRec;
        private bool[] pedScr;
        private bool[] yelLock;
        private bool[] redLock;
        private double[] revert;
        private bool[] noTerm;
        private bool[] condSer;
        private double[] csMinGreen;
        private bool[] noMinYel;
        private bool[] cna;

        /// <summary>
        /// Constructor
        /// </summary>
        public VarsAdvanced()
        {
            max2 = new double[16];
            max3 = new double[16];
            maxExt = new double[16];
            walkEx = new bool[16];
            init = new double[16];
            maxInit = new double[16];
            minGap = new double[16];
            redAfter = new double[16];
            ttReduce = new double[16];
            delaywalk = new double[16];
            walkrest = new bool[16];
            pedRec = new bool[16];
            pedScr = new bool[16];
            yelLock = new bool[16];
            redLock = new bool[16];
            revert = new double[16];
            noTerm = new bool[16];
            condSer = new bool[16];
            csMinGreen = new double[16];
            noMinYel = new bool[16];
            // noMinYel is the only array whose entries start as true. Every other entry starts at
            // false or 0.
            for (int i = 0; i < noMinYel.Length; i++)
                noMinYel[i] = true;
            cna = new bool[16];
        }

        /// <summary>
        /// Each array is cloned, so later edits to src's arrays do not reach this object. The
        /// elements are value types, so the copy is complete. src and each of its arrays must be
        /// non-null, and this object takes on src's array lengths.
        /// </summary>
        public void Copy(VarsAdvanced src)
        {
            max2 = (double[])src.Max2.Clone();
            max3 = (double[])src.Max3.Clone();
            maxExt = (double[])src.MaxExt.Clone();
            walkEx = (bool[])src.WalkExpand.Clone();
            init = (double[])src.AddedInitial.Clone();
            maxInit = (double[])src.MaxInitial.Clone();
            minGap = (double[])src.MinGap.Clone();
            redAfter = (double[])src.ReduceAfter.Clone();
            ttReduce = (double[])src.TTReduce.Clone();
            delaywalk = (double[])src.DelayWalk.Clone();
            walkrest = (bool[])src.WalkRest.Clone();
            pedRec = (bool[])src.PedRecycle.Clone();
            pedScr = (bool[])src.PedScramble.Clone();
            yelLock = (bool[])src.YelLock.Clone();
            redLock = (bool[])src.RedLock.Clone();
            revert = (double[])src.RedRevert.Clone();
            noTerm = (bool[])src.NoTermCall.Clone();
            condSer = (bool[])src.CondService.Clone();
            csMinGreen = (double[])src.CSMinGreen.Clone();
            noMinYel = (bool[])src.NoMinYel.Clone();
            cna = (bool[])src.CNA.Clone();
        }
        /// <summary>
        /// Gets/Sets the Max II value.
        /// </summary>
        public double[] Max2
        {
            get { return max2; }
            // The setters store the given reference without copying. The caller and this object
            // then share the array, so clear() and later writes show through on both sides.
            set { max2 = value; }
        }

        /// <summary>
        /// Gets/Sets the Max III value.
        /// </summary>
        public double[] Max3
        {
            get { return max3; }
            set { max3 = value; }
        }

        /// <summary>
        /// Gets/Sets the Max extension value.
        /// </summary>
        public double[] MaxExt
        {
            get { return maxExt; }
            set { maxExt = value; }
        }

        /// <summary>
        /// Gets/Sets the walk expand value.
        /// </summary>
        public bool[] WalkExpand
        {
            get { return walkEx; }
            set { walkEx = value; }
        }

        /// <summary>
        /// Gets/Sets the Added Initial Value.
        /// </summary>
        public double[] AddedInitial
        {
            get { return init; }
            set { init = value; }
        }

        /// <summary>
        /// Gets/Sets the Max Initial Value.
        /// </summary>
        public double[] MaxInitial
        {
            get { return maxInit; }
            set { maxInit = value; }
        }

        /// <summary>
        /// Gets/Sets the Minimum Gap Value.
        /// </summary>
        public double[] MinGap
        {
            get { return minGap; }
            set { minGap = value; }
        }

        /// <summary>
        /// Gets/Sets the Reduce After value.
        /// </summary>
        public double[] ReduceAfter
        {
            get { return redAfter; }
            set { redAfter = value; }
        }

        /// <summary>
        /// Gets/Sets the Reduce By value.
        /// </summary>
        public double[] TTReduce
        {
            get { return ttReduce; }
            set { ttReduce = value; }
        }

        /// <summary>
        /// Gets/Sets the value of delay walk
        /// </summary>
        public double[] DelayWalk
        {
            get { return delaywalk; }
            set { delaywalk = value; }
        }

        /// <summary>
        /// Gets/Sets the value of walk rest
        /// </summary>
        public bool[] WalkRest
        {
            get { return walkrest; }
            set { walkrest = value; }
        }

        /// <summary>
        /// Gets/Sets the value of ped recycle
        /// </summary>
        public bool[] PedRecycle
        {
            get { return pedRec; }
            set { pedRec = value; }
        }

        /// <summary>
        /// Gets/Sets the value of ped scramble
        /// </summary>
        public bool[] PedScramble
        {
            get { return pedScr; }
            set { pedScr = value; }
        }

        /// <summary>
        /// Gets/Sets the value of yellow lock
        /// </summary>
        public bool[] YelLock
        {
            get { return yelLock; }
            set { yelLock = value; }
        }

        /// <summary>
        /// Gets/Sets the value of red lock
        /// </summary>
        public bool[] RedLock
        {
            get { return redLock; }
            set { redLock = value; }
        }

        /// <summary>
        /// Gets or sets the value of the red lock revert time.
        /// </summary>
        public double[] RedRevert
        {
            get { return revert; }
            set { revert = value; }
        }

        /// <summary>
        /// Gets or sets the value of no terminate on call.
        /// </summary>
        public bool[] NoTermCall
        {
            get { return noTerm; }
            set { noTerm = value; }
        }

        /// <summary>
        /// Gets or sets the value of conditional service.
        /// </summary>
        public bool[] CondService
        {
            get { return condSer; }
            set { condSer = value; }
        }

        /// <summary>
        /// Gets or sets the value of conditional service minimum green.
        /// </summary>
        public double[] CSMinGreen
        {
            get { return csMinGreen; }
            set { csMinGreen = value; }
        }

        /// <summary>
        /// Gets or sets the value of yellow suppress.
        /// </summary>
        public bool[] NoMinYel
        {
            get { return noMinYel; }
            set { noMinYel = value; }
        }

        /// <summary>
        /// Gets or sets the value of call-no-actuation.
        /// </summary>
        public bool[] CNA
        {
            get { return cna; }
            set { cna = value; }
        }

        #endregion

        public override void readFromFile(Reader reader)
        {
            // Clearing first means any value not assigned by reader.read falls back to the
            // constructor defaults instead of keeping earlier data.
            clear();
            reader.read(this);
        }

        public override bool writeToFile(Writer writer)
        {
            writer.write(this);
            // Always returns true, whatever writer.write did.
            return true;
        }

        public override void clear()
        {
            // Each array is cleared over its own current Length, so arrays of another size set
            // through the properties are handled. A null array throws.
            Array.Clear(max2, 0, max2.Length);
            Array.Clear(max3, 0, max3.Length);
            Array.Clear(maxExt, 0, maxExt.Length);
            Array.Clear(walkEx, 0, walkEx.Length);
            Array.Clear(init, 0, init.Length);
            Array.Clear(maxInit, 0, maxInit.Length);
            Array.Clear(minGap, 0, minGap.Length);
            Array.Clear(redAfter, 0, redAfter.Length);
            Array.Clear(ttReduce, 0, ttReduce.Length);
            Array.Clear(delaywalk, 0, delaywalk.Length);
            Array.Clear(walkrest, 0, walkrest.Length);
            Array.Clear(pedRec, 0, pedRec.Length);
            Array.Clear(pedScr, 0, pedScr.Length);
            Array.Clear(yelLock, 0, yelLock.Length);
            Array.Clear(redLock, 0, redLock.Length);
            Array.Clear(revert, 0, revert.Length);
            Array.Clear(noTerm, 0, noTerm.Length);
            Array.Clear(condSer, 0, condSer.Length);
            Array.Clear(csMinGreen, 0, csMinGreen.Length);
            Array.Clear(noMinYel, 0, noMinYel.Length);
            // Array.Clear just set noMinYel to false, so this loop restores true. Without it a
            // cleared object would differ from a newly constructed one.
            for (int i = 0; i < noMinYel.Length; i++)
                noMinYel[i] = true;
            Array.Clear(cna, 0, cna.Length);
        }
    }
}
