// Stand-in for the O2S PDF4NET library (vendor component, not on any package registry).
// Helpers over PDFsharp's low-level objects: the AcroForm field tree, inheritable field entries,
// colours and copies of objects from one document into another.
using System;
using System.Collections.Generic;
using System.Globalization;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;

namespace O2S.Components.PDF4NET
{
    internal static class PdfItems
    {
        /// <summary>Field entries a widget inherits from its parent fields.</summary>
        internal static readonly string[] FieldKeys = { "/FT", "/Ff", "/V", "/DV", "/DA", "/Q", "/Opt", "/TU", "/TM", "/MaxLen", "/I", "/TI", "/AA" };

        internal static PdfItem Resolve(PdfItem item)
        {
            PdfReference r = item as PdfReference;
            return r != null ? r.Value : item;
        }

        internal static PdfDictionary Dict(PdfDictionary d, string key)
        {
            return d == null ? null : Resolve(d.Elements[key]) as PdfDictionary;
        }

        internal static PdfArray Array(PdfDictionary d, string key)
        {
            return d == null ? null : Resolve(d.Elements[key]) as PdfArray;
        }

        internal static double Num(PdfItem item, double dflt)
        {
            item = Resolve(item);
            if (item is PdfInteger) return ((PdfInteger)item).Value;
            if (item is PdfReal) return ((PdfReal)item).Value;
            return item == null ? dflt : Parse(item.ToString(), dflt);
        }

        internal static double Parse(string s, double dflt)
        {
            double d;
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : dflt;
        }

        internal static string Str(PdfItem item)
        {
            item = Resolve(item);
            if (item == null || item is PdfNull) return null;
            if (item is PdfString) return ((PdfString)item).Value;
            if (item is PdfName) return ((PdfName)item).Value.TrimStart('/');
            if (item is PdfArray) return ((PdfArray)item).Elements.Count > 0 ? Str(((PdfArray)item).Elements[0]) : null;
            if (item is PdfDictionary && ((PdfDictionary)item).Stream != null)
                return System.Text.Encoding.GetEncoding(28591).GetString(((PdfDictionary)item).Stream.UnfilteredValue);
            return item.ToString();
        }

        /// <summary>The value of a field entry, looked up through the /Parent chain.</summary>
        internal static PdfItem Inherited(PdfDictionary d, string key)
        {
            for (int depth = 0; d != null && depth < 32; depth++)
            {
                PdfItem item = d.Elements[key];
                if (item != null) return item;
                d = Dict(d, "/Parent");
            }
            return null;
        }

        internal static void AddRef(PdfArray array, PdfObject obj)
        {
            array.Elements.Add(obj.IsIndirect ? (PdfItem)obj.Reference : obj);
        }

        internal static void RemoveObj(PdfArray array, PdfObject obj)
        {
            if (array == null) return;
            for (int i = array.Elements.Count - 1; i >= 0; i--)
                if (ReferenceEquals(Resolve(array.Elements[i]), obj))
                    array.Elements.RemoveAt(i);
        }

        internal static void SetItem(PdfDictionary d, string key, PdfObject obj)
        {
            d.Elements[key] = obj.IsIndirect ? (PdfItem)obj.Reference : obj;
        }

        /// <summary>Full field name: the /T entries from the root field down, joined by dots.</summary>
        internal static string FullName(PdfDictionary field)
        {
            string name = null;
            for (int depth = 0; field != null && depth < 32; depth++)
            {
                string t = Str(field.Elements["/T"]);
                if (t != null) name = name == null ? t : t + "." + name;
                field = Dict(field, "/Parent");
            }
            return name ?? "";
        }

        /// <summary>The field a widget belongs to: itself when it carries a name, else its parent.</summary>
        internal static PdfDictionary FieldOfWidget(PdfDictionary widget)
        {
            if (widget.Elements["/T"] != null) return widget;
            return Dict(widget, "/Parent") ?? widget;
        }

        /// <summary>True when the dictionary's kids are further fields rather than widgets.</summary>
        internal static bool HasFieldKids(PdfDictionary field)
        {
            PdfArray kids = Array(field, "/Kids");
            if (kids == null) return false;
            foreach (PdfItem kid in kids.Elements)
            {
                PdfDictionary k = Resolve(kid) as PdfDictionary;
                if (k != null && k.Elements["/T"] != null) return true;
            }
            return false;
        }

        /// <summary>The widgets of a terminal field: its kids, or the field itself when merged.</summary>
        internal static List<PdfDictionary> Widgets(PdfDictionary field)
        {
            List<PdfDictionary> list = new List<PdfDictionary>();
            PdfArray kids = Array(field, "/Kids");
            if (kids != null)
                foreach (PdfItem kid in kids.Elements)
                {
                    PdfDictionary k = Resolve(kid) as PdfDictionary;
                    if (k != null) list.Add(k);
                }
            if (list.Count == 0) list.Add(field);
            return list;
        }

