/*
 * Builds one PDF report from form templates. GeneratePDF loads each input PDF, first importing a
 * resource file into it through ACEDocument and a temporary copy when one is given. It copies the
 * header pages of the first input into the report. It then stacks sections by copying the form
 * fields that lie inside each section's marker field onto the report's last page, at a running
 * vertical offset. AppendSections chooses which marker to use, GetFieldDetails finds marker
 * widgets in the current source file, and AddContainingFields copies the fields, calling AddPage
 * when the bottom margin would be crossed. Page-number fields are renamed as pages are added and
 * filled with "n / total" before saving.
 */
using System;
using System.Collections.Generic;
using O2S.Components.PDF4NET;
using O2S.Components.PDF4NET.PDFFile;
using O2S.Components.PDF4NET.Forms;
using System.IO;
using System.Diagnostics;

using Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling;

namespace Agilent.MVC.ACEViewer
{
    /// <summary>
    /// The fields below carry state between GeneratePDF and its private helpers. The helpers read
    /// pdfFile, templatePdfFile, offset, pageHeight and lastPageIndex as GeneratePDF has left them,
    /// so they only make sense during a GeneratePDF run. pdfDocReport is created with the instance
    /// and disposed at the end of GeneratePDF, on success and on failure alike.
    /// </summary>
    internal class DynamicFormManager
    {
        /// <summary>
        /// Set at the start of GeneratePDF from sectionPageNumberFieldFormat and documentToken. It
        /// is the prefix that page-number fields are matched on (case-insensitively) and renamed
        /// to, followed by the page number and a closing '%'.
        /// </summary>
        private string sectionPageNumberFieldName;
        private string documentToken;

        private string headerSectionName = "header";
        private string genericSectionName = "generic";
        private string endSectionName = "end";
        private string breakSectionName = "break";

        /// <summary>
        /// Both formats need a {0} placeholder for string.Format. With token "abc", the first gives
        /// "%abc_section_page_number_", and page 3 becomes "%abc_section_page_number_3%". With the
        /// name "header", the second gives "%header_section%", the name of a section's marker
        /// field.
        /// </summary>
        private string sectionPageNumberFieldFormat = "%{0}_section_page_number_";
        private string sectionFieldFormat = "%{0}_section%";

        /// <summary>
        /// topMargin is where offset restarts on each added page. minBottomMargin is kept free at
        /// the bottom: a section whose marker would end below pageHeight - minBottomMargin starts
        /// on a new page. Both use the same units as field Top and Height.
        /// </summary>
        private float topMargin = 80;
        private float minBottomMargin = 90;
        /// <summary>
        /// offset is the Top at which the next section's marker is placed on the report's last
        /// page, so the code treats Top as growing down the page. pageHeight is the height of the
        /// page most recently added to the report.
        /// </summary>
        private float offset, pageHeight;
        /// <summary>
        /// Zero-based index of the report's last page. The header copy sets it, and AddPage
        /// increments it for every page it appends.
        /// </summary>
        private int lastPageIndex;

        /// <summary>
        /// pdfFile is the source file of the current loop pass, and GetFieldDetails always searches
        /// it. templatePdfFile is the first input, kept open to the end because AddPage keeps
        /// appending its last page.
        /// </summary>
        private PDFFile pdfFile, templatePdfFile;

        private PDFDocument pdfDocReport = new PDFDocument();
        /// <summary>
        /// Trace messages are written only when this switch is set to the error or info level being
        /// tested.
        /// </summary>
        private static TraceSwitch traceSwitch = new TraceSwitch("Agilent.MVC.AgtDocumentViewer.ACEDocument", "Switch for ACEDocument Trace");

        /// <summary>
        /// Static, so all instances draw temporary file names from one generator.
        /// </summary>
        private static Random rdm = new Random();

        /// <summary>
        /// Only stores the token; no PDF is opened until GeneratePDF runs.
        /// </summary>
        public DynamicFormManager(string documentToken)
        {
            this.documentToken = documentToken;
        }

        public DynamicFormManager(string documentToken, string configurationFilePath)
            : this(documentToken)
        {

        }

        /// <summary>
        /// The section names are inserted into SectionFieldFormat to form marker field names. A
        /// section whose Name equals BreakSectionName forces a new page instead of adding content.
        /// </summary>
        public string HeaderSectionName
        {
            get { return headerSectionName; }
            set { headerSectionName = value; }
        }

