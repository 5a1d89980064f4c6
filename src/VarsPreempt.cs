/*
 * Holds settings for ten preempts as parallel int arrays indexed by preempt, plus lists that hold
 * one row of 16 flags per preempt. Reader and Writer fill and save the whole object, and Copy lets
 * one instance act as a snapshot of another. Both the constructor and clear set ChangePhaseNext to
 * 1 for every preempt. clear empties every list, so writeToFile hands each list to fillList with
 * the constructor's shape before writing.
 */
using System;
using System.Collections.Generic;

namespace RenreTor
{
    public class VarsPreempt:Vars
    {
        private int[] exit;
        private int[] phaseNext;
        private int[] enable;
        private List<bool[]> enPhases;
        private List<bool[]> inputs;
        private int[] serpriMode;
        private int[] sGreen;
        private int[] sWalk;
        private int[] sPedClr;
        private int[] maxdur;
        private int[] reserviceSame;
        private int[] reserviceAll;
        private List<bool[]> zpWalk;
        private List<bool[]> zpClear;
        private List<bool[]> zpGreen;
        private List<bool[]> zoGreen;
        /// <summary>
        /// Number of preempts: it sizes every array and the row count of every list, and
        /// PreemptSize exposes it.
        /// </summary>
        private int noPres = 10;
        private int maxCol;

        public VarsPreempt()
        {
            exit = new int[noPres];
            phaseNext = new int[noPres];
            enable = new int[noPres];
            enPhases = new List<bool[]>();
            inputs = new List<bool[]>();
            serpriMode = new int[noPres];
            sGreen = new int[noPres];
            sWalk = new int[noPres];
            sPedClr = new int[noPres];
            maxdur = new int[noPres];
            reserviceSame = new int[noPres];
            reserviceAll = new int[noPres];
            zpWalk = new List<bool[]>();
            zpClear = new List<bool[]>();
            zpGreen = new List<bool[]>();
            zoGreen = new List<bool[]>();
            // Every preempt gets five empty rows of 16 flags plus one input row.
            for (int i = 0; i < noPres; i++)
            {
                phaseNext[i] = 1;
                enPhases.Add(new bool[16]);
                zpWalk.Add(new bool[16]);
                zpClear.Add(new bool[16]);
                zpGreen.Add(new bool[16]);
                zoGreen.Add(new bool[16]);
                bool[] input = new bool[16];
                for (int j = 0; j < 16; j++)
                {
                    // Preempt i starts mapped to input i only: preempt 0 has flag 0 set and
                    // preempt 9 has flag 9 set, while flags 10 to 15 are false in every row.
                    input[j] = (j == i);
                }
                inputs.Add(input);
            }
            maxCol = 0;

        }

        public void Copy(VarsPreempt src)
        {
            // The int arrays are cloned so the two instances share no storage.
            enable = (int[])src.Enabled.Clone();
            exit = (int[])src.ExitMode.Clone();
            phaseNext = (int[])src.ChangePhaseNext.Clone();
            sGreen = (int[])src.StartGreen.Clone();
            sWalk = (int[])src.StartWalk.Clone();
            sPedClr = (int[])src.StartPedClr.Clone();
            reserviceSame = (int[])src.ReserviceInSame.Clone();
            reserviceAll = (int[])src.ReserviceInAll.Clone();
            serpriMode = (int[])src.ServicePriority.Clone();
            // Lists are emptied through the properties and refilled through the fields, which are
            // the same objects unless a setter has replaced one. Every row is cloned, so the copy
            // shares no flag arrays with src.
            EnablePhases.Clear();
            PreemptInputs.Clear();
            ZeroPhaseWalk.Clear();
            ZeroPhaseClear.Clear();
            ZeroPhaseGreen.Clear();
            ZeroOvlGreen.Clear();
            for (int i = 0; i < src.EnablePhases.Count; i++)
                enPhases.Add((bool[])src.EnablePhases[i].Clone());
            for (int i = 0; i < src.PreemptInputs.Count; i++)
                inputs.Add((bool[])src.PreemptInputs[i].Clone());
            for (int i = 0; i < src.ZeroPhaseWalk.Count; i++)
                zpWalk.Add((bool[])src.ZeroPhaseWalk[i].Clone());
            for (int i = 0; i < src.ZeroPhaseClear.Count; i++)
                zpClear.Add((bool[])src.ZeroPhaseClear[i].Clone());
            for (int i = 0; i < src.ZeroPhaseGreen.Count; i++)
                zpGreen.Add((bool[])src.ZeroPhaseGreen[i].Clone());
            for (int i = 0; i < src.ZeroOvlGreen.Count; i++)
                zoGreen.Add((bool[])src.ZeroOvlGreen[i].Clone());
        }

