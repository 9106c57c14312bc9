using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace PxEtCatConfig
{
    public class InfoSlave
    {
        public string AutoIncAddr;
        public string Name;
        public string PhysAddr;
        public string Physics;
        public string ProductCode;
        public string RevisionNo;
        public string SerialNo;
        public string VendorId;
    }

    /// <summary>
    /// A process data area of a slave, in bits.
    /// </summary>
    public class Send
    {
        public string BitStart;
        public string BitLength;

        public Send(string bitStart, string bitLength)
        {
            BitStart = bitStart;
            BitLength = bitLength;
        }
    }

    public class ProcessDataSlave
    {
        public Send MySend;
        public Send MyReceive;

        public void AddSend(Send s) { MySend = s; }
        public void AddReceive(Send s) { MyReceive = s; }
    }

    public class SendMailBox
    {
        public string Start;
        public string Length;
        public string PollTime;

        public SendMailBox(string start, string length, string pollTime)
        {
            Start = start;
            Length = length;
            PollTime = pollTime;
        }
    }

    public class MailBoxs
    {
        public SendMailBox MySend;
        public SendMailBox MyReceive;
        public string Protocol = "";
        public IList<InitCmdS> InitCmd = new List<InitCmdS>();

        public void AddSend(SendMailBox s) { MySend = s; }
        public void AddReceive(SendMailBox s) { MyReceive = s; }
        public void AddInitCmd(InitCmdS c) { InitCmd.Add(c); }
    }

    /// <summary>
    /// A CoE (mailbox) init command of a slave.
    /// </summary>
    public class InitCmdS
    {
        public int IndexInit;
        public IList<string> Transition = new List<string>();
        public string BeforeSlave, Requires, Ccs, Index, SubIndex, Cnt, DataLength, Data, Timeout;
        public string ValidateData = "", ValidateDataMask = "", ValidateTimeOut = "", Comment;

        public void AddTransition(string t) { Transition.Add(t); }
    }

    /// <summary>
    /// An EtherCAT init command of the master or of a slave.
    /// </summary>
    public class InitCmd
    {
        public int IndexInit;
        public IList<string> Transition = new List<string>();
        public string BeforeSlave, Requires, Cmd, Adp, Ado, Addr, Cnt, Ccs, DataLength, Data, Retries;
        public string ValidateData = "", ValidateDataMask = "", ValidateTimeOut = "", Comment;

        public void AddTransition(string t) { Transition.Add(t); }
    }

    /// <summary>
    /// The init commands of one InitCmds section of a slave.
    /// </summary>
    public class InitCmdT
    {
        public IList<InitCmd> InitCmdSlave = new List<InitCmd>();
    }

    public class DCcs
    {
        public string CycleTime0;
        public string CycleTime1;
        public string ReferenceClock;
        public string ShiftTime;
    }

    /// <summary>
    /// A command of the cyclic frame.
    /// </summary>
    public class CmdCyclic
    {
        public IList<string> State = new List<string>();
        public string Cmd, Addr, Adp, Ado, DataLength, Cnt, InputOffs, OutputOffs, Comment;

        public void AddState(string s) { State.Add(s); }
    }

    public class VariableCs
    {
        public string BitOffs;
        public string BitSize;
        public string DataType;
        public string Name;
    }

    static class EtCatUtil
    {
        /// <summary>
        /// Adds a node with the given image, and under it one "Field = value" node (image 4, Data)
        /// for each public field of Data that has a value.
        /// </summary>
        internal static TreeNode Add(TreeNodeCollection Parent, string Text, int Image, object Data)
        {
            TreeNode Node = Parent.Add(Text, Text, Image, Image);
            if (Data == null)
                return Node;
            foreach (FieldInfo f in Data.GetType().GetFields())
            {
                object v = f.GetValue(Data);
                if (v is System.Collections.IList && !(v is IList<string>))
                    continue;
                string Value = ValueText(v);
                if (Value != "")
                    Node.Nodes.Add(f.Name, f.Name + " = " + Value, 4, 4);
            }
            return Node;
        }

        /// <summary>
        /// A field's value as text: a list as its items separated by spaces, nothing as "".
        /// </summary>
        private static string ValueText(object v)
        {
            return v is IList<string> ? string.Join(" ", (IList<string>)v) : System.Convert.ToString(v);
        }

        /// <summary>
        /// One record of the .PxE: the public fields of Type, in their order, taken from Data and
        /// separated by commas, a list as its items separated by spaces; with no Data, empty values.
        /// </summary>
        internal static string Record(object Data, System.Type Type)
        {
            List<string> Values = new List<string>();
            foreach (FieldInfo f in Type.GetFields())
            {
                object v = Data == null ? null : f.GetValue(Data);
                Values.Add(ValueText(v));
            }
            return string.Join(",", Values);
        }
    }
}
