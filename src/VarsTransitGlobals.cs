using System.Linq;
using System.Windows.Forms;

namespace RenreTor
{
    /// <summary>
    /// Four integer transit settings that a Reader fills and a Writer saves. The constructor and
    /// clear both leave all four at zero.
    /// </summary>
    public class VarsTransitGlobals : Vars
    {
        private int slack;
        private int threshold;
        private int freeAltseq;
        private int coordAltSeq;

        /// <summary>
        /// Initialize the values in this object
        /// </summary>
        public VarsTransitGlobals()
        {
            slack = 0;
            threshold = 0;
            freeAltseq = 0;
            coordAltSeq = 0;
        }

        /// <summary>
        /// Copy values from another object to This object
        /// </summary>
        /// <param name="src">The source "copy from" object</param>
        public void Copy(VarsTransitGlobals src)
        {
            // src must not be null. Its values are read through its properties.
            slack = src.DetectorSlack;
            threshold = src.DetectorThreshold;
            freeAltseq = src.FreeAltSequence;
            coordAltSeq = src.CoordAltSequence;
        }
        
        /// <summary>
        /// Property encapsulating detector event count slack, which is also known as the 
        /// guard (which guards the event count from going negative)
        /// </summary>
        public int DetectorSlack
        {
            get { return slack; }
            set { slack = value; }
        }

        /// <summary>
        /// Property encapsulating detector event count threshold
        /// </summary>
        public int DetectorThreshold
        {
            get { return threshold; }
            set { threshold = value; }
        }

        /// <summary>
        /// Property encapsulating which of controller's 6 alternate sequences are in use for
        /// free operation
        /// </summary>
        public int FreeAltSequence
        {
            // The value is stored as given, with no range check here.
            get { return freeAltseq; }
            set { freeAltseq = value; }
        }

        /// <summary>
        /// Property encapsulating which of controller's 6 alternate sequences are in use for
        /// coordinated operation
        /// </summary>
        public int CoordAltSequence
        {
            get { return coordAltSeq; }
            set { coordAltSeq = value; }
        }


        /// <summary>
        /// Read from File interface
        /// To be used by Reader class
        /// </summary>
        /// <param name="reader">Reader object...see Reader for more info</param>
        public override void readFromFile(Reader reader)
        {
            // Cleared first so any field the reader does not set stays zero rather than keeping an
            // earlier value.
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
            // Always returns true.
            return true;
        }

        /// <summary>
        /// Clear the values of all of the private variables to zero
        /// </summary>
        public override void clear()
        {
            slack = 0;
            threshold = 0;
            freeAltseq = 0;
            coordAltSeq = 0;
        }
    }
}
