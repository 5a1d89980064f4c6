/*
 * Holds settings for eight transit detectors: numeric arrays indexed by detector, a CallingPoint
 * flag, three lists of 16-element bool arrays (Call, CallLRV, CheckOut), and detNums, a flat list
 * of detector numbers. By default detector i gets presence number 301+i, check-in number 311+i and
 * check-out number 321+i, and each trio is appended to detNums, so detNums starts as 301, 311,
 * 321, 302, 312, 322 and so on, 24 entries in all. Copy makes deep copies. clear zeros all arrays
 * and then restores the default types and numbers, but leaves the three bool lists empty.
 * writeToFile rebuilds those lists with fillList before writer.write.
 */
using System;
using System.Collections.Generic;

namespace RenreTor
{
    public class VarsTransitDetectors : Vars
    {
        private List<bool[]> call;
        private List<bool[]> calllrv;
        private List<bool[]> checkout;
        private double[] delaytime;
        private double[] extendtime;
        private int[] traveltime;
        private int[] travelslack;
        private int[] checkoutlim;
        private int[] checkoutmode;
        private int[] detectorType;
        private int[] adjustStep;
        private int[] adjustMax;
        private int[] lateness;
        private int[] presenceNum;
        private int[] checkinNum;
        private int[] checkoutNum;
        /// <summary>
        /// Public and filled only by the constructor, clear and Copy; the PresenceNumber,
        /// CheckinNumber and CheckoutNumber setters do not update it.
        /// </summary>
        public List<int> detNums;          //temp buffer list for list of valid detector numbers

        private bool[] callingPoint;

        public VarsTransitDetectors()
        {
            call = new System.Collections.Generic.List<bool[]>();
            calllrv = new System.Collections.Generic.List<bool[]>();
            checkout = new System.Collections.Generic.List<bool[]>();
            delaytime = new double[8];
            extendtime = new double[8];
            traveltime = new int[8];
            travelslack = new int[8];
            checkoutlim = new int[8];
            checkoutmode = new int[8];
            detectorType = new int[8];
            adjustStep = new int[8];
            adjustMax = new int[8];
            lateness = new int[8];
            presenceNum = new int[8];
            checkinNum = new int[8];
            checkoutNum = new int[8];
            detNums = new List<int>();
            callingPoint = new bool[8];

            //default type/number initialised here
            for (int i = 0; i < 8; i++)
            {
                detectorType[i] = 1;
                // Example: for i = 2 the numbers are 303, 313 and 323.
                presenceNum[i] = 301 + i; checkinNum[i] = 311 + i; checkoutNum[i] = 321 + i;
                detNums.Add(presenceNum[i]); detNums.Add(checkinNum[i]); detNums.Add(checkoutNum[i]);

                call.Add(new bool[16]);
                calllrv.Add(new bool[16]);
                checkout.Add(new bool[16]);
            }
        }

        /// <summary>
        /// The arrays are replaced by new clones, so an array fetched earlier through a property
        /// still points to the old data; the lists are cleared and refilled in place, so references
        /// to them stay current.
        /// </summary>
        public void Copy(VarsTransitDetectors src)
        {
            //lists
            detectorType = (int[])src.DetectorType.Clone();
            checkoutmode = (int[])src.CheckoutMode.Clone();
            delaytime = (double[])src.DelayTime.Clone();
            extendtime = (double[])src.ExtendTime.Clone();
            traveltime = (int[])src.TravelTime.Clone();
            travelslack = (int[])src.TravelTimeSlack.Clone();
            adjustStep = (int[])src.AdjustStep.Clone();
            adjustMax = (int[])src.AdjustMax.Clone();
            checkoutlim = (int[])src.CheckoutLimit.Clone();
            lateness = (int[])src.Lateness.Clone();
            presenceNum = (int[])src.PresenceNumber.Clone();
            checkinNum = (int[])src.CheckinNumber.Clone();
            checkoutNum = (int[])src.CheckoutNumber.Clone();
            callingPoint = (bool[])src.CallingPoint.Clone();

            //List<bool[]>
            call.Clear(); calllrv.Clear(); checkout.Clear();  detNums.Clear();
            for (int i = 0; i < src.Call.Count; i++)
                call.Add((bool[])src.Call[i].Clone());
            for (int i = 0; i < src.CallLRV.Count; i++)
                calllrv.Add((bool[])src.CallLRV[i].Clone());
            for (int i = 0; i < src.CheckOut.Count; i++)
                checkout.Add((bool[])src.CheckOut[i].Clone());
            // Copies the integers one by one, so detNums follows src even if src changed its
            // numbers after construction.
            for (int i = 0; i < src.detNums.Count; i++)
                detNums.Add(src.detNums[i]);

        }//copy()

