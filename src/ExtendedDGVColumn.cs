using System.Collections.Generic;
using System.Windows.Forms;

namespace RenreTor
{
    /// <summary>
    /// Grid column whose cells are <see cref="ExtendedDGVCell"/>s.
    /// </summary>
    public class ExtendedDGVColumn : DataGridViewColumn
    {
        /// <summary>
        /// Creates a column with an <see cref="ExtendedDGVCell"/> as cell template.
        /// </summary>
        public ExtendedDGVColumn() : base(new ExtendedDGVCell()) { }
    }

    /// <summary>
    /// Text cell holding the items picked in the table's drop-down list (signal groups,
    /// or one text choice). The cell Value is the text of the picked items in list order,
    /// separated by commas without blanks, e.g. "2,6,D3" ("" when nothing is picked),
    /// the same format the tables write with setValue and parse with GetCellValue.
    /// </summary>
    public class ExtendedDGVCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// Returns the items held in the cell (the comma separated parts of its text, as strings).
        /// </summary>
        public List<object> GetSelected()
        {
            List<object> list = new List<object>();
            if (Value != null)
                foreach (string s in Value.ToString().Split(','))
                    if (s.Trim().Length > 0)
                        list.Add(s.Trim());
            return list;
        }

        /// <summary>
        /// Puts the selected items of a multi-select list into the cell, in list order.
        /// </summary>
        /// <param name="selected">The selected items of the list.</param>
        /// <param name="items">All items of the list.</param>
        public void SetSelected(ListBox.SelectedObjectCollection selected, ListBox.ObjectCollection items)
        {
            List<string> list = new List<string>();
            foreach (object o in items)
                if (selected.Contains(o))
                    list.Add(o.ToString());
            Value = string.Join(",", list.ToArray());
        }

        /// <summary>
        /// Puts the selected item of a single-select list into the cell as text ("" if none).
        /// </summary>
        /// <param name="selected">The selected items of the list.</param>
        /// <param name="items">All items of the list.</param>
        public void SetTextSelected(ListBox.SelectedObjectCollection selected, ListBox.ObjectCollection items)
        {
            Value = selected.Count > 0 ? selected[0].ToString() : "";
        }

        /// <summary>
        /// Renumbers a signal group held in the cell. A signal group without number is held
        /// as "D" + (index + 1), as the drop-down list shows it.
        /// </summary>
        /// <param name="prev">The previous number of the signal group (0 or -1: none).</param>
        /// <param name="SG">The new number (-1: no number any more, 0: removed).</param>
        /// <param name="index">The position of the signal group in the list of signal groups.</param>
        public void validate(int prev, int SG, int index)
        {
            string d = "D" + (index + 1);
            List<object> list = GetSelected();
            int i = list.IndexOf(prev > 0 ? prev.ToString() : d);
            if (i < 0)
                return;
            if (SG > 0)
                list[i] = SG.ToString();
            else if (SG == -1)
                list[i] = d;
            else
                list.RemoveAt(i);
            Value = string.Join(",", list.ConvertAll(o => o.ToString()).ToArray());
        }
    }
}
