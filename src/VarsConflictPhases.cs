using System;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace RenreTor
{
    public class VarsConflictPhases : Vars
    {
        #region Properties

        private bool[,] conflicts;

        /// <summary>
        /// Gets or sets the configuration for conflicting phases.
        /// </summary>
        public bool[,] Conflicts
        {
            get { return conflicts; }
            set { conflicts = value; }
        }

        #endregion

        /// <summary>
        /// Default Constructor for a ConflictPhases Object
        /// </summary>
        public VarsConflictPhases()
        {
            conflicts = new bool[16, 16];
            clear();
        }

        /// <summary>
        /// Copies a ConflictPhases Object into another
        /// </summary>
        /// <param name="src">ConflictPhases Object to be copied into this object</param>
        public void Copy(VarsConflictPhases src)
        {
            // Clone gives an independent copy of the two-dimensional array, so later edits to src
            // do not show here. src.Conflicts must be non-null.
            conflicts = (bool[,])src.Conflicts.Clone();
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

        public override void clear()
        {
            // The bounds are fixed at 16, so an array set through Conflicts must be at least 16 by
            // 16. A smaller one throws, and a larger one keeps its entries past index 15.
            for (int i = 0; i < 16; i++)
                for (int j = 0; j < 16; j++)
                    conflicts[i, j] = false;
        }
    }
}
