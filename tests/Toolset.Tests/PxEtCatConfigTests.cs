/*
 * Drives the EtherCAT configuration form end to end through members it reaches by name. Each test
 * imports a sample XML from its own copy of the sample folder, inspects the resulting tree,
 * renames variables through the double-click dialog, saves, and then checks the dialog texts and
 * the .PxE and .xml files written. Modal.Call calls members by name, Modal.Set sets them, and
 * Modal.Answer runs an action, answers its dialogs with the given result and returns their texts.
 * The registry value read at start-up is cleared before and after every test, so no form starts
 * from a path left by an earlier test.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;
using PxEtCatConfig;
using Xunit;

namespace Toolset.Tests
{
    public class PxEtCatConfigTests : IDisposable
    {
        /// <summary>
        /// The VTB value under this key holds the path of the configuration the form loads when it
        /// is built, so the start-up tests write it to control that load.
        /// </summary>
        const string Key = @"HKEY_CURRENT_USER\Software\Velrazo\VTB\CfgEthCat";
        /// <summary>
        /// Each test instance gets its own copy of the sample folder, deleted in Dispose.
        /// </summary>
        readonly TestFolder dir = new TestFolder("sample");
        /// <summary>
        /// Last form built by the test; Dispose closes only this one.
        /// </summary>
        FrMain form;

        public PxEtCatConfigTests()
        {
            // Clearing the value keeps a path written by an earlier test from reaching this test's
            // form.
            Registry.SetValue(Key, "VTB", "");
        }

        public void Dispose()
        {
            // The answer is Yes because Close asks first, and the start-up test shows that No
            // keeps the form open.
            if (form != null && !form.IsDisposed)
                Modal.Answer(DialogResult.Yes, () => form.Close());
            // Reset again because several tests write their own path and one deletes the key,
            // which this write recreates.
            Registry.SetValue(Key, "VTB", "");
            dir.Dispose();
        }

        /// <summary>
        /// Path of the sample XML inside this test's copy, so tests that edit it change only the
        /// copy.
        /// </summary>
        string Xml { get { return dir.File_("ethercat.xml"); } }

        /// <summary>
        /// Replaces the form field, shows the form and loads the given XML through LoadXml, or the
        /// sample XML when none is given.
        /// </summary>
        FrMain Import(string xml = null)
        {
            form = new FrMain();
            form.Show();
            Modal.Call(form, "LoadXml", xml ?? Xml);
            return form;
        }

        TreeNode Node(string text)
        {
            // Searches only the top-level nodes, and First throws if no node has exactly this
            // text.
            return form.ActualConfig.Nodes.Cast<TreeNode>().First(n => n.Text == text);
        }

        void Rename(TreeNode node, string name)
        {
            // Double-clicking a node opens the rename dialog. The callback types the name into its
            // first TextBox before the dialog is answered OK.
            Modal.Answer(DialogResult.OK, () => Modal.Call(form, "ActualConfig_NodeMouseDoubleClick", form.ActualConfig,
                new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 0, 0)),
                f => f.Controls.OfType<TextBox>().First().Text = name);
        }

        System.Collections.Generic.List<string> Save(string path)
        {
            // Setting PathPxp first gives SaveCfg a target, so it does not ask for a file name as
            // it does in the first-start test. The path has no extension; the save adds .PxE and
            // .xml.
            Modal.Set(form, "PathPxp", path);
            // Returns the texts of the dialogs SaveCfg shows; every test here expects exactly one.
            return Modal.Answer(DialogResult.OK, () => Modal.Call(form, "SaveCfg"));
        }

        [Fact]
        public void ImportFillsTheTree()
        {
            Import();
            // Top-level order is the master, the two slaves, the cyclic commands and then the two
            // process image lists.
            Assert.Equal(new[] { "Master", "Slave - Term 1 (EK1100)", "Slave - Term 2 (EL3102)", "Cyclic", "Inputs", "Outputs" },
                form.ActualConfig.Nodes.Cast<TreeNode>().Select(n => n.Text));
            TreeNode master = Node("Master");
            Assert.Equal("EtherType = a488", master.Nodes["Info"].Nodes["EtherType"].Text);
            Assert.Equal("Transition = IP PI", master.Nodes["InitCmds"].Nodes[0].Nodes["Transition"].Text);
            foreach (string slave in new[] { "Slave - Term 1 (EK1100)", "Slave - Term 2 (EL3102)" })
                Assert.Equal(new[] { "Info", "ProcessData", "MailBox", "InitCmds", "DC" }, Node(slave).Nodes.Cast<TreeNode>().Select(n => n.Text));
            TreeNode mailbox = Node("Slave - Term 2 (EL3102)").Nodes["MailBox"];
            Assert.Equal("Protocol = CoE", mailbox.Nodes[2].Text);
            Assert.Equal("Index = 32768", mailbox.Nodes["InitCmds"].Nodes[0].Nodes["Index"].Text);
            Assert.Equal("ShiftTime = 250000", Node("Slave - Term 2 (EL3102)").Nodes["DC"].Nodes["ShiftTime"].Text);
            Assert.Equal("Cmd = 12", Node("Cyclic").Nodes[0].Nodes["Cmd"].Text);
            TreeNode inputs = Node("Inputs");
            // The first entry holds the byte size, so the variables start at index 1.
            Assert.Equal(new[] { "ByteSize = 13", "Name = Term_1_EK1100_Status", "Name = Term_2_EL3102_Value" }, inputs.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(15, inputs.Nodes[1].ImageIndex);
            // The node's Tag carries the variable, and its bit offset is kept as text.
            Assert.Equal("96", ((VariableCs)inputs.Nodes[2].Tag).BitOffs);
            Assert.Equal("Name = Term_2_EL3102_SetPoint", Node("Outputs").Nodes[2].Text);

            string noImage = dir.File_("noimage.xml");
            // Singleline lets .* cross line breaks. Because it is greedy, it removes everything
            // from the first ProcessImage tag to the last.
            File.WriteAllText(noImage, Regex.Replace(File.ReadAllText(Xml), "<ProcessImage>.*</ProcessImage>", "", RegexOptions.Singleline));
            Import(noImage);
            // Without a process image the six top-level nodes still appear, and Inputs and Outputs
            // are left empty.
            Assert.Equal(6, form.ActualConfig.Nodes.Count);
            Assert.Empty(Node("Inputs").Nodes);
            Assert.Empty(Node("Outputs").Nodes);
        }

        [Fact]
        public void WrongEtherTypeGivesItsMessageAndClosesTheForm()
        {
            File.WriteAllText(Xml, File.ReadAllText(Xml).Replace("<EtherType>a488", "<EtherType>0800"));
            // Built by hand rather than through Import, so the dialog raised by LoadXml can be
            // captured.
            form = new FrMain();
            form.Show();
            var messages = Modal.Answer(DialogResult.OK, () => Modal.Call(form, "LoadXml", Xml));
            Assert.Equal("Master-EtherType Section error\nImpossible to continue.", messages[0]);
            Assert.False(form.Visible);
        }

        [Fact]
        public void RenameAndSaveWriteThePxeAndTheXml()
        {
            Import();
            TreeNode status = Node("Inputs").Nodes[1];
            Rename(status, "Ready");
            Assert.Equal("Name = Ready", status.Text);
            Assert.Equal("Ready", ((VariableCs)status.Tag).Name);

            // Created beforehand so the save writes into an existing folder.
            string target = Path.Combine(dir.Path, "out", "cfg");
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            var messages = Save(target);
            Assert.StartsWith("Configuration Saved", messages.Single());
            string pxe = File.ReadAllText(target + ".PxE");
            Assert.Contains("#SLAVES#\r\n0,0,Term 1 (EK1100),1001,YY,72100946,1114112,0,2,80,16,80,16,4096,128,0,4224,128,10,CoE,1000000,0,1,0\r\n1,65535,", pxe);
            // Takes the text after the INITCMD marker, keeps its first five lines and only the
            // first three comma fields of each, so the check ignores the remaining columns.
            string[] init = pxe.Split(new[] { "#INITCMD#\r\n" }, StringSplitOptions.None)[1].Split('\n').Take(5).Select(l => string.Join(",", l.Split(',').Take(3))).ToArray();
            Assert.Equal(new[] { "ECAT,1,IP PI", "COE,0,2", "COE,1,3", "ECAT,4,IP", "ECAT,5,IP" }, init);
            // Besides the renamed Ready at bit 80, a generated _Temp_Input_var_0 fills bits 88 to
            // 95 before the next variable at 96.
            Assert.Contains("#VAR_INPUT#\r\nReady,BOOL,80,1\r\n_Temp_Input_var_0,BYTE,88,8\r\nTerm_2_EL3102_Value,USINT,96,8\r\n#ENDVAR_INPUT#\r\n", pxe);
            Assert.Contains("#VAR_OUTPUT#\r\nTerm_1_EK1100_Control,BOOL,80,1\r\nTerm_2_EL3102_SetPoint,UINT,88,16\r\n#ENDVAR_OUTPUT#\r\n#DIMENSION#\r\n26\r\n#END_DIMENSION#\r\n", pxe);
            Assert.EndsWith("#CODE#\r\nec_process_data(12,65536,3,&Term_1_EK1100_Control+0,&Ready+0,3)\r\n#ENDCODE#\r\n", pxe);
            string xml = File.ReadAllText(target + ".xml");
            Assert.Contains("<Name>Ready</Name>", xml);
            // The saved XML carries the new name as well.
            Assert.Contains("<Name>Term 9.Unmapped</Name>", xml);
        }

        [Fact]
        public void FillerOffsetGoesWithItsOwnBlock()
        {
            string fill = dir.File_("fill.xml");
            // Moving the receive start from bit 96 to 88 shifts the input block against the
            // sample.
            File.WriteAllText(fill, File.ReadAllText(Xml).Replace("<Recv><BitStart>96</BitStart>", "<Recv><BitStart>88</BitStart>"));
            Import(fill);
            string target = Path.Combine(dir.Path, "fill");
            Assert.StartsWith("Configuration Saved", Save(target).Single());
            // After that shift, the input pointer in the code line carries offset -1 rather than
            // the +0 of the unshifted save.
            Assert.EndsWith("ec_process_data(12,65536,3,&Term_1_EK1100_Control+0,&Term_1_EK1100_Status+-1,3)\r\n#ENDCODE#\r\n", File.ReadAllText(target + ".PxE"));
        }

        [Fact]
        public void SaveRefusesBadNamesAndFrames()
        {
            string target = Path.Combine(dir.Path, "cfg");
            Import();
            // Every save in this test fails, so renames pile up on one form. Here an output takes
            // the name of the third input.
            Rename(Node("Outputs").Nodes[1], "Term_2_EL3102_Value");
            Assert.Contains("Duplicated with Input N.3", Save(target).Single());
            // Reusing the other output's name is reported against the outputs.
            Rename(Node("Outputs").Nodes[1], "Term_2_EL3102_SetPoint");
            Assert.Contains("Duplicated with Output N.1", Save(target).Single());
            // Two inputs now share a name, while the outputs are made unique again.
            Rename(Node("Inputs").Nodes[1], "Term_2_EL3102_Value");
            Rename(Node("Outputs").Nodes[1], "Free");
            Assert.Contains("Duplicated with Input N.1", Save(target).Single());
            Rename(Node("Outputs").Nodes[1], "");
            Assert.Contains("do not has a correct name", Save(target).Single());

            string lrd = dir.File_("lrd.xml");
            // Changing the cyclic command from 12 to 10 is refused at save time.
            File.WriteAllText(lrd, File.ReadAllText(Xml).Replace("<Cmd>12</Cmd>", "<Cmd>10</Cmd>"));
            Import(lrd);
            Assert.Equal("ERROR FOUND:\nLRD/LWR not supported\nUse LRW..", Save(target).Single());

            string far = dir.File_("far.xml");
            // An input offset of 50 leaves the cyclic section without generated code.
            File.WriteAllText(far, File.ReadAllText(Xml).Replace("<InputOffs>0</InputOffs>", "<InputOffs>50</InputOffs>"));
            Import(far);
            Assert.Equal("ERROR FOUND:\nSection Cyclic NO CODE FOUND.", Save(target).Single());
            // None of the failed saves in this test wrote either file.
            Assert.False(File.Exists(target + ".PxE") || File.Exists(target + ".xml"));
        }

        [Fact]
        public void StartLoadsTheSavedConfigurationAndClosingClearsIt()
        {
            // The start-up path points to a .PxE whose .xml is not in the folder.
            Registry.SetValue(Key, "VTB", dir.File_("missing.PxE"));
            var messages = Modal.Answer(DialogResult.OK, () => form = new FrMain());
            // The message names the path with .xml in place of .PxE, with no space after "The
            // File".
            Assert.StartsWith("The File" + dir.File_("missing") + ".xml was not saved", messages.Single());
            Assert.Empty(form.ActualConfig.Nodes);

            Registry.SetValue(Key, "VTB", dir.File_("ethercat.PxE"));
            form = new FrMain();
            form.Show();
            // Start-up loads the configuration for this path and yields the same six top-level
            // nodes as the sample import.
            Assert.Equal(6, form.ActualConfig.Nodes.Count);
            Rename(Node("Inputs").Nodes[1], "Ready");
            // Answering No to the single close prompt keeps the form open and leaves the stored
            // path untouched.
            Assert.Single(Modal.Answer(DialogResult.No, () => form.Close()));
            Assert.True(form.Visible);
            Assert.Equal(dir.File_("ethercat.PxE"), Registry.GetValue(Key, "VTB", null));
            // Answering Yes disposes the form and clears the stored path.
            Modal.Answer(DialogResult.Yes, () => form.Close());
            Assert.True(form.IsDisposed);
            Assert.Equal("", Registry.GetValue(Key, "VTB", null));
        }

        [Fact]
        public void FirstStartWithNoKeyOpensEmptyAndSaveAsksForTheName()
        {
            // DeleteSubKeyTree takes a path below HKEY_CURRENT_USER, so the hive name and its
            // backslash are cut from the key. The constructor made sure the key exists, and
            // Dispose writes it back.
            Registry.CurrentUser.DeleteSubKeyTree(Key.Substring(Registry.CurrentUser.Name.Length + 1));
            // With no key at all, construction raises no dialog and the tree stays empty.
            Assert.Empty(Modal.Answer(DialogResult.OK, () => form = new FrMain()));
            Assert.Empty(form.ActualConfig.Nodes);
            Import();
            // With PathPxp never set, SaveCfg asks for a file name, and Cancel leaves that
            // dialog's title as the only text.
            Assert.Equal(new[] { "Svae the XML configuration" }, Modal.Answer(DialogResult.Cancel, () => Modal.Call(form, "SaveCfg")));
        }

        [Fact]
        public void StartWhoseConfigurationFailsShowsTheMessageAndEnds()
        {
            File.WriteAllText(dir.File_("bad.xml"), File.ReadAllText(Xml).Replace("<EtherType>a488", "<EtherType>0800"));
            Registry.SetValue(Key, "VTB", dir.File_("bad.PxE"));
            // Runs the program's entry point, which reads the bad.PxE path and loads the matching
            // XML with its altered EtherType; the error is the only dialog.
            var messages = Modal.Answer(DialogResult.OK, () => typeof(FrMain).Assembly.EntryPoint.Invoke(null, null));
            Assert.Equal(new[] { "Master-EtherType Section error\nImpossible to continue." }, messages);
        }

        [Fact]
        public void InfoShowsTheInfoBox()
        {
            form = new FrMain();
            string info = null;
            var texts = Modal.Answer(DialogResult.OK, () => Modal.Call(form, "BtnInfo_Click", null, EventArgs.Empty),
                f => info = f.Controls.OfType<Label>().First().Text);
            Assert.Equal(new[] { "Info" }, texts);
            Assert.Matches(@"\nVersion [\d.]+$", info);
        }
    }
}
