/*
 * Unpacks a firmware image from the first entry of a zip and sends it to the module through
 * MainForm's DllDebug. BeginFw opens the transfer, WriteFw takes one block at a time, and EndFw
 * closes it. The dialog's bar and label follow the bytes sent. The final label reports success
 * only when EndFw returns true and the module's VersFw equals the expected version. DownLoad32 and
 * DownLoad16 differ only in block size and title.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;

namespace DebugNet
{
    /// <summary>
    /// Loads a firmware file (a zip holding the image) into the module through the target link in
    /// blocks of BlockSize bytes, showing the progress, then says whether the module runs RemoteVers.
    /// </summary>
    public class DownLoadBase : Form
    {
        private MainForm MyForm;
        private string RemoteVers;
        private int BlockSize;
        private ProgressBar Progress = new ProgressBar();
        internal Label LblState = new Label();

        protected DownLoadBase(MainForm Fm, string m_RemoteVers, int Size, string Title)
        {
            MyForm = Fm;
            RemoteVers = m_RemoteVers;
            BlockSize = Size;
            Text = Title + " - firmware " + RemoteVers;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(360, 70);
            Progress.SetBounds(10, 10, 340, 20);
            LblState.SetBounds(10, 40, 340, 20);
            Controls.Add(Progress);
            Controls.Add(LblState);
        }

        public void UpLoad(string Path)
        {
            byte[] Image;
            using (ZipArchive Zip = new ZipArchive(File.OpenRead(Path)))
            using (MemoryStream Ms = new MemoryStream())
            {
                // Only the first zip entry is read; a zip with no entries throws here.
                Zip.Entries[0].Open().CopyTo(Ms);
                Image = Ms.ToArray();
            }
            MyForm.DllDebug.BeginFw();
            Progress.Maximum = Image.Length;
            byte[] Block = new byte[BlockSize];
            // With 2500 bytes and BlockSize 1024, the passes start at 0, 1024 and 2048 and send
            // 1024, 1024 and 452 bytes, so the bar ends exactly at Maximum.
            for (int Pos = 0; Pos < Image.Length; Pos += BlockSize)
            {
                int Count = Math.Min(BlockSize, Image.Length - Pos);
                Array.Copy(Image, Pos, Block, 0, Count);
                // Block is reused, so Count says how many of its bytes were filled on this pass.
                MyForm.DllDebug.WriteFw(Block, Count);
                Progress.Value = Pos + Count;
                LblState.Text = "Loading " + (Pos + Count) + " / " + Image.Length + " bytes";
                // The loop runs on the UI thread, so the repaint is forced here for each block.
                Refresh();
            }
            if (MyForm.DllDebug.EndFw() && MyForm.DllDebug.VersFw == RemoteVers)
                LblState.Text = "Firmware updated: the module runs " + RemoteVers;
            else
                LblState.Text = "Firmware not updated: the module runs " + MyForm.DllDebug.VersFw;
        }
    }

    public class DownLoad32 : DownLoadBase
    {
        public DownLoad32(MainForm Fm, string RemoteVers) : base(Fm, RemoteVers, 1024, "Download 32 bit") { }
    }

    public class DownLoad16 : DownLoadBase
    {
        public DownLoad16(MainForm Fm, string RemoteVers) : base(Fm, RemoteVers, 256, "Download 16 bit") { }
    }
}
