// Stand-in for O2S.Components.PDFView4NET, the PDF viewer the help window uses: a document that names a
// PDF file and a page view control that shows it. The stand-in renders no pages: the view paints the
// document's file name and page count.
using System;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace O2S.Components.PDFView4NET
{
    /// <summary>
    /// A PDF file opened for viewing.
    /// </summary>
    public class PDFDocument
    {
        private string m_filePath;
        private int m_pageCount;

        /// <summary>
        /// Licence key of the viewer (kept, not checked).
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// Opens the file; a missing file throws FileNotFoundException.
        /// </summary>
        public string FilePath
        {
            get { return m_filePath; }
            set
            {
                string text = File.ReadAllText(value, System.Text.Encoding.GetEncoding(28591));
                m_pageCount = Regex.Matches(text, @"/Type\s*/Page(?!s)").Count;
                m_filePath = value;
            }
        }

        /// <summary>
        /// Number of page objects in the file.
        /// </summary>
        public int PageCount
        {
            get { return m_pageCount; }
        }
    }

    /// <summary>
    /// Control that shows a PDFDocument.
    /// </summary>
    public class PDFPageView : Control
    {
        private PDFDocument m_document;

        public PDFPageView()
        {
            BackColor = Color.White;
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public PDFDocument Document
        {
            get { return m_document; }
            set { m_document = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (m_document != null && m_document.FilePath != null)
            {
                string text = Path.GetFileName(m_document.FilePath) + " (" + m_document.PageCount + " page(s))";
                TextRenderer.DrawText(e.Graphics, text, Font, ClientRectangle, ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }
    }
}
