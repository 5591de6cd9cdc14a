// Stand-in for the Grid++ print viewer ActiveX control: a WinForms control that shows the pages of
// its report as text, one page at a time, at the zoom percent.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using gregn6Lib;

namespace Axgregn6Lib
{
    public delegate void _IGRPrintViewerEvents_MouseDownEventHandler(object sender, _IGRPrintViewerEvents_MouseDownEvent e);

    public class _IGRPrintViewerEvents_MouseDownEvent
    {
        public _IGRPrintViewerEvents_MouseDownEvent(MouseButtons button, int x, int y)
        {
            this.button = button;
            this.x = x;
            this.y = y;
        }

        public MouseButtons button;
        public int x;
        public int y;
    }

    public class AxGRPrintViewer : Control, ISupportInitialize
    {
        // An A4 page at 96 dots per inch, the size the zoom-to-fit choices measure against.
        private const int PageWidth = 794;
        private const int PageHeight = 1123;

        private IList<string> pages = new List<string>();
        private int zoomPercent = 100;

        public AxGRPrintViewer()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        public AxHost.State OcxState { get; set; }
        public bool ShowToolbar { get; set; }
        public GRViewerBorderStyle BorderStyle { get; set; }
        public bool ShowRuler { get; set; }
        public GRToolControlType ToolControlType { get; set; }
        public GridppReport Report { get; set; }
        public int CurrentPageNo { get; private set; }
        public int PageCount => pages.Count;

        public event _IGRPrintViewerEvents_MouseDownEventHandler MouseDownEvent;

        public int ZoomPercent
        {
            get => zoomPercent;
            set
            {
                zoomPercent = Math.Max(10, value);
                Invalidate();
            }
        }

        public void ZoomToWidth()
        {
            ZoomPercent = Width * 100 / PageWidth;
        }

        public void ZoomToHeight()
        {
            ZoomPercent = Height * 100 / PageHeight;
        }

        public void ZoomToFit()
        {
            ZoomPercent = Math.Min(Width * 100 / PageWidth, Height * 100 / PageHeight);
        }

        /// <summary>
        /// This stub takes its pages as text from Report.Generate, where the Grid++ viewer
        /// generates and shows the report's rendered pages.
        /// </summary>
        public void Start()
        {
            pages = Report?.Generate() ?? new List<string>();
            CurrentPageNo = pages.Count > 0 ? 1 : 0;
            Invalidate();
        }

        public void Stop()
        {
            pages = new List<string>();
            CurrentPageNo = 0;
            Invalidate();
        }

        public void NextPage()
        {
            if (CurrentPageNo < PageCount)
                CurrentPageNo++;
            Invalidate();
        }

        public void PriorPage()
        {
            if (CurrentPageNo > 1)
                CurrentPageNo--;
            Invalidate();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            MouseDownEvent?.Invoke(this, new _IGRPrintViewerEvents_MouseDownEvent(e.Button, e.X, e.Y));
        }

        /// <summary>
        /// This stub draws the current page as monospace text scaled by the zoom, while Grid++
        /// draws the report's laid-out page.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (CurrentPageNo < 1)
                return;
            using (var font = new Font(FontFamily.GenericMonospace, 9f * zoomPercent / 100f))
                e.Graphics.DrawString(pages[CurrentPageNo - 1], font, Brushes.Black, 8, 8);
        }
    }
}
