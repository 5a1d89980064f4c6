using System;

namespace RenreTor
{
    
    public class VarsTransitGreenTime : Vars
    {
        private int[] mingreen;

        public VarsTransitGreenTime()
        {
            mingreen = new int[16];
        }

        public void Copy(VarsTransitGreenTime src)
        {
            // Clone gives this instance its own array, so later changes to either object's
            // MinGreen don't affect the other.
            mingreen = (int[])src.MinGreen.Clone();
        }

        //Accessors/Mutators
        public int[] MinGreen { get { return mingreen; } set { mingreen = value; } }

        #region File Functions

        public override void readFromFile(Reader reader)
        {
            // Zeroing first means any entry the reader doesn't fill stays 0 instead of keeping
            // earlier values.
            clear();
            //Reads all the Priority Fields from File
            //Fields:  Priority Minimum Green, Phase1,...,Phase16
            reader.read(this);
        }//readFromFile()

        public override bool writeToFile(Writer writer)
        {
            //write Transit green times in order of:  Min green, 1, 2...,15, 16
            writer.write(this);
            return true;
        }//writeToFile()

        public override void clear()
        {
            //clears values of arrays
            //fills with 0
            Array.Clear(mingreen, 0, mingreen.Length);
        }

        #endregion
    }//VarsTransitGreenTime Class
    
}//namespace RenreTor
