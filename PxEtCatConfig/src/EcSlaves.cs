using System.Collections.Generic;
using System.Text;

namespace PxEtCatConfig
{
    /// <summary>
    /// The #SLAVES# section of the .PxE, one line a slave: its number, info, process data (send,
    /// receive), mailbox (send, receive, protocol) and DC fields.
    /// </summary>
    public class EcSlaves
    {
        private string m_Cfg = "";

        public void GeneraSlave(IList<SlaveCs> Slaves)
        {
            StringBuilder Sb = new StringBuilder("#SLAVES#\r\n");
            for (int x = 0; x < Slaves.Count; x++)
            {
                SlaveCs s = Slaves[x];
                Sb.Append(x + "," + EtCatUtil.Record(s.Info, typeof(InfoSlave)));
                Sb.Append("," + EtCatUtil.Record(s.ProcessData.MySend, typeof(Send)));
                Sb.Append("," + EtCatUtil.Record(s.ProcessData.MyReceive, typeof(Send)));
                Sb.Append("," + EtCatUtil.Record(s.MailBox.MySend, typeof(SendMailBox)));
                Sb.Append("," + EtCatUtil.Record(s.MailBox.MyReceive, typeof(SendMailBox)));
                Sb.Append("," + s.MailBox.Protocol + "," + EtCatUtil.Record(s.DC, typeof(DCcs)) + "\r\n");
            }
            m_Cfg = Sb.Append("#ENDSLAVES#\r\n").ToString();
        }

        public string GetCfg
        {
            get { return m_Cfg; }
        }
    }
}
