// Stand-in for the ICSharpCode.TextEditor library, which no package registry here serves: a small
// read-only text view with only the members DebugNet calls. Line n is painted at
// (n - FirstVisibleLine) * FontHeight, its text after the three left margins, a tab as four spaces.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ICSharpCode.TextEditor.Document;

namespace ICSharpCode.TextEditor.Document
{
    public class LineSegment
    {
        public int Offset { get; internal set; }
        public int Length { get; internal set; }
        public int DelimiterLength { get; internal set; }
    }

    /// <summary>
    /// The text, split into lines at "\r\n" or "\n".
    /// </summary>
    public class TextDocument
    {
        private string m_Text = "";
        private List<LineSegment> Lines = new List<LineSegment>();

        public TextDocument()
        {
            TextContent = "";
        }

        public string TextContent
        {
            get { return m_Text; }
            set
            {
                m_Text = value ?? "";
                Lines.Clear();
                int Start = 0;
                for (int i = 0; i <= m_Text.Length; i++)
                {
                    // A lone "\r" does not end a line in this stub, unlike the library's line
                    // manager, which also splits at a bare carriage return.
                    if (i == m_Text.Length || m_Text[i] == '\n')
                    {
                        int Delim = i == m_Text.Length ? 0 : 1;
                        int End = i;
                        if (Delim == 1 && i > Start && m_Text[i - 1] == '\r')
                        {
                            End--;
                            Delim++;
                        }
                        Lines.Add(new LineSegment { Offset = Start, Length = End - Start, DelimiterLength = Delim });
                        Start = i + 1;
                    }
                }
            }
        }

        public int TotalNumberOfLines
        {
            get { return Lines.Count; }
        }

        public LineSegment GetLineSegment(int Line)
        {
            return Lines[Line];
        }

        public string GetText(int Offset, int Length)
        {
            return m_Text.Substring(Offset, Length);
        }

        public TextLocation OffsetToPosition(int Offset)
        {
            int Line = Lines.Count - 1;
            while (Line > 0 && Lines[Line].Offset > Offset)
                Line--;
            return new TextLocation(Offset - Lines[Line].Offset, Line);
        }
    }
}

namespace ICSharpCode.TextEditor
{
    public struct TextLocation
    {
        public TextLocation(int Column, int Line) : this()
        {
            X = Column;
            Y = Line;
        }

        public int X { get; private set; }
        public int Y { get; private set; }
    }

    public class Margin
    {
        public Size Size { get; internal set; }
    }

    public class TextView
    {
        public int FirstVisibleLine { get; set; }
        public int SpaceWidth { get; internal set; }
        public int FontHeight { get; internal set; }
        /// <summary>
        /// Fixed at 0 in this stub, so the view only scrolls by whole lines; in the library it is
        /// the vertical scroll offset modulo the font height.
        /// </summary>
        public int LineHeightRemainder { get { return 0; } }
    }

    /// <summary>
    /// Paints the margins (icons, line numbers, folding) and the lines, then raises Paint.
    /// </summary>
    public class TextArea : Control
    {
        private TextEditorControl Editor;
        public IList<Margin> LeftMargins = new List<Margin>();
        public TextView TextView = new TextView();

        internal TextArea(TextEditorControl Ed)
        {
            Editor = Ed;
            DoubleBuffered = true;
            BackColor = Color.White;
            Font = new Font("Courier New", 10, FontStyle.Bold, GraphicsUnit.Point, 0);
            using (Graphics g = CreateGraphics())
                TextView.SpaceWidth = (int)Math.Round(g.MeasureString(new string('x', 100), Font).Width / 100);
            TextView.FontHeight = Font.Height;
            foreach (int w in new[] { 18, 40, 8 })
                LeftMargins.Add(new Margin { Size = new Size(w, 0) });
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            TextDocument Doc = Editor.Document;
            int Left = LeftMargins[0].Size.Width + LeftMargins[1].Size.Width + LeftMargins[2].Size.Width;
            e.Graphics.FillRectangle(SystemBrushes.Control, 0, 0, LeftMargins[0].Size.Width + LeftMargins[1].Size.Width, Height);
            for (int n = TextView.FirstVisibleLine; n < Doc.TotalNumberOfLines; n++)
            {
                int Y = (n - TextView.FirstVisibleLine) * TextView.FontHeight;
                if (Y > Height)
                    break;
                LineSegment Ls = Doc.GetLineSegment(n);
                e.Graphics.DrawString((n + 1).ToString(), Font, Brushes.Gray, LeftMargins[0].Size.Width, Y);
                // Each tab becomes four spaces wherever it sits, whereas the library's view
                // advances to the next tab stop.
                e.Graphics.DrawString(Doc.GetText(Ls.Offset, Ls.Length).Replace("\t", "    "), Font, Brushes.Black, Left - 3, Y);
            }
            base.OnPaint(e);
        }
    }

    public class TextAreaControl : Panel
    {
        public TextArea TextArea;
        private VScrollBar ScrollBar = new VScrollBar();

        internal TextAreaControl(TextEditorControl Ed)
        {
            TextArea = new TextArea(Ed);
            TextArea.Dock = DockStyle.Fill;
            ScrollBar.Dock = DockStyle.Right;
            ScrollBar.Scroll += (s, e) => { TextArea.TextView.FirstVisibleLine = ScrollBar.Value; TextArea.Refresh(); };
            TextArea.MouseWheel += (s, e) => { ScrollBar.Value = Math.Max(ScrollBar.Minimum, Math.Min(ScrollBar.Maximum, ScrollBar.Value - e.Delta / 40)); TextArea.TextView.FirstVisibleLine = ScrollBar.Value; TextArea.Refresh(); };
            Controls.Add(TextArea);
            Controls.Add(ScrollBar);
        }

        internal void SetLines(int Count)
        {
            ScrollBar.Maximum = Math.Max(0, Count - 1);
            ScrollBar.Value = 0;
            TextArea.TextView.FirstVisibleLine = 0;
        }
    }

    public class TextEditorControl : Panel
    {
        public TextDocument Document = new TextDocument();
        public TextAreaControl ActiveTextAreaControl;

        public TextEditorControl()
        {
            ActiveTextAreaControl = new TextAreaControl(this);
            ActiveTextAreaControl.Dock = DockStyle.Fill;
            Controls.Add(ActiveTextAreaControl);
        }

        public override string Text
        {
            get { return Document.TextContent; }
            set
            {
                Document.TextContent = value;
                ActiveTextAreaControl.SetLines(Document.TotalNumberOfLines);
                ActiveTextAreaControl.TextArea.Refresh();
            }
        }
    }
}
