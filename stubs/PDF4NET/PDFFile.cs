// Stand-in for the O2S PDF4NET library (vendor component, not on any package registry).
// Reading pages out of an existing file and merging files, handed on to PDFsharp's page import.
using System.Collections.Generic;
using System.IO;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace O2S.Components.PDF4NET.PDFFile
{
    /// <summary>An existing PDF file whose pages can be added to other documents.</summary>
    public class PDFFile
    {
        private PDFDocument m_source;

        private PDFFile(PDFDocument source)
        {
            m_source = source;
        }

        /// <summary>Opens a file for page extraction; the file is read fully into memory.</summary>
        public static PDFFile FromFile(string fileName)
        {
            PDFDocument source = new PDFDocument();
            source.m_doc = PdfReader.Open(new MemoryStream(File.ReadAllBytes(fileName)), PdfDocumentOpenMode.Import);
            return new PDFFile(source);
        }

        /// <summary>The pages of the file, ready to be added to another document.</summary>
        public PDFImportedPage[] ExtractPages()
        {
            List<PDFImportedPage> pages = new List<PDFImportedPage>();
            foreach (PdfPage page in m_source.m_doc.Pages)
                pages.Add(new PDFImportedPage(page, m_source));
            return pages.ToArray();
        }

        /// <summary>Closes the file.</summary>
        public void Close()
        {
            m_source.Dispose();
        }

        /// <summary>Writes the pages of the files, in order and with their form fields, into one new file.</summary>
        public static void MergeFiles(string destFileName, string[] fileNames)
        {
            PDFDocument merged = new PDFDocument();
            foreach (string fileName in fileNames)
            {
                PDFFile file = FromFile(fileName);
                foreach (PDFImportedPage page in file.ExtractPages())
                    merged.Pages.Add(page);
                file.Close();
            }
            merged.SaveToFile(destFileName);
            merged.Dispose();
        }
    }

    /// <summary>A page of a PDFFile.</summary>
    public class PDFImportedPage : PDFPage
    {
        internal PDFImportedPage(PdfPage page, PDFDocument owner)
            : base(page, owner)
        {
        }
    }
}
