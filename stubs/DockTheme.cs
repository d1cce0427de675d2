// Stand-in for the DockPanelSuite theme packages (DockPanelSuite.ThemeVS2005 and the others), which this
// workplace's NuGet does not serve. DockPanelSuite 3.1.1 refuses to show a DockContent until DockPanel.Theme
// is set, and the library itself holds no public theme. This small theme draws the document tabs, the
// tool-window tabs and captions and the auto-hide tabs in plain rectangles, with the colours and fonts of
// the DockPanelSkin that FrmMain builds. End-user drag docking is not drawn: FrmMain turns it off
// (AllowEndUserDocking = false), so its factories are never asked.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace GARVOZA.WCS
{
    public class DockTheme : ThemeBase
    {
        public DockTheme(DockPanelSkin skin)
        {
            Skin = skin;
            Factories factories = new Factories();
            Extender.AutoHideStripFactory = factories;
            Extender.AutoHideWindowFactory = factories;
            Extender.DockPaneCaptionFactory = factories;
            Extender.DockPaneStripFactory = factories;
            Extender.DockPaneSplitterControlFactory = factories;
            Extender.WindowSplitterControlFactory = factories;
            Extender.DockWindowFactory = factories;
            Extender.DockIndicatorFactory = factories;
            Extender.DockOutlineFactory = factories;
            Extender.PaneIndicatorFactory = factories;
            Extender.PanelIndicatorFactory = factories;
        }

        private static void Fill(Graphics g, Rectangle rect, DockPanelGradient gradient)
        {
            if (rect.Width <= 0 || rect.Height <= 0)
            {
                return;
            }
            using (LinearGradientBrush brush = new LinearGradientBrush(rect, gradient.StartColor, gradient.EndColor, gradient.LinearGradientMode))
            {
                g.FillRectangle(brush, rect);
            }
        }

        private static void DrawTab(Graphics g, Rectangle rect, TabGradient gradient, string text, Font font, bool vertical)
        {
            Fill(g, rect, gradient);
            g.DrawRectangle(SystemPens.ControlDark, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
            using (SolidBrush brush = new SolidBrush(gradient.TextColor))
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisCharacter;
                if (vertical)
                {
                    format.FormatFlags |= StringFormatFlags.DirectionVertical;
                }
                g.DrawString(text, font, brush, rect, format);
            }
        }

        private static int TextLength(Graphics g, string text, Font font)
        {
            return (int)Math.Ceiling(g.MeasureString(text ?? "", font).Width) + 16;
        }

        private class Factories :
            DockPanelExtender.IAutoHideStripFactory,
            DockPanelExtender.IAutoHideWindowFactory,
            DockPanelExtender.IDockPaneCaptionFactory,
            DockPanelExtender.IDockPaneStripFactory,
            DockPanelExtender.IDockPaneSplitterControlFactory,
            DockPanelExtender.IWindowSplitterControlFactory,
            DockPanelExtender.IDockWindowFactory,
            DockPanelExtender.IDockIndicatorFactory,
            DockPanelExtender.IDockOutlineFactory,
            DockPanelExtender.IPaneIndicatorFactory,
            DockPanelExtender.IPanelIndicatorFactory
        {
            public AutoHideStripBase CreateAutoHideStrip(DockPanel panel)
            {
                return new AutoHideStrip(panel);
            }

            public DockPanel.AutoHideWindowControl CreateAutoHideWindow(DockPanel panel)
            {
                return new AutoHideWindow(panel);
            }

            public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane)
            {
                return new Caption(pane);
            }

            public DockPaneStripBase CreateDockPaneStrip(DockPane pane)
            {
                return new Strip(pane);
            }

            public DockPane.SplitterControlBase CreateSplitterControl(DockPane pane)
            {
                return new DockPane.SplitterControlBase(pane);
            }

            public SplitterBase CreateSplitterControl(ISplitterHost host)
            {
                return new SplitterBase();
            }

            public DockWindow CreateDockWindow(DockPanel dockPanel, DockState dockState)
            {
                return new Window(dockPanel, dockState);
            }

            /// <summary>
            /// The theme packages return drag indicators and outlines from these four factories.
            /// This stub throws NotSupportedException instead, so turning AllowEndUserDocking back
            /// on would fail when the library asks for them.
            /// </summary>
            public DockPanel.DockDragHandler.DockIndicator CreateDockIndicator(DockPanel.DockDragHandler dockDragHandler)
            {
                throw new NotSupportedException("DockTheme: end-user docking is off");
            }

            public DockOutlineBase CreateDockOutline()
            {
                throw new NotSupportedException("DockTheme: end-user docking is off");
            }

            public DockPanel.IPaneIndicator CreatePaneIndicator(ThemeBase theme)
            {
                throw new NotSupportedException("DockTheme: end-user docking is off");
            }

            public DockPanel.IPanelIndicator CreatePanelIndicator(DockStyle style, ThemeBase theme)
            {
                throw new NotSupportedException("DockTheme: end-user docking is off");
            }
        }

        /// <summary>The window an auto-hidden pane slides out in: the splitter on the inner edge, the active pane filling the rest.</summary>
        private class AutoHideWindow : DockPanel.AutoHideWindowControl
        {
            public AutoHideWindow(DockPanel dockPanel) : base(dockPanel)
            {
            }

            protected override void OnLayout(LayoutEventArgs levent)
            {
                switch (DockState)
                {
                    case DockState.DockLeftAutoHide:
                        m_splitter.Dock = DockStyle.Right;
                        break;
                    case DockState.DockRightAutoHide:
                        m_splitter.Dock = DockStyle.Left;
                        break;
                    case DockState.DockTopAutoHide:
                        m_splitter.Dock = DockStyle.Bottom;
                        break;
                    case DockState.DockBottomAutoHide:
                        m_splitter.Dock = DockStyle.Top;
                        break;
                }
                Rectangle shown = DisplayingRectangle;
                foreach (Control control in Controls)
                {
                    DockPane pane = control as DockPane;
                    if (pane != null)
                    {
                        pane.Bounds = pane == ActivePane ? shown : new Rectangle(-shown.Width, shown.Y, shown.Width, shown.Height);
                    }
                }
                base.OnLayout(levent);
            }
        }

        private class Window : DockWindow
        {
            public Window(DockPanel dockPanel, DockState dockState) : base(dockPanel, dockState)
            {
            }
        }

        /// <summary>Tabs of a pane: on top for the document, at the bottom for tool windows (only when there are two or more).</summary>
        private class Strip : DockPaneStripBase
        {
            public Strip(DockPane pane) : base(pane)
            {
                SetStyle(ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            }

            private bool IsDocument
            {
                get { return Appearance == DockPane.AppearanceStyle.Document; }
            }

            private Font TextFont
            {
                get { return DockPane.DockPanel.Theme.Skin.DockPaneStripSkin.TextFont; }
            }

            private DockPaneStripGradient Gradient
            {
                get
                {
                    DockPaneStripSkin skin = DockPane.DockPanel.Theme.Skin.DockPaneStripSkin;
                    return IsDocument ? skin.DocumentGradient : skin.ToolWindowGradient;
                }
            }

            protected override int MeasureHeight()
            {
                if (!IsDocument && Tabs.Count <= 1)
                {
                    return 0;
                }
                return TextFont.Height + 8;
            }

            private void CalculateTabs(Graphics g)
            {
                int x = 2;
                foreach (Tab tab in Tabs)
                {
                    int width = TextLength(g, tab.Content.DockHandler.TabText, TextFont);
                    tab.Rectangle = IsDocument ? new Rectangle(x, 2, width, Height - 2) : new Rectangle(x, 0, width, Height - 2);
                    x += width + 1;
                }
            }

            private void CalculateTabs()
            {
                using (Graphics g = CreateGraphics())
                {
                    CalculateTabs(g);
                }
            }

            /// <summary>
            /// Unlike the packages' strips, no close or window-list buttons are drawn, so a
            /// document cannot be closed or picked from a list through its tab strip.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                DockPaneStripGradient gradient = Gradient;
                Fill(e.Graphics, ClientRectangle, gradient.DockStripGradient);
                CalculateTabs(e.Graphics);
                foreach (Tab tab in Tabs)
                {
                    bool active = tab.Content == DockPane.ActiveContent;
                    DrawTab(e.Graphics, tab.Rectangle.Value, active ? gradient.ActiveTabGradient : gradient.InactiveTabGradient,
                        tab.Content.DockHandler.TabText, TextFont, false);
                }
            }

            protected override void OnRefreshChanges()
            {
                Invalidate();
            }

            /// <summary>
            /// The packages' strips scroll the tabs here so that the given content's tab is
            /// visible. This stub does nothing, so tabs beyond the strip's width are cut off.
            /// </summary>
            protected override void EnsureTabVisible(IDockContent content)
            {
            }

            protected override int HitTest(Point point)
            {
                CalculateTabs();
                for (int i = 0; i < Tabs.Count; i++)
                {
                    if (Tabs[i].Rectangle.Value.Contains(point))
                    {
                        return i;
                    }
                }
                return -1;
            }

            protected override Rectangle GetTabBounds(Tab tab)
            {
                CalculateTabs();
                return tab.Rectangle ?? Rectangle.Empty;
            }

            public override GraphicsPath GetOutline(int index)
            {
                GraphicsPath path = new GraphicsPath();
                path.AddRectangle(RectangleToScreen(GetTabBounds(Tabs[index])));
                return path;
            }
        }

        /// <summary>Caption of a tool window: the pane's caption text on the active or inactive caption gradient.</summary>
        private class Caption : DockPaneCaptionBase
        {
            public Caption(DockPane pane) : base(pane)
            {
                SetStyle(ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            }

            private Font TextFont
            {
                get { return DockPane.DockPanel.Theme.Skin.DockPaneStripSkin.TextFont; }
            }

            protected override int MeasureHeight()
            {
                return TextFont.Height + 6;
            }

            /// <summary>
            /// The packages' captions draw close, auto-hide and options buttons; this one draws
            /// only the text, so those actions are not available from a tool window's caption.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                DockPaneStripToolWindowGradient skin = DockPane.DockPanel.Theme.Skin.DockPaneStripSkin.ToolWindowGradient;
                TabGradient gradient = DockPane.IsActivated ? skin.ActiveCaptionGradient : skin.InactiveCaptionGradient;
                Fill(e.Graphics, ClientRectangle, gradient);
                using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
                using (SolidBrush brush = new SolidBrush(gradient.TextColor))
                {
                    format.LineAlignment = StringAlignment.Center;
                    format.Trimming = StringTrimming.EllipsisCharacter;
                    Rectangle rect = new Rectangle(4, 0, Math.Max(0, Width - 4), Height);
                    e.Graphics.DrawString(DockPane.CaptionText, TextFont, brush, rect, format);
                }
            }

            protected override void OnRefreshChanges()
            {
                Invalidate();
            }
        }

        /// <summary>The tabs of the auto-hidden windows along the edges of the dock panel.</summary>
        private class AutoHideStrip : AutoHideStripBase
        {
            private static readonly DockState[] States =
            {
                DockState.DockTopAutoHide, DockState.DockBottomAutoHide, DockState.DockLeftAutoHide, DockState.DockRightAutoHide
            };

            public AutoHideStrip(DockPanel panel) : base(panel)
            {
                SetStyle(ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
                panel.Layout += DockPanel_Layout;
            }

            // The strip covers the whole dock panel and relies on its Region to show only the edges.
            // Mono does not cut child windows to a Region, so the strip is kept behind the dock windows,
            // which leave the edges free.
            private void DockPanel_Layout(object sender, LayoutEventArgs e)
            {
                if (Parent != null && Parent.Controls.GetChildIndex(this) != Parent.Controls.Count - 1)
                {
                    SendToBack();
                }
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    DockPanel.Layout -= DockPanel_Layout;
                }
                base.Dispose(disposing);
            }

            private Font TextFont
            {
                get { return DockPanel.Theme.Skin.AutoHideStripSkin.TextFont; }
            }

            protected override int MeasureHeight()
            {
                return TextFont.Height + 8;
            }

            private static bool IsVertical(DockState state)
            {
                return state == DockState.DockLeftAutoHide || state == DockState.DockRightAutoHide;
            }

            private List<KeyValuePair<Tab, Rectangle>> TabRectangles(Graphics g)
            {
                List<KeyValuePair<Tab, Rectangle>> list = new List<KeyValuePair<Tab, Rectangle>>();
                foreach (DockState state in States)
                {
                    Rectangle strip = GetTabStripRectangle(state);
                    if (strip.Width <= 0 || strip.Height <= 0)
                    {
                        continue;
                    }
                    int pos = 2;
                    foreach (Pane pane in GetPanes(state))
                    {
                        foreach (Tab tab in pane.AutoHideTabs)
                        {
                            int length = TextLength(g, tab.Content.DockHandler.TabText, TextFont);
                            Rectangle rect = IsVertical(state)
                                ? new Rectangle(strip.X, strip.Y + pos, strip.Width, length)
                                : new Rectangle(strip.X + pos, strip.Y, length, strip.Height);
                            list.Add(new KeyValuePair<Tab, Rectangle>(tab, rect));
                            pos += length + 1;
                        }
                        pos += 8;
                    }
                }
                return list;
            }

            private List<KeyValuePair<Tab, Rectangle>> TabRectangles()
            {
                using (Graphics g = CreateGraphics())
                {
                    return TabRectangles(g);
                }
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                AutoHideStripSkin skin = DockPanel.Theme.Skin.AutoHideStripSkin;
                Fill(e.Graphics, ClientRectangle, skin.DockStripGradient);
                foreach (KeyValuePair<Tab, Rectangle> item in TabRectangles(e.Graphics))
                {
                    DrawTab(e.Graphics, item.Value, skin.TabGradient, item.Key.Content.DockHandler.TabText, TextFont,
                        IsVertical(item.Key.Content.DockHandler.DockState));
                }
            }

            protected override void OnRefreshChanges()
            {
                Invalidate();
            }

            protected override IDockContent HitTest(Point point)
            {
                foreach (KeyValuePair<Tab, Rectangle> item in TabRectangles())
                {
                    if (item.Value.Contains(point))
                    {
                        return item.Key.Content;
                    }
                }
                return null;
            }

            protected override Rectangle GetTabBounds(Tab tab)
            {
                foreach (KeyValuePair<Tab, Rectangle> item in TabRectangles())
                {
                    if (item.Key.Content == tab.Content)
                    {
                        return item.Value;
                    }
                }
                return Rectangle.Empty;
            }
        }
    }
}
