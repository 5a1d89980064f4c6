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
        protected VScrollBar obj;
        protected Panel pObj;

        /// <summary>
        /// Message component to filter
        /// </summary>
        protected int WM_MOUSEWHEEL = 0x020A;

        /// <summary>
        /// Constructor.  Initializes obj to baseObj.
        /// </summary>
        /// <param name="baseObj">scrollbar object to base filter upon</param>
        /// <param name="basePnl">panel whose focus enables the filter</param>
        public MouseWheelFilter(VScrollBar baseObj, Panel basePnl)
        {
            this.obj = baseObj;
            pObj = basePnl;
        }

        /// <summary>
        /// Implement IMessageFilter to capture mouse wheel messages before .Net passes them onto objects
        /// </summary>
        /// <param name="m">Win32 API Message</param>
        /// <returns>true if the message was handled, false otherwise</returns>
        public virtual bool PreFilterMessage(ref Message m)
        {

            if ((obj != null && obj.Visible && pObj != null))
            {
                int oldValue = obj.Value;

                try
                {
                    if(!pObj.Focused)
                    {
                        bool hasFocus = false;
                        for (int i = 0; i < pObj.Controls.Count; i++)
                        {
                            if (pObj.Controls[i] != null)
                            {
                                if (pObj.Controls[i].Focused)
                                {
                                    hasFocus = true;
                                    break;
                                }
                                for (int j = 0; j < pObj.Controls[i].Controls.Count; j++)
                                {
                                    if (pObj.Controls[i].Controls[j] != null && pObj.Controls[i].Controls[j].Focused)
                                    {
                                        hasFocus = true;
                                        j = pObj.Controls[i].Controls.Count;
                                        i = pObj.Controls.Count;
                                    }
                                }
                            }
                        }
                        if(!hasFocus) return false;
                    }
                    if (m.Msg == WM_MOUSEWHEEL)
                    {
                        // WParam contains the high bit short which contains the number of lines to scroll by
                        int delta = (short)(m.WParam.ToInt64() >> 16);

                        if (delta == 0)
                            return true;

                        int lineScroll = SystemInformation.MouseWheelScrollLines;
                        int newVal = this.obj.Value - ((delta / Math.Abs(delta)) * this.obj.SmallChange * lineScroll);
                        int maxVal = this.obj.Maximum - this.obj.LargeChange;

                        if (newVal > maxVal)
                            newVal = maxVal;
                        if (newVal < this.obj.Minimum)
                            newVal = this.obj.Minimum;
                        this.obj.Value = newVal;
                        
                        return true;
                    }
                }
                catch
                {
                    try 
                    {
                        obj.Value = oldValue;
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
