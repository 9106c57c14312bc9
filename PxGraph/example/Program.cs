/*
 * Opens a window filled by a Graph with three coloured traces and feeds it from a WinForms timer,
 * so samples arrive on the UI thread. Each tick adds one value per trace through AddData. Gate and
 * latch events write their state into the window title.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PxGraph;

namespace PxGraphExample
{
    /// <summary>
    /// A form hosting a Graph: three samples at a time from a timer, channel 1 latched at 90.
    /// </summary>
    class Program : Form
    {
        Graph MyGraph;
        Timer Feed = new Timer();
        double Time;

        Program()
        {
            Text = "PxGraph";
            ClientSize = new Size(500, 300);
            MyGraph = new Graph();
            MyGraph.Dock = DockStyle.Fill;
            MyGraph.BackColor = Color.Black;
            MyGraph.Trace1 = MyGraph.Trace2 = MyGraph.Trace3 = true;
            MyGraph.TraceColor1 = Color.Red;
            MyGraph.TraceColor2 = Color.Lime;
            MyGraph.TraceColor3 = Color.Yellow;
            MyGraph.TimeBase = 2;
            MyGraph.ProfMem = 1000;
            MyGraph.VisuaGrid = true;
            MyGraph.EnableLatchCh1 = true;
            MyGraph.ValLatchCh1 = 90;
            MyGraph.GateChanged += (s, e) => Text = "PxGraph - Gate " + (e.Status ? "open" : "closed");
            MyGraph.TriggerLatch += (s, e) => Text = "PxGraph - Latch ch" + (e.Channel + 1) + " " + (e.State ? e.Value.ToString("0.0") : "cleared");
            Controls.Add(MyGraph);
            MyGraph.Gate = true;
            MyGraph.Start = true;

            Feed.Interval = 20;
            Feed.Tick += (s, e) =>
            {
                // At a nominal 20 ms per tick, Time grows by 2.5 per second, so traces 1 and 2
                // repeat about every 2.5 s (2π / 2.5) and trace 3 three times as often.
                Time += 0.05;
                MyGraph.AddData = new double[] { 100 * Math.Sin(Time), 50 * Math.Cos(Time), 20 * Math.Sin(3 * Time) };
            };
            Feed.Start();
        }

        [STAThread]
        static void Main()
        {
            Application.Run(new Program());
        }
    }
}
