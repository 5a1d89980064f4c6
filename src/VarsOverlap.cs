/*
 * Holds settings for sixteen overlaps. For each overlap it keeps delay green, trail green, yellow
 * and red clearance times and an overlap number. It also keeps six lists of sixteen rows, each row
 * holding sixteen flags, for parent phases, negative greens, delay and trail enables, and negative
 * vehicle and overlap flags. readFromFile clears everything before the Reader fills it.
 * writeToFile passes each list through fillList with the constructor's 16-by-16 shape before the
 * Writer runs. Copy produces an instance that shares no arrays with its source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RenreTor
{
    #region Vars For Overlap
    public class VarsOverlap : Vars
    {
        /// <summary>
        /// Each of these arrays has one value per overlap, sixteen in all. clear zeroes the values
        /// but keeps the same array objects.
        /// </summary>
        private double[] delGrn;
        private double[] trGrn;
        private double[] yelClr;
        private double[] redClr;
        private int[] overlaps;

        /// <summary>
        /// Each list is indexed first by row, then by flag within a sixteen-element row. Both sizes
        /// are 16 when the constructor builds them.
        /// </summary>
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

            // The loop body is empty. The iterator clause adds a fresh bool[16] to each of the six
            // lists and then advances i, so every list ends with 16 separate rows and no row is
            // shared between lists.
            for (int i = 0; i < 16; parents.Add(new bool[16]), 
                negGrn.Add(new bool[16]), delEna.Add(new bool[16]),
                trailEna.Add(new bool[16]), negVeh.Add(new bool[16]),
                negOVL.Add(new bool[16]), ++i) {}
        }

        /// <summary>
        /// Every array is replaced by a clone of the source's, and each list is emptied and rebuilt
        /// from cloned rows. Afterwards the two objects share no arrays. Row counts follow the
        /// source lists, so a source cleared to zero rows gives empty lists here. Arrays fetched
        /// earlier through this object's properties no longer belong to it.
        /// </summary>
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
            // After clear the six lists have no rows. Each one is passed to fillList with 16 rows
            // of 16 before the writer sees the object, so the writer gets the same shape the
            // constructor builds.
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
            // The numeric arrays keep their length of sixteen and are only zeroed. The six lists
            // are emptied to zero rows, which differs from the sixteen rows each that the
            // constructor creates.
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