        public string GenericSectionName
        {
            get { return genericSectionName; }
            set { genericSectionName = value; }
        }

        public string EndSectionName
        {
            get { return endSectionName; }
            set { endSectionName = value; }
        }

        public string BreakSectionName
        {
            get { return breakSectionName; }
            set { breakSectionName = value; }
        }

        /// <summary>
        /// Changing these formats changes which template field names are recognised, so the
        /// templates must follow the same pattern.
        /// </summary>
        public string SectionPageNumberFieldFormat
        {
            get { return sectionPageNumberFieldFormat; }
            set { sectionPageNumberFieldFormat = value; }
        }

        public string SectionFieldFormat
        {
            get { return sectionFieldFormat; }
            set { sectionFieldFormat = value; }
        }

        public string DocumentToken
        {
            get
            {
                return documentToken;
            }
        }

        /// <summary>
        /// Both margins are read only during GeneratePDF, so changing them affects the next run.
        /// </summary>
        public float TopMargin
        {
            get { return topMargin; }
            set { topMargin = value; }
        }

        public float MinBottomMargin
        {
            get { return minBottomMargin; }
            set { minBottomMargin = value; }
        }

        /// <summary>
        /// Wraps a single template in one PDFFileDetails with no resource file. Each token serves
        /// as both Name and ReplacementToken, so AppendSections tries only "%token_section%". When
        /// that marker is missing and the token is not the break name, it falls back to the generic
        /// section.
        /// </summary>
        public bool GeneratePDF(string pdfFileName, string[] tokens, string targetFilePath)
        {
            PDFFileDetails pdfFileDetails = new PDFFileDetails();
            pdfFileDetails.PdfFileName = pdfFileName;
            foreach (string token in tokens)
            {
                SectionDetails sectionDetails = new SectionDetails();
                sectionDetails.Name = token;
                sectionDetails.ReplacementToken = token;
                pdfFileDetails.Sections.Add(sectionDetails);
            }
            List<PDFFileDetails> pdfFileDetailsList = new List<PDFFileDetails>();
            pdfFileDetailsList.Add(pdfFileDetails);
            return GeneratePDF(pdfFileDetailsList.ToArray(), targetFilePath);
        }