        //Accessors/Mutators
        public List<bool[]> Call { get { return call; } set { call = value; } }
        public List<bool[]> CallLRV { get { return calllrv; } set { calllrv = value; } }
        public List<bool[]> CheckOut { get { return checkout; } set { checkout = value; } }
        public double[] DelayTime { get { return delaytime; } set { delaytime = value; } }
        public double[] ExtendTime { get { return extendtime; } set { extendtime = value; } }
        public int[] TravelTime { get { return traveltime; } set { traveltime = value; } }
        public int[] TravelTimeSlack { get { return travelslack; } set { travelslack = value; } }
        public int[] CheckoutLimit { get { return checkoutlim; } set { checkoutlim = value; } }
        public int[] CheckoutMode { get { return checkoutmode; } set { checkoutmode = value; } }
        public int[] DetectorType { get { return detectorType; } set { detectorType = value; } }
        public int[] AdjustStep { get { return adjustStep; } set { adjustStep = value; } }
        public int[] AdjustMax { get { return adjustMax; } set { adjustMax = value; } }
        public int[] Lateness { get { return lateness; } set { lateness = value; } }
        public int[] PresenceNumber { get { return presenceNum; } set { presenceNum = value; } }
        public int[] CheckinNumber { get { return checkinNum; } set { checkinNum = value; } }
        public int[] CheckoutNumber { get { return checkoutNum; } set { checkoutNum = value; } }
        public bool[] CallingPoint { get { return callingPoint; } set { callingPoint = value; } }

        #region File Functions

        public override void readFromFile(Reader reader)
        {
            clear();
            reader.read(this);
        }//readFromFile()

        public override bool writeToFile(Writer writer)
        {
            //creates all the list variables, to proper length
            fillList(ref call, 8, 16);
            // Eight rows, one per detector, each holding 16 values.
            fillList(ref calllrv, 8, 16);
            fillList(ref checkout, 8, 16);

            //Presence / Check In / Check Out numbers default to 301...308; 311...318; 321...328
            writer.write(this);
            return true;
        }//writeToFile()

        public override void clear()
        {
            // Zeros every array, so delay, extend, travel, adjust, lateness and checkout values
            // become 0 and CallingPoint becomes false; only the detector type and the three
            // numbers get defaults again below.
            Array.Clear(detectorType, 0, detectorType.Length);
            Array.Clear(checkoutmode, 0, checkoutmode.Length);
            Array.Clear(delaytime, 0, delaytime.Length);
            Array.Clear(extendtime, 0, extendtime.Length);
            Array.Clear(traveltime, 0, traveltime.Length);
            Array.Clear(travelslack, 0, travelslack.Length);
            Array.Clear(adjustStep, 0, adjustStep.Length);
            Array.Clear(adjustMax, 0, adjustMax.Length);
            Array.Clear(checkoutlim, 0, checkoutlim.Length);
            Array.Clear(lateness, 0, lateness.Length);
            Array.Clear(presenceNum, 0, presenceNum.Length);
            Array.Clear(checkinNum, 0, checkinNum.Length);
            Array.Clear(checkoutNum, 0, checkoutNum.Length);
            Array.Clear(callingPoint, 0, callingPoint.Length);
            // Unlike the constructor, clear does not re-add rows here, so the lists stay empty
            // until reader.read fills them or writeToFile pads them.
            call.Clear();
            calllrv.Clear();
            checkout.Clear();
            detNums.Clear();
            //default type/number initialised here
            for (int i = 0; i < detectorType.Length; i++)
            {
                // The loop runs to detectorType.Length, so presenceNum, checkinNum and checkoutNum
                // must be at least that long if the arrays were replaced through their setters.
                detectorType[i] = 1;
                presenceNum[i] = 301 + i; checkinNum[i] = 311 + i; checkoutNum[i] = 321 + i;
                detNums.Add(presenceNum[i]); detNums.Add(checkinNum[i]); detNums.Add(checkoutNum[i]);
            }
        }//clear()

        #endregion

    }//VarsTransitDetectors

}//namespace RenreTor
