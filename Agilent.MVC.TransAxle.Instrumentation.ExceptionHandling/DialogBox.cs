namespace Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling
{
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Modal dialog that shows an error: its cause, the resolution and the full log text,
	/// with the buttons the caller asks for.
	/// </summary>
	internal class DialogBox : Form
	{
		#region Private Variables
		private TextBox m_txtCause = new TextBox();
		private TextBox m_txtResolution = new TextBox();
		private TextBox m_txtDetails = new TextBox();
		private FlowLayoutPanel m_pnlButtons = new FlowLayoutPanel();
		private MessageBoxButtons m_typeOfButtons = MessageBoxButtons.OK;
		#endregion

		#region Constructor
		public DialogBox()
		{
			Size = new Size(520, 420);
			StartPosition = FormStartPosition.CenterScreen;
			MinimizeBox = false;
			MaximizeBox = false;
			TableLayoutPanel layout = new TableLayoutPanel();
			layout.Dock = DockStyle.Fill;
			layout.ColumnCount = 1;
			AddRow(layout, "Cause:", m_txtCause, 60);
			AddRow(layout, "Resolution:", m_txtResolution, 60);
			AddRow(layout, "Details:", m_txtDetails, 160);
			m_pnlButtons.FlowDirection = FlowDirection.RightToLeft;
			m_pnlButtons.Dock = DockStyle.Fill;
			layout.Controls.Add(m_pnlButtons);
			Controls.Add(layout);
			// This builds the default single OK button, so a dialog whose TypeOfButtons is never
			// set still has a way to close and an AcceptButton.
			SetButtons();
		}
		#endregion

		#region Properties
		/// <summary>Cause of the error.</summary>
		public string Cause
		{
			get { return m_txtCause.Text; }
			set { m_txtCause.Text = value; }
		}

		/// <summary>What the user can do about the error.</summary>
		public string Resolution
		{
			get { return m_txtResolution.Text; }
			set { m_txtResolution.Text = value; }
		}

		/// <summary>The log text of the error.</summary>
		public string Details
		{
			get { return m_txtDetails.Text; }
			set { m_txtDetails.Text = value; }
		}

		/// <summary>The buttons the dialog offers; the one pressed is the dialog result.</summary>
		public MessageBoxButtons TypeOfButtons
		{
			get { return m_typeOfButtons; }
			// Every set rebuilds the buttons and replaces the previous ones.
			set { m_typeOfButtons = value; SetButtons(); }
		}
		#endregion

		#region Private Methods
		private static void AddRow(TableLayoutPanel layout, string caption, TextBox box, int height)
		{
			Label label = new Label();
			label.Text = caption;
			label.AutoSize = true;
			box.Multiline = true;
			box.ReadOnly = true;
			box.ScrollBars = ScrollBars.Vertical;
			box.Height = height;
			box.Dock = DockStyle.Fill;
			layout.Controls.Add(label);
			layout.Controls.Add(box);
		}

		private void SetButtons()
		{
			DialogResult[] results;
			switch (m_typeOfButtons)
			{
				case MessageBoxButtons.OKCancel: results = new DialogResult[] { DialogResult.OK, DialogResult.Cancel }; break;
				case MessageBoxButtons.AbortRetryIgnore: results = new DialogResult[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore }; break;
				case MessageBoxButtons.YesNoCancel: results = new DialogResult[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel }; break;
				case MessageBoxButtons.YesNo: results = new DialogResult[] { DialogResult.Yes, DialogResult.No }; break;
				case MessageBoxButtons.RetryCancel: results = new DialogResult[] { DialogResult.Retry, DialogResult.Cancel }; break;
				// MessageBoxButtons.OK and any value not listed above fall back to a single OK
				// button.
				default: results = new DialogResult[] { DialogResult.OK }; break;
			}
			m_pnlButtons.Controls.Clear();
			// Buttons are added last to first into a right-to-left panel, so on screen they read
			// in the order of results, e.g. Yes No Cancel.
			for (int i = results.Length - 1; i >= 0; i--)
			{
				Button button = new Button();
				button.Text = results[i].ToString();
				// When the dialog is shown with ShowDialog, pressing a button closes it, and this
				// value becomes its DialogResult.
				button.DialogResult = results[i];
				m_pnlButtons.Controls.Add(button);
			}
			// The last control added is results[0] (OK, Yes, Abort or Retry), so Enter presses the
			// leftmost button.
			AcceptButton = (IButtonControl)m_pnlButtons.Controls[m_pnlButtons.Controls.Count - 1];
		}
		#endregion
	}
}
