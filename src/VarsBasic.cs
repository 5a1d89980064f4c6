/*
 * Holds the per-phase timing and recall settings of a signal controller as eighteen parallel
 * arrays of 16 slots, one slot per phase. The constructor allocates every array, clear zeroes them
 * in place, and readFromFile clears before handing the object to the reader, so a load starts from
 * defaults. Copy clones each array from another instance, and the lookup helpers map signal group
 * numbers back to 1-based phase slots.
 */
using System;
using System.Resources;
using System.IO;


namespace RenreTor
{
	public class VarsBasic : Vars
	{
		public int[] SigGrNum
		{
			get { return sigGrNum; }
			set { sigGrNum = value; }
		}

		public string[] SignalGroupName
		{
			get { return sigName; }
			set { sigName = value; }
		}

		public double[] MinGreen
		{
			get { return minGreen; }
			set { minGreen = value; }
		}

		public double[] VehExt
		{
			get { return vehExt; }
			set { vehExt = value; }
		}

		public double[] Max1
		{
			get { return max1; }
			set { max1 = value; }
		}

		public double[] Yellow
		{
			get { return yellow; }
			set { yellow = value; }
		}

		public double[] RedClr
		{
			get { return redClr; }
			set { redClr = value; }
		}

		public int[] PedPhase
		{
			get { return pedPhase; }
			set { pedPhase = value; }
		}

		public double[] Walk
		{
			get { return walk; }
			set { walk = value; }
		}

		public double[] PedClr
		{
			get { return pedClr; }
			set { pedClr = value; }
		}

		public bool[] StartUp
		{
			get { return startUp; }
			set { startUp = value; }
		}

		public bool[] MinRecalls
		{
			get { return minRcl; }
			set { minRcl = value; }
		}

		public bool[] MaxRecalls
		{
			get { return maxRcl; }
			set { maxRcl = value; }
		}

		public bool[] PedRecalls
		{
			get { return pedRcl; }
			set { pedRcl = value; }
		}

		public bool[] SoftRecall
		{
			get { return softRcl; }
			set { softRcl = value; }
		}

		public bool[] DualEntry
		{
			get { return dual; }
			set { dual = value; }
		}

		public bool[] NSETypeRecall
		{
			get { return nseRecall; }
			set { nseRecall = value; }
		}

		public int[] BalanceMaxSpeed
		{
			get { return balMaxSpeed; }
			set { balMaxSpeed = value; }
		}

		public VarsBasic()
		{
			sigName = new string[16];
			for (int q = 0; q < sigName.Length; q++)
				sigName[q] = "";

			sigGrNum = new int[16];
			minGreen = new double[16];
			vehExt = new double[16];
			max1 = new double[16];
			yellow = new double[16];
			redClr = new double[16];
			pedPhase = new int[16];
			walk = new double[16];
			pedClr = new double[16];
			startUp = new bool[16];
			minRcl = new bool[16];
			maxRcl = new bool[16];
			pedRcl = new bool[16];
			softRcl = new bool[16];
			nseRecall = new bool[16];
			dual = new bool[16];
			balMaxSpeed = new int[16];
		}

		public void Copy(VarsBasic src)
		{
			// Each array is cloned so later edits to src do not reach this instance; since the
			// elements are value types or strings, the copy is fully independent. A null array on
			// src throws here.
			sigName = (string[])src.SignalGroupName.Clone();
			sigGrNum = (int[])src.SigGrNum.Clone();
			minGreen = (double[])src.MinGreen.Clone();
			vehExt = (double[])src.VehExt.Clone();
			max1 = (double[])src.Max1.Clone();
			yellow = (double[])src.Yellow.Clone();
			redClr = (double[])src.RedClr.Clone();
			pedPhase = (int[])src.PedPhase.Clone();
			walk = (double[])src.Walk.Clone();
			pedClr = (double[])src.PedClr.Clone();
			startUp = (bool[])src.StartUp.Clone();
			minRcl = (bool[])src.MinRecalls.Clone();
			maxRcl = (bool[])src.MaxRecalls.Clone();
			pedRcl = (bool[])src.PedRecalls.Clone();
			softRcl = (bool[])src.SoftRecall.Clone();
			nseRecall = (bool[])src.NSETypeRecall.Clone();
			dual = (bool[])src.DualEntry.Clone();
			balMaxSpeed = (int[])src.BalanceMaxSpeed.Clone();
		}

