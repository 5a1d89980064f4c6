using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RenreTor
{
    #region Vars for Coordination Green
    /// <summary>
    /// Per-phase coordination green settings, one entry for each of 16 phases. The arrays keep
    /// length 16 unless replaced through a setter.
    /// </summary>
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

        /// <summary>
        /// Replaces each array with a clone. Later edits to src do not reach this instance, and
        /// arrays handed out earlier by the getters no longer belong to it.
        /// </summary>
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
            // Cleared first so values the reader does not set stay zero instead of keeping the
            // previous load.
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
}
