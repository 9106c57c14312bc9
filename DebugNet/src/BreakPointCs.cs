/*
 * Keeps the editor's breakpoints as line marks tied to a line number and page, and paints those
 * for a given page. Add and Remove change the list and then refresh the text area. Draw paints
 * each matching mark, a maroon border and a margin icon whose image depends on whether the form's
 * NotifyBr points at that line.
 */
using System.Drawing;
using System.Collections.Generic;

namespace DebugNet
{
    public class BreakPointCs
    {
        MainForm MyForm;
        internal IList<MarkLineCs> MyBreak = new List<MarkLineCs>();
        public BreakPointCs(MainForm Fm)
        {
            MyForm = Fm;
        }
        public void Add(int Nlinea, int Page)
        {
            MarkLineCs s = new MarkLineCs(MyForm, Nlinea, Color.Maroon, Color.White, Page);
            MyBreak.Add(s);
            MyForm.TextFile.ActiveTextAreaControl.TextArea.Refresh();
        }
        public void Remove(int Nlinea, int Page)
        {
            // Only the first mark matching both line and page is removed; Add does not check for
            // duplicates, so a repeated Add needs a repeated Remove.
            for (int i = 0; i < MyBreak.Count; i++)
            {
                if ((MyBreak[i].Nline == Nlinea) && 
                    (MyBreak[i].Pagina == Page))
                {
                    MyBreak.RemoveAt(i);
                    MyForm.TextFile.ActiveTextAreaControl.TextArea.Refresh();
                    return;
                }
            }
        }
        private void DrawCornice(Graphics Gr, Rectangle Rect)
        {
            Pen pCornice = new Pen(Color.Maroon);
            // Top and left edges move out one pixel while right and bottom stay put:
            // (10,20,100,15) becomes (9,19,101,16).
            Rect.X -= 1; Rect.Y -= 1;
            Rect.Width += 1; Rect.Height += 1;
            Gr.DrawRectangle(pCornice, Rect);
            pCornice.Dispose();
        }
        private void DrawSimb(Graphics Gr, Rectangle Rect, int Nlinea, int Pag)
        {
            int iWidth = Rect.X - MyForm.TextFile.ActiveTextAreaControl.TextArea.LeftMargins[0].Size.Width - MyForm.TextFile.ActiveTextAreaControl.TextArea.LeftMargins[1].Size.Width - MyForm.TextFile.ActiveTextAreaControl.TextArea.LeftMargins[2].Size.Width;

            if ((MyForm.NotifyBr.Nlinea == Nlinea) && (MyForm.NotifyBr.Pagina == Pag))
            {
                Gr.DrawImage(MyForm.imageList1.Images[1], iWidth + 2, Rect.Y);
            }
            else
            {
                Gr.DrawImage(MyForm.imageList1.Images[0], iWidth + 2, Rect.Y);
            }
        }
        public void Draw(Graphics Gr, int Page)
        {
            for (int i = 0; i < MyBreak.Count; i++)
            {
                if (MyBreak[i].Pagina == Page)
                {
                    MyBreak[i].Draw(Gr);
                    DrawCornice(Gr, MyBreak[i].Rect);
                    DrawSimb(Gr, MyBreak[i].Rect, MyBreak[i].Nline + 1, MyBreak[i].Pagina);
                }
            }
        }
    }
}