		#region Methods, File I/O (public, override)
		public override void readFromFile(Reader reader)
		{
			// Clearing first means any slot the reader does not set holds a zero, false or null
			// default instead of the previous load's value.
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
			Array.Clear(sigGrNum, 0, sigGrNum.Length);
			// Array.Clear leaves the names null, not the empty strings the constructor stores.
			Array.Clear(sigName, 0, sigName.Length);
			Array.Clear(minGreen, 0, minGreen.Length);
			Array.Clear(vehExt, 0, vehExt.Length);
			Array.Clear(max1, 0, max1.Length);
			Array.Clear(yellow, 0, yellow.Length);
			Array.Clear(redClr, 0, redClr.Length);
			Array.Clear(pedPhase, 0, pedPhase.Length);
			Array.Clear(walk, 0, walk.Length);
			Array.Clear(pedClr, 0, pedClr.Length);
			Array.Clear(startUp, 0, startUp.Length);
			Array.Clear(minRcl, 0, minRcl.Length);
			Array.Clear(maxRcl, 0, maxRcl.Length);
			Array.Clear(pedRcl, 0, pedRcl.Length);
			Array.Clear(softRcl, 0, softRcl.Length);
			Array.Clear(nseRecall, 0, nseRecall.Length);
			Array.Clear(dual, 0, dual.Length);
			Array.Clear(balMaxSpeed, 0, balMaxSpeed.Length);
		}

		#endregion

		#region Additional methods
		/// <summary>
		/// Returns the 1-based slot of the first entry equal to gNum, or -1; zero never matches, so
		/// gNum 0 always gives -1. With sigGrNum starting {0, 5, 5}, gNum 5 returns 2. The loop
		/// reads 16 slots, so a shorter array set through SigGrNum throws.
		/// </summary>
		public int GetPhaseIndexFromSignalGroupNumber(int gNum)
		{
			for (int i = 0; i < 16; i++)
			{
				int n = sigGrNum[i];
				if (n == gNum && n != 0)
					return i + 1;
			}
			return -1;
		}

		/// <summary>
		/// Same search over pedPhase: with pedPhase[3] = 8 and no earlier 8, gNum 8 returns 4.
		/// </summary>
		public int GetPhaseIndexFromPedSignalGroupNumber(int gNum)
		{
			for (int i = 0; i < 16; i++)
			{
				int n = pedPhase[i];
				if (n == gNum && n != 0)
					return i + 1;
			}
			return -1;
		}

		/// <summary>
		/// Counts only positive numbers, while the lookups accept any nonzero one: {3, -1, 0, 7}
		/// counts 2.
		/// </summary>
		public int GetNumberofSGs()
		{
			int Num = 0;
			foreach (int t in SigGrNum)
			{
				if (t > 0)
					Num++;
			}
			return Num;
		}

		/// <summary>
		/// index is 0-based, so a result from the lookups above needs 1 subtracted first; yellow
		/// 4.0 and red clearance 1.5 give 5.5.
		/// </summary>
		public double getClearance(int index)
		{
			return Yellow[index] + RedClr[index];
		}
		#endregion

		/// <summary>
		/// Every array below is indexed by the same phase slot, 0 to 15.
		/// </summary>
		private int[] sigGrNum;
		private string[] sigName;
		private double[] minGreen;
		private double[] vehExt;
		private double[] max1;
		private double[] yellow;
		private double[] redClr;
		private int[] pedPhase;
		private double[] walk;
		private double[] pedClr;
		private bool[] startUp;
		private bool[] minRcl;
		private bool[] maxRcl;
		private bool[] pedRcl;
		private bool[] softRcl;
		private bool[] nseRecall;
		private bool[] dual;
		private int[] balMaxSpeed;
	}
}
