/*
 * Arranges child controls inside a UserControl using one of two custom layout engines. A flag
 * picks HorizontalLayoutEngine, which fills rows left to right and wraps when a child would cross
 * the container's width, or VerticalLayoutEngine, which fills columns top to bottom and wraps on
 * height. Both engines use the container's own Margin as the inset from the display area and as
 * the gap between children. When AutoResize is on, adding or removing a child, or switching the
 * option on, resizes the container along the flow axis to the extent of its children.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

namespace WeldaRel
{
    /// <summary>
    /// Контейнер раскладки компонент. Может располагать компоненты горизонтально в ряд или вертикально столбиком.
    /// </summary>
    public class LayoutContainer : UserControl
    {
        /// <summary>
        /// Selects the engine returned by LayoutEngine: true means rows, false (the default) means
        /// columns.
        /// </summary>
        bool _horizontalLayout;
        IContainer components;

        /// <summary>
        /// Resizes along the flow axis only, using the children's current right or bottom edges:
        /// width for rows, height for columns.
        /// </summary>
        void CheckAutoResize()
        {
            if (AutoResize)
            {
                if (HorizonalLayout)
                {
                    this.Width = this.GetPreferedWidth();
                }
                else
                {
                    this.Height = GetPreferedHeight();
                }
            }
        }

        readonly VerticalLayoutEngine verlayoutEngine = new VerticalLayoutEngine();
        readonly HorizontalLayoutEngine horLayoutEngine = new HorizontalLayoutEngine();

        public LayoutContainer()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Движок раскладки в зависимости от режима
        /// </summary>
        public override LayoutEngine LayoutEngine
        {
            get
            {
                if (this.HorizonalLayout)
                {
                    return horLayoutEngine;
                }
                else { return verlayoutEngine; }
            }
        }

        public bool GetHorizonalLayout()
        {
            return _horizontalLayout;
        }

        /// <summary>
        /// Only stores the flag. The new engine takes effect when the framework next asks for
        /// LayoutEngine during a layout pass, and no resize happens here.
        /// </summary>
        public void SetHorizonalLayout(bool value)
        {
            _horizontalLayout = value;
        }

        public bool HorizonalLayout
        {
            get { return GetHorizonalLayout(); }
            set { SetHorizonalLayout(value); }
        }

        /// <summary>
        /// Расширяет оболочку по содержимому
        /// </summary>
        public void SizeByContent()
        {
            // Sizes the cross axis from the furthest child: height in horizontal mode, width in
            // vertical. An empty container keeps its size.
            if (Controls.Count == 0) return;
            int maxBottom = 0, maxRight = 0;
            foreach (Control ch in Controls)
            {
                maxBottom = Math.Max(maxBottom, ch.Bottom);
                maxRight = Math.Max(maxRight, ch.Right);
            }
            if (_horizontalLayout)
            {
                Height = maxBottom + Margin.Bottom;
            }
            else
            {
                Width = maxRight + Margin.Right;
            }
        }

        bool _autoSizeMode;

        public bool AutoResize
        {
            get { return _autoSizeMode; }
            // Enabling the option resizes at once, so the container fits its current children
            // without waiting for an add or remove.
            set { _autoSizeMode = value; CheckAutoResize(); }
        }

        /// <summary>
        /// Возвращает ширину элементов в горизонтальном режиме
        /// </summary>
        public int GetPreferedWidth()
        {
            // Measured from the rightmost child. With no children the result is just the left
            // margin.
            int w = Margin.Left;
            foreach (Control ch in Controls)
            {
                w = Math.Max(w, ch.Right + Margin.Right);
            }
            return w;
        }

        /// <summary>
        /// Возвращает высоту элементов в вертикальном режиме
        /// </summary>
        public int GetPreferedHeight()
        {
            // Mirrors GetPreferedWidth on the vertical axis. With Margin 3 and child bottoms 20
            // and 50, the result is max(3, 23, 53) = 53.
            int h = Margin.Top;
            foreach (Control ch in Controls)
            {
                h = Math.Max(h, ch.Bottom + Margin.Bottom);
            }
            return h;
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // Runs after the base handler, when the new child is already in Controls, so the child
            // counts toward the measured extent.
            CheckAutoResize();
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            CheckAutoResize();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }

    public class HorizontalLayoutEngine : LayoutEngine
    {
        public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
        {
            Control c = container as Control;
            Rectangle dr = c.DisplayRectangle;
            Point p = dr.Location;
            // The cursor starts at the display area's corner plus the container margins. On a
            // wrap, X returns to Margin.Left alone, without the display area offset.
            p.Offset(c.Margin.Left, c.Margin.Top);
            bool firstElementStarted = true;
            int maxHeight = 0;
            for (int i = 0; i < c.Controls.Count; i++)
            {
                Control ch = c.Controls[i];
                if (!ch.Visible) continue;
                // The first visible child is never wrapped, even if it is wider than the
                // container, so every row holds at least one child.
                if (!firstElementStarted)
                {
                    // Example with margins 3, Width 100 and children 40 wide: the first child sits
                    // at X 3 and the second at 46. The third would end at 129, so it moves to X 3
                    // on a new row, lowered by the tallest child of the previous row plus
                    // Margin.Top.
                    if (((p.X + ch.Width) > c.Width))
                    {
                        p.X = c.Margin.Left;
                        p.Y += maxHeight + c.Margin.Top;
                        maxHeight = 0;
                    }
                }
                ch.Location = p;
                if (maxHeight < ch.Height)
                {
                    maxHeight = ch.Height;
                }
                firstElementStarted = false;
                p.X += ch.Width + c.Margin.Right;
            }
            // Returning false tells the framework that the parent does not need to lay itself out
            // again after this pass.
            return false;
        }

    }

    public class VerticalLayoutEngine : LayoutEngine
    {
        public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
        {
            Control c = container as Control;
            Rectangle dr = c.DisplayRectangle;
            Point p = dr.Location;
            p.Offset(c.Margin.Left, c.Margin.Top);
            bool firstElementStarted = true;
            int maxWidth = 0;
            for (int i = 0; i < c.Controls.Count; i++)
            {
                Control ch = c.Controls[i];
                if (!ch.Visible) continue;
                // Same rule as the horizontal engine with the axes swapped. A child that would end
                // below the container's Height starts a new column to the right, shifted by the
                // widest child of the previous column plus Margin.Right.
                if (!firstElementStarted)
                {
                    if (((p.Y + ch.Height) > c.Height))
                    {
                        p.Y = c.Margin.Top;
                        p.X += maxWidth + c.Margin.Right;
                        maxWidth = 0;
                    }
                }
                ch.Location = p;
                if (maxWidth < ch.Width)
                {
                    maxWidth = ch.Width;
                }
                firstElementStarted = false;
                p.Y += ch.Height + c.Margin.Bottom;
            }
            return false;
        }
    }
}
