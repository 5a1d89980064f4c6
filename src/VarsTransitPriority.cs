/*
 * Holds transit priority settings for eight entries as parallel arrays, plus three lists that hold
 * one 16-flag array per entry. CallMode defaults to 2 in both the constructor and clear; every
 * other value defaults to zero. Copy makes a deep copy, and clear empties the lists. writeToFile
 * calls fillList on the lists with 8 and 16 before the writer saves the object, and readFromFile
 * clears before the reader fills it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

namespace RenreTor
{
    public class VarsTransitPriority : Vars
    {
        public VarsTransitPriority()
        {
            useSG = new int[8];
            parPhase = new List<bool[]>();
            noCallPhase = new List<bool[]>();
            priPhase = new List<bool[]>();
            minGreen = new double[8];
            yellow = new double[8];
            red = new double[8];
            advCallTime = new int[8];
            ext = new int[8];
            callMode = new int[8];
            // The loop bound comes from callMode's length of 8, so each list gets eight zeroed
            // 16-flag rows in step with the arrays.
            for (int i = 0; i < callMode.Length; i++)
            {
                parPhase.Add(new bool[16]);
                noCallPhase.Add(new bool[16]);
                priPhase.Add(new bool[16]);
                callMode[i] = 2;
            }
            priority = new int[8];
            reserviceSame = new int[8];
            reserviceAll = new int[8];
        }
        /// <summary>
        /// The arrays are replaced with clones. The three lists are kept as objects and refilled
        /// with cloned rows from src, so no row is shared with src afterwards.
        /// </summary>
        public void  Copy(VarsTransitPriority src)
        {
            useSG = (int[])src.UseAsSG.Clone();
            minGreen = (double[])src.MinGreen.Clone();
            yellow = (double[])src.Yellow.Clone();
            red = (double[])src.RedClearance.Clone();
            advCallTime = (int[])src.AdvancedCallTime.Clone();
            ext = (int[])src.Extension.Clone();
            callMode = (int[])src.CallMode.Clone();
            priority = (int[])src.Priority.Clone();
            reserviceSame = (int[])src.ReserviceSame.Clone();
            reserviceAll = (int[])src.ReserviceAll.Clone();
            parPhase.Clear(); //Use the copying of the List
            noCallPhase.Clear();//Use the copying for the List
            priPhase.Clear(); //Use copying for the List
            for (int i = 0; i < src.ParentPhase.Count; i++)
            {
                parPhase.Add((bool[])src.ParentPhase[i].Clone());
            }
            for (int i = 0; i < src.NoCallPhase.Count; i++)
            {
                noCallPhase.Add((bool[])src.NoCallPhase[i].Clone());
            }
            for (int i = 0; i < src.PriorityPhase.Count; i++)
            {
                priPhase.Add((bool[])src.PriorityPhase[i].Clone());
            }
        }
        public int[] UseAsSG 
        {
            get { return useSG; }
            set { useSG = value;  }
        }
        public List<bool[]> ParentPhase
        {
            get { return parPhase; }
            set { parPhase = value; }
        }
        public List<bool[]> NoCallPhase
        {
            get { return noCallPhase; }
            set { noCallPhase = value; }
        }
        public List<bool[]> PriorityPhase
        {
            get { return priPhase; }
            set { priPhase = value; }
        }
        public double[] MinGreen
        {
            get { return minGreen;  }
            set { minGreen = value; }
        }
        public double[] Yellow
        {
            get { return yellow; }
            set { yellow = value; }
        }
        public double[] RedClearance
        {
            get { return red; }
            set { red = value; }
        }
        public int[] AdvancedCallTime
        {
            get { return advCallTime; }
            set { advCallTime = value; }
        }
        public int[] Extension
        {
            get { return ext; }
            set { ext = value; }
        }
        public int[] CallMode
        {
            get { return callMode; }
            set { callMode = value; }
        }
        public int[] Priority
        {
            get { return priority; }
            set { priority = value; }
        }
        public int[] ReserviceSame
        {
            get { return reserviceSame; }
            set { reserviceSame = value; }
        }
        public int[] ReserviceAll
        {
            get { return reserviceAll; }
            set { reserviceAll = value; }
        }

        /// <summary>
        /// Clears first, which also resets CallMode to 2, so entries the reader does not set keep
        /// the defaults.
        /// </summary>
        public override void readFromFile(Reader reader)
        {
            clear();
            reader.read(this);
        }

        public override bool writeToFile(Writer writer)
        {
            // Each list is passed to fillList with 8 and 16, the sizes the constructor uses,
            // because clear and Copy can leave the lists shorter.
            fillList(ref parPhase, 8, 16);
            fillList(ref noCallPhase, 8, 16);
            fillList(ref priPhase, 8, 16);
            writer.write(this);
            return true;
        }

        /// <summary>
        /// The lists become empty and the arrays become zero. CallMode is then set back to 2, so a
        /// cleared object matches a new one except for the empty lists.
        /// </summary>
        public override void clear()
        {
            parPhase.Clear();
            noCallPhase.Clear();
            priPhase.Clear();
            Array.Clear(useSG, 0, useSG.Length);
            Array.Clear(minGreen, 0, minGreen.Length);
            Array.Clear(yellow, 0, yellow.Length);
            Array.Clear(red, 0, red.Length);
            Array.Clear(advCallTime, 0, advCallTime.Length);
            Array.Clear(ext, 0, ext.Length);
            Array.Clear(callMode, 0, callMode.Length);
            Array.Clear(priority, 0, priority.Length);
            Array.Clear(reserviceSame, 0, reserviceSame.Length);
            Array.Clear(reserviceAll, 0, reserviceAll.Length);
            for (int i = 0; i < callMode.Length; i++)
                callMode[i] = 2;
        }

        /// <summary>
        /// Each array has 8 entries, indexed by transit priority entry.
        /// </summary>
        private int[] useSG;
        private List<bool[]> parPhase;
        private List<bool[]> noCallPhase;
        private List<bool[]> priPhase;
        private double[] minGreen;
        private double[] yellow;
        private double[] red;
        private int[] advCallTime;
        private int[] ext;
        private int[] callMode;
        private int[] priority;
        private int[] reserviceSame;
        private int[] reserviceAll;
    }
}