        public int[] ExitMode
        {
            get
            {
                return exit;
            }
            set
            {
                exit = value;
            }
        }
        public int[] ChangePhaseNext
        {
            get
            {
                return phaseNext;
            }
            set
            {
                phaseNext = value;
            }
        }
        public int[] Enabled
        {
            get
            {
                return enable;
            }
            set
            {
                enable = value;
            }
        }
        public List<bool[]> EnablePhases
        {
            get
            {
                return enPhases;
            }
            set
            {
                enPhases = value;
            }
        }
        public List<bool[]> PreemptInputs
        {
            get
            {
                return inputs;
            }
            set
            {
                inputs = value;
            }
        }
        public int[] ServicePriority
        {
            get
            {
                return serpriMode;
            }
            set
            {
                serpriMode = value;
            }
        }
        public int[] StartGreen
        {
            get
            {
                return sGreen;
            }
            set
            {
                sGreen = value;
            }
        }
        public int[] StartWalk
        {
            get
            {
                return sWalk;
            }
            set
            {
                sWalk = value;
            }
        }
        public int[] StartPedClr
        {
            get
            {
                return sPedClr;
            }
            set
            {
                sPedClr = value;
            }
        }
        public int[] ReserviceInSame
        {
            get
            {
                return reserviceSame;
            }
            set
            {
                reserviceSame = value;
            }
        }
        public int[] ReserviceInAll
        {
            get
            {
                return reserviceAll;
            }
            set
            {
                reserviceAll = value;
            }
        }
        public List<bool[]> ZeroPhaseWalk
        {
            get
            {
                return zpWalk;
            }
            set
            {
                zpWalk = value;
            }
        }
        public List<bool[]> ZeroPhaseClear
        {
            get
            {
                return zpClear;
            }
            set
            {
                zpClear = value;
            }
        }
        public List<bool[]> ZeroPhaseGreen
        {
            get
            {
                return zpGreen;
            }
            set
            {
                zpGreen = value;
            }
        }
        public List<bool[]> ZeroOvlGreen
        {
            get
            {
                return zoGreen;
            }
            set
            {
                zoGreen = value;
            }
        }
        public int PreemptSize
        {
            get
            {
                return noPres;
            }
        }

        /// <summary>
        /// The setter only ever raises the value; clear sets it back to 0.
        /// </summary>
        public int MaxColumn
        {
            get
            {
                return maxCol;
            }
            set
            {
                if (value > maxCol)
                    maxCol = value;
            }
        }

        public override void readFromFile(Reader reader)
        {
            // Clearing first empties the lists so the reader starts from an empty state.
            clear();
            reader.read(this);
        }
        public override bool writeToFile(Writer writer)
        {
            // Each list is passed with noPres and 16, the shape the constructor builds, since
            // clear leaves every list empty.
            fillList(ref enPhases, noPres, 16);
            fillList(ref inputs, noPres, 16);
            fillList(ref zpWalk, noPres, 16);
            fillList(ref zpClear, noPres, 16);
            fillList(ref zpGreen, noPres, 16);
            fillList(ref zoGreen, noPres, 16);
            writer.write(this);
            return true;
        }
        public override void clear()
        {

            // Arrays are zeroed in place, so any reference already handed out sees the zeros.
            Array.Clear(Enabled, 0, Enabled.Length);
            Array.Clear(ExitMode, 0, ExitMode.Length);
            Array.Clear(ChangePhaseNext, 0, ChangePhaseNext.Length);
            EnablePhases.Clear();
            // Unlike the constructor, clear leaves PreemptInputs empty instead of restoring the
            // one-to-one input mapping.
            PreemptInputs.Clear();
            Array.Clear(StartGreen, 0, StartGreen.Length);
            Array.Clear(StartWalk, 0, StartWalk.Length);
            Array.Clear(StartPedClr, 0, StartPedClr.Length);
            ZeroPhaseWalk.Clear();
            ZeroPhaseClear.Clear();
            ZeroPhaseGreen.Clear();
            ZeroOvlGreen.Clear();
            Array.Clear(ReserviceInSame, 0, ReserviceInSame.Length);
            Array.Clear(ReserviceInAll, 0, ReserviceInAll.Length);
            Array.Clear(ServicePriority, 0, ServicePriority.Length);
            // This undoes the zeroing of ChangePhaseNext above: after clear every entry is 1, the
            // same as after construction.
            for (int i = 0; i < noPres; i++)
                phaseNext[i] = 1;
            maxCol = 0;
        }
    }
}
