/*
 * Tests of MainForm.UpdateFirmware. Update writes cfgdbg.ini with a hardware type, opens the form,
 * sets the version the module reports, and runs the update while Modal answers each message box
 * with a chosen result and returns their texts. The cases cover a newer file loaded through the
 * dialog for its hardware type, an up-to-date module, a malformed version, a refusal, an unknown
 * type, the connection data and a stopped server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using DebugNet;
using Xunit;

namespace Toolset.Tests
{
    /// <summary>
    /// Firmware update against the FTP stand-in (stubs/ftp/server.py on port 21, files.example in
    /// /etc/hosts): started here when it is not running, and then ended by the test that started it.
    /// </summary>
    public class FirmwareUpdateTests : IDisposable
    {
        readonly TestFolder project = new TestFolder("sample/compila");
        MainForm form;
        Process server;

        public FirmwareUpdateTests()
        {
            // Polls up to 50 times at 100 ms, about 5 s, for the server to accept connections; the
            // constructor returns whether or not it ever does.
            if (!Listening())
            {
                server = Process.Start(new ProcessStartInfo("/usr/bin/python3", "\"" + Path.Combine(TestFolder.Root, "stubs", "ftp", "server.py") + "\"") { UseShellExecute = false });
                for (int i = 0; i < 50 && !Listening(); i++)
                    Thread.Sleep(100);
            }
        }

        public void Dispose()
        {
            // A successful update leaves its download dialog open, so those dialogs are disposed
            // here before the form.
            foreach (Form f in Application.OpenForms.OfType<DownLoadBase>().ToList())
                f.Dispose();
            if (form != null)
                form.Dispose();
            project.Dispose();
            // Only a server started by this instance is stopped; one found already listening is
            // left running.
            if (server != null && !server.HasExited)
            {
                server.Kill();
                server.WaitForExit();
            }
        }

        static bool Listening()
        {
            try { using (new TcpClient("127.0.0.1", 21)) return true; }
            catch (SocketException) { return false; }
        }

        System.Collections.Generic.List<string> Update(string tipoH, string moduleVers, DialogResult answer = DialogResult.Yes)
        {
            File.WriteAllText(project.File_("cfgdbg.ini"), "#VERSIONE 1.0\n#TIPOH " + tipoH + "\n");
            form = new MainForm(project.Path);
            form.DllDebug.VersFw = moduleVers;
            return Modal.Answer(answer, () => form.UpdateFirmware());
        }

        [Theory]
        [InlineData("NG35_$32BIT", "1.2.3", typeof(DownLoad32))]
        [InlineData("NGIO/16", "2.0.1", typeof(DownLoad16))]
        public void NewerFirmwareIsDownloadedAndLoadedIntoTheModule(string tipoH, string remote, Type dialog)
        {
            // 1.0.5 is older than the file on the server, so one prompt naming both versions is
            // expected, and it is answered Yes.
            var messages = Update(tipoH, "1.0.5");
            Assert.Equal(new[] { "E' Stata trovata una versione piu' recente : (" + remote + ")\nRispetto alla attuale installata : (1.0.5)\nEFFETTUO L' AGGIORNAMENTO ???" }, messages);
            DownLoadBase dlg = Application.OpenForms.OfType<DownLoadBase>().Single();
            Assert.IsType(dialog, dlg);
            Assert.Equal("Firmware updated: the module runs " + remote, dlg.LblState.Text);
            Assert.Equal(remote, form.DllDebug.VersFw);
            Assert.Empty(Directory.GetFiles(project.Path, "*.zip"));
            form.ToggleBreak(5);
            // The stub's RunToBreak gives null only with no open session or no breakpoints, so
            // right after a toggle this expects no run to be possible once the firmware is loaded.
            Assert.Null(form.DllDebug.RunToBreak());
        }

        [Fact]
        public void UpToDateMismatchRefusalOrNoFileForTheTypeLeaveTheModuleAsItIs()
        {
            // Each form is disposed before the next Update replaces the field.
            Assert.Equal(new[] { "Il sistema e' gia' aggiornato con l' ultima versione" }, Update("NG35_$32BIT", "1.2.3"));
            form.Dispose();
            Assert.Equal(new[] { "Incoerenza tra le versioni..\nImpossibile aggiornare il sistema" }, Update("NG35_$32BIT", "1.0"));
            form.Dispose();
            Assert.Single(Update("NG35_$32BIT", "1.0.0", DialogResult.No));
            Assert.Equal("1.0.0", form.DllDebug.VersFw);
            form.Dispose();
            var messages = Update("XYZ_$32BIT", "1.0.0");
            // Carriage returns are dropped so the text matches whichever line ending the message
            // uses.
            Assert.Equal("Current type :XYZ\nFile :NG35 (1.2.3).zip HW type not valid\nFile :NGIO (2.0.1).zip HW type not valid\n", messages[0].Replace("\r", ""));
            Assert.Equal("Unable to update the firmware!", messages[1]);
            Assert.Empty(Application.OpenForms.OfType<DownLoadBase>());
        }

        [Fact]
        public void ConnectionDataComesFromTheInfoFile()
        {
            PxRequestFTPData req = new PxRequestFTPData();
            Assert.True(req.RequestConnectionData());
            Assert.Equal(new[] { "localhost", "localhost", "FTP_USER", "FTP_PASSWORD" }, new[] { req.FtpServerIP, req.FtpServerIP1, req.FtpUserID, req.FtpPassword });
        }

        [Fact]
        public void StoppedServerGivesTheErrorMessage()
        {
            // pkill ends every process whose command line matches the script, including one this
            // instance started. The loop then waits up to 5 s for port 21 to stop answering.
            Process.Start("pkill", "-f stubs/ftp/server.py").WaitForExit();
            for (int i = 0; i < 50 && Listening(); i++)
                Thread.Sleep(100);
            var messages = Update("NG35_$32BIT", "1.0.0");
            Assert.Contains("Unable to connect to the remote server...", messages);
            Assert.Equal("1.0.0", form.DllDebug.VersFw);
        }
    }
}
