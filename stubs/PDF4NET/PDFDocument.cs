// Stand-in for the O2S PDF4NET library (vendor component, not on any package registry).
// PDFDocument, its pages and the AcroForm switch, handed on to PDFsharp.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using O2S.Components.PDF4NET.Forms;
using O2S.Components.PDF4NET.Graphics.Shapes;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace O2S.Components.PDF4NET
{
    /// <summary>A PDF document held in memory: pages, form fields, saving.</summary>
    public class PDFDocument : IDisposable
    {
        internal PdfDocument m_doc;
        private PDFPageCollection m_pages;

        /// <summary>Creates an empty document.</summary>
        public PDFDocument()
        {
            m_doc = new PdfDocument();
        }

        /// <summary>Loads a document; the file is read fully, so it can be saved over afterwards.</summary>
        public PDFDocument(string fileName)
            : this(fileName, null)
        {
        }

        /// <summary>Loads a password protected document.</summary>
        public PDFDocument(string fileName, byte[] password)
        {
            MemoryStream stream = new MemoryStream(File.ReadAllBytes(fileName));
            m_doc = password == null
                ? PdfReader.Open(stream, PdfDocumentOpenMode.Modify)
                : PdfReader.Open(stream, System.Text.Encoding.ASCII.GetString(password), PdfDocumentOpenMode.Modify);
        }

        /// <summary>The pages of the document.</summary>
        public PDFPageCollection Pages
        {
            get { return m_pages ?? (m_pages = new PDFPageCollection(this)); }
        }

        /// <summary>All terminal fields of the document's form, each visiting all its widgets.</summary>
        public PDFFields Fields
        {
            get
            {
                Dictionary<PdfDictionary, PdfPage> pageOf = new Dictionary<PdfDictionary, PdfPage>();
                foreach (PdfPage page in m_doc.Pages)
                {
                    PdfArray annots = PdfItems.Array(page, "/Annots");
                    if (annots != null)
                        foreach (PdfItem a in annots.Elements)
                        {
                            PdfDictionary w = PdfItems.Resolve(a) as PdfDictionary;
                            if (w != null) pageOf[w] = page;
                        }
                }
                List<PdfDictionary> terminals = new List<PdfDictionary>();
                PdfItems.TerminalFields(PdfItems.Array(PdfItems.AcroForm(m_doc, false), "/Fields"), terminals, 0);
                PDFFields fields = new PDFFields(this, null);
                foreach (PdfDictionary f in terminals)
                {
                    List<PDFFieldAppearance> widgets = new List<PDFFieldAppearance>();
                    foreach (PdfDictionary w in PdfItems.Widgets(f))
                    {
                        PdfPage page;
                        pageOf.TryGetValue(w, out page);
                        widgets.Add(PDFFieldAppearance.For(f, w, page, this));
                    }
                    fields.Append(PDFField.Create(f, widgets, this));
                }
                return fields;
            }
        }

        /// <summary>The document's interactive form settings.</summary>
        public PDFForm Form
        {
            get { return new PDFForm(this); }
        }

        /// <summary>Writes the document to a file.</summary>
        public void SaveToFile(string fileName)
        {
            m_doc.Save(fileName);
        }

        /// <summary>Writes the document to a file.</summary>
        public void Save(string fileName)
        {
            SaveToFile(fileName);
        }

        /// <summary>Releases the document.</summary>
        public void Dispose()
        {
            m_doc.Dispose();
        }

        internal PDFPage Wrap(PdfPage page)
        {
            return page == null ? null : new PDFPage(page, this);
        }
    }

    /// <summary>Form level settings of a document (the /AcroForm dictionary).</summary>
    public class PDFForm
    {
        private PDFDocument m_owner;

        internal PDFForm(PDFDocument owner)
        {
            m_owner = owner;
        }

        /// <summary>Asks viewers to build the field appearances from the field values.</summary>
        public bool NeedAppearances
        {
            get
            {
                PdfDictionary form = PdfItems.AcroForm(m_owner.m_doc, false);
                return form != null && form.Elements.GetBoolean("/NeedAppearances");
            }
            set { PdfItems.AcroForm(m_owner.m_doc, true).Elements.SetBoolean("/NeedAppearances", value); }
        }
    }

    /// <summary>The pages of a document.</summary>
    public class PDFPageCollection : IEnumerable
    {
        private PDFDocument m_owner;

        internal PDFPageCollection(PDFDocument owner)
        {
            m_owner = owner;
        }

        /// <summary>Number of pages.</summary>
        public int Count
        {
            get { return m_owner.m_doc.Pages.Count; }
        }

        /// <summary>The page at a zero-based index.</summary>
        public PDFPage this[int index]
        {
            get { return m_owner.Wrap(m_owner.m_doc.Pages[index]); }
        }

        /// <summary>
        /// Appends a copy of a page of another document. Its form fields come along as independent
        /// fields of this document (each field keeps its full name and its widgets on that page).
        /// </summary>
        public void Add(PDFPage page)
        {
            PdfDocument doc = m_owner.m_doc;
            PdfPage source = page.m_page;
            PdfItem annotsItem = source.Elements["/Annots"];
            PdfArray annots = PdfItems.Array(source, "/Annots");
            source.Elements.Remove("/Annots");
            PdfPage added;
            try
            {
                added = doc.Pages.Add(source);
            }
            finally
            {
                if (annotsItem != null) source.Elements["/Annots"] = annotsItem;
            }
            if (annots == null) return;

            Dictionary<PdfObject, PdfObject> map = new Dictionary<PdfObject, PdfObject>();
            PdfDictionary form = PdfItems.AcroForm(doc, true);
            PdfDictionary sourceForm = PdfItems.AcroForm(source.Owner, false);
            if (sourceForm != null)
                foreach (string key in new[] { "/DR", "/DA", "/Q", "/NeedAppearances" })
                    if (form.Elements[key] == null && sourceForm.Elements[key] != null)
                        form.Elements[key] = PdfItems.Copy(sourceForm.Elements[key], doc, map);

            PdfArray newAnnots = new PdfArray(doc);
            added.Elements["/Annots"] = newAnnots;
            // Widgets are grouped by their field, in page order.
            List<PdfDictionary> fieldOrder = new List<PdfDictionary>();
            Dictionary<PdfDictionary, List<PdfDictionary>> groups = new Dictionary<PdfDictionary, List<PdfDictionary>>();
            foreach (PdfItem item in annots.Elements)
            {
                PdfDictionary annot = PdfItems.Resolve(item) as PdfDictionary;
                if (annot == null) continue;
                if (PdfItems.Str(annot.Elements["/Subtype"]) != "Widget")
                {
                    PdfDictionary copy = CopyAnnot(annot, doc, map, added, null);
                    PdfItems.AddRef(newAnnots, copy);
                    continue;
                }
                PdfDictionary field = PdfItems.FieldOfWidget(annot);
                if (!groups.ContainsKey(field))
                {
                    groups[field] = new List<PdfDictionary>();
                    fieldOrder.Add(field);
                }
                groups[field].Add(annot);
            }
            PdfArray formFields = PdfItems.Array(form, "/Fields");
            foreach (PdfDictionary field in fieldOrder)
            {
                List<PdfDictionary> widgets = groups[field];
                PdfDictionary newField;
                if (widgets.Count == 1)
                {
                    newField = CopyAnnot(widgets[0], doc, map, added, field);
                    PdfItems.AddRef(newAnnots, newField);
                }
                else
                {
                    newField = new PdfDictionary(doc);
                    doc.Internals.AddObject(newField);
                    CopyFieldEntries(field, newField, doc, map);
                    PdfArray kids = new PdfArray(doc);
                    newField.Elements["/Kids"] = kids;
                    foreach (PdfDictionary w in widgets)
                    {
                        PdfDictionary kid = CopyAnnot(w, doc, map, added, null);
                        PdfItems.SetItem(kid, "/Parent", newField);
                        PdfItems.AddRef(kids, kid);
                        PdfItems.AddRef(newAnnots, kid);
                    }
                }
                PdfItems.AddRef(formFields, newField);
            }
        }

        /// <summary>Copies an annotation onto the new page; with a field, its entries and full name are merged in.</summary>
        private static PdfDictionary CopyAnnot(PdfDictionary annot, PdfDocument doc, Dictionary<PdfObject, PdfObject> map, PdfPage page, PdfDictionary field)
        {
            PdfDictionary copy = new PdfDictionary(doc);
            doc.Internals.AddObject(copy);
            foreach (string key in new List<string>(annot.Elements.Keys))
            {
                if (key == "/P" || key == "/Parent" || key == "/Popup" || key == "/IRT" || key == "/Kids") continue;
                PdfItem v = PdfItems.Copy(annot.Elements[key], doc, map);
                if (v != null) copy.Elements[key] = v;
            }
            if (field != null) CopyFieldEntries(field, copy, doc, map);
            PdfItems.SetItem(copy, "/P", page);
            return copy;
        }

        /// <summary>Writes the full name and the (inherited) field entries of a field into a root field.</summary>
        private static void CopyFieldEntries(PdfDictionary field, PdfDictionary target, PdfDocument doc, Dictionary<PdfObject, PdfObject> map)
        {
            target.Elements["/T"] = new PdfString(PdfItems.FullName(field), PdfStringEncoding.Unicode);
            foreach (string key in PdfItems.FieldKeys)
            {
                PdfItem v = PdfItems.Inherited(field, key);
                if (v != null && target.Elements[key] == null)
                    target.Elements[key] = PdfItems.Copy(v, doc, map);
            }
        }

        /// <summary>Enumerates the pages.</summary>
        public IEnumerator GetEnumerator()
        {
            List<PDFPage> list = new List<PDFPage>();
            for (int i = 0; i < Count; i++) list.Add(this[i]);
            return list.GetEnumerator();
        }
    }

    /// <summary>One page: size in points, its form fields, and a canvas to draw on.</summary>
    public class PDFPage
    {
        internal PdfPage m_page;
        internal PDFDocument m_owner;

        internal PDFPage(PdfPage page, PDFDocument owner)
        {
            m_page = page;
            m_owner = owner;
        }

        /// <summary>Page height in points.</summary>
        public float Height
        {
            get { return (float)(m_page.MediaBox.Y2 - m_page.MediaBox.Y1); }
        }

        /// <summary>Page width in points.</summary>
        public float Width
        {
            get { return (float)(m_page.MediaBox.X2 - m_page.MediaBox.X1); }
        }

        /// <summary>The fields with widgets on this page; each visits only its widgets on this page.</summary>
        public PDFFields Fields
        {
            get
            {
                PDFFields fields = new PDFFields(m_owner, this);
                List<PdfDictionary> order = new List<PdfDictionary>();
                Dictionary<PdfDictionary, List<PDFFieldAppearance>> groups = new Dictionary<PdfDictionary, List<PDFFieldAppearance>>();
                PdfArray annots = PdfItems.Array(m_page, "/Annots");
                if (annots != null)
                    foreach (PdfItem item in annots.Elements)
                    {
                        PdfDictionary w = PdfItems.Resolve(item) as PdfDictionary;
                        if (w == null || PdfItems.Str(w.Elements["/Subtype"]) != "Widget") continue;
                        PdfDictionary f = PdfItems.FieldOfWidget(w);
                        if (!groups.ContainsKey(f))
                        {
                            groups[f] = new List<PDFFieldAppearance>();
                            order.Add(f);
                        }
                        groups[f].Add(PDFFieldAppearance.For(f, w, m_page, m_owner));
                    }
                foreach (PdfDictionary f in order)
                    fields.Append(PDFField.Create(f, groups[f], m_owner));
                return fields;
            }
        }

        /// <summary>Draws onto the page content.</summary>
        public PDFCanvas Canvas
        {
            get { return new PDFCanvas(this); }
        }
    }

    /// <summary>Drawing onto a page, top-left origin, points.</summary>
    public class PDFCanvas
    {
        private PDFPage m_page;

        internal PDFCanvas(PDFPage page)
        {
            m_page = page;
        }

        /// <summary>Draws an image file into the rectangle (stretched; the angle is not supported).</summary>
        public void DrawImage(string fileName, float left, float top, float width, float height, float angle, KeepAspectRatio keepAspectRatio)
        {
            using (XGraphics gfx = XGraphics.FromPdfPage(m_page.m_page, XGraphicsPdfPageOptions.Append))
            using (XImage image = XImage.FromFile(fileName))
            {
                gfx.DrawImage(image, left, top, width, height);
            }
        }
    }
}

namespace O2S.Components.PDF4NET.Graphics.Shapes
{
    /// <summary>How an image keeps its proportions when drawn into a rectangle.</summary>
    public enum KeepAspectRatio
    {
        None
    }
}
