/*
 * Keeps the master's info and its init commands and mirrors them in the tree. AddInfo fills the
 * fields and adds an Info node that lists them. AddInitCmd adds each command under one InitCmds
 * node, made on the first call, and also keeps the commands in order in a list.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace PxEtCatConfig
{
    /// <summary>
    /// The master: its info and its init commands, under the Master node of the tree.
    /// </summary>
    public class MasterCs
    {
        private TreeNode MyNode;
        private TreeNode NodeInitCmds;
        private IList<InitCmd> m_InitCmd = new List<InitCmd>();
        public string Destination, Source, EtherType, Name;

        public MasterCs(FrMain Fm)
        {
            MyNode = EtCatUtil.Add(Fm.ActualConfig.Nodes, "Master", 0, null);
        }

        public void AddInfo(string destination, string source, string etherType, string name)
        {
            Destination = destination;
            Source = source;
            EtherType = etherType;
            Name = name;
            EtCatUtil.Add(MyNode.Nodes, "Info", 2, this);
        }

        public void AddInitCmd(InitCmd Cmd)
        {
            if (NodeInitCmds == null)
                NodeInitCmds = EtCatUtil.Add(MyNode.Nodes, "InitCmds", 3, null);
            EtCatUtil.Add(NodeInitCmds.Nodes, "InitCmd " + Cmd.IndexInit, 5, Cmd);
            m_InitCmd.Add(Cmd);
        }

        /// <summary>
        /// Returns the list itself, in the order the commands were added.
        /// </summary>
        public IList<InitCmd> GetInitCmd
        {
            get { return m_InitCmd; }
        }
    }
}
