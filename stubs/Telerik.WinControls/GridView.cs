// Stands in for Telerik UI for WinForms (not served by any registry): the grid view, built on the
// plain DataGridView, with its columns, row and cell wrappers, filter, sort and group descriptors and
// the events the project handles. Written from the project's callers only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Telerik.WinControls.Data
{
    public enum FilterOperator { None, IsEqualTo, IsNotEqualTo }

    /// <summary>Keeps the rows whose PropertyName value matches Value.</summary>
    public class FilterDescriptor
    {
        public string PropertyName { get; set; }
        public FilterOperator Operator { get; set; }
        public object Value { get; set; }

        public bool Matches(object value)
        {
            bool equal = Equals(value, Value) || (value != null && Value != null && value.ToString() == Value.ToString());
            return Operator == FilterOperator.IsNotEqualTo ? !equal : Operator != FilterOperator.IsEqualTo || equal;
        }
    }

    public class SortDescriptor
    {
        public SortDescriptor(string propertyName, ListSortDirection direction) { PropertyName = propertyName; Direction = direction; }
        public string PropertyName { get; private set; }
        public ListSortDirection Direction { get; private set; }
    }

    public class SortDescriptorCollection : Collection<SortDescriptor>
    {
        internal event EventHandler Changed;

        public void Add(string propertyName, ListSortDirection direction) { Add(new SortDescriptor(propertyName, direction)); }

        protected override void InsertItem(int index, SortDescriptor item)
        {
            base.InsertItem(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>Groups rows by the values of the named properties.</summary>
    public class GroupDescriptor
    {
        public SortDescriptorCollection GroupNames { get; } = new SortDescriptorCollection();
    }

    public class GroupDescriptorCollection : Collection<GroupDescriptor>
    {
        internal event EventHandler Changed;

        protected override void InsertItem(int index, GroupDescriptor item)
        {
            base.InsertItem(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The items that share one group key.</summary>
    public class Group<T> : IEnumerable<T>
    {
        protected readonly List<T> items = new List<T>();

        public Group(object key) { Key = key; }
        public object Key { get; private set; }
        public int ItemCount { get { return items.Count; } }
        internal void Add(T item) { items.Add(item); }

        public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

namespace Telerik.WinControls.UI
{
    using Telerik.WinControls.Data;

    public enum ScrollState { AutoHide, AlwaysShow, AlwaysHide }

    public enum GridViewAutoSizeColumnsMode { None, Fill, Default = None }

    public enum RadGridViewNewRowEnterKeyMode { None, EnterMovesToNextCell, EnterMovesToNextRow }

    public enum GridUINotifyAction { Reset, DataChanged, StateChanged }

    public class TableViewDefinition
    {
    }

    /// <summary>A grid group; its rows always show, so Expand only marks it expanded.</summary>
    public class DataGroup : Group<GridViewRowInfo>
    {
        public DataGroup(object key) : base(key) { }
        public bool IsExpanded { get; private set; }
        public void Expand() { IsExpanded = true; }
    }

    public class GridViewColumn : DataGridViewColumn
    {
        private FilterDescriptor filterDescriptor;

        public GridViewColumn(DataGridViewCell cellTemplate, string name, string fieldName) : base(cellTemplate)
        {
            Name = name;
            FieldName = fieldName;
            HeaderText = name;
        }

        public string FieldName
        {
            get { return DataPropertyName; }
            set { DataPropertyName = value; }
        }

        public bool IsVisible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        public int MinWidth
        {
            get { return MinimumWidth; }
            set { MinimumWidth = Math.Max(2, value); }
        }

        public int MaxWidth { get; set; }
        public bool AllowSort { get; set; } = true;
        public bool StretchVertically { get; set; }

        public System.Drawing.ContentAlignment TextAlignment { get; set; }

        /// <summary>Setting it filters the rows of the grid again.</summary>
        public FilterDescriptor FilterDescriptor
        {
            get { return filterDescriptor; }
            set
            {
                filterDescriptor = value;
                (DataGridView as RadGridView)?.ApplyFilters();
            }
        }

        public void BestFit()
        {
            DataGridView?.AutoResizeColumn(Index);
        }
    }

    public class GridViewDataColumn : GridViewColumn
    {
        public GridViewDataColumn(DataGridViewCell cellTemplate, string name, string fieldName) : base(cellTemplate, name, fieldName) { }
    }

    public class GridViewTextBoxColumn : GridViewDataColumn
    {
        public GridViewTextBoxColumn() : this(null, null) { }
        public GridViewTextBoxColumn(string name, string fieldName) : base(new DataGridViewTextBoxCell(), name, fieldName) { }
    }

    public class GridViewCheckBoxColumn : GridViewDataColumn
    {
        public GridViewCheckBoxColumn() : this(null, null) { }
        public GridViewCheckBoxColumn(string name, string fieldName) : base(new DataGridViewCheckBoxCell(), name, fieldName) { }
    }

    public class GridViewDateTimeColumn : GridViewDataColumn
    {
        public GridViewDateTimeColumn() : this(null, null) { }
        public GridViewDateTimeColumn(string name, string fieldName) : base(new DataGridViewTextBoxCell(), name, fieldName) { }

        public string FormatString
        {
            get { return DefaultCellStyle.Format; }
            set { DefaultCellStyle.Format = value; }
        }
    }

    /// <summary>A column of buttons; with UseDefaultText every button shows DefaultText.</summary>
    public class GridViewCommandColumn : GridViewDataColumn
    {
        public GridViewCommandColumn() : this(null, null) { }
        public GridViewCommandColumn(string name, string fieldName) : base(new DataGridViewButtonCell(), name, fieldName) { }
        public string DefaultText { get; set; }
        public bool UseDefaultText { get; set; }
    }

    public class GridViewColumnCollection : IEnumerable<GridViewDataColumn>
    {
        private readonly DataGridView grid;
        internal GridViewColumnCollection(DataGridView grid) { this.grid = grid; }

        public GridViewDataColumn this[int index] { get { return grid.Columns[index] as GridViewDataColumn; } }
        public GridViewDataColumn this[string name] { get { return grid.Columns[name] as GridViewDataColumn; } }
        public int Count { get { return grid.Columns.Count; } }
        public void Add(GridViewDataColumn column) { grid.Columns.Add(column); }
        public void AddRange(params GridViewDataColumn[] columns) { grid.Columns.AddRange(columns); }

        public IEnumerator<GridViewDataColumn> GetEnumerator() { return grid.Columns.OfType<GridViewDataColumn>().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class GridViewCellInfo
    {
        private readonly GridViewRowInfo row;
        private readonly int columnIndex;
        internal GridViewCellInfo(GridViewRowInfo row, int columnIndex) { this.row = row; this.columnIndex = columnIndex; }

        public object Value
        {
            get { return row.Row.Cells[columnIndex].Value; }
            set { row.Row.Cells[columnIndex].Value = value; }
        }
    }

    public class GridViewCellInfoCollection
    {
        private readonly GridViewRowInfo row;
        internal GridViewCellInfoCollection(GridViewRowInfo row) { this.row = row; }

        public GridViewCellInfo this[int index] { get { return new GridViewCellInfo(row, index); } }
        public GridViewCellInfo this[string columnName] { get { return new GridViewCellInfo(row, row.Grid.Columns[columnName].Index); } }
        public int Count { get { return row.Row.Cells.Count; } }
    }

    /// <summary>One grid row; it is kept in the DataGridView row's Tag.</summary>
    public class GridViewRowInfo
    {
        internal GridViewRowInfo(DataGridView grid, DataGridViewRow row)
        {
            Grid = grid;
            Row = row;
            row.Tag = this;
        }

        internal DataGridView Grid { get; private set; }
        internal DataGridViewRow Row { get; private set; }
        public object Tag { get; set; }
        public int Index { get { return Row.Index; } }
        public object DataBoundItem { get { return Row.DataBoundItem; } }
        public GridViewCellInfoCollection Cells { get { return new GridViewCellInfoCollection(this); } }

        internal static GridViewRowInfo For(DataGridView grid, DataGridViewRow row)
        {
            return row.Tag as GridViewRowInfo ?? new GridViewDataRowInfo(grid, row);
        }
    }

    public class GridViewDataRowInfo : GridViewRowInfo
    {
        internal GridViewDataRowInfo(DataGridView grid, DataGridViewRow row) : base(grid, row) { }
    }

    public class GridViewRowCollection : IEnumerable<GridViewRowInfo>
    {
        private readonly DataGridView grid;
        internal GridViewRowCollection(DataGridView grid) { this.grid = grid; }

        public GridViewRowInfo this[int index] { get { return GridViewRowInfo.For(grid, grid.Rows[index]); } }
        public int Count { get { return grid.Rows.Count - (grid.AllowUserToAddRows ? 1 : 0); } }
        public void Clear() { grid.Rows.Clear(); }

        public GridViewRowInfo AddNew() { return this[grid.Rows.Add()]; }

        /// <summary>A row not yet in the grid; Add puts it in.</summary>
        public GridViewRowInfo NewRow()
        {
            DataGridViewRow row = new DataGridViewRow();
            row.CreateCells(grid);
            return new GridViewDataRowInfo(grid, row);
        }

        public void Add(GridViewRowInfo row) { grid.Rows.Add(row.Row); }
        public void Remove(GridViewRowInfo row) { grid.Rows.Remove(row.Row); }

        public IEnumerator<GridViewRowInfo> GetEnumerator()
        {
            for (int i = 0; i < Count; i++) yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>The template settings of the grid's rows and columns.</summary>
    public class GridViewTemplate : ISupportInitialize
    {
        private readonly RadGridView grid;
        internal GridViewTemplate(RadGridView grid) { this.grid = grid; }

        public GridViewColumnCollection Columns { get { return grid.Columns; } }
        public SortDescriptorCollection SortDescriptors { get { return grid.SortDescriptors; } }
        public TableViewDefinition ViewDefinition { get; set; }
        public bool AllowCellContextMenu { get; set; }
        public bool AllowColumnChooser { get; set; }
        public bool AllowColumnHeaderContextMenu { get; set; }
        public bool AllowDragToGroup { get; set; }

        public bool AllowAddNewRow { get { return grid.AllowAddNewRow; } set { grid.AllowAddNewRow = value; } }
        public bool AllowDeleteRow { get { return grid.AllowDeleteRow; } set { grid.AllowDeleteRow = value; } }
        public bool AllowEditRow { get { return grid.AllowEditRow; } set { grid.AllowEditRow = value; } }
        public bool AutoGenerateColumns { get { return grid.AutoGenerateColumns; } set { grid.AutoGenerateColumns = value; } }
        public bool ShowFilteringRow { get { return grid.ShowFilteringRow; } set { grid.ShowFilteringRow = value; } }
        public bool AllowColumnReorder { get { return grid.AllowUserToOrderColumns; } set { grid.AllowUserToOrderColumns = value; } }

        public bool EnableAlternatingRowColor
        {
            get { return !grid.AlternatingRowsDefaultCellStyle.BackColor.IsEmpty; }
            set { grid.AlternatingRowsDefaultCellStyle.BackColor = value ? System.Drawing.Color.AliceBlue : System.Drawing.Color.Empty; }
        }

        public ScrollState VerticalScrollState
        {
            get { return grid.ScrollBars == ScrollBars.Both || grid.ScrollBars == ScrollBars.Vertical ? ScrollState.AlwaysShow : ScrollState.AlwaysHide; }
            set { grid.ScrollBars = value == ScrollState.AlwaysHide ? ScrollBars.Horizontal : ScrollBars.Both; }
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class GridTableElement : RadElement
    {
        private readonly RadGridView grid;
        internal GridTableElement(RadGridView grid) { this.grid = grid; }

        public void Update(GridUINotifyAction action)
        {
            grid.ApplyFilters();
            grid.Invalidate();
        }

        public void ScrollToRow(int rowIndex)
        {
            if (rowIndex >= 0 && rowIndex < grid.Rows.Count) grid.FirstDisplayedScrollingRowIndex = rowIndex;
        }

        public void ScrollToRow(GridViewRowInfo row) { ScrollToRow(row.Index); }
    }

    /// <summary>The current cell as the grid shows it.</summary>
    public class GridDataCellElement
    {
        private readonly DataGridView grid;
        private readonly DataGridViewCell cell;
        internal GridDataCellElement(DataGridView grid, DataGridViewCell cell) { this.grid = grid; this.cell = cell; }

        public int ColumnIndex { get { return cell.ColumnIndex; } }
        public int RowIndex { get { return cell.RowIndex; } }
        public GridViewRowInfo RowInfo { get { return GridViewRowInfo.For(grid, cell.OwningRow); } }
        public object Value { get { return cell.Value; } }

        public string Text
        {
            get
            {
                if (grid.IsCurrentCellInEditMode && grid.CurrentCell == cell && grid.EditingControl != null) return grid.EditingControl.Text;
                return Convert.ToString(cell.FormattedValue);
            }
        }
    }

    /// <summary>The clicked cell of a command column: the sender of CommandCellClick.</summary>
    public class GridCommandCellElement : GridDataCellElement
    {
        internal GridCommandCellElement(DataGridView grid, DataGridViewCell cell) : base(grid, cell) { }
    }

    public delegate void CommandCellClickEventHandler(object sender, EventArgs e);

    /// <summary>The check box being edited in a cell: the sender of ValueChanged.</summary>
    public class RadCheckBoxEditor
    {
        internal RadCheckBoxEditor(object value) { Value = value; }
        public object Value { get; private set; }
    }

    public class CellValidatingEventArgs : CancelEventArgs
    {
        public CellValidatingEventArgs(GridViewRowInfo row, GridViewColumn column, int rowIndex, int columnIndex, object value)
        {
            Row = row; Column = column; RowIndex = rowIndex; ColumnIndex = columnIndex; Value = value;
        }
        public GridViewRowInfo Row { get; private set; }
        public GridViewColumn Column { get; private set; }
        public int RowIndex { get; private set; }
        public int ColumnIndex { get; private set; }
        public object Value { get; private set; }
    }

    public delegate void CellValidatingEventHandler(object sender, CellValidatingEventArgs e);

    public class GridViewBindingCompleteEventArgs : EventArgs
    {
        public GridViewBindingCompleteEventArgs(ListChangedType listChangedType) { ListChangedType = listChangedType; }
        public ListChangedType ListChangedType { get; private set; }
    }

    public delegate void GridViewBindingCompleteEventHandler(object sender, GridViewBindingCompleteEventArgs e);

    /// <summary>A DataGridView with Telerik's row, column, filter, sort and group surface.</summary>
    public class RadGridView : DataGridView
    {
        public new event CellValidatingEventHandler CellValidating;
        public new event GridViewBindingCompleteEventHandler DataBindingComplete;
        public event CommandCellClickEventHandler CommandCellClick;
        public event EventHandler ValueChanged;
        private IList source;
        private bool rebindPending;

        public RadGridView()
        {
            Columns = new GridViewColumnCollection(this);
            Rows = new GridViewRowCollection(this);
            MasterTemplate = new GridViewTemplate(this);
            TableElement = new GridTableElement(this);
            SortDescriptors.Changed += delegate { ApplySort(); };
            GroupDescriptors.Changed += delegate { ApplySort(); };
        }

        public string ThemeName { get; set; }
        public RootRadElement RootElement { get; } = new RootRadElement();
        public new GridViewColumnCollection Columns { get; private set; }
        public new GridViewRowCollection Rows { get; private set; }
        public GridViewTemplate MasterTemplate { get; private set; }
        public GridTableElement TableElement { get; private set; }
        public SortDescriptorCollection SortDescriptors { get; } = new SortDescriptorCollection();
        public GroupDescriptorCollection GroupDescriptors { get; } = new GroupDescriptorCollection();
        public bool AutoScroll { get; set; }
        public bool EnableFiltering { get; set; }
        public bool ShowFilteringRow { get; set; }
        public bool EnableGrouping { get; set; }
        public bool ShowGroupPanel { get; set; }
        public RadGridViewNewRowEnterKeyMode NewRowEnterKeyMode { get; set; }

        public bool AllowAddNewRow { get { return AllowUserToAddRows; } set { AllowUserToAddRows = value; } }
        public bool AllowDeleteRow { get { return AllowUserToDeleteRows; } set { AllowUserToDeleteRows = value; } }
        public bool AllowEditRow { get { return !ReadOnly; } set { ReadOnly = !value; } }
        public bool IsInEditMode { get { return IsCurrentCellInEditMode; } }

        /// <summary>The rows the filters let through.</summary>
        public new int RowCount
        {
            get { return source != null ? FilteredItems().Count : base.Rows.GetRowCount(DataGridViewElementStates.Visible) - (AllowUserToAddRows ? 1 : 0); }
        }

        public new GridViewAutoSizeColumnsMode AutoSizeColumnsMode
        {
            get { return base.AutoSizeColumnsMode == DataGridViewAutoSizeColumnsMode.Fill ? GridViewAutoSizeColumnsMode.Fill : GridViewAutoSizeColumnsMode.None; }
            set { base.AutoSizeColumnsMode = value == GridViewAutoSizeColumnsMode.Fill ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None; }
        }

        public new GridDataCellElement CurrentCell
        {
            get { return base.CurrentCell == null ? null : new GridDataCellElement(this, base.CurrentCell); }
        }

        public new GridViewRowInfo CurrentRow
        {
            get { return base.CurrentRow == null ? null : GridViewRowInfo.For(this, base.CurrentRow); }
            set
            {
                DataGridViewColumn column = base.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
                if (value != null && column != null) base.CurrentCell = value.Row.Cells[column.Index];
            }
        }

        public GridViewColumn CurrentColumn
        {
            get { return base.CurrentCell == null ? null : base.Columns[base.CurrentCell.ColumnIndex] as GridViewColumn; }
        }

        /// <summary>The groups of the first group descriptor's property, in row order.</summary>
        public IEnumerable<DataGroup> Groups
        {
            get
            {
                List<DataGroup> groups = new List<DataGroup>();
                string property = GroupDescriptors.SelectMany(d => d.GroupNames).Select(s => s.PropertyName).FirstOrDefault();
                if (property == null) return groups;
                foreach (GridViewRowInfo row in Rows)
                {
                    object key = ValueOf(row.Row, property);
                    DataGroup group = groups.FirstOrDefault(g => Equals(g.Key, key));
                    if (group == null) groups.Add(group = new DataGroup(key));
                    group.Add(row);
                }
                return groups;
            }
        }

        public void BestFitColumns() { AutoResizeColumns(); }

        private static object PropertyOf(object item, string property)
        {
            PropertyDescriptor descriptor = TypeDescriptor.GetProperties(item)[property];
            return descriptor == null ? null : descriptor.GetValue(item);
        }

        private object ValueOf(DataGridViewRow row, string property)
        {
            if (row.DataBoundItem != null) return PropertyOf(row.DataBoundItem, property);
            DataGridViewColumn column = base.Columns[property] ?? base.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.DataPropertyName == property);
            return column == null ? null : row.Cells[column.Index].Value;
        }

        private List<FilterDescriptor> Filters
        {
            get { return base.Columns.OfType<GridViewColumn>().Select(c => c.FilterDescriptor).Where(f => f != null).ToList(); }
        }

        private IEnumerable<SortDescriptor> Sorts
        {
            get { return GroupDescriptors.SelectMany(d => d.GroupNames).Concat(SortDescriptors); }
        }

        /// <summary>The bound items the filters let through, in sort order.</summary>
        private List<object> FilteredItems()
        {
            List<FilterDescriptor> filters = Filters;
            IEnumerable<object> items = source.Cast<object>().Where(item => filters.All(f => f.Matches(PropertyOf(item, f.PropertyName))));
            IOrderedEnumerable<object> ordered = null;
            foreach (SortDescriptor sort in Sorts)
            {
                Func<object, object> key = item => PropertyOf(item, sort.PropertyName);
                if (ordered == null) ordered = sort.Direction == ListSortDirection.Ascending ? items.OrderBy(key, Comparer<object>.Default) : items.OrderByDescending(key, Comparer<object>.Default);
                else ordered = sort.Direction == ListSortDirection.Ascending ? ordered.ThenBy(key, Comparer<object>.Default) : ordered.ThenByDescending(key, Comparer<object>.Default);
            }
            return (ordered ?? items).ToList();
        }

        /// <summary>The list the caller bound; the grid shows a filtered, sorted copy of it.</summary>
        public new object DataSource
        {
            get { return source ?? base.DataSource; }
            set
            {
                IBindingList old = source as IBindingList;
                if (old != null) old.ListChanged -= SourceListChanged;
                source = value as IList;
                IBindingList list = value as IBindingList;
                if (list != null) list.ListChanged += SourceListChanged;
                if (source == null) base.DataSource = value;
                else Rebind();
                DataBindingComplete?.Invoke(this, new GridViewBindingCompleteEventArgs(ListChangedType.Reset));
            }
        }

        private void SourceListChanged(object sender, ListChangedEventArgs e) { ApplyFilters(); }

        private void Rebind()
        {
            rebindPending = false;
            List<object> items = FilteredItems();
            Array rows = Array.CreateInstance(ListBindingHelper.GetListItemType(source), items.Count);
            for (int i = 0; i < items.Count; i++) rows.SetValue(items[i], i);
            base.DataSource = rows;
        }

        /// <summary>Shows only the rows that every column filter lets through (bound lists are rebound
        /// once the current event is over).</summary>
        internal void ApplyFilters()
        {
            if (source != null)
            {
                if (!IsHandleCreated) Rebind();
                else if (!rebindPending)
                {
                    rebindPending = true;
                    BeginInvoke(new MethodInvoker(Rebind));
                }
                return;
            }
            List<FilterDescriptor> filters = Filters;
            foreach (DataGridViewRow row in base.Rows)
            {
                if (!row.IsNewRow) row.Visible = filters.All(f => f.Matches(ValueOf(row, f.PropertyName)));
            }
        }

        /// <summary>Sorts unbound rows by the group, then the sort properties.</summary>
        private void ApplySort()
        {
            if (source != null)
            {
                ApplyFilters();
                return;
            }
            SortDescriptor sort = Sorts.FirstOrDefault();
            DataGridViewColumn column = sort == null ? null : base.Columns[sort.PropertyName] ?? base.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.DataPropertyName == sort.PropertyName);
            if (column != null && base.DataSource == null) Sort(column, sort.Direction);
        }

        protected override void OnRowsAdded(DataGridViewRowsAddedEventArgs e)
        {
            base.OnRowsAdded(e);
            if (GroupDescriptors.Count > 0 && source == null && IsHandleCreated) BeginInvoke(new MethodInvoker(ApplySort));
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            GridViewCommandColumn command = e.ColumnIndex >= 0 ? base.Columns[e.ColumnIndex] as GridViewCommandColumn : null;
            if (command != null && command.UseDefaultText)
            {
                e.Value = command.DefaultText;
                e.FormattingApplied = true;
            }
            base.OnCellFormatting(e);
        }

        protected override void OnCellContentClick(DataGridViewCellEventArgs e)
        {
            base.OnCellContentClick(e);
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && base.Columns[e.ColumnIndex] is GridViewCommandColumn)
                CommandCellClick?.Invoke(new GridCommandCellElement(this, base.Rows[e.RowIndex].Cells[e.ColumnIndex]), EventArgs.Empty);
        }

        protected override void OnCurrentCellDirtyStateChanged(EventArgs e)
        {
            base.OnCurrentCellDirtyStateChanged(e);
            if (!IsCurrentCellDirty) return;
            object sender = base.CurrentCell is DataGridViewCheckBoxCell ? new RadCheckBoxEditor(base.CurrentCell.EditedFormattedValue) : (object)this;
            ValueChanged?.Invoke(sender, EventArgs.Empty);
        }

        protected override void OnCellValidating(DataGridViewCellValidatingEventArgs e)
        {
            base.OnCellValidating(e);
            if (CellValidating == null || e.RowIndex < 0) return;
            CellValidatingEventArgs args = new CellValidatingEventArgs(Rows[e.RowIndex], base.Columns[e.ColumnIndex] as GridViewColumn, e.RowIndex, e.ColumnIndex, e.FormattedValue);
            CellValidating(this, args);
            e.Cancel = e.Cancel || args.Cancel;
        }
    }
}
