/*
 * Shows a fixed-size 320×80 window, centred on screen and kept on top, with no control box or
 * taskbar entry, filled by one centred label; callers set WaitMessage to change the text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.Instrumentation.ProcessChecks
{
    /// <summary>
    /// Small modeless "please wait" window shown while the first product's checks run.
    /// </summary>
    public class ProgressMessage : Form
    {
        #region Private Members
        private Label lblWaitMessage;
        #endregion

        #region Constructor
        public ProgressMessage()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties
        /// <summary>
        /// The text shown in the window.
        /// </summary>
        public string WaitMessage
        {
            // Write-only: the label text cannot be read back through this property.
            set { this.lblWaitMessage.Text = value; }
        }
        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.lblWaitMessage = new Label();
            this.SuspendLayout();
            // 
            // lblWaitMessage
            // 
            this.lblWaitMessage.Dock = DockStyle.Fill;
            this.lblWaitMessage.TextAlign = ContentAlignment.MiddleCenter;
            this.lblWaitMessage.Name = "lblWaitMessage";
            // 
            // ProgressMessage
            // 
            this.ClientSize = new Size(320, 80);
            this.Controls.Add(this.lblWaitMessage);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ControlBox = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Name = "ProgressMessage";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
