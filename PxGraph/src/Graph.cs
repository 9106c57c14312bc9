/*
 * Shows up to three sampled channels as a scrolling oscilloscope control. AddData appends one
 * value per channel while Gate is open and drops the oldest once ProfMem samples are stored. Start
 * runs MMTimer, whose tick repaints the control on the captured synchronization context. Each
 * paint scales the active traces vertically, slides MemStart so the newest samples fill the width
 * while Gate is open, and has each CsMem draw its trace and test its latch. A latch hit closes
 * Gate, which stops new samples and scrolling and raises GateChanged and TriggerLatch. BeginScene
 * draws the grid once into a background bitmap, on resize and whenever a grid setting changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

//-----------
//LATCH=Evento di rottura condizione con segnalazione all'appliacazione esterna
//GATE=Disabilita l'esecuzione dell'oscilloscopio
//-----------

namespace PxGraph
{
    public partial class Graph : UserControl
    {
        /// <summary>
        /// Channel count; AddData and the per-channel properties address indices 0 to 2 directly,
        /// so they must change with it.
        /// </summary>
        const int MAX_TRACE = 3;
        

        #region Variabili Private
        bool[] ActiveTrace = new bool[MAX_TRACE];
        /// <summary>
        /// Maximum samples kept per channel; AddData drops the oldest sample once a channel reaches
        /// it.
        /// </summary>
        int m_ProfMem = 2048;
        /// <summary>
        /// Grid scale factor; it is only read in this class, so it stays 1.
        /// </summary>
        float ZoomFact = 1f;


        /// <summary>
        /// Max and ZoomY from the last paint, kept for ConvY.
        /// </summary>
        double ElevMax = 0.0;
        float ZoomYMax = 1f;
        int MouseY;
        bool IsEntry = false;
        /// <summary>
        /// The cursor line is shown only when VisCurs is set and IsEntry says the pointer is over
        /// the control.
        /// </summary>
        bool VisCurs = false;

        bool m_VisuaGrid = false;
        bool m_VisuaFineGrid = false;
        double m_PassoGrid = 10.0;

        double m_PassoFineGrid = 1.0;

        Pen PenGrid = new Pen(Color.DimGray);
        Pen PenGridFine = new Pen(Color.DimGray);

        Pen PenZero = new Pen(Color.Red);
        Pen PenCurs = new Pen(Color.White);

        /// <summary>
        /// Drawing surface on Bcanvas; BeginScene creates it, DrawLine draws the grid through it,
        /// and the next BeginScene disposes it.
        /// </summary>
        Graphics MyGraph;
        Bitmap Bcanvas;


        Bitmap BackGroundIm;

        MMTimer MyNewTimer = new MMTimer();

        // Modifica per Latch
        float m_TimeBase = 1f;
        /// <summary>
        /// Grid translation; it is set only in the constructor, to 0.
        /// </summary>
        float m_OffsTransX;
        float m_OffsTransY;
        /// <summary>
        /// Context that was current when the control was built; events and repaints are sent
        /// through it.
        /// </summary>
        System.Threading.SynchronizationContext mContext;

        /// <summary>
        /// Index of the first sample drawn; the MemStart setter keeps it between 0 and the last
        /// index.
        /// </summary>
        int m_MemStart = 0;
        // Latch
        bool m_Gate;
        #endregion
        #region Eventi
        // Modifica per Latch
        public event EventHandler<LatchArgs> TriggerLatch;
        public event EventHandler<GateArgs> GateChanged;
        #endregion
        #region Construttori
        /// <summary>
        /// MemData is filled by its field initializer before this body runs, so the three CsMem
        /// objects exist before any paint. Gate starts false, so AddData ignores samples until the
        /// host opens it.
        /// </summary>
        public Graph()
        {
            InitializeComponent();
			// Modifica per latch
			for(int i=0;i<MAX_TRACE;i++)
				MemData[i] = new CsMem(this,i);

            mContext = System.Threading.SynchronizationContext.Current;
            this.UpdateStyles();
            m_OffsTransX = 0.0f;
            m_OffsTransY = 0.0f;
            PenGridFine.DashStyle = DashStyle.DashDot;
            this.DoubleBuffered = true;
            this.Paint += new System.Windows.Forms.PaintEventHandler(Graph_Paint);
            MyNewTimer.Timer +=new EventHandler(MyNewTimer_Timer);

        }
        #endregion 
        #region Init
		// Modifica per latch
        internal CsMem[] MemData = new CsMem[MAX_TRACE];
        #endregion
        #region Eventi
		// Modifica per latch
        internal void RunEventTrigger(double Val, int Ch, bool State)
        {
            // Called by CsMem from inside Paint. Send runs the handler on the captured context and
            // waits for it, so drawing resumes only after the host has handled the latch.
            if(TriggerLatch != null)
            {
                mContext.Send(new System.Threading.SendOrPostCallback(o => { TriggerLatch(this, new LatchArgs(Val, Ch, State)); }), null);
            }
        }
        #endregion
        #region Timer, Calcolo Scale e Disegno

        /// <summary>
        /// Each tick forces a repaint on the captured context; Send blocks the tick's thread until
        /// Refresh returns.
        /// </summary>
        private void MyNewTimer_Timer(object sender, EventArgs e)
        {
            mContext.Send(new System.Threading.SendOrPostCallback(o => { this.Refresh(); }), null);
        }
        /// <summary>
        /// Finds Min and Max over the active traces from m_MemStart, without channel offsets, and
        /// divides Height by the span: Min -5 and Max 25 on a 150-pixel control give ZoomY 5.
        /// </summary>
        void CalcolateScale(out double Max, out float ZoomY,Graphics e, out double Min)
        {
            ZoomY = 1;
            Min = Double.MaxValue;

            Max = Double.MinValue;
            for(int j=0; j<MAX_TRACE;j++)
                if (ActiveTrace[j])
                {
                    for (int i = m_MemStart; i < MemData[j].Memory.Count; i++)
                    {
                        if (MemData[j].Memory[i] > Max)
                            Max = MemData[j].Memory[i];

                        if (MemData[j].Memory[i] < Min)
                            Min = MemData[j].Memory[i];
                    }
                }

            // With no active trace, or no sample past MemStart, Min and Max stay at their
            // sentinels, ZoomY stays 1 and nothing is scaled.
            if ((Min == Double.MaxValue)  || Max == Double.MinValue)
                return;
            
            double Delta;

            if (Max != Min)
            {
                Delta = Max - Min;
                ZoomY = (float)(this.Height / Delta);
            }
            else
                Delta = Max-Min;

            // A span too large for a double, such as 1e308 minus -1e308, is treated as flat and
            // rebuilt around Max below.
            if (Double.IsInfinity(Delta))
                Delta = 0;

            // For a flat signal a span of half the value is added on each side. Value 10 gives Min
            // 5 and Max 15, value -10 gives -15 and -5, and a flat signal at zero gets a span of 1.
            if (Delta == 0)
            {
                double Half = Math.Abs(Max) / 2;
                if (Half == 0)
                    Half = 1;
                Min = Max - Half;
                Max = Max + Half;
                Delta = Max - Min;
                // Height minus 2 is used here, so value 10 on a 150-pixel control gives ZoomY 148
                // / 10 = 14.8.
                ZoomY = (float)((this.Height - 2) / Delta);
            }

            e.DrawLine(PenZero, 0, (float)Max*ZoomY, this.Width, (float)Max*ZoomY);
            
            // While Gate is closed MemStart stays where it is, so a latched view stops scrolling.
            if (!this.Gate)
                return;

            int Potenza;
            // Channel 0's count stands for all three, since AddData grows them together.
            Potenza = MemData [0].Memory.Count - this.MemStart;
            double Vis;

            Vis = Potenza;
            Vis = Vis * m_TimeBase;
            // If the samples from MemStart would span more pixels than the width, the start moves
            // so the newest samples fill it. Width 250, TimeBase 2 and 300 samples give 300 - 125
            // - 1 = 174, which leaves 126 samples over 250 pixels.
            if ((int)Vis > this.Width)
            {
                double Mass2;
                Mass2 = this.Width;
                Mass2 = Mass2 / m_TimeBase;

                int Mass1;
                Mass1 = MemData[0].Memory.Count - (int)Mass2;
                // The setter clamps the result. Min and Max above came from the old start, while
                // the traces drawn after this call use the new one.
                this.MemStart = Mass1;
                // Intercetto punto inizio
                this.MemStart = this.MemStart - 1;
            }
        }
        /// <summary>
        /// Nothing is drawn over the background while the timer is stopped.
        /// </summary>
        void Graph_Paint(Object sender, PaintEventArgs e)
        {
            if (!this.MyNewTimer.Enabled)
                return;

            // Drawn before the transform is set, so MouseY is used in plain control coordinates.
            if (IsEntry && VisCurs)
                e.Graphics.DrawLine(PenCurs, 0, this.MouseY, this.Width, this.MouseY);

            // Flips y so values grow upward from the bottom edge and shifts x right by 2 pixels;
            // the grid bitmap uses the same flip without the shift.
            Matrix matrArt = new Matrix(1, 0, 0, -1, 2, this.Height);
            e.Graphics.Transform = matrArt;
            matrArt.Dispose();
      
            double MaxE;
            float Zoom;
            double Min;
            CalcolateScale(out MaxE, out Zoom,e.Graphics, out Min);
            this.ElevMax = MaxE;
            this.ZoomYMax = Zoom;

            // Traces are drawn in channel order, so channel 3 ends on top where traces overlap.
            for (int i = 0; i < MAX_TRACE; i++)
                if (ActiveTrace[i])
                    MemData[i].DrawMemory(this.TimeBase, this.Width, Zoom, e.Graphics, m_MemStart, (float)Min);


        }
        #endregion
        #region Proprieta'

        #region Image View
        void Graph_MouseMove(object sender, MouseEventArgs e)
        {
            MouseY = e.Y;

        }
        void Graph_MouseEnter(object sender, EventArgs e)
        {
            IsEntry = true;

        }
        void Graph_MouseLeave(object sender, EventArgs e)
        {
            IsEntry = false;
        }
        #endregion
        #region MemoryData
        /// <summary>
        /// Reads the timer's Enabled state, which also decides in Graph_Paint whether traces are
        /// drawn.
        /// </summary>
        public bool Start
        {
            get
            {
                return this.MyNewTimer.Enabled;
            }

            set
            {
                if (value)
                    MyNewTimer.Start(100, true);
                else
                    MyNewTimer.Stop();
            }
        }
        /// <summary>
        /// Esterna oscilloscopio
        /// </summary>
        public bool Gate
        {
            get { return (m_Gate); }
            // GateChanged is raised on every assignment, even when the value is unchanged. CsMem
            // assigns false on each paint while its latch holds, so a held latch raises it once
            // per paint.
            set
            {
                m_Gate = value;
                if (GateChanged != null)
                {
                    mContext.Send(new System.Threading.SendOrPostCallback(o => { GateChanged(this, new GateArgs(value)); }), null);
                }
            }
        }
        /// <summary>
        /// Samples stored per channel, read from channel 0.
        /// </summary>
        public int Nbuffer
        {
            get { return MemData[0].Memory.Count; }
        }
        /// <summary>
        /// Valori dei tre tracciati
        /// </summary>
        public double[] AddData
        {
            // Values given while Gate is closed are dropped without error. Otherwise exactly three
            // values are required, one per channel in order.
            set
            {
                if (!m_Gate)
                    return;

				if(value.Length != MAX_TRACE)
					throw new Exception("Numero di Dati non corretto..\nDevono essere Double[" + MAX_TRACE + "]");

                // At depth the oldest sample of every channel is removed first, so with ProfMem
                // 2048 each list stays at 2048 after the add; MemStart is not shifted here.
                if (MemData[0].Memory.Count == m_ProfMem)
                {
                    for(int i=0; i<MAX_TRACE;i++)
                        MemData[i].Memory.RemoveAt(0);
                }

                MemData[0].Memory.Add(value[0]);
                MemData[1].Memory.Add(value[1]);
                MemData[2].Memory.Add(value[2]);
            }
        }
        /// <summary>
        /// Latch settings are stored in the matching CsMem and take effect at the next paint.
        /// </summary>
        public bool EnableLatchCh1
        {
            get { return MemData[0].m_EnableLatch; }
            set { MemData[0].m_EnableLatch = value; }
        }
        public bool EnableLatchCh2
        {
            get { return MemData[1].m_EnableLatch; }
            set { MemData[1].m_EnableLatch = value; }
        }
        public bool EnableLatchCh3
        {
            get { return MemData[2].m_EnableLatch; }
            set { MemData[2].m_EnableLatch = value; }
        }
        /// <summary>
        /// Threshold whose sign also sets the crossing direction in CsMem.DrawMemory.
        /// </summary>
        public Double ValLatchCh1
        {
            get { return MemData[0].m_ValLatch; }
            set { MemData[0].m_ValLatch = value; }
        }
        public Double ValLatchCh2
        {
            get { return MemData[1].m_ValLatch; }
            set { MemData[1].m_ValLatch = value; }
        }
        public Double ValLatchCh3
        {
            get { return MemData[2].m_ValLatch; }
            set { MemData[2].m_ValLatch = value; }
        }

        #endregion

        #region Viusualizzazioni
        [DefaultValue(false),
        Category("Aspetto"),
        Description("Visualizza la griglia")]
        public bool VisuaGrid
        {
            get { return m_VisuaGrid; }
            set
            {
                this.m_VisuaGrid = value;
                // Grid settings rebuild the background bitmap at once.
                this.BeginScene();
            }
        }

        [DefaultValue(2048),
         Category("Aspetto"),
         Description("Profondita' di memoria")]
        public int ProfMem
        {
            get { return m_ProfMem; }
            set
            {
                // Changing the depth throws away all stored samples, and the trace starts again
                // from the first new one.
                MemData[0].Memory.Clear();
                MemData[1].Memory.Clear();
                MemData[2].Memory.Clear();
                m_MemStart = 0;
                m_ProfMem = value;
            }
        }  
        [DefaultValue(false),
        Category("Aspetto"),
        Description("Visualizza la griglia fine")]
        public bool VisuaFineGrid
        {
            get { return m_VisuaFineGrid; }
            set
            {
                this.m_VisuaFineGrid = value;
                this.BeginScene();
            }
        }
        /// <summary>
        /// Only stored; the cursor appears at the next paint while the pointer is over the control.
        /// </summary>
        [DefaultValue(false),
        Category("Aspetto"),
        Description("Visualizza cursore misure")]
        public bool VisuaCurs
        {
            get { return VisCurs; }
            set
            {
                VisCurs = value;
            }
        }
        /// <summary>
        /// Inactive traces are neither drawn nor counted in the scale.
        /// </summary>
        public bool Trace1
        {
            get { return ActiveTrace[0]; }
            set { ActiveTrace[0] = value; }
        }
        public bool Trace2
        {
            get { return ActiveTrace[1]; }
            set { ActiveTrace[1] = value; }
        }
        public bool Trace3
        {
            get { return ActiveTrace[2]; }
            set { ActiveTrace[2] = value; }
        }

        /// <summary>
        /// Clamped first to the last index and then to 0, so with no samples any value becomes 0,
        /// and with 300 samples 500 becomes 299.
        /// </summary>
        public int MemStart
        {
            get { return m_MemStart; }
            set 
            {
                if (value >= MemData[0].Memory.Count - 1)
                    value = MemData[0].Memory.Count - 1;


                if (value < 0)
                    value = 0;
                m_MemStart = value; 
            }
        }

        [DefaultValue(1.0)]
        [Category("Aspetto"),
        Description("Base tempi in msec")]
        public float TimeBase
        {
            get { return (m_TimeBase); }

            // Used as the pixel step between samples in DrawMemory; zero or negative values become
            // 1.
            set
            {
                m_TimeBase = value;
                if (m_TimeBase <= 0)
                    m_TimeBase = 1;
            }
        }
        [DefaultValue(typeof(Color), "White")]
        [Category("Aspetto"),
        Description("Colore penna cursore")]
        public Color CursColor
        { get { return (this.PenCurs.Color); } set { this.PenCurs.Color = value; } }
        [DefaultValue(1)]
        [Category("Aspetto"),
        Description("Spessore penna cursore")]
        public float CursWidth
        { get { return (this.PenCurs.Width); } set { this.PenCurs.Width = value; } }

        /// <summary>
        /// Added to every drawn sample of the channel, but not used in the scale or the latch test.
        /// </summary>
        public double OffsetCh1
        {
            get { return MemData[0].m_OffsetY; }
            set { MemData[0].m_OffsetY = value; }
        }
        public double OffsetCh2
        {
            get { return MemData[1].m_OffsetY; }
            set { MemData[1].m_OffsetY = value; }
        }
        public double OffsetCh3
        {
            get { return MemData[2].m_OffsetY; }
            set { MemData[2].m_OffsetY = value; }
        }


        [DefaultValue(typeof(Color), "DimGray"),
        Category("Aspetto"),
        Description("Colore penna griglia")]
        public Color GridColor
        { get { return (this.PenGrid.Color); } set { this.PenGrid.Color = value; BeginScene(); } }
        [DefaultValue(typeof(Color), "DimGray"),
        Category("Aspetto"),
        Description("Colore penna griglia fine")]
        public Color FineGridColor
        {
            get { return (this.PenGridFine.Color); }
            set
            { this.PenGridFine.Color = value; BeginScene(); }
        }

        /// <summary>
        /// Trace pen settings go straight to each CsMem's PenTrace and show at the next paint.
        /// </summary>
        [DefaultValue(typeof(Color), "Red"),
        Category("Aspetto"),
        Description("Colore penna traccia 1")]
        public Color TraceColor1
        { get { return (this.MemData[0].PenTrace.Color); } set { this.MemData[0].PenTrace.Color = value; } }
        [DefaultValue(1),
        Category("Aspetto"),
        Description("Spessore penna traccia 1")]
        public float TraceWidth1
        { get { return (this.MemData[0].PenTrace.Width); } set { this.MemData[0].PenTrace.Width = value; } }

        [DefaultValue(typeof(Color), "Red"),
        Category("Aspetto"),
        Description("Colore penna traccia 2")]
        public Color TraceColor2
        { get { return (this.MemData[1].PenTrace.Color); } set { this.MemData[1].PenTrace.Color = value; } }
        [DefaultValue(1),
        Category("Aspetto"),
        Description("Spessore penna traccia 2")]
        public float TraceWidth2
        { get { return (this.MemData[1].PenTrace.Width); } set { this.MemData[1].PenTrace.Width = value; } }

        [DefaultValue(typeof(Color), "Red"),
        Category("Aspetto"),
        Description("Colore penna traccia 3")]
        public Color TraceColor3
        { get { return (this.MemData[2].PenTrace.Color); } set { this.MemData[2].PenTrace.Color = value; } }
        [DefaultValue(1),
        Category("Aspetto"),
        Description("Spessore penna traccia 3")]
        public float TraceWidth3
        { get { return (this.MemData[2].PenTrace.Width); } set { this.MemData[2].PenTrace.Width = value; } }
        [DefaultValue(typeof(Color), "Red"),
        Category("Aspetto"),
        Description("Colore penna traccia Zero")]
        public Color ZeroTraceColor
        { get { return (this.PenZero.Color); } set { this.PenZero.Color = value; } }
        [DefaultValue(1),
        Category("Aspetto"),
        Description("Spessore penna traccia Zero")]
        public float TraceZeroWidth
        { get { return (this.PenZero.Width); } set { this.PenZero.Width = value; } }

        [DefaultValue(10.0f), 
        Category("Aspetto"),
        Description("Passo della griglia visualizzata") ]
        public double PassoGrid
        { 
            get { return (this.m_PassoGrid); } 
            // Values below 1 become 1; SetGrid steps its loops by the step cast to int, which then
            // stays at least 1.
            set
            {
                this.m_PassoGrid = value;
                if(this.m_PassoGrid < 1)
                    this.m_PassoGrid = 1;
                BeginScene();
            } 
        }

        [DefaultValue(1.0f),
        Category("Aspetto"),
        Description("Passo della griglia fine visualizzata")]
        public double PassoFineGrid
        { 
            get { return (this.m_PassoFineGrid); } 
            set { 
                    this.m_PassoFineGrid = value;
                    if(this.m_PassoFineGrid < 1)
                        this.m_PassoFineGrid = 1;
                    BeginScene();
                } 
        }
        float OffsTransX
        {
            get { return (m_OffsTransX); }
        }
        float OffsTransY
        {
            get { return (m_OffsTransY); }
        }


        #endregion
        #endregion
        #region Operational Functions
        /// <summary>
        /// Turns a y measured down from the top into a value using the last paint's scale: ElevMax
        /// 25 and ZoomYMax 5 turn y 50 into 25 - 50/5 = 15. An infinite result becomes 0.
        /// </summary>
        public void ConvY(float Y, out float Y1)
        {
            double To1 = (Y) / this.ZoomYMax;
            Y1 = (float)(To1 - ElevMax);
            

            Y1 = -Y1;
            if (Double.IsInfinity(Y1))
                Y1 = 0;

        }
        /// <summary>
        /// Draws into the background bitmap, applying the grid translation and ZoomFact to both
        /// points.
        /// </summary>
        void DrawLine(Pen Pen, float X, float Y, float X1, float Y1)
        {
            this.MyGraph.DrawLine(Pen, (X + this.OffsTransX) * ZoomFact, (Y + this.OffsTransY) * ZoomFact, (X1 + this.OffsTransX) * ZoomFact, (Y1 + this.OffsTransY) * ZoomFact);
        }
        /// <summary>
        /// Gives the visible area in grid coordinates; with translation 0 and ZoomFact 1 it runs
        /// from 0 to Width and from 0 to Height.
        /// </summary>
        void GetValCanvas(out float Xmin, out float Xmax, out float Ymin, out float Ymax)
        {
            Xmin = -(this.OffsTransX);
            double Tmp = this.Width;
            Tmp = Tmp / ZoomFact;
            Xmax = Xmin + (float)Tmp;


            Ymin = -(this.OffsTransY);
            Tmp = this.Height;
            Tmp = Tmp / ZoomFact;

            Ymax = Ymin + (float)Tmp;
        }
        /// <summary>
        /// Draws the grid in pixels, independent of the data scale, into Bcanvas through MyGraph.
        /// The fine grid also needs VisuaGrid and is drawn first, so the main grid lies over it.
        /// </summary>
        void SetGrid()
        {
            if (!this.VisuaGrid)
                return;
            double Tmp1, Tmp2, Ymin1, Ymax1;

            float Xmin, Xmax, Ymin, Ymax;

            GetValCanvas(out Xmin, out Xmax, out Ymin, out Ymax);
            // verticali

            Tmp1 = Xmin / this.m_PassoFineGrid;
            // X bounds are divided and multiplied back without an int cast, so vertical lines
            // start at Xmin itself; Xmin 0, Width 250 and step 10 give lines at 0, 10 … 240, since
            // the loop stops before Xmax.
            Tmp1 = Tmp1 * this.m_PassoFineGrid;

            Tmp2 = Xmax / this.m_PassoFineGrid;
            Tmp2 = Tmp2 * this.m_PassoFineGrid;

            double Cnt;
            if (VisuaFineGrid)

                for (Cnt = Tmp1; Cnt < Tmp2; Cnt = Cnt + (int)m_PassoFineGrid)
                    this.DrawLine(PenGridFine, (float)Cnt, Ymin, (float)Cnt, Ymax);
                    

            // Y bounds are rounded down to a multiple of the step, so a height of 155 with step 10
            // gives horizontal lines from 0 up to 140, counted from the bottom.
            Ymin1 = (int)(Ymin / this.m_PassoFineGrid);
            Ymin1 = Ymin1 * (int)this.m_PassoFineGrid;

            Ymax1 = (int)(Ymax / this.m_PassoFineGrid);
            Ymax1 = Ymax1 * (int)this.m_PassoFineGrid;
            double Cnt1;

            if (VisuaFineGrid)

                for (Cnt1 = Ymin1; Cnt1 < Ymax1; Cnt1 = Cnt1 + (int)this.m_PassoFineGrid)
                    this.DrawLine(PenGridFine, Xmin, (float)Cnt1, Xmax, (float)Cnt1);
            
            Tmp1 = Xmin / m_PassoGrid;
            Tmp1 = Tmp1 * m_PassoGrid;

            Tmp2 = Xmax / m_PassoGrid;
            Tmp2 = Tmp2 * m_PassoGrid;

            for (Cnt = Tmp1; Cnt < Tmp2; Cnt = Cnt + (int)m_PassoGrid)
                this.DrawLine(PenGrid, (float)Cnt, Ymin, (float)Cnt, Ymax);


            Ymin1 = (int)(Ymin / m_PassoGrid);
            Ymin1 = Ymin1 * (int)m_PassoGrid;

            Ymax1 = (int)(Ymax / m_PassoGrid);
            Ymax1 = Ymax1 * (int)m_PassoGrid;

            for (Cnt1 = Ymin1; Cnt1 < Ymax1; Cnt1 = Cnt1 + (int)m_PassoGrid)
                this.DrawLine(PenGrid, Xmin, (float)Cnt1, Xmax, (float)Cnt1);
        }
        /// <summary>
        /// Rebuilds the background from scratch; resize and every grid setting call it.
        /// </summary>
        void BeginScene()
        {
            // A control of no size, such as one docked in a minimized form, keeps its background.
            if (this.Width <= 0 || this.Height <= 0)
                return;
            if (MyGraph != null)
                MyGraph.Dispose();
            if (Bcanvas != null)
                Bcanvas.Dispose();
            if (BackGroundIm != null)
                BackGroundIm.Dispose();

            // BackGroundIm replaces the previous background each time, and MyGraph and IPGraph are
            // created anew on every call; the previous ones are released first.
            this.Bcanvas = new Bitmap(this.Width, this.Height);
            this.BackGroundIm = new Bitmap(this.Width, this.Height);

            this.MyGraph = Graphics.FromImage(Bcanvas);
            Matrix matrArt = new Matrix(1, 0, 0, -1, 0, this.Height);
            this.MyGraph.Transform = matrArt;
            matrArt.Dispose();


            // The bitmaps and MyGraph must exist before SetGrid draws through DrawLine. The
            // finished canvas is then copied into BackGroundIm, which becomes BackgroundImage, and
            // Refresh shows it.
            this.SetGrid();

            Graphics IPGraph;

            IPGraph = Graphics.FromImage(BackGroundIm);
            IPGraph.DrawImageUnscaled(Bcanvas, 0, 0);
            IPGraph.Dispose();
            this.BackgroundImage = BackGroundIm;
            this.Refresh();

        }
        #region Automatic Generate Code
        /// <summary>
        /// Keeps the background bitmaps the same size as the control.
        /// </summary>
        void Graph_Resize(object sender, EventArgs e)
        {
            this.BeginScene();
        }
        #endregion

        #endregion

    }
    /// <summary>
    /// Sent with TriggerLatch. Channel is the 0-based trace index. State is true on a hit, with
    /// Value the newest sample, and false on release, with Value 0.
    /// </summary>
    public class LatchArgs : EventArgs
    {
        int m_Channel;
        double m_Value;
        bool m_State;

        public LatchArgs(double Val, int Ch, bool stat)
        {
            m_Channel = Ch;
            m_Value = Val;
            m_State = stat;
        }

        public int Channel
        {
            get { return m_Channel; }
        }
        public double Value
        {
            get { return m_Value; }
        }
        public bool State
        {
            get { return m_State; }
        }

    }
    /// <summary>
    /// Sent with GateChanged; Status is the value just assigned to Gate.
    /// </summary>
    public class GateArgs : EventArgs
    {
       bool m_Stat;

        public GateArgs(bool stat)
        {
            m_Stat = stat;
        }
       
        public bool Status
        {
            get { return m_Stat; }
        }

    }
}
