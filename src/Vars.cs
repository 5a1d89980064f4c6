/*
 * Gives variable sets read, write and clear hooks that do nothing by default, so subclasses
 * override only what they need, and holds a transition mode and offset reference that reset
 * restores.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace RenreTor
{
    /**********************************************************************************************************
     *                               BASE VARIABLES CLASS
     **********************************************************************************************************/
    public class Vars
    {
        public virtual void clear()
        {

        }
        public virtual void readFromFile(Reader reader)
        {
        }
        public virtual void readFromFile(Reader reader, List<VarsPattern> pList)
        {
            // Drops the pattern list, so subclasses that don't use patterns only override the
            // one-argument read.
            readFromFile(reader);
        }

        public virtual bool writeToFile(Writer writer)
        {
            // Reports success by default when a subclass has nothing to write.
            return true;
        }
        /// <summary>
        /// Only pads: for example, Count 2, ListSize 4 and arraySize 3 appends two all-false arrays
        /// of 3, while longer lists and existing arrays stay unchanged.
        /// </summary>
        protected void fillList(ref List<bool[]> values, int ListSize, int arraySize)
        {
            while (values.Count < ListSize) values.Add(new bool[arraySize]);
        }
    }
   
    /**********************************************************************************************************
    *                               GLOBAL OBJECTS CLASS
    **********************************************************************************************************/

    [DefaultProperty("Globals")]
    public class Globals
    {
        private TransitionMode trans;
        private Reference offRef = Reference.LeadGreen;
        [System.ComponentModel.Category("Globals")]
        public TransitionMode TransitionMode
        {
            get { return trans; }
            set { trans = value; }
        }
        [System.ComponentModel.Category("Globals")]
        public Reference OffsetReference
        {
            get { return offRef; }
            set { offRef = value; }
        }
        public void reset()
        {
            // Reset sets trans to Best explicitly, but offRef's value matches its field
            // initializer.
            trans = TransitionMode.Best;
            offRef = Reference.LeadGreen;

        }
    }
}
