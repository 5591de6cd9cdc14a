// Stand-in for the Xtreme ActiveX controls (push button, combo box, flat edit, image manager): plain
// WinForms controls with the members the preview form calls. OcxState is kept and not read.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace XtremeSuiteControls
{
    public enum PushButtonStyle
    {
        xtpButtonNormal,
        xtpButtonDropDown
    }
}

namespace AxXtremeSuiteControls
{
    public class AxPushButton : Button, ISupportInitialize
    {
        private const int DropDownWidth = 16;

        public AxHost.State OcxState { get; set; }

        /// <summary>
        /// A button with a drop-down part raises DropDown when that part, the right edge, is
        /// clicked; a normal one raises only ClickEvent.
        /// </summary>
        public XtremeSuiteControls.PushButtonStyle Style { get; set; } = XtremeSuiteControls.PushButtonStyle.xtpButtonDropDown;

        public event EventHandler ClickEvent;

        public event EventHandler DropDown;

        public void BeginInit()
        {
        }

        /// <summary>
        /// The caption comes with the OcxState, which this stand-in does not read; the control's
        /// name stands in for it.
        /// </summary>
        public void EndInit()
        {
            if (string.IsNullOrEmpty(Text))
                Text = Name;
        }

        private bool onDropDownPart;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            onDropDownPart = Style != XtremeSuiteControls.PushButtonStyle.xtpButtonNormal && DropDown != null && e.X >= Width - DropDownWidth;
            base.OnMouseDown(e);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (onDropDownPart)
                DropDown(this, e);
            else
                ClickEvent?.Invoke(this, e);
            onDropDownPart = false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Style != XtremeSuiteControls.PushButtonStyle.xtpButtonNormal && DropDown != null)
                e.Graphics.DrawLine(SystemPens.ControlDark, Width - DropDownWidth, 4, Width - DropDownWidth, Height - 4);
        }
    }

    public class AxComboBox : ComboBox, ISupportInitialize
    {
        public AxHost.State OcxState { get; set; }

        /// <summary>
        /// Raised when the user picks an item; setting ListIndex in code does not raise it.
        /// </summary>
        public event EventHandler ClickEvent;

        public int ListIndex
        {
            get => SelectedIndex;
            set => SelectedIndex = value;
        }

        public void AddItem(string text)
        {
            Items.Add(text ?? string.Empty);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnSelectionChangeCommitted(EventArgs e)
        {
            base.OnSelectionChangeCommitted(e);
            ClickEvent?.Invoke(this, e);
        }
    }

    public class AxFlatEdit : TextBox, ISupportInitialize
    {
        public AxHost.State OcxState { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

namespace AxXtremeCommandBars
{
    public class AxImageManager : Control, ISupportInitialize
    {
        public AxHost.State OcxState { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