        /// <summary>
        /// Returns true once the report is saved to targetFilePath. It returns false if a resource
        /// import step fails or any exception escapes, and in that case the exception is published.
        /// The inputs are processed in array order, and only the first one supplies the header
        /// pages and the continuation page template.
        /// </summary>
        public bool GeneratePDF(PDFFileDetails[] fileDetails, string targetFilePath)
        {
            try
            {
                // Built once per run, before any page is copied, because both the header copy and
                // AddPage rename fields using it.
                sectionPageNumberFieldName = string.Format(sectionPageNumberFieldFormat, documentToken);

                for (int index = 0; index < fileDetails.Length; index++)
                {
                    string tempFileName;
                    // Picks random names in the target's directory until one does not exist yet,
                    // so an existing file is never reused as the temporary copy. The file itself
                    // is only written when a resource file is imported.
                    do
                    {
                        string targetFileDirectoryName = Path.GetDirectoryName(targetFilePath);
                        int tempFileIndex = rdm.Next();
                        tempFileName = Path.Combine(targetFileDirectoryName, tempFileIndex.ToString() + ".temp");
                    }
                    while (File.Exists(tempFileName)); // Solve the exisiting file delete problem

                    PDFFileDetails pdfFileDetails = fileDetails[index];

                    // A resource file is used only if its name is non-empty and the file exists.
                    // Otherwise the PDF is read directly, and the resource name is silently
                    // ignored.
                    if (!string.IsNullOrEmpty(pdfFileDetails.ResourceFileName) && File.Exists(pdfFileDetails.ResourceFileName))
                    {
                        #region IMPORT RESOURCE FILE
                        ACEDocument acePDFDocument = new ACEDocument();
                        // Open, ImportData and Save each report failure by returning false. The
                        // method then logs the failure and returns false at once, leaving earlier
                        // report work unsaved.
                        if (!acePDFDocument.Open(pdfFileDetails.PdfFileName))
                        {
                            Trace.WriteLineIf(traceSwitch.TraceError, "Failed to load the PDF " + pdfFileDetails.PdfFileName, "ERROR");
                            return false;
                        }
                        Trace.WriteLineIf(traceSwitch.TraceInfo, "Loaded the PDF " + pdfFileDetails.PdfFileName);
                        if (!acePDFDocument.ImportData(pdfFileDetails.ResourceFileName))
                        {
                            Trace.WriteLineIf(traceSwitch.TraceError, "Failed to import the resource file " + pdfFileDetails.ResourceFileName, "ERROR");
                            return false;
                        }
                        Trace.WriteLineIf(traceSwitch.TraceInfo, "Imported the resource file " + pdfFileDetails.ResourceFileName);
                        if (!acePDFDocument.Save(tempFileName))
                        {
                            Trace.WriteLineIf(traceSwitch.TraceError, "Failed to save the file " + pdfFileDetails.PdfFileName + " to " + tempFileName, "ERROR");
                            return false;
                        }
                        Trace.WriteLineIf(traceSwitch.TraceInfo, "Saved the file " + pdfFileDetails.PdfFileName + " to " + tempFileName);
                        // The imported result is read back from the temporary file before the
                        // ACEDocument is closed. That temporary file is deleted at the end of this
                        // pass.
                        pdfFile = PDFFile.FromFile(tempFileName);
                        acePDFDocument.Close(false);
                        #endregion
                    }
                    else
                    {
                        pdfFile = PDFFile.FromFile(pdfFileDetails.PdfFileName);
                    }

                    #region Fine Grain PDF pages
                    // Pages of the current source. On the first pass they supply the header pages
                    // copied into the report.
                    PDFImportedPage[] pages = pdfFile.ExtractPages();
                    // Only the first input gets this block. Later inputs only contribute sections,
                    // which are appended after the first input's header.
                    if (index == 0)
                    {
                        // store the first pdf as template file for adding section content to end of the report
                        templatePdfFile = pdfFile;
                        string headerSectionToken = string.Format(sectionFieldFormat, headerSectionName);
                        // The last widget of "%header_section%" marks where the header ends: its
                        // page gives lastPageIndex and its bottom edge gives the starting offset.
                        // If the first template has no such marker, indexing the empty array
                        // throws, and the outer catch returns false.
                        PDFFieldDetails[] fieldDetails = GetFieldDetails(headerSectionToken);
                        lastPageIndex = fieldDetails[fieldDetails.Length - 1].pageIndex;

                        // Copies pages 0 through lastPageIndex inclusive. Each page-number field is
                        // renamed with its one-based page number, e.g.
                        // "%abc_section_page_number_2%" on the second page.
                        for (int pageIndex = 0; pageIndex <= lastPageIndex; pageIndex++)
                        {
                            PDFPage page = pages[pageIndex];
                            pdfDocReport.Pages.Add(page);
                            PDFPage reportPage = pdfDocReport.Pages[pageIndex];
                            PDFFields reportFields = reportPage.Fields;
                            foreach (PDFField field in reportFields)
                            {
                                string fieldName = field.Name;
                                // Any field whose name contains the page-number prefix, ignoring
                                // case, is renamed for the page it is on. This lets the numbering
                                // loop find exactly one name per page later.
                                if (fieldName.ToLower().Contains(sectionPageNumberFieldName.ToLower()))
                                    pdfDocReport.Fields.RenameField(fieldName,
                                        sectionPageNumberFieldName + (pageIndex + 1).ToString() + '%',
                                        FieldRenameOptions.Duplicate);
                            }
                            // Left at the height of the last copied header page, which
                            // AddContainingFields uses for its bottom-margin test until AddPage
                            // replaces it.
                            pageHeight = page.Height;
                        }

                        // top of the header section is offset
                        offset = fieldDetails[fieldDetails.Length - 1].fieldAppearance.Top
                            + fieldDetails[fieldDetails.Length - 1].fieldAppearance.Height;
                    }

                    // Sections are processed in list order. A break section only adds a page;
                    // every other section is appended with the generic fallback enabled.
                    foreach (SectionDetails sectionDetails in pdfFileDetails.Sections)
                    {
                        if (sectionDetails.Name.Equals(breakSectionName))
                            AddPage();
                        else
                            AppendSections(sectionDetails.Name, sectionDetails.ReplacementToken, true);
                    }
                    // After the last input only, the end section is appended. No generic fallback
                    // is allowed here, so it is skipped if no end marker exists.
                    if (index == fileDetails.Length - 1)
                        AppendSections(endSectionName, endSectionName, false);

                    // close the source pdf if source pdf is different from template pdf
                    if (pdfFile != templatePdfFile)
                        pdfFile.Close();

                    // Failure to delete the temporary file is published but does not stop the
                    // report.
                    try
                    {
                        if (File.Exists(tempFileName))
                            File.Delete(tempFileName);
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.Publish(ex);
                    }
                    #endregion
                }

                #region Update Section Page Numbers
                try
                {
                    // Each page n gets "n / total", e.g. "2 / 5" on page 2 of 5. The field is made
                    // writable to set the value and then read-only again. Any exception here stops
                    // the numbering at that page, but the report is still saved.
                    for (int pageNumber = 1; pageNumber <= pdfDocReport.Pages.Count; pageNumber++)
                    {
                        pdfDocReport.Fields[sectionPageNumberFieldName + pageNumber.ToString() + '%'].ReadOnly = false;
                        pdfDocReport.Fields[sectionPageNumberFieldName + pageNumber.ToString() + '%'].Value = pageNumber.ToString() + " / " + pdfDocReport.Pages.Count;
                        pdfDocReport.Fields[sectionPageNumberFieldName + pageNumber.ToString() + '%'].ReadOnly = true;
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, "Failed to update the section page numbers", "ERROR");
                    ExceptionHandler.Publish(ex);
                }
                #endregion

                // Sets the AcroForm NeedAppearances flag, which asks PDF viewers to regenerate
                // field appearances. The copied fields are therefore rendered with their values.
                pdfDocReport.Form.NeedAppearances = true;
                pdfDocReport.SaveToFile(targetFilePath);

                // The report is disposed right after saving, followed by the template file. The
                // current source was already closed in the loop unless it is the template.
                pdfDocReport.Dispose();

                if (templatePdfFile != null)
                    templatePdfFile.Close();

                return true;
            }
            catch (Exception ex)
            {
                // Releases what may still be open: the report, the current source if it is not the
                // template, and the template.
                ExceptionHandler.Publish(ex);
                Trace.WriteLineIf(traceSwitch.TraceError, "Error occured while creating Dynamic test summary.", "ERROR");
                // The report and the files still open are released as on success.
                pdfDocReport.Dispose();
                if (pdfFile != null && pdfFile != templatePdfFile)
                    pdfFile.Close();
                if (templatePdfFile != null)
                    templatePdfFile.Close();
                return false;
            }
        }

