/*
 * Opens a debug session on a compiled project folder and shows its pagina pages, each with its
 * variables and defines. Breakpoints are toggled by clicking the left margin, Run stops at the
 * next breakpoint, and the firmware can be updated. The constructor checks the folder, starts the
 * session with DllDebug, reads #TIPOH from cfgdbg.ini and lists every pagina*.pre page in the
 * combo. Selecting a page calls ShowPage, which reloads the text and both lists. Page is the
 * current page shared by ToggleBreak, painting and Run. Closing the form saves its place and size
 * and ends the session.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ICSharpCode.TextEditor;
using DebugNet.Properties;

namespace DebugNet
{
    /// <summary>
    /// The debugger's window on the compiled project folder Arg: the text of a page with its
    /// breakpoints, its variables and defines, the run to the next breakpoint and the firmware update.
    /// </summary>
    public class MainForm : Form
    {
        public bool ConnectionError;
        internal TextEditorControl TextFile = new TextEditorControl();
        internal ImageList imageList1 = new ImageList();
        internal NotifyBreak32Cs NotifyBr = new NotifyBreak32Cs(0, 0, 0, 0, 0, 0);
        internal DebugDll DllDebug = new DebugDll();
        internal BreakPointCs MyBreak;
        internal DefineCs Defines;
        internal int Page;
        private string Arg;
        private string TipoH = "";
        private ToolStripComboBox CmbPage = new ToolStripComboBox();
        private ToolStripLabel LblState = new ToolStripLabel();
        internal ListView LstVar = new ListView();
        internal ListView LstDefine = new ListView();

        public MainForm(string m_Arg)
        {
            Arg = m_Arg == "" ? "" : Path.GetFullPath(m_Arg);
            // MyBreak is built before the checks, so it exists even when the constructor stops
            // early.
            MyBreak = new BreakPointCs(this);
            // On either failure the constructor returns before any control or handler is added,
            // leaving ConnectionError set and the form empty.
            if (!File.Exists(Arg + "\\cfgdbg.ini") || !File.Exists(Arg + "\\pagina1.pre"))
            {
                MessageBox.Show("No compiled project in [" + Arg + "]", "DebugNet", MessageBoxButtons.OK, MessageBoxIcon.Error);
                ConnectionError = true;
                return;
            }
            if (!DllDebug.StartDbgVtb(Arg))
            {
                MessageBox.Show("The target does not answer: the debug session can't open", "DebugNet", MessageBoxButtons.OK, MessageBoxIcon.Error);
                ConnectionError = true;
                return;
            }
            // Takes the text after the seven characters of "#TIPOH ", trimmed; if several lines
            // match, the last one wins, and with none TipoH stays empty.
            foreach (string Line in File.ReadAllLines(Arg + "\\cfgdbg.ini"))
                if (Line.StartsWith("#TIPOH "))
                    TipoH = Line.Substring(7).Trim();

            Text = "DebugNet - " + Arg;
            imageList1.Images.Add(new Bitmap(16, 16));
            imageList1.Images.Add(new Bitmap(16, 16));

            ToolStrip Tools = new ToolStrip();
            Tools.Items.Add(new ToolStripLabel("Page"));
            Tools.Items.Add(CmbPage);
            Tools.Items.Add("Run", null, (s, e) => Run());
            Tools.Items.Add("Update firmware", null, (s, e) => UpdateFirmware());
            Tools.Items.Add(LblState);
            List<int> Pages = new List<int>();
            foreach (string f in Directory.GetFiles(Arg.Replace('\\', Path.DirectorySeparatorChar), "pagina*.pre"))
            {
                int n;
                // Substring(6) drops "pagina", so pagina12.pre gives 12; a name whose rest isn't
                // an integer is skipped.
                if (int.TryParse(Path.GetFileNameWithoutExtension(f).Substring(6), out n))
                    Pages.Add(n);
            }
            // Sorted as numbers, so page 10 follows page 9 rather than page 1.
            Pages.Sort();
            foreach (int n in Pages)
                CmbPage.Items.Add(n);
            CmbPage.DropDownStyle = ComboBoxStyle.DropDownList;
            CmbPage.SelectedIndexChanged += (s, e) => ShowPage((int)CmbPage.SelectedItem);

            foreach (ListView Lst in new[] { LstVar, LstDefine })
            {
                Lst.View = View.Details;
                Lst.Dock = DockStyle.Fill;
                Lst.FullRowSelect = true;
            }
            LstVar.Columns.Add("Variable", 120);
            LstVar.Columns.Add("Type", 80);
            LstDefine.Columns.Add("Define", 120);
            LstDefine.Columns.Add("Value", 80);
            SplitContainer Lists = new SplitContainer();
            Lists.Orientation = Orientation.Horizontal;
            Lists.Dock = DockStyle.Fill;
            Lists.Panel1.Controls.Add(LstVar);
            Lists.Panel2.Controls.Add(LstDefine);
            SplitContainer Main = new SplitContainer();
            // The size is set first so the splitter distance of 540 fits; FixedPanel keeps the
            // lists' width when the window resizes.
            Main.Size = new Size(800, 600);
            Main.SplitterDistance = 540;
            Main.FixedPanel = FixedPanel.Panel2;
            Main.Dock = DockStyle.Fill;
            Main.Panel1.Controls.Add(TextFile);
            Main.Panel2.Controls.Add(Lists);
            TextFile.Dock = DockStyle.Fill;
            // Tools is added last, so it docks to the top first and Main fills what is left.
            Controls.Add(Main);
            Controls.Add(Tools);

            TextArea Area = TextFile.ActiveTextAreaControl.TextArea;
            // Each repaint of the text draws the breakpoint marks of the current page.
            Area.Paint += (s, e) => MyBreak.Draw(e.Graphics, Page);
            // A click in the icon or line-number margin toggles the breakpoint on that line.
            Area.MouseDown += (s, e) =>
            {
                if (e.X < Area.LeftMargins[0].Size.Width + Area.LeftMargins[1].Size.Width)
                    ToggleBreak(Area.TextView.FirstVisibleLine + e.Y / Area.TextView.FontHeight);
            };

            StartPosition = FormStartPosition.Manual;
            Location = Settings.Default.MyLocation;
            Size = Settings.Default.MySize;
            FormClosing += (s, e) =>
            {
                Settings.Default.MyLocation = Location;
                Settings.Default.MySize = Size;
                Settings.Default.Save();
                DllDebug.EndDbgVtb();
            };
            // Selecting page 1 fires SelectedIndexChanged, which shows the first page; pagina1.pre
            // was checked above.
            CmbPage.SelectedItem = 1;
        }

        /// <summary>
        /// Shows page N: its text, variables, defines and breakpoints.
        /// </summary>
        internal void ShowPage(int N)
        {
            Page = N;
            // When called from the combo's event, the combo already shows N, so setting it is
            // skipped and the event doesn't fire again; a call from Run moves the combo.
            if (!Equals(CmbPage.SelectedItem, N))
                CmbPage.SelectedItem = N;
            using (TextReader Tr = File.OpenText(Arg + "\\pagina" + N + ".pre"))
                TextFile.Text = Tr.ReadToEnd();
            LstVar.Items.Clear();
            foreach (VarVtb v in new VarPaginaCs(Arg, N).ElencoVar)
                LstVar.Items.Add(new ListViewItem(new[] { v.Nome, v.Tipo }));
            // Defines stays in a field after the call, while the variable list is only built for
            // display.
            Defines = new DefineCs(Arg, N);
            LstDefine.Items.Clear();
            foreach (VarDefine d in Defines.Define)
                LstDefine.Items.Add(new ListViewItem(new[] { d.NomeDefine, d.ValoreDefine }));
        }

        internal void UpdateFirmware()
        {
            new UpdateFw(this, TipoH, DllDebug.VersFw, Arg, "").StartUpdateServer();
        }

        internal void ToggleBreak(int Line)
        {
            // Rows below the last line of the text are ignored.
            if (Line < 0 || Line >= TextFile.Document.TotalNumberOfLines)
                return;
            // A breakpoint already on this line of this page is removed both from the marks and
            // from the target; otherwise one is added to both.
            foreach (MarkLineCs m in MyBreak.MyBreak)
                if (m.Nline == Line && m.Pagina == Page)
                {
                    MyBreak.Remove(Line, Page);
                    DllDebug.ClearBreak(Page, Line);
                    return;
                }
            MyBreak.Add(Line, Page);
            DllDebug.SetBreak(Page, Line);
        }

        /// <summary>
        /// The target runs to its next breakpoint; the stop is kept in NotifyBr and shown.
        /// </summary>
        internal void Run()
        {
            NotifyBreak32Cs Stop = DllDebug.RunToBreak();
            // A null stop is reported as no breakpoint set, and NotifyBr keeps the previous stop.
            if (Stop == null)
            {
                LblState.Text = "No breakpoint set";
                return;
            }
            NotifyBr = Stop;
            LblState.Text = "Stopped at page " + Stop.Pagina + ", line " + Stop.Nlinea;
            // Switches page only when the stop is on another page; the refresh repaints the text
            // so the marks are drawn again.
            if (Stop.Pagina != Page)
                ShowPage(Stop.Pagina);
            TextFile.ActiveTextAreaControl.TextArea.Refresh();
        }
    }
}
