// Stand-in for the O2S PDF4NET library (vendor component, not on any package registry).
// AcroForm fields over PDFsharp's low-level dictionaries: every property reads and writes the
// field or widget dictionary directly, so changes show in the saved file.
using System;
using System.Collections;
using System.Collections.Generic;
using PdfSharp.Pdf;

namespace O2S.Components.PDF4NET.Forms
{
    /// <summary>How RenameField treats the field (all kinds rename the field with all its widgets).</summary>
    public enum FieldRenameOptions
    {
        RenameOnlyThisField,
        RenameAlsoWidgets,
        Duplicate
    }

    /// <summary>Horizontal alignment of a field's text (/Q).</summary>
    public enum TextAlign
    {
        Left,
        Center,
        Right
    }

    /// <summary>A list of fields: of a document (all widgets) or of a page (its widgets only).</summary>
    public class PDFFields : IEnumerable
    {
        private List<PDFField> m_list = new List<PDFField>();
        private PDFDocument m_owner;
        private PDFPage m_page;

        internal PDFFields(PDFDocument owner, PDFPage page)
        {
            m_owner = owner;
            m_page = page;
        }

        internal void Append(PDFField field)
        {
            m_list.Add(field);
        }

        /// <summary>Number of fields.</summary>
        public int Count
        {
            get { return m_list.Count; }
        }

        /// <summary>The field at a zero-based index.</summary>
        public PDFField this[int index]
        {
            get { return m_list[index]; }
        }

        /// <summary>The first field with this full name, or null.</summary>
        public PDFField this[string name]
        {
            get { return m_list.Find(f => f.Name == name); }
        }

        /// <summary>Puts a new field on the page of this list (page lists only).</summary>
        public void Add(PDFField field)
        {
            PdfDocument doc = m_page.m_owner.m_doc;
            PdfPage page = m_page.m_page;
            PdfDictionary dict = field.m_field;
            if (!dict.IsIndirect) doc.Internals.AddObject(dict);
            foreach (PDFFieldAppearance widget in field.m_widgets)
                widget.Attach(page, m_page.m_owner);
            PdfItems.SetItem(dict, "/P", page);
            PdfArray annots = PdfItems.Array(page, "/Annots");
            if (annots == null)
                page.Elements["/Annots"] = annots = new PdfArray(doc);
            PdfItems.AddRef(annots, dict);
            PdfItems.AddRef(PdfItems.Array(PdfItems.AcroForm(doc, true), "/Fields"), dict);
            field.m_owner = m_page.m_owner;
            m_list.Add(field);
        }

        /// <summary>Gives a field a new full name; a field below a parent becomes a root field first.</summary>
        public void RenameField(string oldName, string newName, FieldRenameOptions options)
        {
            PDFField field = m_owner.Fields[oldName];
            if (field == null) return;
            PdfDictionary dict = field.m_field;
            PdfDictionary parent = PdfItems.Dict(dict, "/Parent");
            if (parent != null)
            {
                foreach (string key in PdfItems.FieldKeys)
                {
                    PdfItem v = PdfItems.Inherited(dict, key);
                    if (v != null && dict.Elements[key] == null) dict.Elements[key] = v;
                }
                PdfItems.RemoveObj(PdfItems.Array(parent, "/Kids"), dict);
                dict.Elements.Remove("/Parent");
                PdfItems.AddRef(PdfItems.Array(PdfItems.AcroForm(m_owner.m_doc, true), "/Fields"), dict);
            }
            dict.Elements["/T"] = PDFField.Text(newName);
        }

        /// <summary>Removes a field and its widgets from the document.</summary>
        public void Remove(string name)
        {
            PDFField field = m_owner.Fields[name];
            if (field == null) return;
            PdfDictionary dict = field.m_field;
            List<PdfDictionary> widgets = PdfItems.Widgets(dict);
            foreach (PdfPage page in m_owner.m_doc.Pages)
                foreach (PdfDictionary w in widgets)
                    PdfItems.RemoveObj(PdfItems.Array(page, "/Annots"), w);
            PdfDictionary parent = PdfItems.Dict(dict, "/Parent");
            PdfItems.RemoveObj(parent != null ? PdfItems.Array(parent, "/Kids") : PdfItems.Array(PdfItems.AcroForm(m_owner.m_doc, true), "/Fields"), dict);
            m_list.RemoveAll(f => f.m_field == dict);
        }

