/*
 * Exercises the Graph plotting control without a window. Samples go in through AddData, a bitmap
 * is rendered by calling the protected OnPaint, and the tests count pixels of the trace colour or
 * read buffer and scale members. Gate decides whether samples are stored, Start whether traces are
 * drawn, ProfMem caps the stored depth and TimeBase sets the horizontal spacing. The latch tests
 * check that crossing a threshold closes the gate and raises TriggerLatch. The last test checks
 * that MMTimer calls its handler on another thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PxGraph;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Toolset.Tests
{
    public class PxGraphTests : IDisposable
    {
        readonly Graph graph;

        public PxGraphTests()
        {
            // Gives the test thread a plain SynchronizationContext before the control is created.
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            graph = new Graph();
            // The 250-pixel width sets how many samples fit before the traces scroll.
            graph.Size = new Size(250, 150);
            // Only channel 1 is traced, in lime, so counting lime pixels measures that trace
            // alone.
            graph.Trace1 = true;
            graph.TraceColor1 = Color.Lime;
        }

        public void Dispose()
        {
            // Stops drawing before the control is disposed.
            graph.Start = false;
            graph.Dispose();
        }

        void Feed(params double[] values)
        {
            foreach (double v in values)
                graph.AddData = new double[] { v, 0, 0 };
        }

        Bitmap Paint()
        {
            Bitmap bmp = new Bitmap(graph.Width, graph.Height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // OnPaint is protected on Control, so it is invoked by reflection with a clip
                // rectangle covering the whole bitmap.
                MethodInfo onPaint = typeof(Control).GetMethod("OnPaint", BindingFlags.Instance | BindingFlags.NonPublic);
                onPaint.Invoke(graph, new object[] { new PaintEventArgs(g, new Rectangle(0, 0, bmp.Width, bmp.Height)) });
            }
            return bmp;
        }

        static int Count(Bitmap bmp, Color c)
        {
            int n = 0;
            for (int x = 0; x < bmp.Width; x++)
                for (int y = 0; y < bmp.Height; y++)
                    if (bmp.GetPixel(x, y).ToArgb() == c.ToArgb())
                        n++;
            return n;
        }

        [Fact]
        public void TracesAreDrawnOnlyWhileStarted()
        {
            graph.Gate = true;
            Feed(0, 10, 20, 30, 40, 50);
            // With the gate open the samples are stored, but nothing is drawn until Start is set.
            Assert.Equal(0, Count(Paint(), Color.Lime));
            graph.Start = true;
            Assert.True(Count(Paint(), Color.Lime) > 20);
        }

        [Fact]
        public void TracesScrollOnceTheyOverrunTheWidth()
        {
            graph.TimeBase = 2;
            graph.Gate = true;
            graph.Start = true;
            for (int i = 0; i < 200; i++)
                Feed(i % 10);
            Paint();
            // At TimeBase 2 the 250-pixel width holds 125 samples, so after 200 samples drawing
            // starts at 200 - 125 - 1 = 74.
            Assert.Equal(200 - 125 - 1, graph.MemStart);

            graph.ProfMem = 100;
            Feed(0, 10, 20, 30);
            // Shrinking the depth and feeding again must still draw a trace.
            Assert.True(Count(Paint(), Color.Lime) > 20);
        }

        [Fact]
        public void FlatSignalsAreScaledAroundTheirValue()
        {
            graph.TimeBase = 50;
            graph.Gate = true;
            graph.Start = true;
            Feed(0, 0, 0);
            Assert.True(Count(Paint(), Color.Lime) > 50);
            float v;
            graph.ConvY(0, out v);
            // For a flat signal at 0, the top row maps to 1. After the flat -10 samples it maps to
            // -5, and the bottom row maps below -10.
            Assert.Equal(1f, v, 3);

            graph.ProfMem = 10;
            Feed(-10, -10, -10);
            Paint();
            graph.ConvY(0, out v);
            Assert.Equal(-5f, v, 3);
            graph.ConvY(graph.Height, out v);
            Assert.True(v < -10);
        }

        [Fact]
        public void ZeroSizeKeepsTheGridForTheNextResize()
        {
            graph.VisuaGrid = true;
            graph.Size = new Size(250, 0);
            graph.Size = new Size(250, 150);
            Assert.Equal(graph.Size, graph.BackgroundImage.Size);
        }

        [Fact]
        public void ClosedGateDropsSamplesAndDepthDropsTheOldest()
        {
            List<bool> gates = new List<bool>();
            graph.GateChanged += (s, e) => gates.Add(e.Status);
            graph.ProfMem = 3;
            // Samples fed while the gate is closed are dropped.
            graph.Gate = false;
            Feed(1);
            Assert.Equal(0, graph.Nbuffer);
            graph.Gate = true;
            // Setting the gate to the value it already has still raises GateChanged, hence three
            // events for three assignments.
            graph.Gate = true;
            Feed(1, 2, 3, 4);
            Assert.Equal(3, graph.Nbuffer);
            // A depth of 3 keeps the newest three of the four samples on every channel.
            Assert.Equal(new double[] { 2, 3, 4 }, graph.MemData[0].Memory);
            Assert.Equal(3, graph.MemData[2].Memory.Count);
            Assert.Equal(new[] { false, true, true }, gates);
        }

        [Fact]
        public void LatchClosesTheGateAndRaisesTriggerOnceThenFalse()
        {
            List<LatchArgs> latches = new List<LatchArgs>();
            graph.TriggerLatch += (s, e) => latches.Add(e);
            graph.EnableLatchCh1 = true;
            graph.ValLatchCh1 = 25;
            graph.Gate = true;
            graph.Start = true;
            Feed(0, 10);
            Paint();
            Assert.Empty(latches);
            Feed(30);
            Paint();
            // The crossing of 25 on the way from 10 to 30 has closed the gate by this point.
            Assert.False(graph.Gate);
            Feed(40);
            // With the gate closed, the 40 is not stored.
            Assert.Equal(3, graph.Nbuffer);
            Paint();
            // Across the paints so far, TriggerLatch was raised once, carrying 30 and channel
            // index 0 for channel 1.
            Assert.Single(latches);
            Assert.True(latches[0].State);
            Assert.Equal(30, latches[0].Value);
            Assert.Equal(0, latches[0].Channel);
            graph.EnableLatchCh1 = false;
            Paint();
            // Disabling the latch raises the event again with State false.
            Assert.Equal(2, latches.Count);
            Assert.False(latches[1].State);
        }

        [Fact]
        public void NegativeThresholdLatchesOnFalling()
        {
            List<LatchArgs> latches = new List<LatchArgs>();
            graph.TriggerLatch += (s, e) => latches.Add(e);
            graph.EnableLatchCh1 = true;
            graph.ValLatchCh1 = -5;
            graph.Gate = true;
            graph.Start = true;
            Feed(0, -2);
            Paint();
            Assert.Empty(latches);
            // A negative threshold latches when the signal falls from -2 to -6.
            Feed(-6);
            Paint();
            Assert.False(graph.Gate);
            Assert.Equal(-6, latches[0].Value);
        }

        [Fact]
        public void ConvYGivesTheValueOnTheLastPaintedScale()
        {
            graph.Gate = true;
            graph.Start = true;
            Feed(0, 50, 50);
            Paint();
            float v;
            graph.ConvY(30, out v);
            // Data spanning 0 to 50 puts row 30 at the value 40 on that scale.
            Assert.Equal(40f, v, 3);
        }

        [Fact]
        public void TimerTicksOnAThreadOfItsOwn()
        {
            MMTimer timer = new MMTimer();
            int caller = Thread.CurrentThread.ManagedThreadId;
            int ticked = -1;
            ManualResetEvent done = new ManualResetEvent(false);
            timer.Timer += (s, e) => { ticked = Thread.CurrentThread.ManagedThreadId; done.Set(); };
            timer.Start(10, true);
            Assert.True(timer.Enabled);
            // Waits up to two seconds for the first tick.
            Assert.True(done.WaitOne(2000));
            timer.Stop();
            Assert.False(timer.Enabled);
            // The handler ran on a different thread than the caller.
            Assert.NotEqual(caller, ticked);
        }
    }
}
