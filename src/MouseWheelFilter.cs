using System;
using System.Windows.Forms;

namespace RenreTor
{
    #region MouseWheelFilter class
    /// <summary>
    /// Filter to intercept mouse scrollwheel messages
    /// </summary>
    public class MouseWheelFilter : IMessageFilter
    {
        /// <summary>
        /// Base scrollbar object
        /// </summary>
        protected VScrollBar scrollBar;
        /// <summary>
        /// Wheel scrolling is handled only while this panel, one of its children or one of their
        /// children has focus.
        /// </summary>
        protected Panel panel;

        /// <summary>
        /// Message component to filter
        /// </summary>
        protected int WM_MOUSEWHEEL = 0x020A;

        /// <summary>
        /// Constructor.  Initializes scrollBar to baseObj.
        /// </summary>
        /// <param name="baseObj">scrollbar object to base filter upon</param>
        /// <param name="basePnl">panel whose focus enables the filter</param>
        public MouseWheelFilter(VScrollBar baseObj, Panel basePnl)
        {
            this.scrollBar = baseObj;
            panel = basePnl;
        }

        /// <summary>
        /// Implement IMessageFilter to capture mouse wheel messages before .Net passes them onto objects
        /// </summary>
        /// <param name="m">Win32 API Message</param>
        /// <returns>true if the message was handled, false otherwise</returns>
        public virtual bool PreFilterMessage(ref Message m)
        {

            // Nothing is swallowed unless the scroll bar is shown. A null scroll bar or panel lets
            // every message through.
            if ((scrollBar != null && scrollBar.Visible && panel != null))
            {
                // Kept so that a failed assignment can be undone in the catch block.
                int oldValue = scrollBar.Value;

                try
                {
                    // The focus search goes two levels deep. A focused control nested deeper does
                    // not count.
                    if(!panel.Focused)
                    {
                        bool hasFocus = false;
                        for (int i = 0; i < panel.Controls.Count; i++)
                        {
                            if (panel.Controls[i] != null)
                            {
                                if (panel.Controls[i].Focused)
                                {
                                    hasFocus = true;
                                    break;
                                }
                                for (int j = 0; j < panel.Controls[i].Controls.Count; j++)
                                {
                                    if (panel.Controls[i].Controls[j] != null && panel.Controls[i].Controls[j].Focused)
                                    {
                                        hasFocus = true;
                                        // Setting both counters to their limits ends the inner and
                                        // outer loops, acting as a double break.
                                        j = panel.Controls[i].Controls.Count;
                                        i = panel.Controls.Count;
                                    }
                                }
                            }
                        }
                        if(!hasFocus) return false;
                    }
                    // The focus test above runs for every message, not only wheel messages.
                    // Returning false passes the message on.
                    if (m.Msg == WM_MOUSEWHEEL)
                    {
                        // WParam contains the high bit short which contains the number of lines to scroll by
                        int delta = (short)(m.WParam.ToInt64() >> 16);

                        // Returning true for a zero delta swallows the message and also avoids
                        // dividing by zero below.
                        if (delta == 0)
                            return true;

                        int lineScroll = SystemInformation.MouseWheelScrollLines;
                        // delta / |delta| keeps only the sign, so any wheel amount moves by
                        // SmallChange × lines. A positive delta (wheel away from the user) lowers
                        // Value. Example: SmallChange 5 and 3 lines give 15 per message.
                        int newVal = this.scrollBar.Value - ((delta / Math.Abs(delta)) * this.scrollBar.SmallChange * lineScroll);
                        // The upper clamp is Maximum − LargeChange, the value at which the last
                        // page is showing. Example: Maximum 100 and LargeChange 20 give 80.
                        int maxVal = this.scrollBar.Maximum - this.scrollBar.LargeChange;

                        if (newVal > maxVal)
                            newVal = maxVal;
                        if (newVal < this.scrollBar.Minimum)
                            newVal = this.scrollBar.Minimum;
                        this.scrollBar.Value = newVal;
                        
                        // Returning true stops the message from reaching the focused control, so
                        // that control does not scroll as well.
                        return true;
                    }
                }
                catch
                {
                    try 
                    {
                        // Restore the old value. A second failure is ignored and the message goes
                        // on unhandled.
                        scrollBar.Value = oldValue;
                    }
                    catch{}
                    return false;
                }
                return false;
            }
            return false;
        }
    }
    #endregion
}
