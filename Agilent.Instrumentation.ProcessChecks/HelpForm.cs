using System.Drawing;
using System.IO;
using System.Windows.Forms;
using O2S.Components.PDFView4NET;

namespace Agilent.Instrumentation.ProcessChecks
{
    /// <summary>
    /// Window that shows a help PDF of the Help folder.
    /// </summary>
    public class HelpForm : Form
    {
        #region Private Members
        private PDFPageView pdfPageView;
        #endregion

        #region Constructor
        public HelpForm()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Loads the PDF into the viewer; the window title is the file name.
        /// </summary>
        /// <param name="pdfPath">path of the PDF file</param>
        public void ShowHelpPDF(string pdfPath)
        {
            PDFDocument helpPdf = new PDFDocument();
            helpPdf.FilePath = pdfPath;
            this.pdfPageView.Document = helpPdf;
            this.Text = Path.GetFileName(pdfPath);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.pdfPageView = new PDFPageView();
            this.SuspendLayout();
            // 
            // pdfPageView
            // 
            this.pdfPageView.Dock = DockStyle.Fill;
            this.pdfPageView.Name = "pdfPageView";
            // 
            // HelpForm
            // 
            this.ClientSize = new Size(640, 720);
            this.Controls.Add(this.pdfPageView);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "HelpForm";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
