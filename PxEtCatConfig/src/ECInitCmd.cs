using System.Collections.Generic;
using System.Text;

namespace PxEtCatConfig
{
    /// <summary>
    /// The #INITCMD# section of the .PxE, one line a command in the order they are given:
    /// "ECAT," and the InitCmd fields, or "COE,slave," and the InitCmdS fields.
    /// </summary>
    public class ECInitCmd
    {
        private StringBuilder Lines = new StringBuilder();
        private string m_Cfg = "";

        public void GeneraCmd(IList<InitCmd> Cmds)
        {
            foreach (InitCmd c in Cmds)
                Lines.Append("ECAT," + EtCatUtil.Record(c, typeof(InitCmd)) + "\r\n");
        }

        public void GeneraCmdMailBox(IList<InitCmdS> Cmds, int Slave)
        {
            foreach (InitCmdS c in Cmds)
                Lines.Append("COE," + Slave + "," + EtCatUtil.Record(c, typeof(InitCmdS)) + "\r\n");
        }

        public void GeneraFileInit()
        {
            m_Cfg = "#INITCMD#\r\n" + Lines + "#ENDINITCMD#\r\n";
        }

        public string GetCfg
        {
            get { return m_Cfg; }
        }
    }
}
