// Stand-in for the vendor's debug DLL and the module behind it (a device): it keeps the module's
// state in memory. A session takes breakpoints (page, line), runs to the next one in program order
// and reports the stop; the module keeps the firmware it was last given. The image's first line,
// "VERSION a.b.c", is the version that the module then reports.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DebugNet
{
    public class DebugDll
    {
        /// <summary>
        /// The module answers the link; a session can't open while it is false.
        /// </summary>
        public static bool Online = true;
        private static string m_VersFw = "1.0.0";
        private static MemoryStream Image;

        private SortedSet<long> Breaks = new SortedSet<long>();
        private long Position = -1;
        private bool Open;

        public bool StartDbgVtb(string Path)
        {
            Open = Online;
            return Open;
        }

        public void EndDbgVtb()
        {
            Open = false;
            Breaks.Clear();
            Position = -1;
        }

        public string VersFw
        {
            get { return m_VersFw; }
            set { m_VersFw = value; }
        }

        private static long Key(int Page, int Line)
        {
            return ((long)Page << 32) + Line;
        }

        public void SetBreak(int Page, int Line)
        {
            Breaks.Add(Key(Page, Line));
        }

        public void ClearBreak(int Page, int Line)
        {
            Breaks.Remove(Key(Page, Line));
        }

        /// <summary>
        /// Runs to the next breakpoint, from the top again past the last; null with none set or no
        /// session.
        /// </summary>
        public NotifyBreak32Cs RunToBreak()
        {
            if (!Open || Breaks.Count == 0)
                return null;
            SortedSet<long> After = Breaks.GetViewBetween(Position + 1, long.MaxValue);
            Position = After.Count > 0 ? After.Min : Breaks.Min;
            int Page = (int)(Position >> 32), Line = (int)(Position & 0xFFFFFFFF);
            return new NotifyBreak32Cs(0, Line + 1, Page, 0, Page, Page);
        }

        public void BeginFw()
        {
            Image = new MemoryStream();
        }

        public void WriteFw(byte[] Block, int Count)
        {
            Image.Write(Block, 0, Count);
        }

        /// <summary>
        /// Starts the loaded image; false when it has no version line.
        /// </summary>
        public bool EndFw()
        {
            string Head = new StreamReader(new MemoryStream(Image.ToArray()), Encoding.ASCII).ReadLine() ?? "";
            if (!Head.StartsWith("VERSION "))
                return false;
            m_VersFw = Head.Substring(8).Trim();
            return true;
        }
    }
}
