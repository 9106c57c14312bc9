/*
 * Holds one slave's data and puts it in the configuration tree. The constructor adds a Slave node,
 * and AddInfoSlave fills that node. The other Add methods take an Index and place their section
 * under the Index-th Slave node found by SlaveNode, whichever node this object made. Each Add also
 * stores its data in the matching field, except AddInitCmd, which only adds to the tree, and
 * AddStruInitCmd, which only stores.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace PxEtCatConfig
{
    /// <summary>
    /// A slave and its sections. The index each Add takes is the slave's place among the Slave
    /// nodes of the tree, where its section goes.
    /// </summary>
    public class SlaveCs
    {
        private FrMain MyForm;
        private TreeNode MyNode;
        public InfoSlave Info;
        public ProcessDataSlave ProcessData = new ProcessDataSlave();
        public MailBoxs MailBox = new MailBoxs();
        public IList<InitCmdT> InitCmd = new List<InitCmdT>();
        public DCcs DC;

        public SlaveCs(FrMain Fm)
        {
            MyForm = Fm;
            MyNode = EtCatUtil.Add(Fm.ActualConfig.Nodes, "Slave", 1, null);
        }

        private TreeNode SlaveNode(int Index)
        {
            // Counts only top-level nodes with image 1, the Slave nodes: Index 2 skips two and
            // returns the third. With too few nodes, null comes back and the callers' .Nodes
            // throws.
            foreach (TreeNode n in MyForm.ActualConfig.Nodes)
                if (n.ImageIndex == 1 && Index-- == 0)
                    return n;
            return null;
        }

        public void AddInfoSlave(InfoSlave MyInfo)
        {
            Info = MyInfo;
            MyNode.Text = "Slave - " + MyInfo.Name;
            EtCatUtil.Add(MyNode.Nodes, "Info", 2, MyInfo);
        }

        public void AddProcessData(ProcessDataSlave Pd, int Index)
        {
            ProcessData = Pd;
            AddSection(Index, "ProcessData", 10, Pd.MySend, Pd.MyReceive);
        }

        private TreeNode AddSection(int Index, string Text, int Image, object MySend, object MyReceive)
        {
            TreeNode Node = EtCatUtil.Add(SlaveNode(Index).Nodes, Text, Image, null);
            // Send and Receive nodes appear only for the halves that are set.
            if (MySend != null)
                EtCatUtil.Add(Node.Nodes, "Send", 7, MySend);
            if (MyReceive != null)
                EtCatUtil.Add(Node.Nodes, "Receive", 8, MyReceive);
            return Node;
        }

        public void AddMailBox(MailBoxs Mb, int Index)
        {
            MailBox = Mb;
            TreeNode Node = AddSection(Index, "MailBox", 6, Mb.MySend, Mb.MyReceive);
            EtCatUtil.Add(Node.Nodes, "Protocol = " + Mb.Protocol, 9, null);
            if (Mb.InitCmd.Count == 0)
                return;
            TreeNode Cmds = EtCatUtil.Add(Node.Nodes, "InitCmds", 3, null);
            foreach (InitCmdS c in Mb.InitCmd)
                EtCatUtil.Add(Cmds.Nodes, "InitCmd " + c.IndexInit, 5, c);
        }

        public void AddSectionInitCmds(int Index)
        {
            EtCatUtil.Add(SlaveNode(Index).Nodes, "InitCmds", 3, null);
        }

        /// <summary>
        /// Adds the command under the last InitCmds section of slave Index; Nr is its place there.
        /// </summary>
        public void AddInitCmd(InitCmd Cmd, int Index, int Nr)
        {
            // EtCatUtil.Add gives a node its text as key, so this finds the slave's direct
            // InitCmds sections, not the one inside MailBox. The command goes under the last one,
            // which AddSectionInitCmds made most recently; with none, the index -1 throws.
            TreeNode[] Sections = SlaveNode(Index).Nodes.Find("InitCmds", false);
            EtCatUtil.Add(Sections[Sections.Length - 1].Nodes, "InitCmd " + Cmd.IndexInit, 5, Cmd);
        }

        public void AddStruInitCmd(InitCmdT Cmds)
        {
            InitCmd.Add(Cmds);
        }

        public void AddDC(DCcs Dc, int Index)
        {
            DC = Dc;
            EtCatUtil.Add(SlaveNode(Index).Nodes, "DC", 17, Dc);
        }
    }
}
