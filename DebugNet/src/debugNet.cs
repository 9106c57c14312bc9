/*
 * Defines three types. MarkLineCs paints a coloured bar over one line of MainForm's text editor.
 * NotifyBreak32Cs carries six values of a break notification as read-only properties. Program
 * starts the application. Draw reads the editor's scroll position, font metrics and left margins
 * each time it runs, so the bar follows scrolling only when Draw is called again.
 */
using System;
using System.Windows.Forms;

namespace DebugNet
{
    public class MarkLineCs 
    {
        /// <summary>
        /// Holds the area covered by the last Draw. It stays an empty default rectangle until Draw
        /// runs with a non-negative line.
        /// </summary>
        private System.Drawing.Rectangle m_Rect;
        private MainForm MyForm;
        /// <summary>
        /// Zero-based editor line to mark. A negative value makes Draw return without painting.
        /// </summary>
        public int Nline;
        public int Pagina;
        private System.Drawing.Brush BackColor ;
        private System.Drawing.Brush ForeColor ;
        /// <summary>
        /// Fixed font for the repainted text, independent of the editor's own font.
        /// </summary>
        private System.Drawing.Font Fnt=new System.Drawing.Font("Courier New",10,System.Drawing.FontStyle.Bold,System.Drawing.GraphicsUnit.Point,0);

        public MarkLineCs(MainForm Fm,int Line,System.Drawing.Color Back,System.Drawing.Color Fore,int Page)
        {
            MyForm=Fm;
            Nline=Line;
            BackColor=new System.Drawing.SolidBrush(Back);
            ForeColor=new System.Drawing.SolidBrush(Fore);
            Pagina=Page;
        }
        
        // properties
        public System.Drawing.Rectangle Rect
        {
            get{return m_Rect;}
        }
		
        /// <summary>
        /// Fills the line's area with the background brush and writes the line's text over it in
        /// the foreground brush, with each tab expanded to four spaces.
        /// </summary>
        public void Draw(System.Drawing.Graphics Graph)
        {
                    int XPos,YPos,NumeroCaratteri;
                    if(Nline<0) return;
                    int FirstP=MyForm.TextFile.ActiveTextAreaControl.TextArea.TextView.FirstVisibleLine;
                    ICSharpCode.TextEditor.Document.LineSegment ls=MyForm.TextFile.Document.GetLineSegment(Nline);
                    string Str=MyForm.TextFile.Document.GetText(ls.Offset,ls.Length);
                    string Str2="";
                    for(int p=0;p<Str.Length;p++)
                    {
                            if(Str[p]=='\t')
                            {
                                    Str2+="    ";
                            }
                            else
                            {
                                    Str2+=Str[p];
                            }
                    
                    }
                    // The width is (expanded length + delimiter length) × SpaceWidth, minus (third
                    // margin width − 4), plus 10 when the rectangle is built. With 5 characters, a
                    // 2-character delimiter, SpaceWidth 8 and a 20-pixel margin: 56 − 16 = 40,
                    // giving a 50-pixel bar.
                    NumeroCaratteri=(Str2.Length+ls.DelimiterLength)*MyForm.TextFile.ActiveTextAreaControl.TextArea.TextView.SpaceWidth;
                    NumeroCaratteri-=MyForm.TextFile.ActiveTextAreaControl.TextArea.LeftMargins[2].Size.Width-4;
                    
                    ICSharpCode.TextEditor.TextLocation tl=MyForm.TextFile.Document.OffsetToPosition(ls.Offset);
                    // The line's start offset is column 0, so XPos comes to the sum of the three
                    // left margin widths minus 2. LeftMargins must hold at least three entries.
                    XPos=tl.X-2;
                    XPos+=MyForm.TextFile.ActiveTextAreaControl.TextArea.LeftMargins[0].Size.Width;
                    XPos+=MyForm.TextFile.ActiveTextAreaControl.TextArea.LeftMargins[1].Size.Width;
                    XPos+=MyForm.TextFile.ActiveTextAreaControl.TextArea.LeftMargins[2].Size.Width;
                    YPos=tl.Y*MyForm.TextFile.ActiveTextAreaControl.TextArea.TextView.FontHeight;
                    YPos-=FirstP*MyForm.TextFile.ActiveTextAreaControl.TextArea.TextView.FontHeight+MyForm.TextFile.ActiveTextAreaControl.TextArea.TextView.LineHeightRemainder;
                    
                    m_Rect= new System.Drawing.Rectangle(XPos,YPos,NumeroCaratteri+10,MyForm.TextFile.ActiveTextAreaControl.TextArea.TextView.FontHeight);
                    Graph.FillRectangle(BackColor,m_Rect);
                    Graph.DrawString(Str2,Fnt,ForeColor,XPos-1,YPos);
			
        }
		
 
    }
    /// <summary>
    /// Event data whose six values are fixed by the constructor and exposed only through getters.
    /// </summary>
    public class NotifyBreak32Cs : EventArgs
    {
        private int m_Addr;
        private int m_Nlinea;
        private int m_Nfile;
        private int m_ReturnStack;
        private int m_Pagina;
        private int m_ActPage;

        public NotifyBreak32Cs(int Addr, int Nlinea,int Nfile,int ReturnStack,int Pagina,int ActPage)
        {
            m_Addr=Addr;
            m_Nlinea=Nlinea;
            m_Nfile=Nfile;
            m_ReturnStack=ReturnStack;
            m_Pagina=Pagina;
            m_ActPage=ActPage;
        }

        public int Addr
        {
            get{ return m_Addr;}
        }
        public int Nlinea
        {
            get{ return m_Nlinea;}
        }
        public int Nfile
        {
            get{ return m_Nfile;}
        }
        public int ReturnStack
        {
            get{ return m_ReturnStack;}
        }
        public int Pagina
        {
            get{ return m_Pagina;}
        }
        public int ActPage
        {
            get{ return m_ActPage;}
        }

    }

    static class Program
    {
        /// <summary>
        /// Punto di ingresso principale dell'applicazione.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Visual styles have to be enabled before any form is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Only the first argument is forwarded; with no arguments, MainForm receives an empty
            // string.
            string Arg=string.Empty;
            if(args.Length>=1) Arg=args[0];
            MainForm MyForm=new MainForm(Arg);
            // When MainForm's constructor sets ConnectionError, Main returns without starting the
            // message loop and the process ends.
            if(!MyForm.ConnectionError) Application.Run(MyForm);
        }
    }
}
