/*
 * Holds one channel's samples, pen, vertical offset and latch settings, and draws them for the
 * owning Graph. Graph fills Memory and calls DrawMemory on each paint with its scale. After
 * drawing, DrawMemory tests the newest sample against the latch threshold. A hit clears the
 * graph's Gate, blinks a circle on that sample and reports the change through RunEventTrigger.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PxGraph
{
    public class CsMem
    {
        internal bool m_EnableLatch;
        internal double m_ValLatch;
        internal double m_OffsetY;
        private Graph MyGraph;
        /// <summary>
        /// Flipped on every paint while latched, so the circle is drawn on every other paint and
        /// blinks.
        /// </summary>
        private bool Toggle;
        /// <summary>
        /// Set once a notification with state true has gone out, so each hit and each release sends
        /// only one notification.
        /// </summary>
        private bool EventTrigger;
        private int ThisCh;
        public IList<double> Memory = new List<double>();
        internal Pen PenTrace = new Pen(Color.Red);
        System.Threading.SynchronizationContext mContext;
        Font Fnt = new Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        Brush Brs = new SolidBrush(Color.White);
        internal CsMem(Graph g, int Ch)
        {
            MyGraph = g;
            ThisCh = Ch;
            mContext = System.Threading.SynchronizationContext.Current;
        }

        /// <summary>
        /// Draws one segment per adjacent sample pair from MemStart on, X advancing TimeBase pixels
        /// per sample. LatchX ends at the x of the last sample.
        /// </summary>
        internal void DrawMemory(float TimeBase, int Width, float ZoomY, Graphics e,int MemStart, float Min)
        {
			
            float X, X1, Y1, Y2;
            int Cnt = 0;
			bool LT=false;

			float LatchX=0;
            for(int i = MemStart; i < Memory.Count - 1; i++)
            {
                X = Cnt;
                X1 = Cnt + 1;
                Cnt = Cnt + 1;
                LatchX=X1*TimeBase;
                // The offset moves the trace but not Min: sample 3, offset 2, Min 1 and ZoomY 10
                // land (3+2-1)*10 = 40 pixels up under the flipped transform that Graph_Paint
                // sets.
                Y1 = (float)Memory[i]+(float)m_OffsetY;
                Y2 = (float)Memory[i+1]+(float)m_OffsetY;

                e.DrawLine(PenTrace, X*TimeBase, (Y1-Min)*ZoomY, X1 * TimeBase, (Y2-Min)* ZoomY );
            }                                                                              

			if(m_EnableLatch)
			{
				// The threshold's sign picks the direction, and the raw newest sample is compared
				// without m_OffsetY: 5 fires at 5 or more, -5 at -5 or less, and 0 at 0 or more.
				if(m_ValLatch>=0)
				{
					if(Memory[Memory.Count - 1] >= m_ValLatch && !LT)
					{
						MyGraph.Gate = false;  
						LT = true;
					}
				}
				else
				{
					if(Memory[Memory.Count - 1] <= m_ValLatch && !LT)
					{
						MyGraph.Gate = false;  
						LT = true;
					}
					
				}

                if (LT)
                {
                    Y1 = (float)Memory[Memory.Count - 1] + (float)m_OffsetY;
                    if (!Toggle)
                    {
                        e.DrawEllipse(PenTrace, LatchX - 7, (Y1 - Min) * ZoomY - 7, 14, 14);
                    }
                    Toggle = !Toggle;
					if(!EventTrigger)
					{
						EventTrigger = true;
						MyGraph.RunEventTrigger(Memory[Memory.Count - 1],ThisCh,true);
					}
				}
				else
				{				
					// Reached with latch enabled but not hit, and likewise below with latch
					// disabled; an earlier hit is released with one notification of value 0 and
					// state false.
					if(EventTrigger)
					{
						EventTrigger = false;
						MyGraph.RunEventTrigger(0.0,ThisCh,false);
					}
				}
				
			}
			else
			{
				if(EventTrigger)
				{
					EventTrigger = false;
					MyGraph.RunEventTrigger(0.0,ThisCh,false);
				}
			}
        }
    }
}
