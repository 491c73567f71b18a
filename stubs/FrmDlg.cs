// Stand-in for the FS host's FsUiElements.FrmDlg: the base of FS's dialogs, a form with OK and Cancel.
using System.Globalization;
using System.Windows.Forms;

namespace WelviTro.FsUiElements
{
    public class FrmDlg : Form
    {
        public static NumberFormatInfo NFI = CultureInfo.InvariantCulture.NumberFormat;

        protected Button ctr_ok;
        protected Button ctr_cancel;

        public FrmDlg()
        {
            ctr_ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Size = new System.Drawing.Size(75, 23), Name = "ctr_ok" };
            ctr_cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Size = new System.Drawing.Size(75, 23), Name = "ctr_cancel" };
            Controls.Add(ctr_ok);
            Controls.Add(ctr_cancel);
            AcceptButton = ctr_ok;
            CancelButton = ctr_cancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new System.Drawing.Size(370, 180);
            Layout += (s, e) => PlaceButtons();
        }

        /// <summary>OK and Cancel stay at the bottom right.</summary>
        void PlaceButtons()
        {
            ctr_cancel.Location = new System.Drawing.Point(ClientSize.Width - 87, ClientSize.Height - 35);
            ctr_ok.Location = new System.Drawing.Point(ClientSize.Width - 168, ClientSize.Height - 35);
        }
    }
}
