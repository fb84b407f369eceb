// Stands in for Telerik UI for WinForms (not served by any registry): form, buttons, labels, text
// boxes, check/radio/toggle buttons, group box, panels, spin editor and page view, each built on the
// plain WinForms control that does the same job. Written from the project's callers only.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Enumerations;

namespace Telerik.WinControls.UI
{
    public class RadForm : Form, ISupportInitialize
    {
        public RootRadElement RootElement { get; } = new RootRadElement();
        public string ThemeName { get; set; }
        public ElementShape Shape { get; set; }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class RadButton : Button, ISupportInitialize
    {
        public RadButtonElement ButtonElement { get; } = new RadButtonElement();
        public string ThemeName { get; set; }
        public RootRadElement RootElement { get; } = new RootRadElement();

        public ContentAlignment ImageAlignment
        {
            get { return ImageAlign; }
            set { ImageAlign = value; }
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            ButtonElement.IsMouseDown = true;
            base.OnMouseDown(mevent);
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            ButtonElement.IsMouseDown = false;
            base.OnMouseUp(mevent);
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class RadLabel : Label, ISupportInitialize
    {
        public string ThemeName { get; set; }
        public RootRadElement RootElement { get; } = new RootRadElement();
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>A text box that asks TextChanging before its text changes by typing.</summary>
    public class RadTextBoxBase : TextBox, ISupportInitialize
    {
        public event TextChangingEventHandler TextChanging;
        public string ThemeName { get; set; }
        public RootRadElement RootElement { get; } = new RootRadElement();

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.Handled || TextChanging == null || char.IsControl(e.KeyChar)) return;
            string newText = Text.Remove(SelectionStart, SelectionLength).Insert(SelectionStart, e.KeyChar.ToString());
            TextChangingEventArgs args = new TextChangingEventArgs(Text, newText);
            TextChanging(this, args);
            e.Handled = args.Cancel;
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class RadTextBox : RadTextBoxBase
    {
    }

    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(ToggleState toggleState) { ToggleState = toggleState; }
        public ToggleState ToggleState { get; private set; }
    }

    public delegate void StateChangedEventHandler(object sender, StateChangedEventArgs args);

    public class RadCheckBox : CheckBox, ISupportInitialize
    {
        public event StateChangedEventHandler ToggleStateChanged;
        public string ThemeName { get; set; }
        public RootRadElement RootElement { get; } = new RootRadElement();

        public ToggleState ToggleState
        {
            get { return (ToggleState)(int)CheckState; }
            set { CheckState = (CheckState)(int)value; }
        }

        protected override void OnCheckStateChanged(EventArgs e)
        {
            base.OnCheckStateChanged(e);
            ToggleStateChanged?.Invoke(this, new StateChangedEventArgs(ToggleState));
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>A check box drawn as a push button.</summary>
    public class RadToggleButton : RadCheckBox
    {
        public RadToggleButton() { Appearance = Appearance.Button; }
    }

    public class RadRadioButton : RadioButton, ISupportInitialize
    {
        public event StateChangedEventHandler ToggleStateChanged;
        public string ThemeName { get; set; }
        public RootRadElement RootElement { get; } = new RootRadElement();

        public ToggleState ToggleState
        {
            get { return Checked ? ToggleState.On : ToggleState.Off; }
            set { Checked = value == ToggleState.On; }
        }

        public CheckState CheckState
        {
            get { return Checked ? CheckState.Checked : CheckState.Unchecked; }
            set { Checked = value == CheckState.Checked; }
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            ToggleStateChanged?.Invoke(this, new StateChangedEventArgs(ToggleState));
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>A group box whose header text is its Text.</summary>
    public class RadGroupBox : GroupBox, ISupportInitialize
    {
        public string ThemeName { get; set; }
        public RootRadElement RootElement { get; } = new RootRadElement();
        public Padding HeaderMargin { get; set; }
        public int HeaderImageIndex { get; set; } = -1;
        public string HeaderImageKey { get; set; } = string.Empty;
        public int FooterImageIndex { get; set; } = -1;
        public string FooterImageKey { get; set; } = string.Empty;

        public string HeaderText
        {
            get { return Text; }
            set { Text = value; }
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class RadPanel : Panel, ISupportInitialize
    {
        public string ThemeName { get; set; }
        public RootRadElement RootElement { get; } = new RootRadElement();
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>A panel whose content (PanelContainer) scrolls.</summary>
    public class RadScrollablePanel : Panel, ISupportInitialize
    {
        public RadScrollablePanel()
        {
            PanelContainer = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            Controls.Add(PanelContainer);
        }

        public Panel PanelContainer { get; private set; }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class ValueChangingEventArgs : CancelEventArgs
    {
        public ValueChangingEventArgs(object newValue, object oldValue) { NewValue = newValue; OldValue = oldValue; }
        public object NewValue { get; private set; }
        public object OldValue { get; private set; }
    }

    public delegate void ValueChangingEventHandler(object sender, ValueChangingEventArgs e);

    /// <summary>A numeric up-down that asks ValueChanging before a new value is taken.</summary>
    public class RadSpinEditor : NumericUpDown, ISupportInitialize
    {
        private decimal accepted;

        public event ValueChangingEventHandler ValueChanging;
        public string ThemeName { get; set; }
        public RootRadElement RootElement { get; } = new RootRadElement();

        public bool ShowBorder
        {
            get { return BorderStyle != BorderStyle.None; }
            set { BorderStyle = value ? BorderStyle.Fixed3D : BorderStyle.None; }
        }

        protected override void OnValueChanged(EventArgs e)
        {
            if (ValueChanging != null && Value != accepted)
            {
                ValueChangingEventArgs args = new ValueChangingEventArgs(Value, accepted);
                ValueChanging(this, args);
                if (args.Cancel)
                {
                    Value = accepted;
                    return;
                }
            }
            accepted = Value;
            base.OnValueChanged(e);
        }
    }

    public enum StripViewButtons { None, Scroll, Close, ItemList, All }

    /// <summary>The tab strip of a page view.</summary>
    public class RadPageViewStripElement : RadElement
    {
        public StripViewButtons StripButtons { get; set; }
        public RadElement ItemContainer { get; } = new RadElement();
    }

    public class RadPageViewPage : TabPage
    {
    }

    /// <summary>Pages shown as the tabs of a TabControl.</summary>
    public class RadPageView : TabControl, ISupportInitialize
    {
        private readonly RadPageViewStripElement viewElement = new RadPageViewStripElement();

        public RadPageView()
        {
            RootElement.Children.Add(viewElement);
        }

        public string ThemeName { get; set; }
        public RootRadElement RootElement { get; } = new RootRadElement();
        public RadElement ViewElement { get { return viewElement; } }
        public TabPageCollection Pages { get { return TabPages; } }

        public RadPageViewPage SelectedPage
        {
            get { return SelectedTab as RadPageViewPage; }
            set { SelectedTab = value; }
        }

        public RadElement GetChildAt(int index) { return RootElement.GetChildAt(index); }

        public event EventHandler SelectedPageChanged;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            SelectedPageChanged?.Invoke(this, e);
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