        /// <summary>Collects the terminal fields below an array of field references.</summary>
        internal static void TerminalFields(PdfArray fields, List<PdfDictionary> result, int depth)
        {
            if (fields == null || depth > 32) return;
            foreach (PdfItem item in fields.Elements)
            {
                PdfDictionary f = Resolve(item) as PdfDictionary;
                if (f == null) continue;
                if (HasFieldKids(f)) TerminalFields(Array(f, "/Kids"), result, depth + 1);
                else result.Add(f);
            }
        }

        /// <summary>The catalog's /AcroForm dictionary, created with an empty /Fields array when asked.</summary>
        internal static PdfDictionary AcroForm(PdfDocument doc, bool create)
        {
            PdfDictionary catalog = doc.Internals.Catalog;
            PdfDictionary form = Dict(catalog, "/AcroForm");
            if (form == null && create)
            {
                form = new PdfDictionary(doc);
                doc.Internals.AddObject(form);
                SetItem(catalog, "/AcroForm", form);
            }
            if (form != null && Array(form, "/Fields") == null && create)
                form.Elements["/Fields"] = new PdfArray(doc);
            return form;
        }

        /// <summary>Reads a colour array (gray, RGB or CMYK components 0..1) as 0..255 RGB; null when empty.</summary>
        internal static int[] Color(PdfArray a)
        {
            if (a == null || a.Elements.Count == 0) return null;
            double[] c = new double[a.Elements.Count];
            for (int i = 0; i < c.Length; i++) c[i] = Num(a.Elements[i], 0);
            if (c.Length == 1 || c.Length == 2) return Rgb(c[0], c[0], c[0]);
            if (c.Length == 4) return Rgb((1 - c[0]) * (1 - c[3]), (1 - c[1]) * (1 - c[3]), (1 - c[2]) * (1 - c[3]));
            return Rgb(c[0], c[1], c[2]);
        }

        private static int[] Rgb(double r, double g, double b)
        {
            return new[] { To255(r), To255(g), To255(b) };
        }

        private static int To255(double v)
        {
            return (int)Math.Round(Math.Max(0, Math.Min(1, v)) * 255);
        }

        internal static PdfArray ColorArray(int r, int g, int b)
        {
            PdfArray a = new PdfArray();
            a.Elements.Add(new PdfReal(Math.Round(r / 255.0, 4)));
            a.Elements.Add(new PdfReal(Math.Round(g / 255.0, 4)));
            a.Elements.Add(new PdfReal(Math.Round(b / 255.0, 4)));
            return a;
        }

        internal static string Fmt(double v)
        {
            return Math.Round(v, 4).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Copies an object into the target document. Indirect objects are copied once per map;
        /// page objects are not followed (a copy never drags whole pages along).
        /// </summary>
        internal static PdfItem Copy(PdfItem item, PdfDocument target, Dictionary<PdfObject, PdfObject> map)
        {
            PdfReference r = item as PdfReference;
            if (r != null)
            {
                PdfObject src = r.Value;
                PdfObject done;
                if (map.TryGetValue(src, out done)) return done.Reference;
                PdfDictionary sd = src as PdfDictionary;
                if (sd != null && Str(sd.Elements["/Type"]) == "Page") return null;
                PdfObject copy = CopyDirect(src, target, map, true);
                return copy == null ? null : copy.Reference;
            }
            PdfObject o = item as PdfObject;
            if (o is PdfDictionary || o is PdfArray) return CopyDirect(o, target, map, false);
            return item;
        }

        private static PdfObject CopyDirect(PdfObject src, PdfDocument target, Dictionary<PdfObject, PdfObject> map, bool indirect)
        {
            PdfDictionary sd = src as PdfDictionary;
            PdfArray sa = src as PdfArray;
            if (sd == null && sa == null)
            {
                PdfObject plain = (PdfObject)src.Clone();
                if (indirect) { target.Internals.AddObject(plain); map[src] = plain; }
                return plain;
            }
            if (sd != null)
            {
                PdfDictionary d = new PdfDictionary(target);
                if (indirect) { target.Internals.AddObject(d); map[src] = d; }
                foreach (string key in new List<string>(sd.Elements.Keys))
                {
                    PdfItem v = Copy(sd.Elements[key], target, map);
                    if (v != null) d.Elements[key] = v;
                }
                if (sd.Stream != null) d.CreateStream(sd.Stream.Value);
                return d;
            }
            PdfArray a = new PdfArray(target);
            if (indirect) { target.Internals.AddObject(a); map[src] = a; }
            foreach (PdfItem e in sa.Elements)
            {
                PdfItem v = Copy(e, target, map);
                a.Elements.Add(v ?? PdfNull.Value);
            }
            return a;
        }
    }
}