        /// <summary>Enumerates a snapshot, so fields may be renamed or removed meanwhile.</summary>
        public IEnumerator GetEnumerator()
        {
            return m_list.ToArray().GetEnumerator();
        }
    }

    /// <summary>A form field (a terminal AcroForm field) with a cursor over its widgets.</summary>
    public class PDFField
    {
        private const int ReadOnlyFlag = 1, RequiredFlag = 2, NoExportFlag = 4;
        internal PdfDictionary m_field;
        internal PDFDocument m_owner;
        internal List<PDFFieldAppearance> m_widgets;
        private int m_active;

        internal PDFField()
        {
        }

        /// <summary>A new unplaced field: one merged field/widget dictionary.</summary>
        internal PDFField(string name, string type, int flags)
        {
            m_field = new PdfDictionary();
            m_field.Elements["/Type"] = new PdfName("/Annot");
            m_field.Elements["/Subtype"] = new PdfName("/Widget");
            m_field.Elements["/FT"] = new PdfName(type);
            m_field.Elements["/T"] = Text(name);
            m_field.Elements["/F"] = new PdfInteger(4);
            if (flags != 0) m_field.Elements["/Ff"] = new PdfInteger(flags);
            PdfArray rect = new PdfArray();
            for (int i = 0; i < 4; i++) rect.Elements.Add(new PdfReal(0));
            m_field.Elements["/Rect"] = rect;
            m_widgets = new List<PDFFieldAppearance> { PDFFieldAppearance.For(m_field, m_field, null, null) };
        }

        /// <summary>Wraps a field dictionary in the class of its kind.</summary>
        internal static PDFField Create(PdfDictionary field, List<PDFFieldAppearance> widgets, PDFDocument owner)
        {
            string type = PdfItems.Str(PdfItems.Inherited(field, "/FT"));
            int flags = (int)PdfItems.Num(PdfItems.Inherited(field, "/Ff"), 0);
            PDFField result;
            // Kinds the callers do not handle (check boxes, radio buttons, list boxes, signatures)
            // stay plain PDFField objects.
            if (type == "Tx") result = new PDFTextBoxField();
            else if (type == "Ch" && (flags & PDFDropDownListField.ComboFlag) != 0) result = new PDFDropDownListField();
            else if (type == "Btn" && (flags & (1 << 16)) != 0) result = new PDFPushbuttonField();
            else result = new PDFField();
            result.m_field = field;
            result.m_widgets = widgets;
            result.m_owner = owner;
            return result;
        }

        internal static PdfString Text(string s)
        {
            foreach (char c in s)
                if (c > 126) return new PdfString(s, PdfStringEncoding.Unicode);
            return new PdfString(s);
        }

        internal bool Flag(int bit)
        {
            return ((int)PdfItems.Num(PdfItems.Inherited(m_field, "/Ff"), 0) & bit) != 0;
        }

        internal void SetFlag(int bit, bool on)
        {
            int flags = (int)PdfItems.Num(PdfItems.Inherited(m_field, "/Ff"), 0);
            m_field.Elements["/Ff"] = new PdfInteger(on ? flags | bit : flags & ~bit);
        }

        internal string GetString(string key)
        {
            return PdfItems.Str(PdfItems.Inherited(m_field, key));
        }

        internal void SetString(string key, string value)
        {
            if (value == null) m_field.Elements.Remove(key);
            else m_field.Elements[key] = Text(value);
        }

        /// <summary>Drops the stored appearances, so viewers draw the new value (NeedAppearances).</summary>
        internal void ValueChanged()
        {
            foreach (PdfDictionary w in PdfItems.Widgets(m_field))
                w.Elements.Remove("/AP");
        }

        /// <summary>The active widget.</summary>
        internal PDFFieldAppearance ActiveWidget
        {
            get { return m_widgets[Math.Min(m_active, m_widgets.Count - 1)]; }
        }

