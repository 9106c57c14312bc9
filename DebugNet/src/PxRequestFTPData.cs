/*
 * Fetches FTP connection settings from a remote text file, checks that the servers it names
 * answer, and lists and downloads files from a fixed firmware folder. RequestConnectionData is the
 * entry point. It runs LoadRealAddress, which fills the four properties from the [NGPROG] section
 * and then calls TestIpServer with them. LoadFirmwareVersions and DownloadFirmwareFile do not read
 * those properties; they log in with their own fixed credentials against _strFirmwarePath. Each
 * public method shows the exception text in a MessageBox and returns false or null instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Net;

namespace DebugNet
{
    public class PxRequestFTPData
    {
        #region PROPERTIES
        /// <summary>
        /// Filled by LoadRealAddress from the first line after [NGPROG]. TestIpServer probes this
        /// host by listing Install.vrs.
        /// </summary>
        public string FtpServerIP { get; set; }
        /// <summary>
        /// Filled from the second line after [NGPROG]. Listing the root of this host is the probe
        /// that decides TestIpServer's result.
        /// </summary>
        public string FtpServerIP1 { get; set; }
        /// <summary>
        /// User name and password come from the third and fourth lines after [NGPROG]. Both probes
        /// in TestIpServer use them.
        /// </summary>
        public string FtpUserID { get; set; }
        public string FtpPassword { get; set; }
        #endregion
        #region GLOBAL VARIABLES
        /// <summary>
        /// LoadFirmwareVersions lists this folder, and DownloadFirmwareFile puts it in front of the
        /// requested file name. It already ends with a slash.
        /// </summary>
        protected string _strFirmwarePath = "ftp://files.example/web/file_download/Firmware Update/";
        /// <summary>
        /// contiene gli ip attuali per ftp
        /// </summary>
        protected string _strInfoFile = "ftp://files.example/web/file_download/Velrazo Doc/_velrazo_extra_info.txt";
        #endregion
        #region PUBLIC METHODS
        public PxRequestFTPData()
        {
        }
        /// <summary>
        /// Returns true only when the info file was read without error and the probe of
        /// FtpServerIP1 succeeded.
        /// </summary>
        public bool RequestConnectionData()
        {
            return LoadRealAddress();
        }
        /// <summary>
        /// Two ListDirectory requests serve as reachability probes. Any failure of the first is
        /// swallowed, so its outcome never changes the result. Only the second probe, against
        /// FtpServerIP1, decides between true and false.
        /// </summary>
        private bool TestIpServer()
        {
            try
            {
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + FtpServerIP + "/Install.vrs"));
                request.UseBinary = true;
                request.Credentials = new NetworkCredential(FtpUserID, FtpPassword);
                request.Method = WebRequestMethods.Ftp.ListDirectory;
                // test
                FtpWebResponse response = (FtpWebResponse)request.GetResponse();
                response.Close();
            }
            catch
            {
            }
            try
            {
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + FtpServerIP1 + "/"));
                request.UseBinary = true;
                request.Credentials = new NetworkCredential(FtpUserID, FtpPassword);
                request.Method = WebRequestMethods.Ftp.ListDirectory;
                // test
                FtpWebResponse response = (FtpWebResponse)request.GetResponse();
                response.Close();
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Downloads the info file as text, takes the four lines after the [NGPROG] marker, then
        /// probes the servers. If the marker is absent, the properties keep their previous values
        /// and the probe runs with those.
        /// </summary>
        private bool LoadRealAddress()
        {
            bool HaveWebConnection = true;
            try
            {
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(new Uri(_strInfoFile));
                request.UseBinary = false;
                request.Credentials = new NetworkCredential("FTP_USER", "FTP_PASSWORD");
                request.Method = WebRequestMethods.Ftp.DownloadFile;
                // scarico il file
                FtpWebResponse response = (FtpWebResponse)request.GetResponse();
                string sReadStr = new StreamReader(response.GetResponseStream()).ReadToEnd();
                // lo scrivo in un file temporaneo
                response.Close();
                // The text is written to _tmp.txt in the current working directory so that
                // File.ReadAllLines can split it into lines. The file is deleted straight after
                // reading.
                File.WriteAllText("_tmp.txt", sReadStr); 
                string[] sLines = File.ReadAllLines("_tmp.txt");
                // lo cancello il file temporaneo
                File.Delete("_tmp.txt");
                // ricerca [NGPROG] ed elabora
                for (int i = 0; i < sLines.Length; i++)
                {
                    // The match is exact, so surrounding spaces or a different letter case on the
                    // marker line mean the section is not found.
                    if (sLines[i] == "[NGPROG]")
                    {
                        // sono alla sezione [NGPROG]
                        // valori della sezione
                        // FTP-IP-2:
                        string[] Ip = sLines[i + 1].Split(new char[] { '=' });
                        // Ip[1] is the text between the first and second '=', so 'key=value'
                        // yields 'value'. If fewer than four lines follow the marker, or a line
                        // has no '=', the code throws and the catch returns false.
                        FtpServerIP =Ip[1];
                        // FTP-IP-1:
                        Ip = sLines[i + 2].Split(new char[] { '=' });
                        FtpServerIP1 = Ip[1];
                        // FTP-User:
                        Ip = sLines[i + 3].Split(new char[] { '=' });
                        FtpUserID = Ip[1];
                        // FTP-password:
                        Ip = sLines[i + 4].Split(new char[] { '=' });
                        FtpPassword = Ip[1];
                        // Only the first [NGPROG] section is used.
                        break;
                    }
                }
                // test
                HaveWebConnection=TestIpServer();

            }
            catch (Exception ex)
            {
                // Any error before the probe, such as a failed download or a malformed section, is
                // shown to the user and the method returns false without running TestIpServer.
                MessageBox.Show(ex.Message);
                HaveWebConnection = false;
            }
            return HaveWebConnection;
        }
          /// <summary>
        /// Recupera la lista di versioni firmware disponibili
        /// </summary>
        /// <returns>array dei file installazione</returns>
        public string[] LoadFirmwareVersions()
        {
            List<string> _lstFiles = new List<string>();

            StringBuilder result = new StringBuilder();
            WebResponse response = null;
            StreamReader reader = null;
            try
            {
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(new Uri(this._strFirmwarePath + "/"));
                request.UseBinary = true;
                request.Credentials = new NetworkCredential("FTP_USER", "FTP_PASSWORD");
                request.Method = WebRequestMethods.Ftp.ListDirectory;

                // Fill the buffer.
                response = request.GetResponse();
                reader = new StreamReader(response.GetResponseStream());

                // Each listing line is appended with a trailing '\n', the last '\n' is cut, and
                // the text is split again. For the lines 'a.bin' and 'b.bin' the builder ends as
                // 'a.bin\nb.bin' and the array gets two entries.
                string line = reader.ReadLine();
                while (line != null)
                {
                    result.Append(line);
                    result.Append("\n");
                    line = reader.ReadLine();
                }

                // An empty listing contains no '\n', so LastIndexOf returns -1 and Remove throws.
                // The method then returns null, as it does for any other failure.
                result.Remove(result.ToString().LastIndexOf('\n'), 1);

                reader.Close();
               response.Close();

                _lstFiles.AddRange(result.ToString().Split('\n'));
            }
            catch (Exception Ex)
            {
                // The reader and the response are closed here only if they were created before the
                // failure.
                if (reader != null)
                    reader.Close();
                if (response != null)
                    response.Close();
                MessageBox.Show(Ex.Message);
                return null;
            }
            return _lstFiles.ToArray();
        }

        /// <summary>
        /// Copies sourceFile, taken relative to the firmware folder, into destFile and returns true
        /// on success. FileMode.Create makes or truncates destFile before the FTP request is sent,
        /// so an existing file at that path is overwritten, and on failure it is deleted.
        /// </summary>
        public bool DownloadFirmwareFile(string sourceFile, string destFile)
        {
            bool result_status = true;
            FileStream outputStream = null;
            FtpWebResponse response = null;

            try
            {
                
                outputStream = new FileStream(destFile, FileMode.Create);

                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(new Uri(this._strFirmwarePath + sourceFile));
                request.Method = WebRequestMethods.Ftp.DownloadFile;
                request.UseBinary = true;
                request.Credentials = new NetworkCredential("FTP_USER", "FTP_PASSWORD");

                response = (FtpWebResponse)request.GetResponse();

                Stream ftpStream = response.GetResponseStream();

                // Data is copied in chunks of at most 2048 bytes, and a Read that returns 0 marks
                // the end of the stream. For example, a 5000-byte file can arrive as reads of
                // 2048, 2048 and 904 bytes, followed by 0.
                int bufferSize = 2048;
                int readCount;
                byte[] buffer = new byte[bufferSize];

                readCount = ftpStream.Read(buffer, 0, bufferSize);
                while (readCount > 0)
                {
                    outputStream.Write(buffer, 0, readCount);
                    readCount = ftpStream.Read(buffer, 0, bufferSize);
                }

                ftpStream.Close();
                outputStream.Close();
                response.Close();

            }
            catch (Exception Ex)
            {
                if (response != null)
                    response.Close();
                // the partial file is no use to the update
                if (outputStream != null)
                {
                    outputStream.Close();
                    File.Delete(destFile);
                }
                MessageBox.Show(Ex.Message);
                // On failure the caller gets false after the message has been shown.
                result_status = false;
            }
            return result_status;
        }
        #endregion
    }

}
