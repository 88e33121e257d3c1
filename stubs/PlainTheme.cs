// Stand-in for a DockPanelSuite theme package (no theme is served here, and DockPanelSuite 3.1.1
// shows no content until DockPanel.Theme is set). It draws captions and tabs plainly in the
// colours of the DockPanelSkin it is given; drag indicators and outlines are as plain as works,
// since Mono turns end-user docking off.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace WeifenLuo.WinFormsUI.Docking
{
    public class PlainTheme : ThemeBase
    {
        public PlainTheme(DockPanelSkin skin)
        {
            Skin = skin;
            Factory factory = new Factory();
            Extender.AutoHideStripFactory = factory;
            Extender.AutoHideWindowFactory = factory;
            Extender.DockIndicatorFactory = factory;
            Extender.DockOutlineFactory = factory;
            Extender.DockPaneCaptionFactory = factory;
            Extender.DockPaneSplitterControlFactory = factory;
            Extender.DockPaneStripFactory = factory;
            Extender.DockWindowFactory = factory;
            Extender.PaneIndicatorFactory = factory;
            Extender.PanelIndicatorFactory = factory;
            Extender.WindowSplitterControlFactory = factory;
        }

        private static void Fill(Graphics g, Rectangle r, DockPanelGradient gradient)
        {
            if (r.Width > 0 && r.Height > 0)
            {
                using (Brush brush = new LinearGradientBrush(r, gradient.StartColor, gradient.EndColor, gradient.LinearGradientMode))
                    g.FillRectangle(brush, r);
            }
        }

        private class Factory : DockPanelExtender.IAutoHideStripFactory, DockPanelExtender.IAutoHideWindowFactory,
            DockPanelExtender.IDockIndicatorFactory, DockPanelExtender.IDockOutlineFactory, DockPanelExtender.IDockPaneCaptionFactory,
            DockPanelExtender.IDockPaneSplitterControlFactory, DockPanelExtender.IDockPaneStripFactory, DockPanelExtender.IDockWindowFactory,
            DockPanelExtender.IPaneIndicatorFactory, DockPanelExtender.IPanelIndicatorFactory, DockPanelExtender.IWindowSplitterControlFactory
        {
            public AutoHideStripBase CreateAutoHideStrip(DockPanel panel) { return new AutoHideStrip(panel); }
            public DockPanel.AutoHideWindowControl CreateAutoHideWindow(DockPanel panel) { return new DockPanel.AutoHideWindowControl(panel); }
            public DockPanel.DockDragHandler.DockIndicator CreateDockIndicator(DockPanel.DockDragHandler handler) { return new DockPanel.DockDragHandler.DockIndicator(handler); }
            public DockOutlineBase CreateDockOutline() { return new Outline(); }
            public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane) { return new Caption(pane); }
            public DockPane.SplitterControlBase CreateSplitterControl(DockPane pane) { return new DockPane.SplitterControlBase(pane); }
            public DockPaneStripBase CreateDockPaneStrip(DockPane pane) { return new Strip(pane); }
            public DockWindow CreateDockWindow(DockPanel panel, DockState state) { return new Window(panel, state); }
            /// <summary>
            /// The pane indicator keeps Status at DockStyle.None, so its HitTest never offers a
            /// place inside the pane; DockPanelSuite's themes offer the pane's sides and centre
            /// there.
            /// </summary>
            public DockPanel.IPaneIndicator CreatePaneIndicator(ThemeBase theme) { return new Indicator(); }
            public DockPanel.IPanelIndicator CreatePanelIndicator(DockStyle style, ThemeBase theme) { return new Indicator { Status = style }; }
            public SplitterBase CreateSplitterControl(ISplitterHost host) { return new Splitter(); }
        }

        private class Window : DockWindow
        {
            public Window(DockPanel panel, DockState state) : base(panel, state) { }
        }

        /// <summary>
        /// The bar beside a dock window that resizes it when dragged.
        /// </summary>
        private class Splitter : SplitterBase
        {
            protected override int SplitterSize { get { return 4; } }

            protected override void StartDrag()
            {
                DockWindow window = Parent as DockWindow;
                if (window != null)
                    window.DockPanel.BeginDrag(window, window.RectangleToScreen(Bounds));
            }
        }

        private class Outline : DockOutlineBase
        {
            /// <summary>
            /// Both do nothing, so no outline marks where dragged content would land;
            /// DockPanelSuite's themes draw one.
            /// </summary>
            protected override void OnShow() { }
            protected override void OnClose() { }
        }

        private class Indicator : Control, DockPanel.IPaneIndicator, DockPanel.IPanelIndicator, DockPanel.IHitTest
        {
            public DockStyle Status { get; set; }
            /// <summary>
            /// An empty path, and the control paints no arrows, where DockPanelSuite's indicators
            /// draw arrow images.
            /// </summary>
            public GraphicsPath DisplayingGraphicsPath { get { return new GraphicsPath(); } }
            public DockStyle HitTest(Point pt) { return ClientRectangle.Contains(PointToClient(pt)) ? Status : DockStyle.None; }
        }

        /// <summary>
        /// Auto-hide is not offered: under Mono the strip would cover the whole panel, so it stays
        /// invisible.
        /// </summary>
        private class AutoHideStrip : AutoHideStripBase
        {
            public AutoHideStrip(DockPanel panel) : base(panel) { Visible = false; }
            protected override int MeasureHeight() { return 0; }
            protected override IDockContent HitTest(Point point) { return null; }
            protected override Rectangle GetTabBounds(Tab tab) { return Rectangle.Empty; }
            protected override void SetVisibleCore(bool value) { base.SetVisibleCore(false); }
        }

        private class Caption : DockPaneCaptionBase
        {
            public Caption(DockPane pane) : base(pane) { }

            protected override int MeasureHeight() { return Font.Height + 6; }

            protected override void OnRefreshChanges() { Invalidate(); }

            /// <summary>
            /// Only the caption text is drawn, with no close, auto-hide or options buttons, which
            /// DockPanelSuite's captions carry.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                DockPaneStripToolWindowGradient skin = DockPane.DockPanel.Theme.Skin.DockPaneStripSkin.ToolWindowGradient;
                TabGradient gradient = DockPane.IsActivated ? skin.ActiveCaptionGradient : skin.InactiveCaptionGradient;
                Fill(e.Graphics, ClientRectangle, gradient);
                TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, ClientRectangle, gradient.TextColor,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }

        /// <summary>
        /// One tab a content, side by side, each as wide as its text.
        /// </summary>
        private class Strip : DockPaneStripBase
        {
            public Strip(DockPane pane) : base(pane) { }

            protected override int MeasureHeight() { return Font.Height + 8; }

            protected override void OnRefreshChanges() { Invalidate(); }

            /// <summary>
            /// Does nothing, so tabs past the strip's width stay cut off; DockPanelSuite's strips
            /// scroll to bring the content's tab into view.
            /// </summary>
            protected override void EnsureTabVisible(IDockContent content) { }

            protected override int HitTest(Point point)
            {
                for (int i = 0; i < Tabs.Count; i++)
                {
                    if (TabRectangle(i).Contains(point))
                        return i;
                }
                return -1;
            }

            public override GraphicsPath GetOutline(int index)
            {
                GraphicsPath path = new GraphicsPath();
                path.AddRectangle(RectangleToScreen(TabRectangle(index)));
                return path;
            }

            protected override Rectangle GetTabBounds(Tab tab)
            {
                return TabRectangle(Tabs.IndexOf(tab));
            }

            private Rectangle TabRectangle(int index)
            {
                int left = 0;
                for (int i = 0; i < index; i++)
                    left += TabWidth(i);
                return new Rectangle(left, 0, TabWidth(index), Height);
            }

            private int TabWidth(int index)
            {
                return TextRenderer.MeasureText(Tabs[index].Content.DockHandler.TabText, Font).Width + 12;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                DockPaneStripSkin skin = DockPane.DockPanel.Theme.Skin.DockPaneStripSkin;
                DockPaneStripGradient colours = Appearance == DockPane.AppearanceStyle.Document ? skin.DocumentGradient : (DockPaneStripGradient)skin.ToolWindowGradient;
                Fill(e.Graphics, ClientRectangle, colours.DockStripGradient);
                for (int i = 0; i < Tabs.Count; i++)
                {
                    TabGradient gradient = Tabs[i].Content == DockPane.ActiveContent ? colours.ActiveTabGradient : colours.InactiveTabGradient;
                    Rectangle r = TabRectangle(i);
                    Fill(e.Graphics, r, gradient);
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
                    TextRenderer.DrawText(e.Graphics, Tabs[i].Content.DockHandler.TabText, Font, r, gradient.TextColor,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
            }
        }
    }
}
