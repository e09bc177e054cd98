// Stand-in for the O2S PDF4NET library (vendor component, not on any package registry).
// Widget appearance: rectangle (points, top-left origin), colours, border, font and visibility,
// read from and written to the widget annotation dictionary.
using System;
using System.Collections.Generic;
using System.Drawing;
using O2S.Components.PDF4NET.Graphics;
using O2S.Components.PDF4NET.Graphics.Fonts;
using PdfSharp.Pdf;

namespace O2S.Components.PDF4NET.Forms
{
    /// <summary>Visibility of a widget (annotation flags Hidden, Print, NoView).</summary>
    public enum FieldVisibilityStatus
    {
        Visible,
        Hidden,
        VisibleButDoesNotPrint,
        HiddenButPrintable
    }

    /// <summary>One widget of a field.</summary>
    public class PDFFieldAppearance
    {
        internal PdfDictionary m_field, m_widget;
        internal PdfPage m_page;
        internal PDFDocument m_owner;

        internal static PDFFieldAppearance For(PdfDictionary field, PdfDictionary widget, PdfPage page, PDFDocument owner)
        {
            PDFFieldAppearance a = new PDFFieldAppearance();
            a.m_field = field;
            a.m_widget = widget;
            a.m_page = page;
            a.m_owner = owner;
            return a;
        }

        /// <summary>Places a new widget on a page: the rectangle was kept relative to the page's top-left corner.</summary>
        internal void Attach(PdfPage page, PDFDocument owner)
        {
            double[] r = Rect();
            m_page = page;
            m_owner = owner;
            SetRect(r[0] + page.MediaBox.X1, r[1] + page.MediaBox.Y2, r[2] + page.MediaBox.X1, r[3] + page.MediaBox.Y2);
        }

        /// <summary>[llx lly urx ury], normalised.</summary>
        private double[] Rect()
        {
            PdfArray a = PdfItems.Array(m_widget, "/Rect");
            double[] r = new double[4];
            for (int i = 0; a != null && i < 4 && i < a.Elements.Count; i++) r[i] = PdfItems.Num(a.Elements[i], 0);
            return new[] { Math.Min(r[0], r[2]), Math.Min(r[1], r[3]), Math.Max(r[0], r[2]), Math.Max(r[1], r[3]) };
        }

        private void SetRect(double llx, double lly, double urx, double ury)
        {
            PdfArray a = new PdfArray();
            foreach (double v in new[] { llx, lly, urx, ury }) a.Elements.Add(new PdfReal(Math.Round(v, 4)));
            m_widget.Elements["/Rect"] = a;
        }

        private double PageLeft
        {
            get { return m_page == null ? 0 : m_page.MediaBox.X1; }
        }

        private double PageTop
        {
            get { return m_page == null ? 0 : m_page.MediaBox.Y2; }
        }

        /// <summary>Left edge, points from the page's left side.</summary>
        public float Left
        {
            get { return (float)(Rect()[0] - PageLeft); }
            set
            {
                double[] r = Rect();
                SetRect(value + PageLeft, r[1], value + PageLeft + r[2] - r[0], r[3]);
            }
        }

        /// <summary>Top edge, points from the page's top.</summary>
        public float Top
        {
            get { return (float)(PageTop - Rect()[3]); }
            set
            {
                double[] r = Rect();
                SetRect(r[0], PageTop - value - (r[3] - r[1]), r[2], PageTop - value);
            }
        }

        /// <summary>Width in points.</summary>
        public float Width
        {
            get
            {
                double[] r = Rect();
                return (float)(r[2] - r[0]);
            }
            set
            {
                double[] r = Rect();
                SetRect(r[0], r[1], r[0] + value, r[3]);
            }
        }

        /// <summary>Height in points (the top stays).</summary>
        public float Height
        {
            get
            {
                double[] r = Rect();
                return (float)(r[3] - r[1]);
            }
            set
            {
                double[] r = Rect();
                SetRect(r[0], r[3] - value, r[2], r[3]);
            }
        }

        /// <summary>Top-left corner.</summary>
        public PointF Position
        {
            get { return new PointF(Left, Top); }
            set
            {
                Left = value.X;
                Top = value.Y;
            }
        }

        /// <summary>Width and height.</summary>
        public SizeF Size
        {
            get { return new SizeF(Width, Height); }
            set
            {
                Width = value.Width;
                Height = value.Height;
            }
        }

        /// <summary>The rectangle, top-left origin.</summary>
        public RectangleF Rectangle
        {
            get { return new RectangleF(Left, Top, Width, Height); }
            set
            {
                Position = value.Location;
                Size = value.Size;
            }
        }

