// Stand-in for the ObjectListView control (BrightIdeasSoftware), which no registry here serves.
// It holds only the members that TorrentFetcher's main form calls, written from those callers:
// rows built from model objects by reflection, FormatRow, sorting, grouping and selection.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public delegate object GroupKeyGetterDelegate(object rowObject);

    public delegate string GroupKeyToTitleConverterDelegate(object groupKey);

    public delegate string AspectToStringConverterDelegate(object value);

    public class FormatRowEventArgs : EventArgs
    {
        public FormatRowEventArgs(object model, ListViewItem item)
        {
            Model = model;
            Item = item;
        }

        public object Model { get; private set; }

        public ListViewItem Item { get; private set; }
    }

    public class OLVColumn : ColumnHeader
    {
        public string AspectName { get; set; }

        public AspectToStringConverterDelegate AspectToStringConverter { get; set; }

        public GroupKeyGetterDelegate GroupKeyGetter { get; set; }

        public GroupKeyToTitleConverterDelegate GroupKeyToTitleConverter { get; set; }

        public bool FillsFreeSpace { get; set; }

        public Font HeaderFont { get; set; }

        /// <summary>
        /// Reads AspectName only as one public property of the model, and a name that matches none
        /// throws NullReferenceException here; ObjectListView also follows dotted paths and accepts
        /// fields and methods.
        /// </summary>
        public object GetValue(object model)
        {
            return model.GetType().GetProperty(AspectName).GetValue(model, null);
        }

        public string GetStringValue(object model)
        {
            var value = GetValue(model);
            return AspectToStringConverter != null ? AspectToStringConverter(value) : Convert.ToString(value);
        }

        public object GetGroupKey(object model)
        {
            return GroupKeyGetter != null ? GroupKeyGetter(model) : GetValue(model);
        }

        public string ConvertGroupKeyToTitle(object groupKey)
        {
            return GroupKeyToTitleConverter != null ? GroupKeyToTitleConverter(groupKey) : Convert.ToString(groupKey);
        }
    }

    public class ObjectListView : ListView, ISupportInitialize
    {
        private readonly List<OLVColumn> allColumns = new List<OLVColumn>();
        private List<object> objects = new List<object>();
        private OLVColumn sortColumn;
        private SortOrder sortOrder = SortOrder.None;

        public event EventHandler<FormatRowEventArgs> FormatRow;

        public List<OLVColumn> AllColumns
        {
            get { return allColumns; }
        }

        public bool ShowItemCountOnGroups { get; set; }

        /// <summary>
        /// Only stored in this stub, which orders the rows inside each group by the sort column;
        /// ObjectListView, with this on, orders them by the primary column.
        /// </summary>
        public bool SortGroupItemsByPrimaryColumn { get; set; }

        /// <summary>
        /// TintSortColumn and the Use flags below are only stored here and change no drawing,
        /// whereas ObjectListView tints the sorted column and restyles hot and selected rows with
        /// them.
        /// </summary>
        public bool TintSortColumn { get; set; }

        public bool UseExplorerTheme { get; set; }

        public bool UseHotItem { get; set; }

        public bool UseTranslucentHotItem { get; set; }

        public bool UseTranslucentSelection { get; set; }

        public int SelectedIndex
        {
            get { return SelectedIndices.Count > 0 ? SelectedIndices[0] : -1; }
        }

        public object SelectedObject
        {
            get { return SelectedIndex == -1 ? null : GetModelObject(SelectedIndex); }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public object GetSelectedObject()
        {
            return SelectedObject;
        }

        public object GetModelObject(int index)
        {
            return Items[index].Tag;
        }

        public void SetObjects(IEnumerable collection)
        {
            objects = collection.Cast<object>().ToList();
            BuildList();
        }

        public void Sort(OLVColumn column, SortOrder order)
        {
            sortColumn = column;
            sortOrder = order;
            BuildList();
        }

        public void RefreshObject(object model)
        {
            foreach (ListViewItem item in Items)
            {
                if (item.Tag == model) FillItem(item);
            }
        }

        /// <summary>
        /// Rebuilds every row in the sort column's order and, with ShowGroups on, puts the rows
        /// into groups keyed by that column, ordered by key in the same direction.
        /// </summary>
        private void BuildList()
        {
            IEnumerable<object> rows = objects;
            if (sortColumn != null)
            {
                rows = sortOrder == SortOrder.Descending
                           ? rows.OrderByDescending(sortColumn.GetValue, Comparer<object>.Default)
                           : rows.OrderBy(sortColumn.GetValue, Comparer<object>.Default);
            }
            var items = rows.Select(model => FillItem(new ListViewItem {Tag = model})).ToArray();

            BeginUpdate();
            Items.Clear();
            Groups.Clear();
            if (sortColumn != null && ShowGroups)
            {
                var groups = items.GroupBy(item => sortColumn.GetGroupKey(item.Tag));
                groups = sortOrder == SortOrder.Descending
                             ? groups.OrderByDescending(g => g.Key, Comparer<object>.Default)
                             : groups.OrderBy(g => g.Key, Comparer<object>.Default);
                foreach (var rowsOfKey in groups)
                {
                    var title = sortColumn.ConvertGroupKeyToTitle(rowsOfKey.Key);
                    if (ShowItemCountOnGroups) title += " (" + rowsOfKey.Count() + " items)";
                    var group = Groups.Add(Convert.ToString(rowsOfKey.Key), title);
                    foreach (var item in rowsOfKey) item.Group = group;
                }
            }
            Items.AddRange(items);
            EndUpdate();
        }

        private ListViewItem FillItem(ListViewItem item)
        {
            for (var i = 0; i < Columns.Count; i++)
            {
                var text = ((OLVColumn) Columns[i]).GetStringValue(item.Tag);
                if (i < item.SubItems.Count) item.SubItems[i].Text = text;
                else item.SubItems.Add(text);
                item.SubItems[i].ForeColor = ForeColor;
                item.SubItems[i].BackColor = BackColor;
            }
            if (FormatRow != null) FormatRow(this, new FormatRowEventArgs(item.Tag, item));
            return item;
        }

        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            base.OnColumnClick(e);
            var column = (OLVColumn) Columns[e.Column];
            Sort(column,
                 column == sortColumn && sortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending);
        }

        /// <summary>
        /// Only the first column marked FillsFreeSpace takes the spare width here; ObjectListView
        /// shares it among every such column.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            var fill = Columns.OfType<OLVColumn>().FirstOrDefault(column => column.FillsFreeSpace);
            if (fill == null) return;
            var others = Columns.Cast<ColumnHeader>().Where(column => column != fill).Sum(column => column.Width);
            fill.Width = Math.Max(0, ClientSize.Width - others);
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawItem(e);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawSubItem(e);
        }
    }
}
