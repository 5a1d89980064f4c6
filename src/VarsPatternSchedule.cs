/*
 * Holds a schedule of sixteen integers as a 2-by-8 array. The array is cleared before the Reader
 * fills it and is passed unchanged to the Writer. Copy takes a clone of another instance's table.
 */
using System;

namespace RenreTor
{
    public class VarsPatternSchedule : Vars
    {
        int[,] patternSched;

        public VarsPatternSchedule()
            : base()
        {
            patternSched = new int[2, 8];// col 0 = # seconds since midnight, col 1 = pattern number to use
        }

        public void Copy(VarsPatternSchedule src)
        {
            patternSched = (int[,])src.Schedule.Clone();
        }

        public int[,] Schedule
        {
            get { return this.patternSched; }
            set { this.patternSched = value; }
        }

        public override void readFromFile(Reader reader)
        {
            this.clear();
            reader.read(this);
        }

        public override bool writeToFile(Writer writer)
        {
            writer.write(this);
            return true;
        }

        public override void clear()
        {
            // Array.Clear counts every element of a two-dimensional array, so Length is 16 here
            // and both dimensions are zeroed.
            Array.Clear(patternSched, 0, patternSched.Length);
        }
    }
}
