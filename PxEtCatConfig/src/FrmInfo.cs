/*
 * An About dialog with the program name, description and product version, closed by its one
 * button.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PxEtCatConfig
{
    public class FrmInfo : Form
    {
        public FrmInfo()
        {
            Text = "Info";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 100);
            Label LblInfo = new Label();
            // Split('+')[0] keeps the version up to any plus sign, so "1.2.0+build" gives 1.2.0.
            LblInfo.Text = "PxEtCatConfig\nEtherCAT configuration editor\nVersion " + Application.ProductVersion.Split('+')[0];
            LblInfo.SetBounds(10, 10, 280, 50);
            Button BtnOk = new Button();
            BtnOk.Text = "OK";
            BtnOk.DialogResult = DialogResult.OK;
            BtnOk.SetBounds(215, 67, 75, 23);
            Controls.AddRange(new Control[] { LblInfo, BtnOk });
            // Both Enter and Esc close the dialog through OK.
            AcceptButton = CancelButton = BtnOk;
        }
    }
}
