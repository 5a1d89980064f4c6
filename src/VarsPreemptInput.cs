/*
 * Stores the inputs of ten preemption channels: detector numbers for presence, check-in and
 * check-out, plus per-channel type, delay, check-out limit, locked call and lateness values, and
 * 16 calling-point flags. The constructor and clear both reset the three detector-number arrays to
 * fixed defaults and rebuild detNums from them, while the other arrays are zeroed. readFromFile
 * clears before the reader fills the object.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;
using System.Web.UI;


namespace RenreTor
{
	public class VarsPreemptInput : Vars
	{
		public int[] Presence
		{
			get { return pres; }
			set { pres = value; }
		}

		public int[] CheckIn
		{
			get { return checkin; }
			set { checkin = value; }
		}

		public int[] CheckOut
		{
			get { return checkout; }
			set { checkout = value; }
		}

		public int[] DetectorType
		{
			get { return detectorType; }
			set { detectorType = value; }
		}

		public int[] DelayCallTime
		{
			get { return delCallTime; }
			set { delCallTime = value; }
		}

		public int[] CheckOutLimitTime
		{
			get { return checkoutTime; }
			set { checkoutTime = value; }
		}

		public int[] LockedCall
		{
			get { return lockcall; }
			set { lockcall = value; }
		}

		public int[] Lateness
		{
			get { return lateness; }
			set { lateness = value; }
		}

		public bool[] CallingPoint
		{
			get { return callingPoint; }
			set { callingPoint = value; }
		}

		public VarsPreemptInput()
		{
			detectorType = new int[10];
			pres = new int[10];
			checkin = new int[10];
			checkout = new int[10];
			delCallTime = new int[10];
			checkoutTime = new int[10];
			lockcall = new int[10];
			lateness = new int[10];
			callingPoint = new bool[16];
			detNums = new List<int>();

			// Channel q gets detectors 401+q, 411+q and 421+q, so channel 0 has 401, 411, 421 and
			// channel 9 has 410, 420, 430; detNums receives them in that order, 30 numbers in all.
			for (int q = 0; q < checkin.Length; q++)
			{
				pres[q] = 401 + q;
				checkin[q] = 411 + q;
				checkout[q] = 421 + q;
				detNums.Add(pres[q]);
				detNums.Add(checkin[q]);
				detNums.Add(checkout[q]);
			}
		}

		/// <summary>
		/// detNums is left as it was here rather than rebuilt from src, and it is only refreshed by
		/// the constructor and clear, not by the array setters.
		/// </summary>
		public void Copy(VarsPreemptInput src)
		{
			detectorType = (int[])src.DetectorType.Clone();
			pres = (int[])src.Presence.Clone();
			checkin = (int[])src.CheckIn.Clone();
			checkout = (int[])src.CheckOut.Clone();
			delCallTime = (int[])src.DelayCallTime.Clone();
			checkoutTime = (int[])src.CheckOutLimitTime.Clone();
			lockcall = (int[])src.LockedCall.Clone();
			lateness = (int[])src.Lateness.Clone();
			callingPoint = (bool[])src.CallingPoint.Clone();
		}

		#region methods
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
			Array.Clear(detectorType, 0, detectorType.Length);
			Array.Clear(delCallTime, 0, delCallTime.Length);
			Array.Clear(checkoutTime, 0, checkoutTime.Length);
			Array.Clear(lockcall, 0, lockcall.Length);
			Array.Clear(lateness, 0, lateness.Length);
			Array.Clear(callingPoint, 0, callingPoint.Length);
			// Unlike the other arrays, the detector numbers go back to their defaults rather than
			// to zero.
			detNums.Clear();

			for (int q = 0; q < checkin.Length; q++)
			{
				pres[q] = 401 + q;
				checkin[q] = 411 + q;
				checkout[q] = 421 + q;
				detNums.Add(pres[q]);
				detNums.Add(checkin[q]);
				detNums.Add(checkout[q]);
			}
		}
		#endregion

		#region variables
		private int[] detectorType;
		private int[] pres, checkin, checkout;
		private int[] delCallTime;
		private int[] checkoutTime;
		private int[] lockcall;
		private int[] lateness;
		private bool[] callingPoint;

		public List<int> detNums;
		#endregion
	}
}