        /// <summary>Full field name (parent names joined by dots).</summary>
        public string Name
        {
            get { return PdfItems.FullName(m_field); }
        }

        /// <summary>The field value (/V) as text; empty when unset.</summary>
        public virtual string Value
        {
            get { return GetString("/V") ?? ""; }
            set
            {
                SetString("/V", value);
                ValueChanged();
            }
        }

        /// <summary>Read-only flag.</summary>
        public bool ReadOnly
        {
            get { return Flag(ReadOnlyFlag); }
            set { SetFlag(ReadOnlyFlag, value); }
        }

        /// <summary>Required flag.</summary>
        public bool Required
        {
            get { return Flag(RequiredFlag); }
            set { SetFlag(RequiredFlag, value); }
        }

        /// <summary>No-export flag.</summary>
        public bool NoExport
        {
            get { return Flag(NoExportFlag); }
            set { SetFlag(NoExportFlag, value); }
        }

        /// <summary>Tooltip (/TU).</summary>
        public string Tooltip
        {
            get { return GetString("/TU"); }
            set { SetString("/TU", value); }
        }

        /// <summary>Export mapping name (/TM).</summary>
        public string MappingName
        {
            get { return GetString("/TM"); }
            set { SetString("/TM", value); }
        }

        /// <summary>Position in the calculation order (kept with this object only).</summary>
        public int CalcOrderIndex { get; set; }

        /// <summary>Text alignment (/Q).</summary>
        public TextAlign Align
        {
            get { return (TextAlign)Math.Max(0, Math.Min(2, (int)PdfItems.Num(PdfItems.Inherited(m_field, "/Q"), 0))); }
            set { m_field.Elements["/Q"] = new PdfInteger((int)value); }
        }

        /// <summary>The field's additional actions.</summary>
        public PDFFieldActions Actions
        {
            get { return new PDFFieldActions(this); }
        }

        /// <summary>Makes the first widget the active one.</summary>
        public void ActivateFirstWidget()
        {
            m_active = 0;
        }

        /// <summary>Moves to the next widget; false when there is none.</summary>
        public bool ActivateNextWidget()
        {
            if (m_active + 1 >= m_widgets.Count) return false;
            m_active++;
            return true;
        }
    }

    /// <summary>A single or multi line text box (/FT /Tx).</summary>
    public class PDFTextBoxField : PDFField
    {
        internal PDFTextBoxField()
        {
        }

        /// <summary>Creates a text box, to be placed with a page's Fields.Add.</summary>
        public PDFTextBoxField(string name)
            : base(name, "/Tx", 0)
        {
        }

        /// <summary>The active widget.</summary>
        public PDFFieldAppearance Appearance
        {
            get { return ActiveWidget; }
        }

        /// <summary>The value; same as Value.</summary>
        public string Text
        {
            get { return Value; }
            set { Value = value; }
        }

        /// <summary>Default value (/DV).</summary>
        public string DefaultValue
        {
            get { return GetString("/DV"); }
            set { SetString("/DV", value); }
        }

        /// <summary>Maximum length (/MaxLen); 0 when unlimited.</summary>
        public int MaxLen
        {
            get { return (int)PdfItems.Num(PdfItems.Inherited(m_field, "/MaxLen"), 0); }
            set
            {
                if (value > 0) m_field.Elements["/MaxLen"] = new PdfInteger(value);
                else m_field.Elements.Remove("/MaxLen");
            }
        }

        /// <summary>Multiline flag.</summary>
        public bool Multiline
        {
            get { return Flag(1 << 12); }
            set { SetFlag(1 << 12, value); }
        }

        /// <summary>Password flag.</summary>
        public bool Password
        {
            get { return Flag(1 << 13); }
            set { SetFlag(1 << 13, value); }
        }

        /// <summary>Spell checking (inverse of DoNotSpellCheck).</summary>
        public bool CheckSpelling
        {
            get { return !Flag(1 << 22); }
            set { SetFlag(1 << 22, !value); }
        }

