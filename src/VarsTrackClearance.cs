/*
 * Holds two track-clearance settings for each of noPres preemptions (10): an integer per
 * preemption and three lists of 16-flag permit arrays (vehicle, pedestrian, overlap). The
 * constructor fills every list with one zeroed array per preemption, but clear empties the lists
 * entirely, so after readFromFile the lists hold only what the reader adds. writeToFile passes
 * each list through fillList with the preemption count and width 16 before writing.
 */
using System;
using System.Resources;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenreTor
{
	public class VarsTrackClearance : Vars
	{
		public int[] TrackClearance1 
		{
			get { return trackClr1; }
			set { trackClr1 = value; }
		}

		public List<bool[]> TC1VehPermit
		{
			get { return tc1vehPermit; }
			set { tc1vehPermit = value; }
		}

		public List<bool[]> TC1PedPermit
		{
			get { return tc1pedPermit; }
			set { tc1pedPermit = value; }
		}

		public List<bool[]> TC1OvlPermit
		{
			get { return tc1ovlPermit; }
			set { tc1ovlPermit = value; }
		}

		public int[] TrackClearance2
		{
			get { return trackClr2; }
			set { trackClr2 = value; }
		}

		public List<bool[]> TC2VehPermit
		{
			get { return tc2vehPermit; }
			set { tc2vehPermit = value; }
		}

		public List<bool[]> TC2PedPermit
		{
			get { return tc2pedPermit; }
			set { tc2pedPermit = value; }
		}

		public List<bool[]> TC2OvlPermit
		{
			get { return tc2ovlPermit; }
			set { tc2ovlPermit = value; }
		}

		/// <summary>
		/// Read-only view of the shared static preemption count used for every array and list size.
		/// </summary>
		public int PreemptSize
		{
			get { return noPres; }
		}

		public VarsTrackClearance()
		{
			// These replace the arrays and lists the field initializers already created.
			trackClr1 = new int[noPres];
			tc1vehPermit = new List<bool []>();
			tc1pedPermit = new List<bool[]>();
			tc1ovlPermit = new List<bool[]>();
			trackClr2 = new int[noPres];
			tc2vehPermit = new List<bool[]>();
			tc2pedPermit = new List<bool[]>();
			tc2ovlPermit = new List<bool[]>();

			for (int k = 0; k < noPres; k++)
			{
				tc1vehPermit.Add(new bool[16]);
				tc1pedPermit.Add(new bool[16]);
				tc1ovlPermit.Add(new bool[16]);
				tc2vehPermit.Add(new bool[16]);
				tc2pedPermit.Add(new bool[16]);
				tc2ovlPermit.Add(new bool[16]);
			}
		}

		/// <summary>
		/// The lists are emptied and refilled with clones of src's arrays, so their counts follow
		/// src rather than noPres. Calling Copy with this object itself empties all six lists,
		/// because clearing them also empties the source.
		/// </summary>
		public void Copy(VarsTrackClearance src)
		{
			TrackClearance1 = (int[])src.TrackClearance1.Clone();
			TrackClearance2 = (int[])src.TrackClearance2.Clone();

			TC1VehPermit.Clear();
			TC1PedPermit.Clear();
			TC1OvlPermit.Clear();
			TC2VehPermit.Clear();
			TC2PedPermit.Clear();
			TC2OvlPermit.Clear();

			for (int k = 0; k < src.TC1VehPermit.Count; k++)
				TC1VehPermit.Add((bool[])src.TC1VehPermit[k].Clone());
			for (int k = 0; k < src.TC1PedPermit.Count; k++)
				TC1PedPermit.Add((bool[])src.TC1PedPermit[k].Clone());
			for (int k = 0; k < src.TC1OvlPermit.Count; k++)
				TC1OvlPermit.Add((bool[])src.TC1OvlPermit[k].Clone());
			for (int k = 0; k < src.TC2VehPermit.Count; k++)
				TC2VehPermit.Add((bool[])src.TC2VehPermit[k].Clone());
			for (int k = 0; k < src.TC2PedPermit.Count; k++)
				TC2PedPermit.Add((bool[])src.TC2PedPermit[k].Clone());
			for (int k = 0; k < src.TC2OvlPermit.Count; k++)
				TC2OvlPermit.Add((bool[])src.TC2OvlPermit[k].Clone());
		}

		#region methods
		public override void readFromFile(Reader reader)
		{
			this.clear();
			reader.read(this);
		}


		public override bool writeToFile(Writer writer)
		{
			// This runs before writer.write so the writer sees the lists after fillList has
			// handled them with noPres rows of 16.
			fillList(ref tc1vehPermit, noPres, 16);
			fillList(ref tc1pedPermit, noPres, 16);
			fillList(ref tc1ovlPermit, noPres, 16);
			fillList(ref tc2vehPermit, noPres, 16);
			fillList(ref tc2pedPermit, noPres, 16);
			fillList(ref tc2ovlPermit, noPres, 16);

			writer.write(this);
			return true;
		}


		public override void clear()
		{
			// The integer arrays keep their length and are zeroed, but the permit lists drop to
			// zero entries.
			Array.Clear(TrackClearance1, 0, TrackClearance1.Length);
			TC1VehPermit.Clear();
			TC1PedPermit.Clear();
			TC1OvlPermit.Clear();
			Array.Clear(TrackClearance2, 0, TrackClearance2.Length);
			TC2VehPermit.Clear();
			TC2PedPermit.Clear();
			TC2OvlPermit.Clear();
		}
		#endregion

		#region variables

		private int[] trackClr1 = new int[VarsTrackClearance.noPres];
		private List<bool[]> tc1vehPermit = new List<bool[]>();
		private List<bool[]> tc1pedPermit = new List<bool[]>();
		private List<bool[]> tc1ovlPermit = new List<bool[]>();
		private int[] trackClr2 = new int[VarsTrackClearance.noPres];
		private List<bool[]> tc2vehPermit = new List<bool[]>();
		private List<bool[]> tc2pedPermit = new List<bool[]>();
		private List<bool[]> tc2ovlPermit = new List<bool[]>();

		/// <summary>
		/// Static, so every instance shares the same size.
		/// </summary>
		private static int noPres = 10;
		#endregion
	}
}
