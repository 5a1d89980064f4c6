/*
 * Describes one horizontal band of a panel by its start and end y coordinates. It draws a blue
 * line along the band's lower edge and tests whether a mouse y position falls inside the band.
 */
using System.Windows.Forms;
using System.Drawing;

namespace RenreTor
{
    public class Ring
    {
        public int Number;
        public int StartLocation;
        public int EndLocation;
        RingBarrier RB;

        public Ring(int yLoc, int yLoc2, int ringNum, RingBarrier rb)
        {
            StartLocation = yLoc;
            EndLocation = yLoc2;
            Number = ringNum;
            RB = rb;
        }

        public void Draw(Panel p, Graphics g)
        {
            using (Pen caPen = new Pen(Color.Blue, 1))
                g.DrawLine(caPen, new Point(0, EndLocation), new Point(p.Width, EndLocation));
        }

        public bool SelectRingByMPos(int mPosY)
        {
            // Both bounds are inclusive: with StartLocation 10 and EndLocation 40, y values of 10
            // and 40 return true and 41 returns false.
            if (mPosY >= StartLocation && mPosY <= EndLocation)
                return true;
            return false;
        }
    }
}