        /// <summary>Scrolling of long text (inverse of DoNotScroll).</summary>
        public bool ScrollLongText
        {
            get { return !Flag(1 << 23); }
            set { SetFlag(1 << 23, !value); }
        }

        /// <summary>Comb flag.</summary>
        public bool Comb
        {
            get { return Flag(1 << 24); }
            set { SetFlag(1 << 24, value); }
        }
    }

    /// <summary>A combo box (/FT /Ch with the Combo flag).</summary>
    public class PDFDropDownListField : PDFField
    {
        internal const int ComboFlag = 1 << 17;

        internal PDFDropDownListField()
        {
        }

        /// <summary>Creates a drop-down list, to be placed with a page's Fields.Add.</summary>
        public PDFDropDownListField(string name)
            : base(name, "/Ch", ComboFlag)
        {
        }

        /// <summary>The active widget.</summary>
        public PDFFieldAppearance Appearance
        {
            get { return ActiveWidget; }
        }

        /// <summary>The items (/Opt).</summary>
        public PDFListItemCollection Items
        {
            get { return new PDFListItemCollection(this); }
        }

        /// <summary>Index of the item whose value (or text) equals the field value; -1 for none.</summary>
        public int SelectedIndex
        {
            get
            {
                string v = Value;
                PDFListItemCollection items = Items;
                for (int i = 0; i < items.Count; i++)
                    if (items[i].Value == v) return i;
                for (int i = 0; i < items.Count; i++)
                    if (items[i].Name == v) return i;
                return -1;
            }
            set
            {
                PDFListItemCollection items = Items;
                if (value < 0 || value >= items.Count)
                {
                    m_field.Elements.Remove("/V");
                    m_field.Elements.Remove("/I");
                }
                else
                {
                    m_field.Elements["/V"] = Text(items[value].Value);
                    PdfArray index = new PdfArray();
                    index.Elements.Add(new PdfInteger(value));
                    m_field.Elements["/I"] = index;
                }
                ValueChanged();
            }
        }

        /// <summary>The selected item, or null.</summary>
        public PDFListItem SelectedItem
        {
            get
            {
                int i = SelectedIndex;
                return i < 0 ? null : Items[i];
            }
            set { SelectedValue = value == null ? null : value.Value; }
        }

        /// <summary>The value of the selected item, or null.</summary>
        public string SelectedValue
        {
            get
            {
                PDFListItem item = SelectedItem;
                return item == null ? null : item.Value;
            }
            set
            {
                int found = -1;
                PDFListItemCollection items = Items;
                for (int i = 0; i < items.Count && found < 0; i++)
                    if (items[i].Value == value) found = i;
                SelectedIndex = found;
            }
        }

        /// <summary>Editable flag (free text allowed).</summary>
        public bool Edit
        {
            get { return Flag(1 << 18); }
            set { SetFlag(1 << 18, value); }
        }

        /// <summary>Sort flag.</summary>
        public bool Sort
        {
            get { return Flag(1 << 19); }
            set { SetFlag(1 << 19, value); }
        }

        /// <summary>Spell checking (inverse of DoNotSpellCheck).</summary>
        public bool CheckSpelling
        {
            get { return !Flag(1 << 22); }
            set { SetFlag(1 << 22, !value); }
        }

        /// <summary>Commit-on-selection-change flag.</summary>
        public bool CommitOnSelChange
        {
            get { return Flag(1 << 26); }
            set { SetFlag(1 << 26, value); }
        }
    }

    /// <summary>A push button (/FT /Btn with the Pushbutton flag).</summary>
    public class PDFPushbuttonField : PDFField
    {
        internal PDFPushbuttonField()
        {
        }

        /// <summary>The active widget, with its caption.</summary>
        public PDFPushbuttonAppearance NormalAppearance
        {
            get { return new PDFPushbuttonAppearance(ActiveWidget); }
        }
    }

    /// <summary>An item of a drop-down list: display text and export value.</summary>
    public class PDFListItem
    {
        private string m_name, m_value;

        /// <summary>Creates an item from its display text and export value.</summary>
        public PDFListItem(string name, string value)
        {
            m_name = name;
            m_value = value;
        }

