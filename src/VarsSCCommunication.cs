using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RenreTor
{
    #region Vars for SC Communication
    /// <summary>
    /// Holds four parallel 16-slot arrays. Slot i of ChannelNumber, InOut, ConnectTo and Index all
    /// describe the same entry.
    /// </summary>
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
            // Each array is cloned, so later edits to src do not show up in this object.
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
            // Clearing first means any slot the reader does not set reads back as zero, not as a
            // value left from the previous contents.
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
            // Arrays are zeroed in place and keep their length, so references already handed out
            // through the properties stay attached to this object.
            Array.Clear(channelNumber, 0, this.channelNumber.Length);
            Array.Clear(inout, 0, this.inout.Length);
            Array.Clear(connectTo, 0, this.connectTo.Length);
            Array.Clear(index, 0, this.index.Length);
        }
    }
    #endregion
}
