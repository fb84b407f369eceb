// Stands in for Telerik UI for WinForms (not served by any registry): menu items, drop-down button,
// context menu, the small elements list items are made of, and the drop-down list. Menus are shown
// with a plain ContextMenuStrip built from the items; written from the project's callers only.
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Telerik.WinControls.Enumerations;

namespace Telerik.WinControls.UI
{
    public class RadMenuItem : RadItem
    {
        public RadMenuItem() { Items = new RadItemCollection(this); }
        public RadMenuItem(string text) : this() { Text = text; }
        public RadMenuItem(string text, object tag) : this(text) { Tag = tag; }

        public RadItemCollection Items { get; private set; }
    }

    /// <summary>A caption line in a menu.</summary>
    public class RadMenuHeaderItem : RadItem
    {
        public RadMenuHeaderItem() { }
        public RadMenuHeaderItem(string text) { Text = text; }
    }

    public class RadMenuSeparatorItem : RadItem
    {
    }

    /// <summary>Builds ContextMenuStrips from Rad menu items.</summary>
    internal static class MenuBuilder
    {
        public static ContextMenuStrip Build(RadItemCollection items)
        {
            ContextMenuStrip strip = new ContextMenuStrip();
            Fill(strip.Items, items);
            return strip;
        }

        private static void Fill(ToolStripItemCollection target, RadItemCollection items)
        {
            foreach (RadItem item in items)
            {
                if (item.Visibility != ElementVisibility.Visible) continue;
                if (item is RadMenuSeparatorItem)
                {
                    target.Add(new ToolStripSeparator());
                    continue;
                }
                ToolStripMenuItem menuItem = new ToolStripMenuItem(item.Text) { Enabled = item.Enabled && !(item is RadMenuHeaderItem), Font = item.Font };
                RadItem source = item;
                menuItem.Click += delegate { source.PerformClick(); };
                RadMenuItem radMenuItem = item as RadMenuItem;
                if (radMenuItem != null) Fill(menuItem.DropDownItems, radMenuItem.Items);
                target.Add(menuItem);
            }
        }
    }

    /// <summary>A button that drops down its Items as a menu.</summary>
    public class RadDropDownButton : Button, ISupportInitialize
    {
        private readonly ToolTip toolTip = new ToolTip();

        public event ToolTipTextNeededEventHandler ToolTipTextNeeded;
        public RadItemCollection Items { get; } = new RadItemCollection();
        public DisplayStyle DisplayStyle { get; set; }
        public string ThemeName { get; set; }
        public RootRadElement RootElement { get; } = new RootRadElement();

        public void SuspendUpdate() { SuspendLayout(); }

        public void ResumeUpdate() { ResumeLayout(); }

        public void ShowDropDown()
        {
            MenuBuilder.Build(Items).Show(this, new Point(0, Height));
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            ShowDropDown();
        }

        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            if (ToolTipTextNeeded == null) return;
            ToolTipTextNeededEventArgs args = new ToolTipTextNeededEventArgs();
            ToolTipTextNeeded(this, args);
            toolTip.SetToolTip(this, args.ToolTipText);
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>A pop-up menu of Rad menu items.</summary>
    public class RadContextMenu : Component
    {
        public RadContextMenu() { }
        public RadContextMenu(IContainer container) { container.Add(this); }

        public RadItemCollection Items { get; } = new RadItemCollection();

        public void Show(Control control, Point location)
        {
            MenuBuilder.Build(Items).Show(control, location);
        }

        public void Show(Control control, int x, int y)
        {
            Show(control, new Point(x, y));
        }

        public void Show(Point screenLocation)
        {
            MenuBuilder.Build(Items).Show(screenLocation);
        }
    }

    public class RadButtonElement : RadItem
    {
        public bool IsMouseDown { get; set; }
        public Image Image { get; set; }
    }

    public class RadImageButtonElement : RadButtonElement
    {
    }

    public class RadLabelElement : RadElement
    {
    }

    public class RadCheckBoxElement : RadItem
    {
        private ToggleState toggleState;

        public event StateChangedEventHandler ToggleStateChanged;

        public ToggleState ToggleState
        {
            get { return toggleState; }
            set
            {
                if (toggleState == value) return;
                toggleState = value;
                ToggleStateChanged?.Invoke(this, new StateChangedEventArgs(value));
            }
        }

        protected override void OnClick(EventArgs e)
        {
            ToggleState = ToggleState == ToggleState.On ? ToggleState.Off : ToggleState.On;
            base.OnClick(e);
        }
    }

    /// <summary>One entry of a list: text, value and tag.</summary>
    public class RadListDataItem : RadObject
    {
        public RadListDataItem() { }
        public RadListDataItem(string text) { Text = text; }
        public RadListDataItem(string text, object value) : this(text) { Value = value; }

        public string Text { get; set; }
        public object Value { get; set; }
        public object Tag { get; set; }

        public override string ToString() { return Text; }
    }

    /// <summary>The element that shows one RadListDataItem; it follows the item's property changes.</summary>
    public class RadListVisualItem : RadItem
    {
        private RadListDataItem data;

        public RadListDataItem Data
        {
            get { return data; }
            set
            {
                if (data != null) data.RadPropertyChanged -= DataPropertyChanged;
                data = value;
                if (data != null)
                {
                    data.RadPropertyChanged += DataPropertyChanged;
                    Synchronize();
                }
            }
        }

        public virtual void Synchronize()
        {
            Text = data != null ? data.Text : string.Empty;
        }

        protected virtual void DataPropertyChanged(object sender, RadPropertyChangedEventArgs e)
        {
        }
    }
}

namespace Telerik.WinControls.UI.Data
{
    public class PositionChangedEventArgs : EventArgs
    {
        public PositionChangedEventArgs(int position) { Position = position; }
        public int Position { get; private set; }
    }

    public delegate void PositionChangedEventHandler(object sender, PositionChangedEventArgs e);
}

namespace Telerik.WinControls.UI
{
    using Telerik.WinControls.UI.Data;

    /// <summary>A combo box of RadListDataItems.</summary>
    public class RadDropDownList : ComboBox, ISupportInitialize
    {
        public new event PositionChangedEventHandler SelectedIndexChanged;
        public string ThemeName { get; set; }
        public string FilterExpression { get; set; }
        public RootRadElement RootElement { get; } = new RootRadElement();

        public new RadListDataItem SelectedItem
        {
            get { return base.SelectedItem as RadListDataItem; }
            set { base.SelectedItem = value; }
        }

        /// <summary>The Value of the selected item.</summary>
        public new object SelectedValue
        {
            get { return SelectedItem == null ? null : SelectedItem.Value; }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            SelectedIndexChanged?.Invoke(this, new PositionChangedEventArgs(SelectedIndex));
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
