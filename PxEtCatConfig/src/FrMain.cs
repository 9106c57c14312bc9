/*
 * Turns a network configuration stored in XML into a generated .PxE text file plus a copy of the
 * XML with edited variable names. A load reads the same file once per section in a fixed order:
 * master info, master init commands, slaves, cyclic frames, then the input and output process
 * images. These fill the MasterCs, SlaveCs, CyclicCs and IOcs objects held in fields. Input and
 * output variables are kept only when their end bit falls inside the bit range spanned by the
 * slaves' receive or send process data. Double-clicking a tree node renames a variable, and saving
 * validates the names, writes the .PxE file and copies the names back into the XML.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using System.IO;

namespace PxEtCatConfig
{
    public partial class FrMain : Form
    {

        #region Var
        internal const string TEMP_FITT = "_TempAr_ETH_Var_";
        internal int CountFittVar;
        /// <summary>
        /// Lowest byte offset (BitOffs / 8) among the Variable elements of the XML Inputs and
        /// Outputs images. SaveCfg subtracts these from the cyclic commands' offsets. Each is set
        /// to int.MaxValue just before its scan.
        /// </summary>
        internal int StartOffsetInput;
        internal int StartOffsetOutput;
        /// <summary>
        /// Counter passed by ref to every AllineateMemory call. LoadXml does not reset it, so its
        /// value carries over from one load to the next.
        /// </summary>
        private int ProgCount;
        /// <summary>
        /// Stays null when the checks in LoadSectionInfoMaster fail, and LoadXml then stops after
        /// that section.
        /// </summary>
        private MasterCs MyMaster;
        private CyclicCs MyCyclicC;
        private IOcs MyInputs;
        private IOcs MyOutputs;
        /// <summary>
        /// One SlaveCs per Slave element, in document order. Every pass in LoadSectionSlave, and
        /// both range helpers, address a slave by that position.
        /// </summary>
        private IList<SlaveCs> MySlaves = new List<SlaveCs>();
        /// <summary>
        /// Running number given to each init command as IndexInit. It is reset to 1 per load and
        /// shared by the master commands, the mailbox CoE commands and the slave InitCmds, so
        /// numbers rise across all three in that load order.
        /// </summary>
        private int IndexInit;
        private const string KeyName = @"HKEY_CURRENT_USER\Software\Velrazo\VTB\CfgEthCat";
        /// <summary>
        /// Save target without extension, to which .PxE and .xml are appended. Empty means there is
        /// no target yet, so SaveCfg asks for one.
        /// </summary>
        private string PathPxp;
        /// <summary>
        /// XML last loaded. ModifyIO reads it as the source when saving, and after an import it can
        /// differ from PathPxp + ".xml".
        /// </summary>
        private string LastPathXml;
        /// <summary>
        /// True when there is nothing left to save. FrMain_FormClosing asks before exiting when it
        /// is false.
        /// </summary>
        private bool CfgSave = true;
        #endregion


        #region Main
        public FrMain(  )
        {
            // Must run before the load below, because LoadXml sets Text and clears ActualConfig,
            // which this call creates.
            InitializeComponent();
            // The value is expected to hold a file path. Its extension is dropped and the .xml
            // file with the same base name is loaded. GetValue returns null when the key or the value
            // is missing, and that is treated like an empty value: no file is opened.
            PathPxp = (string)Registry.GetValue(KeyName, "VTB", null);
            if (PathPxp == null)
                PathPxp = "";

            if (PathPxp != "")
            {
                // Example: a stored value cfg\line.pxp becomes cfg\line, and cfg\line.xml is the
                // file checked and loaded.
                PathPxp = RemoveExtension(PathPxp);
                if (!File.Exists(PathPxp + ".xml"))
                {
                    // The form stays open with an empty tree. PathPxp keeps the stored value, so a
                    // later save writes there without asking.
                    MessageBox.Show("The File" + PathPxp + ".xml was not saved...\n" +
                        "You must import a configuration.", "PxEtCatConfig", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return;
                }
                LoadXml(PathPxp + ".xml");
            }

        }

        /// <summary>
        /// Scans every slave that has receive process data. RangeMax is the largest BitStart +
        /// BitLength and RangeMin the smallest BitStart, both in bits parsed from the XML strings.
        /// Example: receives (80, 16) and (96, 8) give RangeMax 104 and RangeMin 80. With no
        /// receive data RangeMax is -1 and RangeMin is int.MaxValue, so no end bit can pass the
        /// callers' range tests. int.Parse throws on an empty or non-numeric value.
        /// </summary>
        private void GetRangeVarInput(out int RangeMax,out int RangeMin)
        {
            int Max = -1;
            int Min = int.MaxValue;
            
            for (int x = 0; x < MySlaves.Count; x++)
            {
                if (MySlaves[x].ProcessData.MyReceive != null)
                {
                    int Start = int.Parse(MySlaves[x].ProcessData.MyReceive.BitStart);
                    int Length = int.Parse(MySlaves[x].ProcessData.MyReceive.BitLength);
                    if (Start + Length > Max)
                        Max = Start + Length;
                    if (Start < Min)
                        Min = Start;
                }
            }
            RangeMax = Max;
            RangeMin = Min;
        }
        /// <summary>
        /// Same scan as GetRangeVarInput, over the send process data. Callers give the out
        /// variables different names, so check which argument gets the maximum at each call.
        /// </summary>
        private void GetRangeVarOutput(out int RangeMax, out int RangeMin)
        {
            int Max = -1;
            int Min = int.MaxValue;

            for (int x = 0; x < MySlaves.Count; x++)
            {
                if (MySlaves[x].ProcessData.MySend != null)
                {
                    int Start = int.Parse(MySlaves[x].ProcessData.MySend.BitStart);
                    int Length = int.Parse(MySlaves[x].ProcessData.MySend.BitLength);
                    if (Start + Length > Max)
                        Max = Start + Length;
                    if (Start < Min)
                        Min = Start;
                }
            }
            RangeMax = Max;
            RangeMin = Min;

        }

        private void LoadXml(string Path)
        {
            // Data loaded while there is no save target, as after an import at start, counts as
            // unsaved.
            if (PathPxp == "")
                CfgSave = false;

            // Title and LastPathXml are set even if the master checks below fail.
            Text = "PxEtCatCongig - " + Path;
            LastPathXml = Path;
            // Clears the tree and every model field so nothing from the previous file survives.
            // IndexInit restarts the command numbering at 1.
            ActualConfig.Nodes.Clear();
            IndexInit = 1;
            MyMaster = null;
            MySlaves.Clear();
            MyCyclicC = null;
            MyInputs = null;
            MyOutputs = null;
            // Order matters. Master info must succeed first, and slaves must load before inputs
            // and outputs, because the variable filters read the slaves' process data ranges.
            LoadSectionInfoMaster(Path);
            if (MyMaster == null)
                return;
            LoadSectionInitCmdMaster(Path);
            LoadSectionSlave(Path);
            LoadSectionCyclic(Path);
            LoadSectionInputs(Path);
            LoadSectionOutputs(Path);
            // The image with the larger Dimension is aligned first, and with equal sizes the
            // outputs go first. ProgCount goes by ref, so the second call starts from the value
            // the first one leaves.
            if (MyInputs.Dimension > MyOutputs.Dimension)
            {
                MyInputs.AllineateMemory("_Temp_Input_var_", ref ProgCount);
                MyOutputs.AllineateMemory("_Temp_Output_var_", ref ProgCount);
            }
            else
            {
                MyOutputs.AllineateMemory("_Temp_Output_var_", ref ProgCount);
                MyInputs.AllineateMemory("_Temp_Input_var_", ref ProgCount);
            }
        }
        private void BtnImportCfg_Click(object sender, EventArgs e)
        {
            OpenXml.Filter = "File XML (*.xml)|*.xml";
            OpenXml.Title = "CARICA IL FILE XML";
            if (OpenXml.ShowDialog() == DialogResult.OK)
            {
                // PathPxp is not changed here. If a path came from the registry or an earlier
                // save, the next save overwrites those files with this imported data.
                LoadXml(OpenXml.FileName);
            }
        }

        private void LoadSectionInputs(string PathXml)
        {
            // Created before any check, so MyInputs exists after this call even when the XML has
            // no ProcessImage element. 13 matches the index of Inputs.png in imageList1.
            MyInputs = new IOcs(this, "Inputs", 13);
            XmlDocument MyXmlDoc = new XmlDocument();
            MyXmlDoc.Load(PathXml);

            XmlNodeList MyListNode = MyXmlDoc.GetElementsByTagName("ProcessImage");
            // GetElementsByTagName returns only elements with that name, so Index is 0 when any
            // ProcessImage exists and -1 otherwise.
            int Index = GetNameNode(MyListNode, "ProcessImage");
            if (Index == -1)
                return;
            XmlNodeList Nodes = MyListNode[Index].ChildNodes;


            Index = GetNameNode(Nodes, "Inputs");
            XmlNodeList InputsNode = Nodes[Index].ChildNodes;
            if (InputsNode.Count == 0)
                return;

            // Reads ByteSize from the direct children of Inputs. It is empty when that child is
            // absent.
            MyInputs.ByteSize = GetKeyName(InputsNode, "ByteSize");

            // The minimum is taken over every Variable element, including those the range test
            // below drops.
            StartOffsetInput = int.MaxValue;
            for (int x = 0; x < InputsNode.Count; x++)
                if (InputsNode[x].Name == "Variable")
                {

                    XmlNodeList MyVarNode;
                    int BitOffset;
                    MyVarNode = InputsNode[x].ChildNodes;
                    BitOffset = int.Parse(GetKeyName(MyVarNode, "BitOffs"));
                    // Integer division floors. Example: BitOffs 212 gives byte 26.
                    int BitOffsetHex = BitOffset / 8;
                    if (BitOffsetHex < StartOffsetInput)
                        StartOffsetInput = BitOffsetHex;
                    int BitSize;

                    BitSize = int.Parse(GetKeyName(MyVarNode, "BitSize"));
                    int Range1;
                    int Range2;
                    // Range1 receives the maximum end bit and Range2 the minimum start bit.
                    GetRangeVarInput(out Range1, out Range2);
                    // Only the end bit BitOffs + BitSize is tested. Example with range 80..104:
                    // BitOffs 88 with BitSize 8 ends at 96 and is kept, while BitOffs 104 with
                    // BitSize 8 ends at 112 and is dropped.
                    if ((BitSize + BitOffset <= Range1) && (BitSize + BitOffset >= Range2))
                    {
                        VariableCs MyVar = new VariableCs();
                        MyVar.BitOffs = GetKeyName(MyVarNode, "BitOffs");
                        MyVar.BitSize = GetKeyName(MyVarNode, "BitSize");
                        MyVar.DataType = GetKeyName(MyVarNode, "DataType");
                        MyVar.Name = PrendiNomeVar(GetKeyName(MyVarNode, "Name"));
                        // AddVar receives the range as (minimum, maximum).
                        MyInputs.AddVar(MyVar, Range2, Range1);
                    }
                }
        }
        /// <summary>
        /// Makes a name usable as an identifier by swapping spaces and dots for underscores and
        /// dropping parentheses and slashes. Example: "Channel 1 (Out).Val/x" becomes
        /// "Channel_1_Out_Valx".
        /// </summary>
        private string PrendiNomeVar(string Var)
        {
            Var = Var.Replace(" ", "_");
            Var = Var.Replace("(", "");
            Var = Var.Replace(")", "");
            Var = Var.Replace("/", "");
            Var = Var.Replace(".", "_");
            return Var;
        }
        private void LoadSectionOutputs(string PathXml)
        {
            
            // 14 matches the index of Outputs.png in imageList1.
            MyOutputs = new IOcs(this, "Outputs", 14);
            XmlDocument MyXmlDoc = new XmlDocument();
            MyXmlDoc.Load(PathXml);

            XmlNodeList MyListNode = MyXmlDoc.GetElementsByTagName("ProcessImage");
            int Index = GetNameNode(MyListNode, "ProcessImage");
            if (Index == -1)
                return;
            XmlNodeList Nodes = MyListNode[Index].ChildNodes;


            Index = GetNameNode(Nodes, "Outputs");
            XmlNodeList OutputsNode = Nodes[Index].ChildNodes;
            if (OutputsNode.Count == 0)
                return;

            MyOutputs.ByteSize = GetKeyName(OutputsNode, "ByteSize");

            StartOffsetOutput = int.MaxValue;

            for (int x = 0; x < OutputsNode.Count; x++)
            {
                if (OutputsNode[x].Name == "Variable")
                {
                    XmlNodeList MyVarNode;
                    int BitOffset;
                    MyVarNode = OutputsNode[x].ChildNodes;
                    BitOffset = int.Parse(GetKeyName(MyVarNode, "BitOffs"));
                    int BitOffsetHex = BitOffset / 8;
                    if (BitOffsetHex < StartOffsetOutput)
                        StartOffsetOutput = BitOffsetHex;

                    int BitSize;
                    BitSize = int.Parse(GetKeyName(MyVarNode, "BitSize"));
                    int Range1;
                    int Range2;
                    // Here Range2 gets the maximum and Range1 the minimum, the reverse of the
                    // input loader. The test and the AddVar(minimum, maximum) call therefore come
                    // out the same.
                    GetRangeVarOutput(out Range2,out Range1);
                    if ((BitSize + BitOffset <= Range2) && (BitSize + BitOffset >= Range1))
                    {
                        VariableCs MyVar = new VariableCs();
                        MyVar.BitOffs = GetKeyName(MyVarNode, "BitOffs");
                        MyVar.BitSize = GetKeyName(MyVarNode, "BitSize");
                        MyVar.DataType = GetKeyName(MyVarNode, "DataType");
                        MyVar.Name = PrendiNomeVar(GetKeyName(MyVarNode, "Name"));
                        MyOutputs.AddVar(MyVar, Range1, Range2);
                    }
                }
            }
        }

        /// <summary>
        /// Reloads the XML. For every Variable whose end bit passes the same range test used at
        /// load time, it finds the loaded variable with the same bit offset and writes that
        /// variable's current name into the Name element. Variables dropped at load, or not found
        /// by GetIndexByBitOffs, keep their original names. The result goes to PathXmlDest, and the
        /// source file is not written unless it is the same path.
        /// </summary>
        private void ModifyIO(string PathXmlSource, string PathXmlDest)
        {
            XmlDocument MyXmlDoc = new XmlDocument();
            MyXmlDoc.Load(PathXmlSource);

            XmlNodeList MyListNode = MyXmlDoc.GetElementsByTagName("ProcessImage");
            int Index = GetNameNode(MyListNode, "ProcessImage");
            if (Index == -1)
                return;
            XmlNodeList Nodes = MyListNode[Index].ChildNodes;

            Index = GetNameNode(Nodes, "Outputs");
            XmlNodeList OutputsNode = Nodes[Index].ChildNodes;
            if (OutputsNode.Count != 0)
            {
                for (int x = 0; x < OutputsNode.Count; x++)
                {
                    if(OutputsNode[x].Name == "Variable")
                    {
                        XmlNodeList MyVarNode;
                        int BitOffset;
                        MyVarNode = OutputsNode[x].ChildNodes;
                        BitOffset = int.Parse(GetKeyName(MyVarNode, "BitOffs"));

                        int BitSize;
                        BitSize = int.Parse(GetKeyName(MyVarNode, "BitSize"));
                        int Range1;
                        int Range2;
                        // Range1 is the maximum and Range2 the minimum, matching the test on the
                        // next line.
                        GetRangeVarOutput(out Range1, out Range2);
                        if ((BitSize + BitOffset <= Range1) && (BitSize + BitOffset >= Range2))
                        {
                            Index = GetNameNode(MyVarNode, "Name");
                            if (Index != -1)
                            {
                                int IndexVarOut = MyOutputs.GetIndexByBitOffs(BitOffset);
                                if (IndexVarOut != -1)
                                {
                                 MyVarNode[Index].InnerText= MyOutputs.Variable[IndexVarOut].Name;
                                }
                            }
                        }
                    }
                }

            }

            // Inputs go through the same steps, with OutputsNode reused to hold the Inputs
            // children.
            Index = GetNameNode(Nodes, "Inputs");
            OutputsNode = Nodes[Index].ChildNodes;
            if (OutputsNode.Count != 0)
            {
                for (int x = 0; x < OutputsNode.Count; x++)
                {
                    if (OutputsNode[x].Name == "Variable")
                    {
                        XmlNodeList MyVarNode;
                        int BitOffset;
                        MyVarNode = OutputsNode[x].ChildNodes;
                        BitOffset = int.Parse(GetKeyName(MyVarNode, "BitOffs"));

                        int BitSize;
                        BitSize = int.Parse(GetKeyName(MyVarNode, "BitSize"));
                        int Range1;
                        int Range2;
                        GetRangeVarInput(out Range1, out Range2);
                        if ((BitSize + BitOffset <= Range1) && (BitSize + BitOffset >= Range2))
                        {
                            Index = GetNameNode(MyVarNode, "Name");
                            if (Index != -1)
                            {
                                int IndexVarOut = MyInputs.GetIndexByBitOffs(BitOffset);
                                if (IndexVarOut != -1)
                                {
                                    MyVarNode[Index].InnerText = MyInputs.Variable[IndexVarOut].Name;
                                }
                            }
                        }
                    }
                }

            }


            MyXmlDoc.Save(PathXmlDest);
        }

        private void LoadSectionCyclic(string PathXml)
        {
            // Created first, so MyCyclicC exists even when the first Cyclic element has no Frame.
            MyCyclicC = new CyclicCs(this);
            XmlDocument MyXmlDoc = new XmlDocument();
            MyXmlDoc.Load(PathXml);

            XmlNodeList MyListNodeSort = MyXmlDoc.GetElementsByTagName("Cyclic");
            int Index = GetNameNode(MyListNodeSort, "Cyclic");
            XmlNodeList CyclicNode = MyListNodeSort[Index].ChildNodes;
            Index = GetNameNode(CyclicNode, "Frame");
            if (Index == -1)
                return;

            // Each child of the first Frame becomes one CmdCyclic. Every State child is added,
            // while each other field takes the first matching child, or an empty string.
            XmlNodeList FrameNode = CyclicNode[Index].ChildNodes;
            if (FrameNode.Count == 0)
                return;
            for (int x = 0; x < FrameNode.Count; x++)
            {
                XmlNodeList MyNodeInfo = FrameNode[x].ChildNodes;
                CmdCyclic MyCmd = new CmdCyclic();
                for (int y = 0; y < MyNodeInfo.Count; y++)
                {
                    if (MyNodeInfo[y].Name == "State")
                        MyCmd.AddState(MyNodeInfo[y].InnerText);
                }
                MyCmd.Addr = GetKeyName(MyNodeInfo, "Addr");
                MyCmd.Ado = GetKeyName(MyNodeInfo, "Ado");
                MyCmd.Adp = GetKeyName(MyNodeInfo, "Adp");
                MyCmd.Cmd = GetKeyName(MyNodeInfo, "Cmd");
                MyCmd.Cnt = GetKeyName(MyNodeInfo, "Cnt");
                MyCmd.Comment = GetKeyName(MyNodeInfo, "Comment");
                MyCmd.DataLength = GetKeyName(MyNodeInfo, "DataLength");
                MyCmd.InputOffs = GetKeyName(MyNodeInfo, "InputOffs");
                MyCmd.OutputOffs = GetKeyName(MyNodeInfo, "OutputOffs");
                MyCyclicC.AddCyclicStru(MyCmd);
            }

        }

        private void LoadSectionSlave(string PathXml)
        {
            XmlDocument MyXmlDoc = new XmlDocument();
            MyXmlDoc.Load(PathXml);

            XmlNodeList MyListNodeSort = MyXmlDoc.GetElementsByTagName("Slave");

            // All SlaveCs objects are created up front. Each later pass can then address a slave
            // by its position x, even when earlier slaves lack that section.
            for (int x = 0; x < MyListNodeSort.Count; x++)
                MySlaves.Add(new SlaveCs(this));

            for (int x = 0; x < MyListNodeSort.Count; x++)
            {
                XmlNodeList Nodo = MyListNodeSort[x].ChildNodes;
                int Index = GetNameNode(Nodo, "Info");

                if (Index != -1)
                {
                    XmlNodeList Nodo1 = Nodo[Index].ChildNodes;
                    InfoSlave MyInfo = new InfoSlave();
                    MyInfo.AutoIncAddr = GetKeyName(Nodo1, "AutoIncAddr");
                    MyInfo.Name = GetKeyName(Nodo1, "Name");
                    MyInfo.PhysAddr = GetKeyName(Nodo1, "PhysAddr");
                    MyInfo.Physics = GetKeyName(Nodo1, "Physics");
                    MyInfo.ProductCode = GetKeyName(Nodo1, "ProductCode");
                    MyInfo.RevisionNo = GetKeyName(Nodo1, "RevisionNo");
                    MyInfo.SerialNo = GetKeyName(Nodo1, "SerialNo");
                    MyInfo.VendorId = GetKeyName(Nodo1, "VendorId");
                    MySlaves[x].AddInfoSlave(MyInfo);
                }
            }
            // ProcessData pass. Send and Recv both become Send objects holding BitStart and
            // BitLength strings, and a slave may have either, both or neither.
            for (int x = 0; x < MyListNodeSort.Count; x++)
            {
                XmlNodeList Nodo = MyListNodeSort[x].ChildNodes;
                int Index = GetNameNode(Nodo, "ProcessData");
                if (Index != -1)
                {
                    XmlNodeList Nodo1 = Nodo[Index].ChildNodes;
                    ProcessDataSlave MyProcess = new ProcessDataSlave();
                    Index = GetNameNode(Nodo1, "Send");
                    if (Index != -1)
                    {
                        XmlNodeList Nodo2 = Nodo1[Index].ChildNodes;
                        string BitStart = GetKeyName(Nodo2, "BitStart");
                        string BitLength = GetKeyName(Nodo2, "BitLength");
                        Send MySend = new Send(BitStart, BitLength);
                        MyProcess.AddSend(MySend);
                    }
                    Index = GetNameNode(Nodo1, "Recv");
                    if (Index != -1)
                    {
                        XmlNodeList Nodo2 = Nodo1[Index].ChildNodes;
                        string BitStart = GetKeyName(Nodo2, "BitStart");
                        string BitLength = GetKeyName(Nodo2, "BitLength");
                        Send MyReceive = new Send(BitStart, BitLength);
                        MyProcess.AddReceive(MyReceive);
                    }
                    MySlaves[x].AddProcessData(MyProcess,x);
                }
            }
            for (int x = 0; x < MyListNodeSort.Count; x++)
            {
                XmlNodeList Nodo = MyListNodeSort[x].ChildNodes;
                // Mailbox pass. Only slaves with a Mailbox element reach AddMailBox.
                int Index = GetNameNode(Nodo, "Mailbox");
                if (Index != -1)
                {
                    XmlNodeList Nodo1 = Nodo[Index].ChildNodes;
                    MailBoxs MyMailBox = new MailBoxs();
                    Index = GetNameNode(Nodo1, "Send");

                    if (Index != -1)
                    {
                        XmlNodeList Nodo2 = Nodo1[Index].ChildNodes;
                        string Start = GetKeyName(Nodo2, "Start");
                        string Length = GetKeyName(Nodo2, "Length");
                        // No PollTime is read on the send side, so "0" is passed.
                        SendMailBox MyMailBoxSend = new SendMailBox(Start, Length, "0");
                        MyMailBox.AddSend(MyMailBoxSend);
                    }
                    Index = GetNameNode(Nodo1, "Recv");
                    if (Index != -1)
                    {
                        XmlNodeList Nodo2 = Nodo1[Index].ChildNodes;
                        string Start = GetKeyName(Nodo2, "Start");
                        string Length = GetKeyName(Nodo2, "Length");
                        string pollTime = GetKeyName(Nodo2, "PollTime");
                        SendMailBox MyMailBoxReceive = new SendMailBox(Start, Length, pollTime);
                        MyMailBox.AddReceive(MyMailBoxReceive);
                    }
                    MyMailBox.Protocol = GetKeyName(Nodo1, "Protocol");
                    // Any protocol other than CoE shows a warning, but loading goes on. An empty
                    // protocol is accepted without a message.
                    if (MyMailBox.Protocol != "CoE" && MyMailBox.Protocol != "")
                        MessageBox.Show("Protocol not supported\n" + MyMailBox.Protocol, "PxEtCatConfig", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                    // The CoE element's InitCmds are read whatever the Protocol value is.
                    Index = GetNameNode(Nodo1, "CoE");

                    if (Index != -1)
                    {
                        XmlNodeList NodoCoe = Nodo1[Index].ChildNodes;
                        Index = GetNameNode(NodoCoe, "InitCmds");

                        if (Index != -1)
                        {
                            XmlNodeList Nodo2 = NodoCoe[Index].ChildNodes;
                            for (int y = 0; y < Nodo2.Count; y++)
                            {
                                XmlNodeList Nodo3 = Nodo2[y].ChildNodes;
                                InitCmdS MyInitCmd = new InitCmdS();
                                for (int i = 0; i < Nodo3.Count; i++)
                                {
                                    if (Nodo3[i].Name == "Transition")
                                        MyInitCmd.AddTransition(Nodo3[i].InnerText);
                                }
                                // Mailbox commands of all slaves are numbered before any slave
                                // InitCmds, because this pass runs first.
                                MyInitCmd.IndexInit = IndexInit++;
                                MyInitCmd.BeforeSlave = GetKeyName(Nodo3, "BeforeSlave");
                                MyInitCmd.Requires = GetKeyName(Nodo3, "Requires");
                                MyInitCmd.Ccs = GetKeyName(Nodo3, "Ccs");
                                MyInitCmd.Cnt = GetKeyName(Nodo3, "Cnt");
                                MyInitCmd.Comment = GetKeyName(Nodo3, "Comment");
                                MyInitCmd.Data = GetKeyName(Nodo3, "Data");
                                MyInitCmd.DataLength = GetKeyName(Nodo3, "DataLength");
                                MyInitCmd.Index = GetKeyName(Nodo3, "Index");
                                MyInitCmd.SubIndex = GetKeyName(Nodo3, "SubIndex");
                                MyInitCmd.Timeout = GetKeyName(Nodo3, "Timeout");

                                // Validate is parsed only when its inner text is non-empty.
                                // GetKeyName returns empty both for a missing node and for one
                                // with no text.
                                if (GetKeyName(Nodo3, "Validate") != string.Empty)
                                {
                                    int IndexValidate = GetNameNode(Nodo3, "Validate");
                                    XmlNodeList NodeValidate = Nodo3[IndexValidate].ChildNodes;
                                    MyInitCmd.ValidateData = GetKeyName(NodeValidate, "Data");
                                    MyInitCmd.ValidateDataMask = GetKeyName(NodeValidate, "DataMask");
                                    MyInitCmd.ValidateTimeOut = GetKeyName(NodeValidate, "Timeout");
                                }
                                MyMailBox.AddInitCmd(MyInitCmd);
                            }
                        }
                    }
                    MySlaves[x].AddMailBox(MyMailBox,x);
                }
            }
            for (int x = 0; x < MyListNodeSort.Count; x++)
            {
                XmlNodeList Nodo = MyListNodeSort[x].ChildNodes;
                // Slave InitCmds pass. One InitCmdT per slave collects the commands and is handed
                // over whole by AddStruInitCmd. Each command is also added on its own with its
                // slave and command positions.
                int Index = GetNameNode(Nodo, "InitCmds");

                if (Index != -1)
                {
                    MySlaves[x].AddSectionInitCmds(x);
                    XmlNodeList Nodo2 = Nodo[Index].ChildNodes;
                    InitCmdT InitCmd = new InitCmdT();
                    for (int j = 0; j < Nodo2.Count; j++)
                    {
                        XmlNodeList Nodo3 = Nodo2[j].ChildNodes;
                        PxEtCatConfig.InitCmd MyInitCmd = new PxEtCatConfig.InitCmd();
                        for (int i = 0; i < Nodo3.Count; i++)
                        {
                            if (Nodo3[i].Name == "Transition")
                                MyInitCmd.AddTransition(Nodo3[i].InnerText);
                        }
                        MyInitCmd.IndexInit = IndexInit++;
                        MyInitCmd.Ado = GetKeyName(Nodo3, "Ado");
                        MyInitCmd.Adp = GetKeyName(Nodo3, "Adp");
                        MyInitCmd.Addr = GetKeyName(Nodo3, "Addr");
                        MyInitCmd.Cmd = GetKeyName(Nodo3, "Cmd");
                        MyInitCmd.Cnt = GetKeyName(Nodo3, "Cnt");
                        MyInitCmd.Ccs = GetKeyName(Nodo3, "Ccs");
                        MyInitCmd.Comment = GetKeyName(Nodo3, "Comment");
                        MyInitCmd.Data = GetKeyName(Nodo3, "Data");
                        MyInitCmd.DataLength = GetKeyName(Nodo3, "DataLength");
                        MyInitCmd.Requires = GetKeyName(Nodo3, "Requires");
                        MyInitCmd.BeforeSlave = GetKeyName(Nodo3, "BeforeSlave");
                        MyInitCmd.Retries = GetKeyName(Nodo3, "Retries");
                        if (GetKeyName(Nodo3, "Validate") != string.Empty)
                        {
                            int IndexValidate = GetNameNode(Nodo3, "Validate");
                            XmlNodeList NodeValidate = Nodo3[IndexValidate].ChildNodes;
                            MyInitCmd.ValidateData = GetKeyName(NodeValidate, "Data");
                            MyInitCmd.ValidateDataMask = GetKeyName(NodeValidate, "DataMask");
                            MyInitCmd.ValidateTimeOut = GetKeyName(NodeValidate, "Timeout");
                        }
                        InitCmd.InitCmdSlave.Add(MyInitCmd);

                        MySlaves[x].AddInitCmd(MyInitCmd,x,j);
                    }
                    MySlaves[x].AddStruInitCmd(InitCmd);
                }
            }
            MyListNodeSort = MyXmlDoc.GetElementsByTagName("Slave");

            for (int x = 0; x < MyListNodeSort.Count; x++)
            {
                XmlNodeList Nodo = MyListNodeSort[x].ChildNodes;
                // DC pass. Each slave with a DC element gets one DCcs holding the four timing
                // strings as read.
                int Index = GetNameNode(Nodo, "DC");

                if (Index != -1)
                {
                    XmlNodeList Nodo1 = Nodo[Index].ChildNodes;
                    DCcs MyDC = new DCcs();
                    MyDC.CycleTime0 = GetKeyName(Nodo1, "CycleTime0");
                    MyDC.CycleTime1 = GetKeyName(Nodo1, "CycleTime1");
                    MyDC.ReferenceClock = GetKeyName(Nodo1, "ReferenceClock");
                    MyDC.ShiftTime = GetKeyName(Nodo1, "ShiftTime");
                    MySlaves[x].AddDC(MyDC,x);
                }
            }
        }

        private void LoadSectionInitCmdMaster(string PathXml)
        {
            XmlDocument MyXmlDoc = new XmlDocument();
            MyXmlDoc.Load(PathXml);

            XmlNodeList MyListNodeSort = MyXmlDoc.GetElementsByTagName("Master");
            // LoadXml reaches this only after LoadSectionInfoMaster found a Master element, so
            // Index is 0 here.
            int Index =  GetNameNode(MyListNodeSort, "Master");
            XmlNodeList MasterNode = MyListNodeSort[Index].ChildNodes;
            Index = GetNameNode(MasterNode, "InitCmds");
            if (Index == -1)
                return;

            XmlNodeList MasterIniNode = MasterNode[Index].ChildNodes;
            if (MasterIniNode.Count == 0)
                return;


            // Master commands are numbered first, starting from the IndexInit value of 1 set by
            // LoadXml.
            for(int x=0;x < MasterIniNode.Count;x++)
            {
                XmlNodeList MyNodeInfo = MasterIniNode[x].ChildNodes;
                InitCmd MyCmd = new InitCmd();
                for (int y = 0; y < MyNodeInfo.Count; y++)
                {
                    if (MyNodeInfo[y].Name == "Transition")
                        MyCmd.AddTransition(MyNodeInfo[y].InnerText);
                }
                MyCmd.IndexInit = IndexInit++;
                MyCmd.Ado = GetKeyName(MyNodeInfo, "Ado");
                MyCmd.Adp = GetKeyName(MyNodeInfo, "Adp");
                MyCmd.Addr = GetKeyName(MyNodeInfo, "Addr");
                MyCmd.BeforeSlave = GetKeyName(MyNodeInfo, "BeforeSlave");
                MyCmd.Cmd = GetKeyName(MyNodeInfo, "Cmd");
                MyCmd.Cnt = GetKeyName(MyNodeInfo, "Cnt");
                MyCmd.Ccs = GetKeyName(MyNodeInfo, "Ccs");
                MyCmd.Comment = GetKeyName(MyNodeInfo, "Comment");
                MyCmd.Data = GetKeyName(MyNodeInfo, "Data");
                MyCmd.DataLength = GetKeyName(MyNodeInfo, "DataLength");
                MyCmd.Requires = GetKeyName(MyNodeInfo, "Requires");
                MyCmd.Retries = GetKeyName(MyNodeInfo, "Retries");
                // Same Validate rule as the slave commands: an empty or missing Validate leaves
                // the Validate fields unset.
                if (GetKeyName(MyNodeInfo, "Validate") != string.Empty)
                {
                    int IndexValidate = GetNameNode(MyNodeInfo, "Validate");
                    XmlNodeList NodeValidate = MyNodeInfo[IndexValidate].ChildNodes;
                    MyCmd.ValidateData = GetKeyName(NodeValidate, "Data");
                    MyCmd.ValidateDataMask = GetKeyName(NodeValidate, "DataMask");
                    MyCmd.ValidateTimeOut = GetKeyName(NodeValidate, "Timeout");
                }

                MyMaster.AddInitCmd(MyCmd);
            }
        }
        private void LoadSectionInfoMaster(string PathXml)
        {

            XmlDocument MyXmlDoc = new XmlDocument();
            MyXmlDoc.Load(PathXml);

            XmlNodeList MyListNodeSort = MyXmlDoc.GetElementsByTagName("Master");
            int Index = GetNameNode(MyListNodeSort, "Master");
            // Close is requested and MyMaster stays null, which makes LoadXml stop after this
            // call.
            if (Index == -1)
            {
                MessageBox.Show("Master Section not found....\n" + "Impossible to continue",
                    "PxEtCatConfig", MessageBoxButtons.OK
                    , MessageBoxIcon.Error);
                Close();
                return;
            }
            XmlNodeList MasterNode = MyListNodeSort[Index].ChildNodes;
            Index = GetNameNode(MasterNode, "Info");
            if (Index == -1)
            {
                MessageBox.Show("Mster-Info section not found....\n" 
                    + "Impossible to continue.",
                                    "PxEtCatConfig", MessageBoxButtons.OK
                                        , MessageBoxIcon.Error);
                Close();
                return;
            }

            XmlNodeList MasterInfoNode = MasterNode[Index].ChildNodes;
            string Name = GetKeyName(MasterInfoNode, "Name");
            string Destination = GetKeyName(MasterInfoNode, "Destination");
            string Source = GetKeyName(MasterInfoNode, "Source");
            string EtherType = GetKeyName(MasterInfoNode, "EtherType");
            // The text must equal a488 exactly, compared case-sensitively. A missing EtherType
            // gives an empty string and also ends the load.
            if (EtherType != "a488")
            {
                MessageBox.Show("Master-EtherType Section error\n" +
                    "Impossible to continue.","PxEtCatConfig", 
                     MessageBoxButtons.OK
                        , MessageBoxIcon.Error);
                Close();
                return;
            }
            // MyMaster is set only after every check has passed.
            MyMaster = new MasterCs(this);
            MyMaster.AddInfo(Destination,Source,EtherType,Name);

        }
        /// <summary>
        /// Looks only at the given level and returns the inner text of the first node named Key. A
        /// missing node and an empty one both give string.Empty, so callers cannot tell them apart.
        /// </summary>
        private string GetKeyName(XmlNodeList Nodes,string Key)
        {
            for (int x = 0; x < Nodes.Count; x++)
            {
                if (Nodes[x].Name == Key)
                    return Nodes[x].InnerText;
            }
            return string.Empty;
        }
        /// <summary>
        /// Position of the first node named Field, or -1 when there is none. Callers index the same
        /// list with it.
        /// </summary>
        private int GetNameNode(XmlNodeList Nodes,string Field)
        {
            for (int x = 0; x < Nodes.Count; x++)
            {
                if (Nodes[x].Name == Field)
                    return x;
            }
            return -1;
        }
        private void ActualConfig_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Only nodes with a Tag can be edited, and every tagged node is expected to carry a
            // VariableCs. On OK both the node label and the variable name change, and ModifyIO
            // later writes the new name into the saved XML.
            if (e.Node.Tag != null)
            {
                VariableCs MyVar = (VariableCs)e.Node.Tag;
                EditVar MyFe = new EditVar(e.Node.Text);
                if (MyFe.ShowDialog() == DialogResult.OK)
                {
                    e.Node.Text = "Name = " + MyFe.NomeVar;
                    MyVar.Name = MyFe.NomeVar;
                    CfgSave = false;
                }
            }
        }
        /// <summary>
        /// Cuts at the last '.' found scanning back from the end. Example: cfg\line.v2.pxp gives
        /// cfg\line.v2. The loop stops before index 0, so a dot in the first character is kept, and
        /// a path with no dot comes back unchanged.
        /// </summary>
        private string RemoveExtension(string Path)
        {
            for (int x = Path.Length - 1; x > 0; x--)
            {
                if(Path[x] =='.')
                {
                    Path = Path.Remove(x);
                    return Path;
                }

            }

            return Path;
        }
        /// <summary>
        /// Stops at the first problem, shows it and returns false. A problem is an empty name, a
        /// name used twice among the outputs or among the inputs, or an output name also used by an
        /// input.
        /// </summary>
        private bool TestVar()
        {
            // Names seen so far. Each output is compared with earlier outputs and with every
            // input, so the input loop only needs to check earlier inputs. Messages number
            // variables from 1.
            IList<string> ListStrOut = new List<string>();
            IList<string> ListStrInput = new List<string>();
            for (int x = 0; x < MyOutputs.Variable.Count; x++)
            {
                if (MyOutputs.Variable[x].Name == "")
                {
                    MessageBox.Show("The Output Variable [" + (x + 1).ToString() +
                        "] do not has a correct name..","PxEtCatConfig", MessageBoxButtons.OK
                        , MessageBoxIcon.Error);
                    return false;
                }

                for (int y = 0; y < ListStrOut.Count; y++)
                {
                    if (ListStrOut[y] == MyOutputs.Variable[x].Name)
                    {
                        MessageBox.Show("The Output Variable [" + (x + 1).ToString() +
                            "]\nHas the Name (" + ListStrOut[y]+ ") Duplicated with Output N." 
                            + (y +1).ToString(), "PxEtCatConfig", MessageBoxButtons.OK
                            , MessageBoxIcon.Error);
                        return false; 
                    }
                }

                for (int y = 0; y < MyInputs.Variable.Count; y++)
                {
                    if (MyInputs.Variable[y].Name == MyOutputs.Variable[x].Name)
                    {
                        MessageBox.Show("The Output Variable [" + (x + 1).ToString() +
                            "]\nHas the Name (" + MyOutputs.Variable[x].Name + ") Duplicated with Input N."
                            + (y + 1).ToString(), "PxEtCatConfig", MessageBoxButtons.OK
                            , MessageBoxIcon.Error);
                        return false;
                    }
                }
                ListStrOut.Add(MyOutputs.Variable[x].Name);
            }

            for (int x = 0; x < MyInputs.Variable.Count; x++)
            {
                if (MyInputs.Variable[x].Name == "")
                {
                    MessageBox.Show("The Input Variable [" + (x + 1).ToString() +
                        "] do not has a correct name..", "PxEtCatConfig", MessageBoxButtons.OK
                        , MessageBoxIcon.Error);
                    return false;
                }

                for (int y = 0; y < ListStrInput.Count; y++)
                {
                    if (ListStrInput[y] == MyInputs.Variable[x].Name)
                    {
                        MessageBox.Show("The Input Variable [" + (x + 1).ToString() +
                            "]\nHas the Name  (" + ListStrInput[y] + ")  Duplicated with Input N."
                            + (y + 1).ToString(), "PxEtCatConfig", MessageBoxButtons.OK
                            , MessageBoxIcon.Error);
                        return false;
                    }
                }
                ListStrInput.Add(MyInputs.Variable[x].Name);
            }
            
            return true;
        }
        private void SaveCfg()
        {
            // An empty tree means no configuration was loaded, so nothing is written.
            if (ActualConfig.Nodes.Count == 0)
                return;

            if (!TestVar())
                return;

            // The chosen path is kept without its extension and reused by later saves without
            // asking again.
            if (PathPxp == "")
            {
                SaveFile.Filter = "File XML (*.xml)|*.xml";
                SaveFile.Title = "Svae the XML configuration";
                if (SaveFile.ShowDialog() != DialogResult.OK)
                    return;
                
                PathPxp = RemoveExtension(SaveFile.FileName);
            }
            try
            {

                // The generators run in a fixed order: slaves, master init commands, each slave's
                // mailbox init commands, then each slave's InitCmds groups. GeneraFileInit runs
                // last, after all commands are added.
                EcSlaves MyEcSlave = new EcSlaves();
                MyEcSlave.GeneraSlave(MySlaves);
                ECInitCmd MyInitCmdMaster = new ECInitCmd();

                MyInitCmdMaster.GeneraCmd(MyMaster.GetInitCmd);
                for (int x = 0; x < MySlaves.Count; x++)
                    MyInitCmdMaster.GeneraCmdMailBox(MySlaves[x].MailBox.InitCmd,x);

                for (int x = 0; x < MySlaves.Count; x++)
                {
                for (int y = 0; y < MySlaves[x].InitCmd.Count; y++)
                    MyInitCmdMaster.GeneraCmd(MySlaves[x].InitCmd[y].InitCmdSlave);
                }

                MyInitCmdMaster.GeneraFileInit();

                IoVar MyIoVar = new IoVar(MyInputs, MyOutputs);
                string MyCodeCyclic = "";
                int Range1;
                int Range2;
                // Range1 and Range2 are the output maximum and minimum, Range3 and Range4 the
                // input ones. Min and Max below span both, in bits. Example: outputs 80..96 and
                // inputs 96..120 give Min 80 and Max 120.
                GetRangeVarOutput(out Range1, out Range2);
                int Range3;
                int Range4;
                GetRangeVarInput(out Range3, out Range4);
                int Min;
                if (Range2 < Range4)
                    Min = Range2;
                else
                    Min = Range4;

                int Max;
                if (Range1 > Range3)
                    Max = Range1;
                else
                    Max = Range3;

                int DimInputRes;
                // An image with a zero or negative Dimension counts as size 0. Otherwise its size
                // is Dimension minus OffsFirst.
                if (MyInputs.Dimension <= 0)
                    DimInputRes = 0;
                else
                    DimInputRes = MyInputs.Dimension - MyInputs.OffsFirst;
                int DimOutRes;
                if (MyOutputs.Dimension <= 0)
                    DimOutRes = 0;
                else
                    DimOutRes = MyOutputs.Dimension - MyOutputs.OffsFirst;
                for (int x = 0; x < MyCyclicC.Cyclic.Count; x++)
                {
                    // 10 is added to the byte offset, Start is that value minus StartOffsetInput,
                    // and the value times 8 is tested as a bit position together with the length
                    // in bits. Example: InputOffs 16, DataLength 4 and StartOffsetInput 26 give
                    // Start 0, bit 208 and end bit 240.
                    int OffsData = int.Parse(MyCyclicC.Cyclic[x].InputOffs) + 10;
                    int Start = (OffsData - StartOffsetInput);
                    OffsData = OffsData * 8;
                    int Length = int.Parse(MyCyclicC.Cyclic[x].DataLength) * 8;
                    if ((OffsData >= Min) && ((OffsData + Length) <= Max))
                    {
                        // The output offset is treated the same way against StartOffsetOutput. It
                        // reuses the input length and the shared Min..Max span.
                        OffsData = int.Parse(MyCyclicC.Cyclic[x].OutputOffs) + 10;
                        int StartOut = (OffsData - StartOffsetOutput);
                        OffsData = OffsData * 8;
                        if ((OffsData >= Min) && ((OffsData + Length) <= Max))
                        {
                            // Room left in each image after this command. Example: DimInputRes 2,
                            // Start 0 and DataLength 4 give CompIn -2, so _AddInput is called for
                            // i = 0 and 1, and the emitted pointer reads +-2.
                            int CompOut = DimOutRes - StartOut - int.Parse(MyCyclicC.Cyclic[x].DataLength);
                            int CompIn = DimInputRes - Start - int.Parse(MyCyclicC.Cyclic[x].DataLength);

                            // An empty image forces its value to 0, so no _AddInput or _AddOut
                            // calls are made for it.
                            if(DimInputRes == 0)
                                CompIn = 0;
                            if(DimOutRes ==0)
                                CompOut = 0;
                            if (CompIn < 0)
                            {
                                int CountComp = Math.Abs(CompIn);
                                for (int i = 0; i < CountComp; i++)
                                    MyIoVar._AddInput(i);

                            }
                            if (CompOut < 0)
                            {
                                int CountComp =  Math.Abs(CompOut);
                                for (int i = 0; i < CountComp; i++)
                                    MyIoVar._AddOut(i);
                            }
                            // Only Cmd 12 is accepted. Any other command that passed the range
                            // tests aborts the save through the catch below, before any file is
                            // written.
                            if(MyCyclicC.Cyclic[x].Cmd !="12")
                                throw new Exception("LRD/LWR not supported\nUse LRW..");

                                // Each accepted command adds one line:
                                // ec_process_data(Cmd,Addr,DataLength,PuntOut+CompOut,PuntInput+CompIn,Cnt).
                                MyCodeCyclic += "\r\nec_process_data(";
                                MyCodeCyclic += MyCyclicC.Cyclic[x].Cmd + ",";
                                MyCodeCyclic += MyCyclicC.Cyclic[x].Addr + ",";
                                MyCodeCyclic += MyCyclicC.Cyclic[x].DataLength + ",";
                                MyCodeCyclic += MyIoVar.PuntOut + "+" + CompOut.ToString() + ",";
                                MyCodeCyclic += MyIoVar.PuntInput + "+" + CompIn.ToString() + ",";
                                MyCodeCyclic += MyCyclicC.Cyclic[x].Cnt + ")";
                        }
                        else
                            continue;
                    }
                    else
                        continue;
                }

                 // If no cyclic command fits both ranges, the save fails here, before any file is
                 // written.
                 if (MyCodeCyclic == "")
                    throw new Exception("Section Cyclic NO CODE FOUND.");



                // Layout of the .PxE text: the slave and master sections from the generators, then
                // marked blocks for input variables, output variables, the summed Dimension and
                // the generated code, each line ending in CRLF.
                string Cfg = MyEcSlave.GetCfg + MyInitCmdMaster.GetCfg;



                Cfg += "#VAR_INPUT#\r\n";
                for (int x = 0; x < MyIoVar.GetVarInput.Count; x++)
                    Cfg += MyIoVar.GetVarInput[x] + "\r\n";
                Cfg += "#ENDVAR_INPUT#\r\n";
                Cfg += "#VAR_OUTPUT#\r\n";
                for (int x = 0; x < MyIoVar.GetVarOut.Count; x++)
                    Cfg += MyIoVar.GetVarOut[x] + "\r\n";
                Cfg += "#ENDVAR_OUTPUT#\r\n";
                Cfg += "#DIMENSION#\r\n";
                Cfg += (MyInputs.Dimension + MyOutputs.Dimension).ToString() + "\r\n";
                Cfg += "#END_DIMENSION#\r\n";


                Cfg += "#CODE#" + MyCodeCyclic + "\r\n#ENDCODE#\r\n";
                // The .PxE file is written before the XML copy. If ModifyIO throws, the .PxE file
                // stays on disk and CfgSave is not set.
                File.WriteAllText(PathPxp + ".PxE", Cfg);
                ModifyIO(LastPathXml, PathPxp + ".xml");
                MessageBox.Show("Configuration Saved\nFile PxE : " + PathPxp + ".PxE\nFile Xml : " + PathPxp + ".xml",
                    "PxEtCatConfig", MessageBoxButtons.OK
                        , MessageBoxIcon.Information);
                // Reached only after both files are written.
                CfgSave = true;
            }
            catch (Exception ex)
            {
                // Exceptions from parsing, generation or file access all land here, and CfgSave
                // keeps its previous value.
                MessageBox.Show("ERROR FOUND:\n" + ex.Message, "PxEtCatConfig", MessageBoxButtons.OK
                        , MessageBoxIcon.Error);
            }
        }
        private void BtnGenera_Click(object sender, EventArgs e)
        {
            SaveCfg();
        }

        private void FrMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!CfgSave)
            {
                // Answering No cancels the close, which leaves the form open and the registry
                // value untouched.
                if(MessageBox.Show("Configuration not saved..\nDo you want exit to application???",
                    "PxEtCatConfig", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }
            }
            // On every accepted close the stored path is emptied, so the next start loads no file.
            Registry.SetValue(KeyName, "VTB", "");
        }
        private void BtnInfo_Click(object sender, EventArgs e)
        {
            FrmInfo MyInfo = new FrmInfo();
            MyInfo.ShowDialog();
        }
        private void BtnClose_Click(object sender, EventArgs e)
        {
            // This goes through FrMain_FormClosing, so unsaved changes still prompt.
            Close();
        }

        #endregion


        
    }
}
