/*
 * Draws a blue vertical line whose bottom follows the ring grid. SynchYEndLocation finds the last
 * ring holding a positive sequence cell, Draw renders the line at EndLocationX down to that depth,
 * and SelectBarrierByMPos hit-tests a mouse x against the inclusive start–end range.
 */
using System.Windows.Forms;
using System.Drawing;

namespace RenreTor
{
	public class Barrier
	{
		public int Number;
		public int StartLocationX;
		public int EndLocationX;
		public int Max;
		public int EndLocationY;

		RingBarrier RB;

		public Barrier(int xLoc, int xLoc2, int yLoc2, int barNum, RingBarrier rb)
		{
			StartLocationX = xLoc;
			EndLocationX = xLoc2;
			EndLocationY = yLoc2;
			Number = barNum;
			RB = rb;
		}

		// end the barrier line below the lowest ring that holds a value
		public void SynchYEndLocation()
		{
			int lastRing = -1;
			foreach (Ring r in RB.RingList)
			{
				if (r.Number < lastRing) continue;

				for (int col = 0; col < 16; col++)
				{
					if (RB.Sequence != null)
					{
						int val = 0;
						RB.Sequence.getCell(r.Number, col, ref val);
						if (val > 0)
						{
							lastRing = r.Number;
							break;
						}
					}
				}
			}
			// If no cell is positive, lastRing stays -1 and EndLocationY becomes 0. If ring 2 is
			// the last with a value, the line ends at 3 * RingHeight.
			EndLocationY = (lastRing + 1) * RB.RingHeight;
		}

		public void Draw(Panel p, Graphics g)
		{
			using (Pen pen = new Pen(Color.Blue, 1f))
				g.DrawLine(pen, new Point(EndLocationX, 0), new Point(EndLocationX, EndLocationY));
		}

		public bool SelectBarrierByMPos(int mPosX)
		{
			return mPosX >= StartLocationX && mPosX <= EndLocationX;
		}
	}
}
