/*
 * Checks a server for newer firmware for the connected hardware and, if the user agrees, downloads
 * it and loads it into the module. StartUpdateServer is the entry point. GetRemoteVers picks the
 * newest matching file from the server list and stores its version in RemoteVers. CkVers compares
 * that version with the installed one and asks for confirmation. Download fetches the zip into the
 * debug folder, then AggFirmware closes the debug session and passes the file to the 16- or 32-bit
 * upload dialog.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Threading;

namespace DebugNet
{
    public class UpdateFw
    {
        private MainForm MyForm;
        private string TipoH;
        private string Vers;
        private string TargetName;
        /// <summary>
        /// Set by StartUpdateServer and read later by AggFirmware, so AggFirmware shows the right
        /// version only after a server lookup has run.
        /// </summary>
        private string RemoteVers;
        /// <summary>
        /// Folder where the firmware zip is downloaded, taken from the constructor's path argument.
        /// </summary>
        private string _dbgPath = "";

        public UpdateFw(MainForm Fm, string m_TipoH, string m_Vers, string pth, string trgName)
        {
            _dbgPath = pth;
            MyForm = Fm;
            TipoH = m_TipoH;
            Vers = m_Vers;
            TargetName = trgName;
        }

        /// <summary>
        /// Entry point to firmware update process
        /// </summary>
        public void StartUpdateServer()
        {
            string NomeFile;
            // GetRemoteVers has already shown its own specific error when it returns null, so the
            // user sees that message and then this generic one.
            RemoteVers = GetRemoteVers(out NomeFile);
            if (RemoteVers == null)
            {
                MessageBox.Show("Unable to update the firmware!", "Error!!!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            else CkVers(RemoteVers, NomeFile);
        }

        /// <summary>
        /// Scarica il file contenente gli aggiornamenti di firmware dal server FTP
        /// </summary>
        /// <param name="filePath">Path locale ove scaricare sul PC il file di firmware</param>
        /// <param name="fileName">Nome del file di firmware da scaricare</param>
        private void Download(string filePath, string fileName)
        {
            string cpath = filePath + "\\" + fileName;

            // il file locale deve restare nella cartella di destinazione
            string fullBase = Path.GetFullPath(filePath + "\\");
            string fullPath = Path.GetFullPath(cpath);
            // The name must resolve to a file inside filePath itself. For example, "..\\fw.zip"
            // ends up outside the folder, and an empty name resolves to the folder itself; both
            // are rejected.
            if (!fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase) || fullPath.Length == fullBase.Length)
            {
                MessageBox.Show("Invalid firmware file name: " + fileName, "Error!!!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            cpath = fullPath;

            PxRequestFTPData myReq = new PxRequestFTPData();

            // scarico il file di firmware in formato zip
            bool downloaded = myReq.DownloadFirmwareFile(fileName, cpath);
            // A failed download returns silently, with no message shown here.
            if (!downloaded)
                return;
            else
            {
                // se il file e' stato scaricato procedo all'aggiornamento
                try
                {
                    // The zip is deleted only after AggFirmware returns; if it throws, the catch
                    // shows the message and the file stays on disk.
                    AggFirmware(cpath);
                    File.Delete(cpath);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Effettua il caricamento del firmware scaricato dal server nel modulo elettronico del sistema
        /// </summary>
        /// <param name="Path">Path di locaizzazione del file di firmware</param>
        public void AggFirmware(string Path)
        {
            // The debug session is ended, with a short pause, before the upload dialog starts
            // using the module.
            MyForm.DllDebug.EndDbgVtb();
            Thread.Sleep(100);
            // The "_$32" marker in the hardware type selects the 32-bit upload dialog; any other
            // type goes to the 16-bit one.
            if (TipoH.Contains("_$32"))
            {
                DownLoad32 DropDlg = new DownLoad32(MyForm, RemoteVers);
                DropDlg.Owner = MyForm;
                DropDlg.Show();
                DropDlg.UpLoad(Path);
            }
            else
            {
                DownLoad16 DropDlg = new DownLoad16(MyForm, RemoteVers);
                DropDlg.Owner = MyForm;
                DropDlg.Show();
                DropDlg.UpLoad(Path);
            }
        }

        private void CkVers(string RemoteVers, string NomeFile)
        {
            string[] SpL;
            int[] V1;
            int[] V2;

            SpL = Vers.Split('.');
            V1 = new int[SpL.Length];
            for (int i = 0; i < V1.Length; i++)
                V1[i] = int.Parse(SpL[i]);

            SpL = RemoteVers.Split('.');
            // Both versions must have the same number of dot-separated parts, otherwise they are
            // not compared.
            if (SpL.Length != V1.Length)
            {
                MessageBox.Show("Incoerenza tra le versioni..\nImpossibile aggiornare il sistema", "Errore!!!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            V2 = new int[SpL.Length];
            for (int i = 0; i < V2.Length; i++)
                V2[i] = int.Parse(SpL[i]);

            // Packs major, minor and patch into one integer with 8 bits for each. For example,
            // "1.2.3" gives (1<<8)+2 = 258, then 258<<8 = 66048, then +3 = 66051.
            int Vl1 = (V1[0] << 8) + V1[1];
            Vl1 <<= 8; Vl1 += V1[2];

            int Vl2 = V2[0];
            Vl2 <<= 8; Vl2 += V2[1];
            Vl2 <<= 8; Vl2 += V2[2];

            // Equal versions also count as up to date, so the same firmware is never reinstalled.
            if (Vl1 >= Vl2)
            {
                MessageBox.Show("Il sistema e' gia' aggiornato con l' ultima versione", "AVVISO!!!", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (MessageBox.Show("E' Stata trovata una versione piu' recente : (" + RemoteVers + ")\n" +
                                "Rispetto alla attuale installata : (" + Vers + ")\n" +
                                "EFFETTUO L' AGGIORNAMENTO ???", "AVVISO!!!", MessageBoxButtons.YesNo)
                != DialogResult.Yes)
                return;

            Download(_dbgPath, NomeFile);
        }

        /// <summary>
        /// La funzione ritorna la versione del firmware memorizzato sul server FTP per l'hardware selezionato in input
        /// </summary>
        /// <param name="NomeFile">Nome del file di fiormware avente la versione piu' aggiornata</param>
        private string GetRemoteVers(out string NomeFile)
        {
            string TypeH;
            string[] SpLine;
            // For 32-bit types the hardware name is the text before the first '_'; for other types
            // it is the text before the first '/'.
            if (TipoH.IndexOf("_$32") >= 0)
                SpLine = TipoH.Split('_');
            else
                SpLine = TipoH.Split('/');

            TypeH = SpLine[0];
            // A non-empty TargetName replaces the name taken from TipoH when matching files.
            if (!string.IsNullOrEmpty(TargetName))
                TypeH = TargetName;

            NomeFile = "";
            string RVers = "";
            PxRequestFTPData myReq = new PxRequestFTPData();

            string[] AllFiles = myReq.LoadFirmwareVersions();
                        
            // Null means the server could not be reached, while an empty array means it returned
            // no files; each case gets its own message.
            if (AllFiles == null)
            {
                MessageBox.Show("Unable to connect to the remote server...", "Error!!!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            else
                if (AllFiles.Length == 0)
                {
                    MessageBox.Show("Invalid number of firmware files...", "Error!!!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }

            int ctr = -1;
            int idx = -1;
            StringBuilder SbRet = new StringBuilder();
            SbRet.AppendLine("Current type :" + TypeH );
            
            for (int i = 0; i < AllFiles.Length; i++)
            {
                SbRet.Append("File :" + AllFiles[i]);

                // Matching is a plain substring test, so any file name that contains TypeH
                // anywhere is accepted.
                if (AllFiles[i].Contains(TypeH))
                {
                    SbRet.Append(" OK");

                    SpLine = AllFiles[i].Split('(');
                    if (SpLine.Length > 1)
                    {
                        idx = SpLine[1].IndexOf(")");
                        if (idx > 0)
                        {
                            SbRet.AppendLine(" Valid file name");

                            // the newest of the files for this type is kept
                            string V = SpLine[1].Substring(0, idx);
                            // The ctr check means the first valid file is taken without building a
                            // Version from the empty RVers. System.Version compares the parts as
                            // numbers, so "1.10.0" beats "1.9.0".
                            if (ctr == -1 || new Version(V) > new Version(RVers))
                            {
                                RVers = V;
                                ctr = i;
                            }
                        }
                        else SbRet.AppendLine(" ERROR");
                    }
                    else SbRet.AppendLine(" File name is not valid");
                }
                else SbRet.AppendLine(" HW type not valid");
            }

            // When no file qualifies, the log built above is shown so the user can see why each
            // file was rejected.
            if (ctr == -1)
            {
                MessageBox.Show(SbRet.ToString(), "Error!!!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            // The file name returned is the full list entry, and the caller downloads it with that
            // name.
            NomeFile = AllFiles[ctr];
            return RVers;
        }
    }
}
