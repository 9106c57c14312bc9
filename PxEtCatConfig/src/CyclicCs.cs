using System.Collections.Generic;
using System.Windows.Forms;

namespace PxEtCatConfig
{
    /// <summary>
    /// The commands of the cyclic frame, under the Cyclic node of the tree.
    /// </summary>
    public class CyclicCs
    {
        private TreeNode MyNode;
        public IList<CmdCyclic> Cyclic = new List<CmdCyclic>();

        public CyclicCs(FrMain Fm)
        {
            MyNode = EtCatUtil.Add(Fm.ActualConfig.Nodes, "Cyclic", 11, null);
        }

        public void AddCyclicStru(CmdCyclic Cmd)
        {
            Cyclic.Add(Cmd);
            EtCatUtil.Add(MyNode.Nodes, "Command " + Cyclic.Count, 12, Cmd);
        }
    }
}