        /// <summary>Display text.</summary>
        public string Name
        {
            get { return m_name; }
        }

        /// <summary>Export value.</summary>
        public string Value
        {
            get { return m_value; }
        }
    }

    /// <summary>The items of a drop-down list, read from and written to its /Opt array.</summary>
    public class PDFListItemCollection : IEnumerable
    {
        private PDFField m_field;

        internal PDFListItemCollection(PDFField field)
        {
            m_field = field;
        }

        private PdfArray Opt(bool create)
        {
            PdfArray opt = PdfItems.Resolve(PdfItems.Inherited(m_field.m_field, "/Opt")) as PdfArray;
            if (opt == null && create)
                m_field.m_field.Elements["/Opt"] = opt = new PdfArray();
            return opt;
        }

        /// <summary>Number of items.</summary>
        public int Count
        {
            get
            {
                PdfArray opt = Opt(false);
                return opt == null ? 0 : opt.Elements.Count;
            }
        }

        /// <summary>The item at a zero-based index.</summary>
        public PDFListItem this[int index]
        {
            get
            {
                PdfItem entry = PdfItems.Resolve(Opt(false).Elements[index]);
                PdfArray pair = entry as PdfArray;
                if (pair != null && pair.Elements.Count >= 2)
                    return new PDFListItem(PdfItems.Str(pair.Elements[1]), PdfItems.Str(pair.Elements[0]));
                string text = PdfItems.Str(entry);
                return new PDFListItem(text, text);
            }
        }

        /// <summary>Appends a copy of an item.</summary>
        public void Add(PDFListItem item)
        {
            PdfArray opt = Opt(true);
            if (item.Name == item.Value)
                opt.Elements.Add(PDFField.Text(item.Value ?? ""));
            else
            {
                PdfArray pair = new PdfArray();
                pair.Elements.Add(PDFField.Text(item.Value ?? ""));
                pair.Elements.Add(PDFField.Text(item.Name ?? ""));
                opt.Elements.Add(pair);
            }
        }

        /// <summary>Removes the item at a zero-based index.</summary>
        public void RemoveAt(int index)
        {
            Opt(false).Elements.RemoveAt(index);
        }

        /// <summary>Enumerates a snapshot of the items.</summary>
        public IEnumerator GetEnumerator()
        {
            List<PDFListItem> list = new List<PDFListItem>();
            for (int i = 0; i < Count; i++) list.Add(this[i]);
            return list.GetEnumerator();
        }
    }

    /// <summary>The additional actions of a field.</summary>
    public class PDFFieldActions
    {
        private PDFField m_field;

        internal PDFFieldActions(PDFField field)
        {
            m_field = field;
        }

        /// <summary>The JavaScript run to format the value (/AA /F), or null.</summary>
        public PDFJavaScriptAction Format
        {
            get
            {
                PdfDictionary aa = PdfItems.Resolve(PdfItems.Inherited(m_field.m_field, "/AA")) as PdfDictionary;
                PdfDictionary f = PdfItems.Dict(aa, "/F");
                if (f == null) return null;
                PDFJavaScriptAction action = new PDFJavaScriptAction();
                action.Script = PdfItems.Str(f.Elements["/JS"]);
                return action;
            }
            set
            {
                PdfDictionary aa = PdfItems.Resolve(PdfItems.Inherited(m_field.m_field, "/AA")) as PdfDictionary;
                if (value == null)
                {
                    if (aa != null) aa.Elements.Remove("/F");
                    return;
                }
                if (aa == null) m_field.m_field.Elements["/AA"] = aa = new PdfDictionary();
                PdfDictionary f = new PdfDictionary();
                f.Elements["/S"] = new PdfName("/JavaScript");
                f.Elements["/JS"] = PDFField.Text(value.Script ?? "");
                aa.Elements["/F"] = f;
            }
        }
    }

    /// <summary>A JavaScript action.</summary>
    public class PDFJavaScriptAction
    {
        /// <summary>The script text.</summary>
        public string Script { get; set; }
    }
}
