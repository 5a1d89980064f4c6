using System;
using System.Windows.Forms;

namespace RenreTor
{
    #region GUI DataGridView Class

    /// <summary>
    /// Subtype of DataGridView that does not allow the DataGridView event handlers
    /// to silently terminate execution when execption is thrown
    /// </summary>
    public class DataGridViewExt : DataGridView
    {
        #region User defined accessors and fields
        /// <summary>
        /// Public field that nothing in this class reads or writes.
        /// </summary>
        public int rowHeaderHeight;
        #endregion

        #region Event Declarations
        /// <summary>
        /// No execption handlers Leave event
        /// </summary>
        public event EventHandler OnLeaveExt;
        
        /// <summary>
        /// No exception handlers LostFocus event
        /// </summary>
        public event EventHandler OnLostFocusExt;
        
        /// <summary>
        /// No exception handlers GotFocus event
        /// </summary>
        public event EventHandler OnGotFocusExt;
        
        /// <summary>
        /// No exception handlers MouseDoubleClick event
        /// </summary>
        public event MouseEventHandler OnMouseDoubleClickExt;
        
        /// <summary>
        /// No exception handlers ColumnHeaderDoubleCLickExt event
        /// </summary>
        public event DataGridViewCellMouseEventHandler OnColumnHeaderMouseDoubleClickExt;
        
        /// <summary>
        /// DataGridViewExt constructor
        /// </summary>
        public DataGridViewExt() : base()
        {
            // Each Ext event gets an empty handler here so it is never null. The _On methods raise
            // the events without a null check and would throw NullReferenceException if no
            // subscriber existed.
            OnLeaveExt += new EventHandler(DataGridViewExt_OnLeaveExt);
            OnLostFocusExt += new EventHandler(DataGridViewExt_OnLostFocusExt);
            OnGotFocusExt += new EventHandler(DataGridViewExt_OnGotFocusExt);
            OnMouseDoubleClickExt += new MouseEventHandler(DataGridViewExt_OnMouseDoubleClickExt);
            OnColumnHeaderMouseDoubleClickExt += new DataGridViewCellMouseEventHandler(DataGridViewExt_OnColumnHeaderMouseDoubleClickExt);
        }       
        #endregion

        #region Methods
        /// <summary>
        /// Override Leave event.
        /// </summary>
        /// <param name="e">EventArgs</param>
        public void _OnLeave(EventArgs e) { OnLeaveExt(this, e); }
        /// <summary>
        /// Override LostFocus event.
        /// </summary>
        /// <param name="e">EventArgs</param>
        public void _OnLostFocus(EventArgs e)    { OnLostFocusExt(this, e); }
        
        /// <summary>
        /// Override GotFocus event.
        /// </summary>
        /// <param name="e">EventArgs</param>
        public void _OnGotFocus(EventArgs e)    { OnGotFocusExt(this, e);  }
                
        /// <summary>
        /// Override MouseDoubleClick event
        /// </summary>
        /// <param name="e">EventArgs</param>
        public void _OnMouseDoubleClick(MouseEventArgs e) 
        {
            // Exceptions thrown by subscribers are not caught here. They propagate out of the
            // OnMouseDoubleClick override instead of being absorbed.
            OnMouseDoubleClickExt(this, e);
        }

        /// <summary>
        /// Override ColumnMouseDoubleClick event
        /// </summary>
        /// <param name="e">EventArgs</param>
        public void _OnColumnHeaderMouseDoubleClick(DataGridViewCellMouseEventArgs e)
        {
            OnColumnHeaderMouseDoubleClickExt(this, e);
        }

        /// <summary>
        /// OnLeave event
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnLeave(EventArgs e)
        {
            // base.OnLeave is not called, so handlers attached to the standard Leave event never
            // run for this grid. Only OnLeaveExt subscribers see it.
            _OnLeave(e);
        }
        
        /// <summary>
        /// OnLostFocus event
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnLostFocus(EventArgs e)
        {
            // Base first, so standard LostFocus handlers run before OnLostFocusExt subscribers.
            base.OnLostFocus(e);
            _OnLostFocus(e);
        }
            
        /// <summary>
        /// OnGotFocus event
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnGotFocus(EventArgs e)
        {
            // Same order as OnLostFocus: standard GotFocus handlers run, then OnGotFocusExt
            // subscribers.
            base.OnGotFocus(e);
            _OnGotFocus(e);
        }

        /// <summary>
        /// OnMouseDoubleClick event
        /// </summary>
        /// <param name="e">Mouse EventArgs</param>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            // Standard MouseDoubleClick handlers run before OnMouseDoubleClickExt subscribers.
            base.OnMouseDoubleClick(e);

            _OnMouseDoubleClick(e);
        }

        /// <summary>
        /// OnColumnMouseDoubleClick event
        /// </summary>
        /// <param name="e">DataGridViewCellMouseEventArgs</param>
        protected override void OnColumnHeaderMouseDoubleClick(DataGridViewCellMouseEventArgs e)
        {
            // Standard ColumnHeaderMouseDoubleClick handlers run before
            // OnColumnHeaderMouseDoubleClickExt subscribers.
            base.OnColumnHeaderMouseDoubleClick(e);
            _OnColumnHeaderMouseDoubleClick(e);
        }

        /// <summary>
        /// LeaveExt event implementatioin
        /// </summary>
        /// <param name="sender">object sending the event</param>
        /// <param name="e">EventArgs</param>
        protected void DataGridViewExt_OnLeaveExt(object sender, EventArgs e) { }
        
        /// <summary>
        /// LostFocusExt event implementation
        /// </summary>
        /// <param name="sender">object sending LostFocusExt event</param>
        /// <param name="e">EventArgs</param>
        protected void DataGridViewExt_OnLostFocusExt(object sender, EventArgs e) { }

        /// <summary>
        /// Gotfocus event implementation
        /// </summary>
        /// <param name="sender">object sending GotFocusExt event</param>
        /// <param name="e">EventArgs</param>
        protected void DataGridViewExt_OnGotFocusExt(object sender, EventArgs e)  { }

        /// <summary>
        /// OnMouseDoubleClick event, placeholder only
        /// </summary>
        /// <param name="sender">object sending MouseDoubleClickExt event</param>
        /// <param name="e">MouseEventsArgs</param>
        protected void DataGridViewExt_OnMouseDoubleClickExt(object sender, MouseEventArgs e) { }

        /// <summary>
        /// Column mouse double click event
        /// </summary>
        protected void DataGridViewExt_OnColumnHeaderMouseDoubleClickExt(object sender, DataGridViewCellMouseEventArgs e)
        {
        }

        #endregion
        
    }
    #endregion
}