        /// <summary>Position of the widget among the page's widgets (tab order).</summary>
        public int TabOrderIndex
        {
            get
            {
                PdfArray annots = m_page == null ? null : PdfItems.Array(m_page, "/Annots");
                int index = 0;
                if (annots != null)
                    foreach (PdfItem item in annots.Elements)
                    {
                        PdfDictionary a = PdfItems.Resolve(item) as PdfDictionary;
                        if (ReferenceEquals(a, m_widget)) return index;
                        if (a != null && PdfItems.Str(a.Elements["/Subtype"]) == "Widget") index++;
                    }
                return 0;
            }
        }

        /// <summary>Visibility, from the annotation flags.</summary>
        public FieldVisibilityStatus VisibilityStatus
        {
            get
            {
                int f = (int)PdfItems.Num(m_widget.Elements["/F"], 0);
                if ((f & 2) != 0) return FieldVisibilityStatus.Hidden;
                if ((f & 32) != 0) return (f & 4) != 0 ? FieldVisibilityStatus.HiddenButPrintable : FieldVisibilityStatus.Hidden;
                return (f & 4) != 0 ? FieldVisibilityStatus.Visible : FieldVisibilityStatus.VisibleButDoesNotPrint;
            }
            set
            {
                int f = (int)PdfItems.Num(m_widget.Elements["/F"], 0) & ~(2 | 4 | 32);
                int[] bits = { 4, 2, 0, 4 | 32 };
                m_widget.Elements["/F"] = new PdfInteger(f | bits[(int)value]);
            }
        }

        private PdfDictionary MK(bool create)
        {
            PdfDictionary mk = PdfItems.Dict(m_widget, "/MK");
            if (mk == null && create) m_widget.Elements["/MK"] = mk = new PdfDictionary();
            return mk;
        }

        internal PDFColor MKColor(string key)
        {
            int[] c = PdfItems.Color(PdfItems.Array(MK(false), key));
            if (c == null) return null;
            PDFColor color = new PDFColor(c[0], c[1], c[2]);
            color.m_changed = changed => SetMKColor(key, changed);
            return color;
        }

        internal void SetMKColor(string key, PDFColor color)
        {
            if (color == null)
            {
                PdfDictionary mk = MK(false);
                if (mk != null) mk.Elements.Remove(key);
            }
            else MK(true).Elements[key] = PdfItems.ColorArray(color.R, color.G, color.B);
        }

        /// <summary>Fill colour (/MK /BG), or null; changes to the returned colour go to the widget.</summary>
        public PDFColor BackColor
        {
            get { return MKColor("/BG"); }
            set { SetMKColor("/BG", value); }
        }

        /// <summary>The border; never null.</summary>
        public PDFFieldBorder Border
        {
            get { return new PDFFieldBorder(this); }
            set
            {
                PDFFieldBorder border = Border;
                border.Color = value.Color;
                border.Width = value.Width;
            }
        }

        /// <summary>/DA split into font resource, size and colour operators.</summary>
        private void ParseDA(out string font, out float size, out List<string> color)
        {
            font = null;
            size = 0;
            color = new List<string>();
            string da = PdfItems.Str(PdfItems.Inherited(m_widget, "/DA"));
            if (da == null && m_owner != null)
                da = PdfItems.Str(PdfItems.AcroForm(m_owner.m_doc, false) == null ? null : PdfItems.AcroForm(m_owner.m_doc, false).Elements["/DA"]);
            string[] t = (da ?? "").Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < t.Length; i++)
            {
                if (t[i] == "Tf" && i >= 2)
                {
                    font = t[i - 2].TrimStart('/');
                    size = (float)PdfItems.Parse(t[i - 1], 0);
                }
                int n = t[i] == "g" ? 1 : t[i] == "rg" ? 3 : t[i] == "k" ? 4 : 0;
                if (n > 0 && i >= n) color = new List<string>(new ArraySegment<string>(t, i - n, n + 1));
            }
        }

        private void WriteDA(string font, float size, List<string> color)
        {
            string da = (font != null ? "/" + font + " " + PdfItems.Fmt(size) + " Tf " : "") + string.Join(" ", color.ToArray());
            m_widget.Elements["/DA"] = new PdfString(da.Trim());
        }

        /// <summary>Text colour (from /DA), or null.</summary>
        public PDFColor ForeColor
        {
            get
            {
                string font;
                float size;
                List<string> color;
                ParseDA(out font, out size, out color);
                if (color.Count == 0) return null;
                PdfArray a = new PdfArray();
                for (int i = 0; i < color.Count - 1; i++) a.Elements.Add(new PdfReal(PdfItems.Parse(color[i], 0)));
                int[] c = PdfItems.Color(a);
                return new PDFColor(c[0], c[1], c[2]);
            }
            set
            {
                string font;
                float size;
                List<string> color;
                ParseDA(out font, out size, out color);
                color = new List<string>();
                if (value != null)
                    color.AddRange(new[] { PdfItems.Fmt(value.R / 255.0), PdfItems.Fmt(value.G / 255.0), PdfItems.Fmt(value.B / 255.0), "rg" });
                WriteDA(font, size, color);
            }
        }

