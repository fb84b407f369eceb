// Stands in for Telerik UI for WinForms (not served by any registry): the element and property
// model (RadObject, RadProperty, RadElement, RadItem), written from the project's callers only.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls
{
    public enum ElementVisibility { Visible, Hidden, Collapsed }

    public enum RadAutoSizeMode { Auto, FitToAvailableSize, WrapAroundChildren }

    public enum DisplayStyle { None, Text, Image, ImageAndText }

    /// <summary>Metadata of a registered property: its default value.</summary>
    public class RadElementPropertyMetadata
    {
        public RadElementPropertyMetadata(object defaultValue) { DefaultValue = defaultValue; }
        public object DefaultValue { get; private set; }
    }

    /// <summary>A named property registered for an owner type.</summary>
    public class RadProperty
    {
        public string Name { get; private set; }
        public Type PropertyType { get; private set; }
        public Type OwnerType { get; private set; }
        public RadElementPropertyMetadata Metadata { get; private set; }

        public static RadProperty Register(string name, Type propertyType, Type ownerType, RadElementPropertyMetadata metadata)
        {
            return new RadProperty { Name = name, PropertyType = propertyType, OwnerType = ownerType, Metadata = metadata };
        }
    }

    public class RadPropertyChangedEventArgs : EventArgs
    {
        public RadPropertyChangedEventArgs(RadProperty property, object oldValue, object newValue)
        {
            Property = property; OldValue = oldValue; NewValue = newValue;
        }
        public RadProperty Property { get; private set; }
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }
    }

    public delegate void RadPropertyChangedEventHandler(object sender, RadPropertyChangedEventArgs e);

    /// <summary>Holds RadProperty values and reports their changes.</summary>
    public class RadObject
    {
        private readonly Dictionary<RadProperty, object> values = new Dictionary<RadProperty, object>();

        public event RadPropertyChangedEventHandler RadPropertyChanged;

        public object GetValue(RadProperty property)
        {
            object value;
            if (values.TryGetValue(property, out value)) return value;
            return property.Metadata != null ? property.Metadata.DefaultValue : null;
        }

        public void SetValue(RadProperty property, object value)
        {
            object old = GetValue(property);
            values[property] = value;
            if (!Equals(old, value)) OnPropertyChanged(new RadPropertyChangedEventArgs(property, old, value));
        }

        protected virtual void OnPropertyChanged(RadPropertyChangedEventArgs e)
        {
            RadPropertyChanged?.Invoke(this, e);
        }
    }

    public class RadElementCollection : Collection<RadElement>
    {
        private readonly RadElement owner;
        public RadElementCollection(RadElement owner) { this.owner = owner; }

        protected override void InsertItem(int index, RadElement item)
        {
            item.Parent = owner;
            base.InsertItem(index, item);
        }
    }

    /// <summary>A light visual part inside a control: text, colours, children and a click.</summary>
    public class RadElement : RadObject
    {
        private RadElementCollection children;
        private bool childrenCreated;

        public RadElement Parent { get; internal set; }
        public virtual string Text { get; set; }
        public object Tag { get; set; }
        public string Name { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public ElementVisibility Visibility { get; set; }
        public Font Font { get; set; } = Control.DefaultFont;
        public Color BackColor { get; set; } = Color.Empty;
        public Color ForeColor { get; set; } = Color.Empty;
        public Padding Padding { get; set; }
        public Size MinSize { get; set; }
        public bool StretchHorizontally { get; set; }
        public bool StretchVertically { get; set; }
        public RadAutoSizeMode AutoSizeMode { get; set; }

        public RadElementCollection Children
        {
            get
            {
                if (children == null) children = new RadElementCollection(this);
                if (!childrenCreated)
                {
                    childrenCreated = true;
                    CreateChildElements();
                }
                return children;
            }
        }

        protected virtual void CreateChildElements() { }

        protected virtual Type ThemeEffectiveType { get { return GetType(); } }

        public RadElement GetChildAt(int index) { return Children[index]; }
    }

    /// <summary>The root element of a RadControl.</summary>
    public class RootRadElement : RadElement
    {
        public bool ApplyShapeToControl { get; set; }
    }

    /// <summary>An element that can be clicked (menu items, buttons inside items).</summary>
    public class RadItem : RadElement
    {
        public event EventHandler Click;

        /// <summary>The item whose Items hold this one.</summary>
        public RadItem HierarchyParent { get; internal set; }

        public void PerformClick() { OnClick(EventArgs.Empty); }

        protected virtual void OnClick(EventArgs e) { Click?.Invoke(this, e); }
    }

    public class RadItemCollection : Collection<RadItem>
    {
        private readonly RadItem owner;
        public RadItemCollection() { }
        public RadItemCollection(RadItem owner) { this.owner = owner; }

        protected override void InsertItem(int index, RadItem item)
        {
            item.HierarchyParent = owner;
            base.InsertItem(index, item);
        }
    }

    /// <summary>Shared settings of all Rad controls.</summary>
    public static class RadControl
    {
        public static bool EnableDpiScaling { get; set; }
    }

    public class TextChangingEventArgs : System.ComponentModel.CancelEventArgs
    {
        public TextChangingEventArgs(string oldValue, string newValue) { OldValue = oldValue; NewValue = newValue; }
        public string OldValue { get; private set; }
        public string NewValue { get; set; }
    }

    public delegate void TextChangingEventHandler(object sender, TextChangingEventArgs e);

    public class ToolTipTextNeededEventArgs : EventArgs
    {
        public string ToolTipText { get; set; }
    }

    public delegate void ToolTipTextNeededEventHandler(object sender, ToolTipTextNeededEventArgs e);

    public enum RadMessageIcon { None, Info, Question, Exclamation, Error }

    /// <summary>Message boxes, shown with the plain WinForms MessageBox.</summary>
    public static class RadMessageBox
    {
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, RadMessageIcon icon)
        {
            MessageBoxIcon[] icons = { MessageBoxIcon.None, MessageBoxIcon.Information, MessageBoxIcon.Question, MessageBoxIcon.Exclamation, MessageBoxIcon.Error };
            return MessageBox.Show(owner, text, caption, buttons, icons[(int)icon]);
        }
    }
}

namespace Telerik.WinControls.Enumerations
{
    public enum ToggleState { Off, On, Indeterminate }
}

namespace Telerik.WinControls.Layouts
{
    /// <summary>Lays its children out in one row or column.</summary>
    public class StackLayoutPanel : RadElement
    {
        public Orientation Orientation { get; set; }
    }
}

namespace Telerik.WinControls.Localization
{
    // The namespace of the controls' localization providers; the project names it in a using only.
    internal static class LocalizationNamespace { }
}

namespace Telerik.WinControls.Primitives
{
    // The namespace of the drawing primitives; the project names it in a using only.
    internal static class PrimitivesNamespace { }
}
