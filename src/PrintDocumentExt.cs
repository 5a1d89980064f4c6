/*
 * Extends PrintDocument with drawing helpers that clip against a band running from the top field
 * down to the bottom of the graphics clip area. The text and rectangle helpers return true only
 * when an item would straddle the bottom edge, which the caller can treat as a signal to start a
 * new page. Items that begin above top or lie wholly below the bottom are skipped and return
 * false. OnBeginPrint zeroes pageNum at the start of each print job.
 */
using System.Drawing.Printing;
using System.Drawing;

namespace RenreTor
{
    public class PrintDocumentExt : PrintDocument
    {
        public float Offset = 0.0f; //hundredths of an inch
        /// <summary>
        /// Upper edge of the printable band; anything starting above it is not drawn.
        /// </summary>
        public float top;
        public int pageNum;

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            base.OnBeginPrint(e);
            this.pageNum = 0;
        }

        public bool DrawText(string str, float row, float column, Graphics g, Font f)
        {
            // Example: with a bottom of 1000 and a font height of 20, row 990 ends at 1010, past
            // the edge, so true is returned and nothing is drawn.
            if (row < g.ClipBounds.Bottom && (row + f.Height) > g.ClipBounds.Bottom)
                return true;

            if (row < top || (row + f.Height) > g.ClipBounds.Bottom)
                return false;

            g.DrawString(str, f, Brushes.Black, column, row);
            
            return false;
        }

        public bool DrawLine(Point p1, Point p2, Graphics g)
        {
            // Lines are clipped only at top, by moving an end point down to it; the bottom edge is
            // not checked, and false is returned in every case.
            if (p1.Y < top && p2.Y < top)
                return false;
            if (p1.Y < top)
                p1.Y = (int)top;
            if (p2.Y < top)
                p2.Y = (int)top;
            g.DrawLine(Pens.Black, p1, p2);

            return false;
        }

        public bool FillRectangle(float row, int column, int width, int height, Graphics g)
        {
            if (row < g.ClipBounds.Bottom && (row + height) > g.ClipBounds.Bottom)
                return true;

            if (row < top || (row + height) > g.ClipBounds.Bottom)
                return false;

            g.FillRectangle(Brushes.Black, new Rectangle(column, (int)row, width, height));
            
            return false;
        }
        /// <summary>
        /// Uses the same two tests as DrawRectangle, but returns nothing, so the caller gets no
        /// straddle signal.
        /// </summary>
        public void ShadeRectangle(float row, int column, int width, int height, Graphics g)
        {
            if (row < g.ClipBounds.Bottom && (row + height) > g.ClipBounds.Bottom)
                return;
            if (row < top || (row + height) > g.ClipBounds.Bottom)
                return;
            g.FillRectangle(Brushes.LightGray, new Rectangle(column, (int)row, width, height));
            return;
        }
        public bool DrawRectangle(float row, int column, int width, int height, Graphics g)
        {
            if (row < g.ClipBounds.Bottom && (row + height) > g.ClipBounds.Bottom)
                return true;

            if (row < top || (row + height) > g.ClipBounds.Bottom)
                return false;

            g.DrawRectangle(Pens.Black, new Rectangle(column, (int)row, width, height));

            return false;
        }
    }
}
