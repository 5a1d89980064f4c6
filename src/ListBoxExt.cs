using System;
using System.Windows.Forms;

namespace RenreTor
{
    /// <summary>
    /// A ListBox that re-raises Leave, LostFocus, GotFocus, MouseDoubleClick and MouseClick through
    /// its own *Ext events, each after the base handler has run.
    /// </summary>
    public class ListBoxExt : System.Windows.Forms.ListBox
    {
        public int[] collectionMap;

        public int[] CollectionMap
        {
            get { return collectionMap; }
            set { collectionMap = value; }
        }

        public ListBoxExt()
        {
            // Each event gets an empty handler here so the _On* methods can invoke it without a
            // null check. Without these, raising an event that has no subscribers throws
            // NullReferenceException.
            OnLeaveExt += new EventHandler(ListBoxExt_OnLeaveExt);
            OnLostFocusExt += new EventHandler(ListBoxExt_OnLostFocusExt);
            OnGotFocusExt += new EventHandler(ListBoxExt_OnGotFocusExt);
            OnMouseDoubleClickExt += new MouseEventHandler(ListBoxExt_OnMouseDoubleClickExt);
            OnMouseClickExt += new MouseEventHandler(ListBoxExt_OnMouseClickExt);
        }

        public event EventHandler OnLeaveExt;
        public event EventHandler OnLostFocusExt;
        public event EventHandler OnGotFocusExt;
        public event MouseEventHandler OnMouseDoubleClickExt;
        public event MouseEventHandler OnMouseClickExt;
        public void _OnLeave(EventArgs e)
        {
            this.OnLeaveExt(this, e);
        }

        public void _OnLostFocus(EventArgs e)
        {
            this.OnLostFocusExt(this, e);
        }

        public void _OnGotFocus(EventArgs e)
        {
            this.OnGotFocusExt(this, e);
        }

        public void _OnMouseDoubleClick(MouseEventArgs e)
        {
            this.OnMouseDoubleClickExt(this, e);
        }
        public void _OnMouseClick(MouseEventArgs e)
        {
            this.OnMouseClickExt(this, e);
        }

        protected override void OnLeave(System.EventArgs e)
        {
            base.OnLeave(e);
            _OnLeave(e);
        }

        protected override void OnLostFocus(System.EventArgs e)
        {
            base.OnLostFocus(e);
            _OnLostFocus(e);
        }
        protected override void OnGotFocus(System.EventArgs e)
        {
            base.OnGotFocus(e);
            _OnGotFocus(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            _OnMouseDoubleClick(e);
        }
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            _OnMouseClick(e);
        }

        protected void ListBoxExt_OnLeaveExt(object sender, EventArgs e)
        {
        }
        protected void ListBoxExt_OnLostFocusExt(object sender, EventArgs e)
        {
        }
        protected void ListBoxExt_OnGotFocusExt(object sender, EventArgs e)
        {
        }
        protected void ListBoxExt_OnMouseDoubleClickExt(object sender, MouseEventArgs e)
        {
        }
        protected void ListBoxExt_OnMouseClickExt(object sender, MouseEventArgs e)
        {
        }


    }

    /// <summary>
    /// An item collection whose Clear leaves one empty-string item behind, so Count is 1, not 0,
    /// after clearing. The constructor is private, so only this class can create one.
    /// </summary>
    public class objectListExt : System.Windows.Forms.ListBox.ObjectCollection
    {
        private objectListExt(ListBox owner)
            : base(owner)
        {
        }
        public override void Clear()
        {
            base.Clear();
            this.Add("");
        }
    }
}
