/*
 * Holds queue-detection settings as six parallel int arrays of 16 entries, where index i in every
 * array belongs to the same slot. Copy clones each array so the copy is independent of its source.
 * Reading clears every array before the reader fills it, and writing hands the whole object to the
 * writer.
 */
using System;

namespace RenreTor
{
    public class VarsQueueDetection : Vars
    {
        private int[] detectorNum;
        private int[] delayOn;
        private int[] delayOff;
        private int[] controlType;
        private int[] action;
        private int[] actionIdx;
        public VarsQueueDetection()
        {
            detectorNum = new int[16];
            delayOn = new int[16];
            delayOff = new int[16];
            controlType = new int[16];
            action = new int[16];
            actionIdx = new int[16];
        }
        public void Copy(VarsQueueDetection src)
        {
            // Cloning gives this object its own arrays, so later edits to src do not show here.
            detectorNum = (int[])src.DetectorNumber.Clone();
            delayOn = (int[])src.DelayOn.Clone();
            delayOff = (int[])src.DelayOff.Clone();
            controlType = (int[])src.ControlType.Clone();
            action = (int[])src.Action.Clone();
            actionIdx = (int[])src.ActionIndex.Clone();
        }
        /// <summary>
        /// Setters keep the array they are given, with no length check.
        /// </summary>
        public int[] DetectorNumber
        {
            get { return detectorNum; }
            set { detectorNum = value; }
        }

        public int[] DelayOn
        {
            get { return delayOn; }
            set { delayOn = value; }
        }

        public int[] DelayOff
        {
            get { return delayOff; }
            set { delayOff = value; }
        }
        public int[] ControlType
        {
            get { return controlType; }
            set { controlType = value; }
        }

        public int[] Action
        {
            get { return action; }
            set { action = value; }
        }

        public int[] ActionIndex
        {
            get { return actionIdx; }
            set { actionIdx = value; }
        }

        public override void readFromFile(Reader reader)
        {
            // Clearing first leaves at 0 any value the reader does not set.
            clear();
            reader.read(this);
        }

        public override bool writeToFile(Writer writer)
        {
            writer.write(this);
            // Always reports success.
            return true;
        }

        public override void clear()
        {
            // Zeroes the arrays in place, keeping the same arrays and their lengths.
            Array.Clear(detectorNum, 0, detectorNum.Length);
            Array.Clear(delayOn, 0, delayOn.Length);
            Array.Clear(delayOff, 0, delayOff.Length);
            Array.Clear(controlType, 0, controlType.Length);
            Array.Clear(action, 0, action.Length);
            Array.Clear(actionIdx, 0, actionIdx.Length);
        }
    }
}