        /// <summary>
        /// Looks for section markers in the current source in this order: "%replacement_section%",
        /// then "%name_section%", then "%generic_name_section%", then, only when
        /// appendGenericSection is set, "%generic_section%". The first search that finds any widget
        /// wins, and every widget it returns is appended in page order. For example, Name "a" with
        /// ReplacementToken "b" tries "%b_section%", "%a_section%", "%generic_a_section%", then
        /// "%generic_section%". It always returns true.
        /// </summary>
        private bool AppendSections(string sectionName, string replacementName, bool appendGenericSection)
        {
            string containingSectionToken = string.Format(sectionFieldFormat, replacementName);
            PDFFieldDetails[] containingFieldDetailsList = GetFieldDetails(containingSectionToken);
            if (containingFieldDetailsList.Length != 0) // Containing order specific section found
            {
                // add the contained fields
                foreach (PDFFieldDetails details in containingFieldDetailsList)
                    AddContainingFields(details, replacementName, replacementName);
            }
            else
            {
                // When the two names are equal, this search and the generic_name one are skipped.
                // The empty result of the first search is carried through, so control falls
                // straight to the plain generic fallback.
                if (!sectionName.Equals(replacementName))
                {
                    containingSectionToken = string.Format(sectionFieldFormat, sectionName);
                    containingFieldDetailsList = GetFieldDetails(containingSectionToken);
                }
                if (containingFieldDetailsList.Length != 0) // Containing install base specific section found
                {
                    // add the contained fields
                    foreach (PDFFieldDetails details in containingFieldDetailsList)
                        AddContainingFields(details, sectionName, replacementName);
                }
                else // Containing specific section not found
                {
                    if (!sectionName.Equals(replacementName))
                    {
                        // The generic variant is passed as the section name, so fields named
                        // "generic_a_x" are renamed to "b_x" when copied.
                        containingSectionToken = string.Format(sectionFieldFormat, genericSectionName + "_" + sectionName);
                        containingFieldDetailsList = GetFieldDetails(containingSectionToken);
                    }
                    if (containingFieldDetailsList.Length != 0) // Containing generic section found
                    {
                        // add the contained fields
                        foreach (PDFFieldDetails details in containingFieldDetailsList)
                            AddContainingFields(details, genericSectionName + "_" + sectionName, replacementName);
                    }
                    else // Containing generic section not found
                    {
                        if (appendGenericSection)
                        {
                            containingSectionToken = string.Format(sectionFieldFormat, genericSectionName);
                            containingFieldDetailsList = GetFieldDetails(containingSectionToken);
                            // add the contained fields
                            foreach (PDFFieldDetails details in containingFieldDetailsList)
                                AddContainingFields(details, genericSectionName, replacementName);
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns one entry per widget of the field named exactly fieldName, across all pages of
        /// pdfFile in page order. A marker placed several times therefore yields several sections.
        /// Only text box and drop-down fields get fieldAppearance set. An empty array means the
        /// marker does not exist in this source.
        /// </summary>
        private PDFFieldDetails[] GetFieldDetails(string fieldName)
        {
            List<PDFFieldDetails> fieldsInfoList = new List<PDFFieldDetails>();

            PDFImportedPage[] pages = pdfFile.ExtractPages();
            for (int pageIndex = 0; pageIndex < pages.Length; pageIndex++)
            {
                PDFField containingSectionTokenField = pages[pageIndex].Fields[fieldName];
                if (containingSectionTokenField != null)
                {
                    // A field can have several widgets. Activating each in turn makes the
                    // Appearance read below belong to that widget.
                    containingSectionTokenField.ActivateFirstWidget();
                    do
                    {
                        PDFFieldDetails fieldDetails = new PDFFieldDetails();
                        fieldDetails.field = containingSectionTokenField;
                        fieldDetails.page = pages[pageIndex];
                        fieldDetails.pageIndex = pageIndex;
                        // Matches the exact runtime class name, so a subclass of either field type
                        // would not take these branches.
                        if (containingSectionTokenField.GetType().Name == "PDFTextBoxField")
                        {
                            fieldDetails.fieldAppearance = ((PDFTextBoxField)containingSectionTokenField).Appearance;
                        }
                        else if (containingSectionTokenField.GetType().Name == "PDFDropDownListField")
                        {
                            fieldDetails.fieldAppearance = ((PDFDropDownListField)containingSectionTokenField).Appearance;
                        }
                        fieldsInfoList.Add(fieldDetails);
                    }
                    while (containingSectionTokenField.ActivateNextWidget());
                }
            }

            return fieldsInfoList.ToArray();
        }

        /// <summary>
        /// Copies every text box and drop-down widget on the marker's page that lies within the
        /// marker's vertical band onto the report's last page. Each copy keeps its distance from
        /// the marker's top, and offset then moves down by the marker's height. Example: marker Top
        /// 200, Height 50, offset 120; a field at Top 210 is placed at 130, and offset becomes 170.
        /// Exceptions are published and end this section without stopping the report.
        /// </summary>
        private void AddContainingFields(PDFFieldDetails fieldDetails, string sectionName, string replacementTokenName)
        {
            try
            {
                float sectionTokenHeight = fieldDetails.fieldAppearance.Height;
                // Example: pageHeight 800 and minBottomMargin 90 give a limit of 710. At offset
                // 680 a 50-high section would end at 730, so AddPage runs and the section starts
                // at topMargin instead.
                if (((offset + sectionTokenHeight) > (pageHeight - minBottomMargin)))
                {
                    AddPage();
                }
                // Always the report's last page, which may be the page AddPage just appended.
                PDFPage pdfPage = pdfDocReport.Pages[pdfDocReport.Pages.Count - 1];

                float sectionTokenTop = fieldDetails.fieldAppearance.Top;
                float sectionTokenBottom = fieldDetails.fieldAppearance.Top + fieldDetails.fieldAppearance.Height;

                // Scans all fields on the marker's source page, not only those named for the
                // section. Position alone decides what belongs to the section.
                foreach (PDFField containedField in fieldDetails.page.Fields)
                {
                    containedField.ActivateFirstWidget();
                    do
                    {
                        // Other field types keep these defaults, but only the two handled types
                        // are ever copied below.
                        float containedFieldTop = offset;
                        float containedFieldHeight = 0;

                        if (containedField.GetType().Name == "PDFTextBoxField")
                        {
                            containedFieldTop = ((PDFTextBoxField)containedField).Appearance.Top;
                            containedFieldHeight = ((PDFTextBoxField)containedField).Appearance.Height;
                        }
                        else if (containedField.GetType().Name == "PDFDropDownListField")
                        {
                            containedFieldTop = ((PDFDropDownListField)containedField).Appearance.Top;
                            containedFieldHeight = ((PDFDropDownListField)containedField).Appearance.Height;
                        }

                        float containedFieldBottom = containedFieldTop + containedFieldHeight;

                        // A widget is copied only if both its top and bottom edges fall within the
                        // marker's band. The marker field itself passes this test, since its edges
                        // equal the band, so it is copied too.
                        if (containedFieldTop >= sectionTokenTop && containedFieldTop < sectionTokenBottom
                            && containedFieldBottom > sectionTokenTop && containedFieldBottom <= sectionTokenBottom)
                        {
                            if (containedField.GetType().Name == "PDFTextBoxField")
                            {
                                containedFieldTop = ((PDFTextBoxField)containedField).Appearance.Top;
                                containedFieldHeight = ((PDFTextBoxField)containedField).Appearance.Height;
                                string fieldName = containedField.Name;
                                // Every occurrence of "name_" in the field name becomes
                                // "replacement_", e.g. "a_serial" becomes "b_serial". A name
                                // without that text is copied unchanged.
                                if (!sectionName.Equals(replacementTokenName))
                                    fieldName = fieldName.Replace(string.Format("{0}_", sectionName), string.Format("{0}_", replacementTokenName));
                                PDFTextBoxField pdfTextBoxField = new PDFTextBoxField(fieldName);
                                // The copy stays writable while its properties and value are set,
                                // and it receives the source's ReadOnly value last.
                                pdfTextBoxField.ReadOnly = false;
                                pdfTextBoxField.Actions.Format = containedField.Actions.Format;
                                pdfTextBoxField.Align = containedField.Align;
                                pdfTextBoxField.Appearance.Align = ((PDFTextBoxField)containedField).Appearance.Align;
                                pdfTextBoxField.Appearance.BackColor = ((PDFTextBoxField)containedField).Appearance.BackColor;
                                pdfTextBoxField.Appearance.Border = ((PDFTextBoxField)containedField).Appearance.Border;
                                pdfTextBoxField.Appearance.Font = ((PDFTextBoxField)containedField).Appearance.Font;
                                pdfTextBoxField.Appearance.ForeColor = ((PDFTextBoxField)containedField).Appearance.ForeColor;
                                pdfTextBoxField.Appearance.Height = ((PDFTextBoxField)containedField).Appearance.Height;
                                pdfTextBoxField.Appearance.Left = ((PDFTextBoxField)containedField).Appearance.Left;
                                pdfTextBoxField.Appearance.OverrideExistingAppearance = ((PDFTextBoxField)containedField).Appearance.OverrideExistingAppearance;
                                pdfTextBoxField.Appearance.Position = ((PDFTextBoxField)containedField).Appearance.Position;
                                pdfTextBoxField.Appearance.Rectangle = ((PDFTextBoxField)containedField).Appearance.Rectangle;
                                pdfTextBoxField.Appearance.Rotation = ((PDFTextBoxField)containedField).Appearance.Rotation;
                                pdfTextBoxField.Appearance.Size = ((PDFTextBoxField)containedField).Appearance.Size;
                                // The new Top keeps the field's distance below the marker's top,
                                // measured from the current offset.
                                pdfTextBoxField.Appearance.Top = offset + (containedFieldTop - sectionTokenTop);
                                pdfTextBoxField.Appearance.VisibilityStatus = ((PDFTextBoxField)containedField).Appearance.VisibilityStatus;
                                pdfTextBoxField.Appearance.Width = ((PDFTextBoxField)containedField).Appearance.Width;
                                // The field is added to the report page before its remaining
                                // properties are set, in the same order as the drop-down branch.
                                pdfPage.Fields.Add(pdfTextBoxField);
                                pdfTextBoxField.CalcOrderIndex = containedField.CalcOrderIndex;
                                pdfTextBoxField.CheckSpelling = ((PDFTextBoxField)containedField).CheckSpelling;
                                pdfTextBoxField.Comb = ((PDFTextBoxField)containedField).Comb;
                                pdfTextBoxField.DefaultValue = ((PDFTextBoxField)containedField).DefaultValue;
                                pdfTextBoxField.MappingName = containedField.MappingName;
                                pdfTextBoxField.MaxLen = ((PDFTextBoxField)containedField).MaxLen;
                                pdfTextBoxField.Multiline = ((PDFTextBoxField)containedField).Multiline;
                                pdfTextBoxField.NoExport = ((PDFTextBoxField)containedField).NoExport;
                                pdfTextBoxField.Password = ((PDFTextBoxField)containedField).Password;
                                pdfTextBoxField.Required = ((PDFTextBoxField)containedField).Required;
                                pdfTextBoxField.ScrollLongText = ((PDFTextBoxField)containedField).ScrollLongText;
                                pdfTextBoxField.Text = ((PDFTextBoxField)containedField).Text;
                                pdfTextBoxField.Tooltip = ((PDFTextBoxField)containedField).Tooltip;
                                pdfTextBoxField.Value = ((PDFTextBoxField)containedField).Value;
                                // Restores the source's read-only state only now that the value
                                // has been set.
                                pdfTextBoxField.ReadOnly = ((PDFTextBoxField)containedField).ReadOnly;
                            }
                            else if (containedField.GetType().Name == "PDFDropDownListField")
                            {
                                containedFieldTop = ((PDFDropDownListField)containedField).Appearance.Top;
                                containedFieldHeight = ((PDFDropDownListField)containedField).Appearance.Height;
                                string fieldName = containedField.Name;
                                if (!sectionName.Equals(replacementTokenName))
                                    fieldName = fieldName.Replace(string.Format("{0}_", sectionName), string.Format("{0}_", replacementTokenName));
                                // Same steps as the text box branch, plus the list-specific
                                // properties and items.
                                PDFDropDownListField pdfDropDownListField = new PDFDropDownListField(fieldName);
                                pdfDropDownListField.ReadOnly = false;
                                pdfDropDownListField.Actions.Format = containedField.Actions.Format;
                                pdfDropDownListField.Align = containedField.Align;
                                pdfDropDownListField.Appearance.Align = ((PDFDropDownListField)containedField).Appearance.Align;
                                pdfDropDownListField.Appearance.BackColor = ((PDFDropDownListField)containedField).Appearance.BackColor;
                                pdfDropDownListField.Appearance.Border = ((PDFDropDownListField)containedField).Appearance.Border;
                                pdfDropDownListField.Appearance.Font = ((PDFDropDownListField)containedField).Appearance.Font;
                                pdfDropDownListField.Appearance.ForeColor = ((PDFDropDownListField)containedField).Appearance.ForeColor;
                                pdfDropDownListField.Appearance.Height = ((PDFDropDownListField)containedField).Appearance.Height;
                                pdfDropDownListField.Appearance.Left = ((PDFDropDownListField)containedField).Appearance.Left;
                                pdfDropDownListField.Appearance.OverrideExistingAppearance = ((PDFDropDownListField)containedField).Appearance.OverrideExistingAppearance;
                                pdfDropDownListField.Appearance.Position = ((PDFDropDownListField)containedField).Appearance.Position;
                                pdfDropDownListField.Appearance.Rectangle = ((PDFDropDownListField)containedField).Appearance.Rectangle;
                                pdfDropDownListField.Appearance.Rotation = ((PDFDropDownListField)containedField).Appearance.Rotation;
                                pdfDropDownListField.Appearance.Size = ((PDFDropDownListField)containedField).Appearance.Size;
                                pdfDropDownListField.Appearance.Top = offset + (containedFieldTop - sectionTokenTop);
                                pdfDropDownListField.Appearance.VisibilityStatus = ((PDFDropDownListField)containedField).Appearance.VisibilityStatus;
                                pdfDropDownListField.Appearance.Width = ((PDFDropDownListField)containedField).Appearance.Width;
                                pdfPage.Fields.Add(pdfDropDownListField);
                                pdfDropDownListField.CalcOrderIndex = ((PDFDropDownListField)containedField).CalcOrderIndex;
                                pdfDropDownListField.CheckSpelling = ((PDFDropDownListField)containedField).CheckSpelling;
                                pdfDropDownListField.CommitOnSelChange = ((PDFDropDownListField)containedField).CommitOnSelChange;
                                pdfDropDownListField.Edit = ((PDFDropDownListField)containedField).Edit;
                                // Each list item of the source is added to the copy, followed by
                                // the source's selection values.
                                foreach (PDFListItem item in ((PDFDropDownListField)containedField).Items)
                                {
                                    pdfDropDownListField.Items.Add(item);
                                }
                                pdfDropDownListField.MappingName = ((PDFDropDownListField)containedField).MappingName;
                                pdfDropDownListField.NoExport = ((PDFDropDownListField)containedField).NoExport;
                                pdfDropDownListField.Required = ((PDFDropDownListField)containedField).Required;
                                pdfDropDownListField.SelectedIndex = ((PDFDropDownListField)containedField).SelectedIndex;
                                pdfDropDownListField.SelectedItem = ((PDFDropDownListField)containedField).SelectedItem;
                                pdfDropDownListField.SelectedValue = ((PDFDropDownListField)containedField).SelectedValue;
                                pdfDropDownListField.Sort = ((PDFDropDownListField)containedField).Sort;
                                pdfDropDownListField.Tooltip = ((PDFDropDownListField)containedField).Tooltip;
                                pdfDropDownListField.Value = ((PDFDropDownListField)containedField).Value;
                                pdfDropDownListField.ReadOnly = ((PDFDropDownListField)containedField).ReadOnly;
                            }
                        }
                    }
                    while (containedField.ActivateNextWidget());
                }
                // Sections stack directly below one another, with no gap added between them.
                offset += fieldDetails.fieldAppearance.Height;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Publish(ex);
            }
        }

        /// <summary>
        /// Appends the template's last page as a continuation page and resets offset to topMargin.
        /// It advances lastPageIndex and renames that page's page-number fields with the new
        /// one-based number. pageHeight is taken from the appended page.
        /// </summary>
        private void AddPage()
        {
            try
            {
                // add new page
                offset = topMargin;
                // Offset is reset before this check, so a call without a template still moves the
                // next section to topMargin.
                if (templatePdfFile == null)
                    return;
                PDFImportedPage[] templatePages = templatePdfFile.ExtractPages();
                // A fresh import of the template's last page is taken on every call, so each added
                // page starts from the template's fields.
                pdfDocReport.Pages.Add(templatePages[templatePages.Length - 1]);
                pageHeight = templatePages[templatePages.Length - 1].Height;
                // lastPageIndex stays the zero-based index of the last report page, so the number
                // written below is lastPageIndex + 1. Example: header pages 0 and 1, and the first
                // added page becomes index 2, named "...3%".
                lastPageIndex++;

                PDFPage page = pdfDocReport.Pages[pdfDocReport.Pages.Count - 1];
                PDFFields fields = page.Fields;
                // Uses the same case-insensitive match as the header copy, so each added page gets
                // its own page-number field name.
                foreach (PDFField field in fields)
                {
                    string fieldName = field.Name;
                    if (fieldName.ToLower().Contains(sectionPageNumberFieldName.ToLower()))
                        pdfDocReport.Fields.RenameField(fieldName,
                            sectionPageNumberFieldName + (lastPageIndex + 1).ToString() + '%',
                            FieldRenameOptions.Duplicate);
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// One input template for GeneratePDF, with the sections to append from it. ResourceFileName
    /// may be empty or point to a missing file, and then the PDF is used as is.
    /// </summary>
    public class PDFFileDetails
    {
        private string pdfFileName;
        private string resourceFileName;
        /// <summary>
        /// Starts as an empty list, so callers can add sections without creating it.
        /// </summary>
        private List<SectionDetails> sections = new List<SectionDetails>();

        public string PdfFileName
        {
            get { return pdfFileName; }
            set { pdfFileName = value; }
        }

        public string ResourceFileName
        {
            get { return resourceFileName; }
            set { resourceFileName = value; }
        }

        public List<SectionDetails> Sections
        {
            get { return sections; }
            set { sections = value; }
        }
    }

    /// <summary>
    /// Name selects the template section, or a page break when it equals the break name.
    /// ReplacementToken names the preferred marker to try first and the prefix that copied field
    /// names are rewritten to.
    /// </summary>
    public class SectionDetails
    {
        private string name;
        private string replacementToken;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string ReplacementToken
        {
            get { return replacementToken; }
            set { replacementToken = value; }
        }
    }
}
