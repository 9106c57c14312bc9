namespace PxEtCatConfig
{
    partial class FrMain
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrMain));
            this.BtnImportCfg = new System.Windows.Forms.Button();
            this.ActualConfig = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.BtnGenera = new System.Windows.Forms.Button();
            this.OpenXml = new System.Windows.Forms.OpenFileDialog();
            this.SaveFile = new System.Windows.Forms.SaveFileDialog();
            this.BtnInfo = new System.Windows.Forms.Button();
            this.toolTip2 = new System.Windows.Forms.ToolTip(this.components);
            this.BtnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // BtnImportCfg
            // 
            this.BtnImportCfg.BackgroundImage = global::PxEtCatConfig.Properties.Resources.Silver21;
            this.BtnImportCfg.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.BtnImportCfg.Cursor = System.Windows.Forms.Cursors.Hand;
            this.BtnImportCfg.Image = global::PxEtCatConfig.Properties.Resources.folder_out;
            this.BtnImportCfg.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.BtnImportCfg.Location = new System.Drawing.Point(1, 3);
            this.BtnImportCfg.Name = "BtnImportCfg";
            this.BtnImportCfg.Size = new System.Drawing.Size(80, 39);
            this.BtnImportCfg.TabIndex = 0;
            this.BtnImportCfg.Text = "Importa";
            this.BtnImportCfg.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip2.SetToolTip(this.BtnImportCfg, "Importa un file XML");
            this.BtnImportCfg.UseVisualStyleBackColor = true;
            this.BtnImportCfg.Click += new System.EventHandler(this.BtnImportCfg_Click);
            // 
            // ActualConfig
            // 
            this.ActualConfig.ImageIndex = 0;
            this.ActualConfig.ImageList = this.imageList1;
            this.ActualConfig.Location = new System.Drawing.Point(1, 43);
            this.ActualConfig.Name = "ActualConfig";
            this.ActualConfig.SelectedImageIndex = 1;
            this.ActualConfig.Size = new System.Drawing.Size(568, 530);
            this.ActualConfig.TabIndex = 1;
            this.ActualConfig.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.ActualConfig_NodeMouseDoubleClick);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Master.png");
            this.imageList1.Images.SetKeyName(1, "Slave.png");
            this.imageList1.Images.SetKeyName(2, "info.png");
            this.imageList1.Images.SetKeyName(3, "InitCmds.png");
            this.imageList1.Images.SetKeyName(4, "Data.png");
            this.imageList1.Images.SetKeyName(5, "InitCmd.png");
            this.imageList1.Images.SetKeyName(6, "MailBox.png");
            this.imageList1.Images.SetKeyName(7, "Send.png");
            this.imageList1.Images.SetKeyName(8, "Receive.png");
            this.imageList1.Images.SetKeyName(9, "Protocol.png");
            this.imageList1.Images.SetKeyName(10, "ProcessData.png");
            this.imageList1.Images.SetKeyName(11, "Cyclic.png");
            this.imageList1.Images.SetKeyName(12, "Command.png");
            this.imageList1.Images.SetKeyName(13, "Inputs.png");
            this.imageList1.Images.SetKeyName(14, "Outputs.png");
            this.imageList1.Images.SetKeyName(15, "Variable.png");
            this.imageList1.Images.SetKeyName(16, "Data_edit.png");
            this.imageList1.Images.SetKeyName(17, "Dc.png");
            // 
            // BtnGenera
            // 
            this.BtnGenera.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BtnGenera.BackgroundImage")));
            this.BtnGenera.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.BtnGenera.Cursor = System.Windows.Forms.Cursors.Hand;
            this.BtnGenera.Image = global::PxEtCatConfig.Properties.Resources.disk_blue;
            this.BtnGenera.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.BtnGenera.Location = new System.Drawing.Point(84, 3);
            this.BtnGenera.Name = "BtnGenera";
            this.BtnGenera.Size = new System.Drawing.Size(80, 39);
            this.BtnGenera.TabIndex = 2;
            this.BtnGenera.Text = "Salva";
            this.BtnGenera.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip2.SetToolTip(this.BtnGenera, "Salva la configurazione attuale");
            this.BtnGenera.UseVisualStyleBackColor = true;
            this.BtnGenera.Click += new System.EventHandler(this.BtnGenera_Click);
            // 
            // OpenXml
            // 
            this.OpenXml.FileName = "*.xml";
            // 
            // BtnInfo
            // 
            this.BtnInfo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BtnInfo.BackgroundImage")));
            this.BtnInfo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.BtnInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.BtnInfo.Image = global::PxEtCatConfig.Properties.Resources.about;
            this.BtnInfo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.BtnInfo.Location = new System.Drawing.Point(167, 3);
            this.BtnInfo.Name = "BtnInfo";
            this.BtnInfo.Size = new System.Drawing.Size(80, 39);
            this.BtnInfo.TabIndex = 3;
            this.BtnInfo.Text = "Info";
            this.BtnInfo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip2.SetToolTip(this.BtnInfo, "Informazioni");
            this.BtnInfo.UseVisualStyleBackColor = true;
            this.BtnInfo.Click += new System.EventHandler(this.BtnInfo_Click);
            // 
            // toolTip2
            // 
            this.toolTip2.IsBalloon = true;
            this.toolTip2.ShowAlways = true;
            this.toolTip2.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.toolTip2.ToolTipTitle = "Informazioni Su";
            // 
            // BtnClose
            // 
            this.BtnClose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BtnClose.BackgroundImage")));
            this.BtnClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.BtnClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.BtnClose.Image = global::PxEtCatConfig.Properties.Resources.exit;
            this.BtnClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.BtnClose.Location = new System.Drawing.Point(250, 3);
            this.BtnClose.Name = "BtnClose";
            this.BtnClose.Size = new System.Drawing.Size(80, 39);
            this.BtnClose.TabIndex = 4;
            this.BtnClose.Text = "Exit";
            this.BtnClose.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip2.SetToolTip(this.BtnClose, "Esce");
            this.BtnClose.UseVisualStyleBackColor = true;
            this.BtnClose.Click += new System.EventHandler(this.BtnClose_Click);
            // 
            // FrMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::PxEtCatConfig.Properties.Resources.Silver2;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(571, 576);
            this.ControlBox = false;
            this.Controls.Add(this.BtnClose);
            this.Controls.Add(this.BtnInfo);
            this.Controls.Add(this.BtnGenera);
            this.Controls.Add(this.ActualConfig);
            this.Controls.Add(this.BtnImportCfg);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PxEtCatConfig";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrMain_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button BtnImportCfg;
        internal System.Windows.Forms.TreeView ActualConfig;
        internal System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button BtnGenera;
        private System.Windows.Forms.OpenFileDialog OpenXml;
        private System.Windows.Forms.SaveFileDialog SaveFile;
        private System.Windows.Forms.Button BtnInfo;
        private System.Windows.Forms.ToolTip toolTip2;
        private System.Windows.Forms.Button BtnClose;
    }
}
