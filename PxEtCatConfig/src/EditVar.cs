/*
 * A small modal dialog that shows a variable name for editing and hands back whatever the text box
 * holds through NomeVar.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PxEtCatConfig
{
    /// <summary>
    /// Asks for a variable's new name; Text is the node's "Name = ..." text.
    /// </summary>
    public class EditVar : Form
    {
        private TextBox TxtName = new TextBox();

        public EditVar(string Text)
        {
            // "this." is needed because the parameter Text hides the form's own Text.
            this.Text = "Variable name";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 70);
            TxtName.SetBounds(10, 10, 280, 20);
            // Drops the seven-character "Name = " prefix, so "Name = Speed" shows as Speed; other
            // text is shown as it is.
            TxtName.Text = Text.StartsWith("Name = ") ? Text.Substring(7) : Text;
            Button BtnOk = new Button();
            BtnOk.Text = "OK";
            BtnOk.DialogResult = DialogResult.OK;
            BtnOk.SetBounds(130, 40, 75, 23);
            Button BtnCancel = new Button();
            BtnCancel.Text = "Cancel";
            BtnCancel.DialogResult = DialogResult.Cancel;
            BtnCancel.SetBounds(215, 40, 75, 23);
            Controls.AddRange(new Control[] { TxtName, BtnOk, BtnCancel });
            // Enter presses OK and Esc presses Cancel, and each button's DialogResult closes the
            // dialog.
            AcceptButton = BtnOk;
            CancelButton = BtnCancel;
        }

        public string NomeVar
        {
            get { return TxtName.Text; }
        }
    }
}