        /// <summary>Text font (from /DA and the form's /DR fonts); never null, size 10 when automatic.</summary>
        public PDFFont Font
        {
            get
            {
                string font;
                float size;
                List<string> color;
                ParseDA(out font, out size, out color);
                string name = null;
                if (font != null && m_owner != null)
                {
                    PdfDictionary fonts = PdfItems.Dict(PdfItems.Dict(PdfItems.AcroForm(m_owner.m_doc, false), "/DR"), "/Font");
                    name = PdfItems.Str(PdfItems.Dict(fonts, "/" + font) == null ? null : PdfItems.Dict(fonts, "/" + font).Elements["/BaseFont"]);
                }
                return new PDFFont(font ?? "Helv", name ?? font ?? "Helvetica", size > 0 ? size : 10);
            }
            set
            {
                string font;
                float size;
                List<string> color;
                ParseDA(out font, out size, out color);
                WriteDA(value.m_resource, value.Size, color);
            }
        }

        /// <summary>Alignment of the widget's text (/Q of the widget or its field).</summary>
        public TextAlign Align
        {
            get { return (TextAlign)Math.Max(0, Math.Min(2, (int)PdfItems.Num(PdfItems.Inherited(m_widget, "/Q"), 0))); }
            set { m_widget.Elements["/Q"] = new PdfInteger((int)value); }
        }

        /// <summary>Rotation of the widget's content in degrees (/MK /R).</summary>
        public int Rotation
        {
            get { return (int)PdfItems.Num(MK(false) == null ? null : MK(false).Elements["/R"], 0); }
            set { MK(true).Elements["/R"] = new PdfInteger(value); }
        }

        /// <summary>Whether the appearance is rebuilt over an existing one (kept with this object only).</summary>
        public bool OverrideExistingAppearance { get; set; }

        /// <summary>The page the widget is on, or null before it is placed.</summary>
        public PDFPage Page
        {
            get { return m_page == null ? null : new PDFPage(m_page, m_owner); }
        }
    }

    /// <summary>The appearance of a push button widget, with its caption.</summary>
    public class PDFPushbuttonAppearance : PDFFieldAppearance
    {
        internal PDFPushbuttonAppearance(PDFFieldAppearance widget)
        {
            m_field = widget.m_field;
            m_widget = widget.m_widget;
            m_page = widget.m_page;
            m_owner = widget.m_owner;
        }

        /// <summary>Caption (/MK /CA).</summary>
        public string Caption
        {
            get
            {
                PdfDictionary mk = PdfItems.Dict(m_widget, "/MK");
                return mk == null ? null : PdfItems.Str(mk.Elements["/CA"]);
            }
            set { (PdfItems.Dict(m_widget, "/MK") ?? NewMK()).Elements["/CA"] = PDFField.Text(value ?? ""); }
        }

        private PdfDictionary NewMK()
        {
            PdfDictionary mk = new PdfDictionary();
            m_widget.Elements["/MK"] = mk;
            return mk;
        }
    }

    /// <summary>The border of a widget: colour (/MK /BC) and width (/BS /W).</summary>
    public class PDFFieldBorder
    {
        private PDFFieldAppearance m_widget;

        internal PDFFieldBorder(PDFFieldAppearance widget)
        {
            m_widget = widget;
        }

        /// <summary>Border colour, or null for none.</summary>
        public PDFColor Color
        {
            get { return m_widget.MKColor("/BC"); }
            set { m_widget.SetMKColor("/BC", value); }
        }

        /// <summary>Border width in points (1 when unset).</summary>
        public float Width
        {
            get
            {
                PdfDictionary bs = PdfItems.Dict(m_widget.m_widget, "/BS");
                if (bs != null && bs.Elements["/W"] != null) return (float)PdfItems.Num(bs.Elements["/W"], 1);
                PdfArray border = PdfItems.Array(m_widget.m_widget, "/Border");
                return border != null && border.Elements.Count >= 3 ? (float)PdfItems.Num(border.Elements[2], 1) : 1;
            }
            set
            {
                PdfDictionary bs = PdfItems.Dict(m_widget.m_widget, "/BS");
                if (bs == null) m_widget.m_widget.Elements["/BS"] = bs = new PdfDictionary();
                bs.Elements["/W"] = new PdfReal(value);
            }
        }
    }
}
