/*
 * xUnit tests of the DebugNet window over a TestFolder built from sample/compila: what it shows,
 * its connection error, breakpoints and runs, page switching and its saved position. Open builds
 * the form and replaces its image list with two solid 16 by 16 icons, blue at index 0 and lime at
 * index 1. Draw, which paints the breakpoint layer into a 400 by 300 bitmap, and IconAt can then
 * tell the two apart by one pixel colour.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DebugNet;
using Xunit;

namespace Toolset.Tests
{
    public class DebugNetTests : IDisposable
    {
        readonly TestFolder project = new TestFolder("sample/compila");
        MainForm form;

        public void Dispose()
        {
            // Online is static in DebugDll, so the false set by the connection test would stop
            // every later session from opening; setting it back keeps the tests independent.
            DebugDll.Online = true;
            if (form != null)
                form.Dispose();
            project.Dispose();
        }

        MainForm Open()
        {
            form = new MainForm(project.Path);
            Assert.False(form.ConnectionError);
            form.imageList1.Images.Clear();
            foreach (Color c in new[] { Color.Blue, Color.Lime })
            {
                Bitmap b = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(b))
                    g.Clear(c);
                form.imageList1.Images.Add(b);
            }
            return form;
        }

        static string[] Column(ListView list, int column)
        {
            return list.Items.Cast<ListViewItem>().Select(i => i.SubItems[column].Text).ToArray();
        }

        Bitmap Draw()
        {
            Bitmap bmp = new Bitmap(400, 300);
            using (Graphics g = Graphics.FromImage(bmp))
                form.MyBreak.Draw(g, form.Page);
            return bmp;
        }

        Color IconAt(Bitmap bmp, int line)
        {
            // Samples x 8, inside the icon margin, 8 px into the row. With a font height of 16,
            // the row at index 7 is read at y 120. No scrolling is assumed.
            return bmp.GetPixel(8, line * form.TextFile.ActiveTextAreaControl.TextArea.TextView.FontHeight + 8);
        }

        [Fact]
        public void StartOpensPageOneWithItsVariablesAndDefines()
        {
            Open();
            Assert.Equal(1, form.Page);
            Assert.Equal(File.ReadAllText(project.File_("pagina1.pre")), form.TextFile.Text);
            Assert.Equal(new[] { "COUNTER", "SPEED", "TABLE", "POS.X", "POS.Y", "_SYSTEM_TIMER" }, Column(form.LstVar, 0));
            Assert.Equal("FLOAT", Column(form.LstVar, 1)[1]);
            Assert.Equal(new[] { "MAX", "SPEED_MAX" }, Column(form.LstDefine, 0));
            Assert.Equal(new[] { "5", "1200" }, Column(form.LstDefine, 1));
            // LIMIT is defined only on page 2, as the page test shows, so it is unknown while page
            // 1 is open.
            Assert.Equal("1200", form.Defines.Valdefine("SPEED_MAX"));
            Assert.Null(form.Defines.Valdefine("LIMIT"));
        }

        [Fact]
        public void NoProjectOrARefusingTargetGivesConnectionErrorAndNoWindow()
        {
            using (TestFolder empty = new TestFolder())
            {
                MethodInfo main = typeof(MainForm).Assembly.GetType("DebugNet.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
                var messages = Modal.Answer(DialogResult.OK, () => main.Invoke(null, new object[] { new[] { empty.Path } }));
                Assert.Equal(new[] { "No compiled project in [" + empty.Path + "]" }, messages);
            }
            DebugDll.Online = false;
            // With the module offline, building the form is expected to show exactly one message
            // box and to set ConnectionError.
            var refused = Modal.Answer(DialogResult.OK, () => form = new MainForm(project.Path));
            Assert.True(form.ConnectionError);
            Assert.Single(refused);
        }

        [Fact]
        public void BreakpointsToggleAndRunStopsOnTheNextOne()
        {
            Open();
            form.ToggleBreak(5);
            form.ToggleBreak(7);
            form.ToggleBreak(5);
            Assert.Equal(new[] { 7 }, form.MyBreak.MyBreak.Select(m => m.Nline));
            Bitmap bmp = Draw();
            Assert.Equal(Color.Blue.ToArgb(), IconAt(bmp, 7).ToArgb());
            Assert.Equal(Color.Maroon.ToArgb(), bmp.GetPixel(200, 7 * form.TextFile.ActiveTextAreaControl.TextArea.TextView.FontHeight + 1).ToArgb());

            form.ToggleBreak(9);
            form.Run();
            // Nlinea is one above the toggled line (8 for 7, later 10 for 9), because the stub's
            // RunToBreak returns the stored line plus one.
            Assert.Equal(8, form.NotifyBr.Nlinea);
            Assert.Equal(1, form.NotifyBr.Pagina);
            bmp = Draw();
            Assert.Equal(Color.Lime.ToArgb(), IconAt(bmp, 7).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), IconAt(bmp, 9).ToArgb());
            form.Run();
            Assert.Equal(10, form.NotifyBr.Nlinea);
        }

        [Fact]
        public void EachPageShowsItsOwnTextVariablesDefinesAndBreakpoints()
        {
            Open();
            form.ToggleBreak(2);
            form.ShowPage(2);
            Assert.StartsWith("BEGIN DEFINE\nLIMIT = 10", form.TextFile.Text);
            Assert.Equal(new[] { "TABLE" }, Column(form.LstVar, 0));
            Assert.Equal(new[] { "LIMIT" }, Column(form.LstDefine, 0));
            Assert.Equal(0, IconAt(Draw(), 2).A);
            form.ToggleBreak(4);
            form.ShowPage(1);
            form.Run();
            form.Run();
            Assert.Equal(2, form.Page);
            Assert.Equal(5, form.NotifyBr.Nlinea);
            Assert.Equal(Color.Lime.ToArgb(), IconAt(Draw(), 4).ToArgb());
        }

        [Fact]
        public void LocationAndSizeAreKeptFromOneRunToTheNext()
        {
            Open();
            form.Show();
            form.Location = new Point(33, 44);
            form.Size = new Size(700, 500);
            form.Close();
            // Reload rereads the stored settings, so the next form sees what Close saved rather
            // than values held in memory.
            DebugNet.Properties.Settings.Default.Reload();
            Open();
            Assert.Equal(new Point(33, 44), form.Location);
            Assert.Equal(new Size(700, 500), form.Size);
        }
    }
}
