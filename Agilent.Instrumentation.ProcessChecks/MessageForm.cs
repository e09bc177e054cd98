using System.Drawing;
using System.Windows.Forms;

namespace Agilent.Instrumentation.ProcessChecks
{
    /// <summary>
    /// Modal window with a scrollable message and an OK button; shows the completion summary of a
    /// normal-mode command-line run.
    /// </summary>
    public class MessageForm : Form
    {
        #region Private Members
        private TextBox txtMessage;
        private Button btnOK;
        #endregion

        #region Constructor
        /// <param name="message">text shown in the window</param>
        /// <param name="caption">window title</param>
        public MessageForm(string message, string caption)
        {
            InitializeComponent();
            this.Text = caption;
            // The summary is built with Environment.NewLine, "\n" under Mono; the text box breaks lines at "\r\n".
            this.txtMessage.Text = (message ?? string.Empty).Replace("\r\n", "\n").Replace("\n", "\r\n");
        }
        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.txtMessage = new TextBox();
            this.btnOK = new Button();
            this.SuspendLayout();
            // 
            // txtMessage
            // 
            this.txtMessage.Multiline = true;
            this.txtMessage.ReadOnly = true;
            this.txtMessage.ScrollBars = ScrollBars.Both;
            this.txtMessage.WordWrap = false;
            this.txtMessage.Location = new Point(12, 12);
            this.txtMessage.Size = new Size(476, 230);
            this.txtMessage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.TabStop = false;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(413, 252);
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            // 
            // MessageForm
            // 
            this.AcceptButton = this.btnOK;
            this.ClientSize = new Size(500, 289);
            this.Controls.Add(this.txtMessage);
            this.Controls.Add(this.btnOK);
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Name = "MessageForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
