using System.Collections.Generic;
using System.Windows.Forms;

namespace PxEtCatConfig
{
    /// <summary>
    /// The input or output block of the process image and its variables. Dimension is the byte
    /// after the block's last, OffsFirst its first byte, both counted from byte 0 of the image.
    /// </summary>
    public class IOcs
    {
        internal FrMain MyForm;
        private TreeNode MyNode;
        private string m_ByteSize;
        public IList<VariableCs> Variable = new List<VariableCs>();
        public int Dimension;
        public int OffsFirst;

        public IOcs(FrMain Fm, string Name, int ImageIndex)
        {
            MyForm = Fm;
            MyNode = EtCatUtil.Add(Fm.ActualConfig.Nodes, Name, ImageIndex, null);
        }

        public string ByteSize
        {
            get { return m_ByteSize; }
            set
            {
                m_ByteSize = value;
                MyNode.Nodes.Insert(0, "ByteSize", "ByteSize = " + value, 16, 16);
            }
        }

        /// <summary>
        /// RangeMin and RangeMax are the bits of the slaves' process data that the block covers.
        /// </summary>
        public void AddVar(VariableCs Var, int RangeMin, int RangeMax)
        {
            OffsFirst = RangeMin / 8;
            Dimension = (RangeMax + 7) / 8;
            Variable.Add(Var);
            TreeNode Node = EtCatUtil.Add(MyNode.Nodes, "Name = " + Var.Name, 15, Var);
            Node.Nodes.RemoveByKey("Name");
            Node.Tag = Var;
        }

        public int GetIndexByBitOffs(int BitOffs)
        {
            for (int x = 0; x < Variable.Count; x++)
                if (int.Parse(Variable[x].BitOffs) == BitOffs)
                    return x;
            return -1;
        }

        /// <summary>
        /// Each byte of the block that no variable uses gets a filler byte variable named Prefix and
        /// ProgCount, which goes on counting; the variables are then kept in address order.
        /// </summary>
        public void AllineateMemory(string Prefix, ref int ProgCount)
        {
            bool[] Used = new bool[Dimension];
            foreach (VariableCs v in Variable)
            {
                int Bit = int.Parse(v.BitOffs);
                for (int b = Bit / 8; b <= (Bit + int.Parse(v.BitSize) - 1) / 8 && b < Dimension; b++)
                    Used[b] = true;
            }
            for (int b = OffsFirst; b < Dimension; b++)
                if (!Used[b])
                {
                    VariableCs Fill = new VariableCs();
                    Fill.Name = Prefix + ProgCount++;
                    Fill.BitOffs = (b * 8).ToString();
                    Fill.BitSize = "8";
                    Fill.DataType = "BYTE";
                    Variable.Add(Fill);
                }
            ((List<VariableCs>)Variable).Sort((a, c) => int.Parse(a.BitOffs).CompareTo(int.Parse(c.BitOffs)));
        }
    }
}
