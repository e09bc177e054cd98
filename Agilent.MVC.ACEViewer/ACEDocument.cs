using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Threading;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win;
using O2S.Components.PDF4NET;
using O2S.Components.PDF4NET.Forms;
using O2S.Components.PDF4NET.Graphics.Fonts;
using O2S.Components.PDF4NET.Graphics.Shapes;
using System.Xml;
using System.Xml.Xsl;
using System.Diagnostics;

using Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling;



namespace Agilent.MVC.ACEViewer
{
	/// <summary>
	/// This is the Document class for ACEViewer.
	/// The users of the AgtDocumentViewer should create the object of this class for further utilization.
	/// This class exposes all the members to read, write, display the ACE documents.
	/// </summary>
	public class ACEDocument
	{

        private static TraceSwitch traceSwitch = new TraceSwitch("Agilent.MVC.AgtDocumentViewer.ACEDocument", "Switch for ACEDocument Trace");

        private bool _fieldsLocked;
        private ACEViewer _aceViewer;
        private string _key;
        private string _password;
        private ArrayList _pageList;
        private Dictionary<string, ACEField> _fields;
        private List<ACEFieldAppearance> _sectionList;
        private string _fileName;
        private bool writeImagesToPDF;
        private ACEFieldAppearance _currentFieldAppearance;
        private ValidationState _validateState;

        /// <summary>
        /// This holds the control text captured when a field is entered, used to decide on leaving
        /// whether Updated is raised.
        /// </summary>
        string _currentFieldValue = string.Empty;

		public ACEDocument()
		{
			_pageList = new ArrayList();
			_fieldsLocked = false;
			_fields = new Dictionary<string, ACEField>();
			ValidateState = ValidationState.None;
            _sectionList = new List<ACEFieldAppearance>();
		}

        #region Events
		//Events for Mapping Library reqeust
		public event GetImageLocationEventHandler GetImageLocation;
		public event EventHandler GetFieldAppearence;
		//EventFor Mapping library notification to AgtDocumentViewer
		public event EventHandler Updated;
		public event GetValueSetDelegate GetFieldValueSet;
		
		//Event For AgtDocumentViewer to notify Mapping lib
		/// <summary>
		/// This event is notified when the current document is closed.
		/// </summary>
        public event System.EventHandler DocumentClosed;
		/// <summary>
		/// This event is raised when the document is to be shown.
		/// </summary>
        public event System.EventHandler DocumentShow;
		/// <summary>
		/// This event is raised when focus changes on the field opened.
		/// </summary>
        public event FocusEventHandler FocusChanged;
        #endregion

        #region Public Properties
		/// <summary>
		/// This property gets the current PDF file name.
		/// </summary>
        public string FileName
		{
			get
			{
				return _fileName;
			}
		}
		/// <summary>
		/// Gets or sets the unique key for the Ace document.
		/// </summary>
		public string Key
		{
			get
			{
				return _key;
			}

			set
			{
				_key = value;
			}
		}
		/// <summary>
		/// This read only property gets the pages in the document.
		/// </summary>
		/// <returns>returns an object of ArrayList class representing the current pages in document.</returns>
		public ArrayList Pages
		{
			get
			{
				return _pageList;
			}
		}
		/// <summary>
		/// This read only property gets the fields in the document.
		/// </summary>
		/// <returns>returns an object of HashTable class representing the current fields in document.</returns>
		public Dictionary<string, ACEField> Fields
		{
			get
			{
				return _fields;
			}
		}

		/// <summary>
		/// This property gets the page count of current document.
		/// </summary>
		public int PageCount
		{
			get
			{
				return _pageList.Count;
			}
		}
		/// <summary>
		/// This property is to be set by the AgtDocumentViewer, based on the customer selection. 
		/// <text>NOTE: Writing Images to PDF is supported only for XSLT report</text>
		/// </summary>
		public bool WriteImagesToPDF
		{
			get
			{
				return writeImagesToPDF;
			}
			set
			{
				writeImagesToPDF = value;
			}
		}

		/// <summary>
		/// Gets the section names and values of the document.
		/// </summary>
		/// <returns></returns>
		public NameValueCollection Sections
		{
			get
			{
				NameValueCollection Sections = new NameValueCollection();
				foreach (ACEPage page in Pages)
				{
					foreach(ACEFieldAppearance fappearance in page.FieldAppearances)
					{
						if(fappearance.Field.Type == ControlType.Section)
						{
							// "%Foo_section%" becomes "Foo". Every occurrence of "_section" is
							// removed, not only the suffix.
							string sName = fappearance.Field.Name.Trim('%').Replace("_section","");
							string sValue = fappearance.Field.Value;
							// A section field with several appearances is added once per
							// appearance; NameValueCollection then returns its values joined by
							// commas.
							Sections.Add(sName, sValue);
						}
					}
				}
				return Sections;
			}
		}

		/// <summary>
		/// Gets a collection of String containing the section fields
		/// </summary>
		/// <returns></returns>
		public List<string> GetSectionFieldNames()
		{
			List<string> collectedSectionFields = new List<string>();
			try
			{
				// This is the union over all sections. Names are kept in first-seen order without
				// duplicates.
				foreach(ACEFieldAppearance fa in _sectionList)
				{
					List<string> fieldNames = fa.GetContainingFieldNames();
					foreach(string name in fieldNames)
						if(!collectedSectionFields.Contains(name))
							collectedSectionFields.Add(name);
				}
			}
			catch(Exception e)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, "Could not return the fields of sections " + e.Message,"ERROR");
				throw new Exception("Could not return the fields of sections " + e.Message);
			}

			return collectedSectionFields;
		}

		/// <summary>
		/// To Get the list of Section Field Appearances
		/// </summary>
		/// <returns></returns>
		internal List<ACEFieldAppearance> GetSectionFieldAppearances()
		{
			return _sectionList;
		}
			
		/// <summary>
		/// Gets a collection of String containing the section fields matching the given Token
		/// </summary>
		/// <param name="sectionFieldName"></param>
		/// <returns></returns>
		public List<string> GetSectionFieldNames(string sectionFieldName)
		{
			List<string> collectedSectionFields = new List<string>();
			
			try
			{
				// The lookup uses the full field name as stored in Fields, markers included, not
				// the short name from GetSectionNames.
				ACEField field = GetField(sectionFieldName);
				if (field == null)
				{
					Trace.WriteLine("There is no AceField associated with the section name" + sectionFieldName);
					return null;
				}
			    
				foreach(ACEFieldAppearance fa in field.Appearances)
				{

					List<string> fieldNames = fa.GetContainingFieldNames();
			
					foreach(string name in fieldNames)
						if(!collectedSectionFields.Contains(name))
							collectedSectionFields.Add(name);
				}
			}
			catch(Exception e)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, "Could not return the fields of section " + sectionFieldName + e.Message,"ERROR");
				throw new Exception("Could not return the fields of section " + e.Message);
			}

			return collectedSectionFields;
			
		}
		
		/// <summary>
		/// Gets a collection of String containing the section fields
		/// </summary>
		/// <returns></returns>
		public List<string> GetSectionNames()
		{
			List<string> collectedSectionNames = new List<string>();
			try
			{
				foreach(ACEFieldAppearance fa in _sectionList)
				{    
					// Short section names are de-duplicated, so a section with several appearances
					// is listed once.
					string sFieldName = fa.Field.Name.Trim('%').Replace("_section","");
					if (!collectedSectionNames.Contains(sFieldName))
						collectedSectionNames.Add(sFieldName);
				}
			}
			catch(Exception e)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, "Could not return the section names of the document " + e.Message,"ERROR");
				throw new Exception("Could not return the section names of the document" + e.Message);
			}

			return collectedSectionNames;
		}

		/// <summary>
		/// Gets or sets the <see cref="ACEFieldAppearance"/> point corresponding to the field with focus in the current document.
		/// </summary>
		public ACEFieldAppearance CurrentFieldAppearance
		{
			get
			{
				return _currentFieldAppearance;
			}
			set
			{
				_currentFieldAppearance = value;
			}
		}

		/// <summary>
		/// This property is set once the validation is done for fields in the current document.
		/// </summary>        
		public ValidationState ValidateState
		{
			set
			{
				_validateState = value;
				// A state set before Show is not lost, because Show passes the stored state to the
				// viewer.
				if(_aceViewer != null)
					_aceViewer.UpdateState(_validateState);
			}
		}

		/// <summary>
		/// Gets or Sets the current field value , updated at the time of Active or Deactive of the textbox
		/// </summary>
		internal string CurrentFieldValue
		{
			get
			{
				return _currentFieldValue;
			}
			set
			{
				_currentFieldValue = value;
			}
		}

		#endregion
		
		#region Private Member Methods

		/// <summary>
		/// This method adds an ACE page for the given PDF page.
		/// </summary>
		/// <param name="page"></param>
		/// <returns>returns a boolean on the success or failure of this operation.</returns>
		private bool AddACEPage(PDFPage page)
		{
			bool iSucceeded = false;
			try
			{
				if (page == null)
				{
					throw new Exception("PDF Page instance is null. ");
				}

				ACEPage acePage = new ACEPage(page, this);

				if (_pageList != null)
				{
					_pageList.Add(acePage);				
					acePage.GetImageLocation += new GetImageLocationEventHandler(acePage_GetImageLocation);
					acePage.GetFieldAppearence +=  new EventHandler(acePage_GetFieldAppearence);
					iSucceeded = true;
				}
			}
			catch(System.Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, "Can not add ACE page. " + ex.Message,"ERROR");
				throw ex;
			}
			return iSucceeded;
		}
		/// <summary>
		/// This method converts all the fields in the PDF to display structure
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void acePage_GetFieldAppearence(object sender, EventArgs e)
		{
			// The sender is passed unchanged. When the request comes from the Get Field menu item,
			// it is the ACEField that was clicked.
			if (GetFieldAppearence != null)
				GetFieldAppearence(sender,e);
		}
		/// <summary>
		/// This method fires when the Image is mapped to the fields.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void acePage_GetImageLocation(object sender, ImageDetailsEventArgs args)
		{
			// The same args object is passed on, so the ImagePath set by the handler reaches the
			// appearance that asked. The document replaces the page as sender.
			if(GetImageLocation != null)
				this.GetImageLocation(this, args);	
		}
		/// <summary>
		/// This method builds the ACE pages and fields from the PDF document.
		/// </summary>
		/// <param name="pdfDocument">an object of PDFDocument class.</param>
		/// <returns>returns a boolean on the success or failure of this operation.</returns>
		private bool CreateACEDocument(PDFDocument pdfDocument)
		{
			bool iSucceeded = false;
			try
			{
				if (pdfDocument == null)
				{
					throw new Exception("PDF Document instance is null.");
				}

				for (int i=0; i<pdfDocument.Pages.Count; i++)
				{
					AddACEPage(pdfDocument.Pages[i]);
				}
				// Value-set handlers are attached only after all pages are built, because fields
				// are created while the pages initialize.
				foreach (ACEField aceField in _fields.Values)
				{
                    aceField.GetFieldValueSet +=new GetValueSetDelegate(ACEDocument_GetFieldValueSet);		
				}

			}
			catch (System.Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, "Can not create ACE Document. " + ex.Message,"ERROR");
				throw ex;
			}
			return iSucceeded;
		}

		/// <summary>
		/// This method refers to the GetFieldValueset delegate of the Mapping library., and then notifies the mapping library for validation.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="sFieldName"></param>
		/// <returns></returns>
		private bool ACEDocument_GetFieldValueSet( object sender, string sFieldName, out List<ComboItem> fieldValues)
		{
			// The field's request is forwarded with the document as sender. Without a subscriber
			// no value set is loaded.
			fieldValues = null;
			if(GetFieldValueSet != null)
			  return GetFieldValueSet(this, sFieldName,out fieldValues);
			return false;

		}

		private bool Open(PDFDocument pdfDocument)
		{
			bool iSucceeded = false;
			try
			{
				// The collections are replaced before building so that a second Open starts page
				// numbering at 1 again and does not mix in fields or sections of the previous
				// file.
				_pageList = new ArrayList();
				_fields = new Dictionary<string, ACEField>();
                _sectionList = new List<ACEFieldAppearance>();
                
				CreateACEDocument(pdfDocument);
				iSucceeded = true;
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, "Can not Open ACE Document. " + ex.Message,"ERROR");
				throw new Exception("Can not Open ACE Document. " + ex.Message);
			}
			return iSucceeded;
		}

		/// <summary>
		/// Assigns the value to PDFField instance and saves to the document
		/// </summary>
		/// <param name="pdfDocument">PDFDocument instance to save to file system</param>
		/// <returns>true, if saved successfully; else false.</returns>
		private bool MergeData(PDFDocument pdfDocument)
		{
			bool iSucceeded = false;
			try
			{
				// Values go from each ACE field to the PDF field of the same name in the freshly
				// opened document. Names missing there are skipped with a warning.
				foreach (string aceFieldName in Fields.Keys)
				{
					string sFieldName = aceFieldName;
					PDFField pdfField = pdfDocument.Fields[sFieldName];
					if(pdfField == null)
					{
						Trace.WriteLineIf(traceSwitch.TraceWarning, "Failed to get field " + sFieldName + " in PDF Document.");
						continue;
					}
				
					bool readOnly = pdfField.ReadOnly;
					// The original flag is kept in readOnly while the value, tooltip and
					// appearance are written. The final flag is assigned at the end of the loop.
					pdfField.ReadOnly = false;

					ACEField aceField = Fields[sFieldName];
					if(aceField == null)
					{
						Trace.WriteLineIf(traceSwitch.TraceWarning, "Failed to get field " + sFieldName + " in ACE Document.");
						continue;
					}
					try
					{
						pdfField.Value = aceField.Value;
					}
					catch(System.Exception valueException)
					{
						//for NumberField Control,the exception is thrown in the PDFField type setter.
						// so need to catch the exception raised by setter.
						ExceptionHandler.Publish(valueException);
					}
					
					pdfField.Tooltip = aceField.ToolTip;

					if (ControlType.TextBox == aceField.Type)
					{
						PDFTextBoxField pdfTextBoxField = (PDFTextBoxField)pdfField;

						// Every widget of the field gets the field's single fill color.
						pdfTextBoxField.ActivateFirstWidget();
						do
						{
							if (pdfTextBoxField.Appearance.BackColor != null)
							{
								pdfTextBoxField.Appearance.BackColor.R = aceField.FillColor.R;
								pdfTextBoxField.Appearance.BackColor.G = aceField.FillColor.G;
								pdfTextBoxField.Appearance.BackColor.B = aceField.FillColor.B;
							}
						}
						while (pdfTextBoxField.ActivateNextWidget());
						
					}

                    if (ControlType.PictureBox == aceField.Type)
                    {
                       
                        PDFTextBoxField pdfTextBoxField = (PDFTextBoxField)pdfField;

                        pdfTextBoxField.ActivateFirstWidget();
                        do
                        {
                            PDFPage page = pdfTextBoxField.Appearance.Page;
                            // Images are drawn into the page content at the widget rectangle only
                            // when WriteImagesToPDF is set and a handler supplies a path. The
                            // image is stretched to the rectangle without keeping its aspect
                            // ratio.
                            if (GetImageLocation != null && writeImagesToPDF)
                            {
                                ImageDetailsEventArgs args = new ImageDetailsEventArgs();
                                args.Token = aceField.Value;
                                this.GetImageLocation(this, args);
                                // A missing image file is skipped without an error.
                                if (File.Exists(args.ImagePath))
                                    page.Canvas.DrawImage(args.ImagePath, pdfTextBoxField.Appearance.Left,
                                       pdfTextBoxField.Appearance.Top, pdfTextBoxField.Appearance.Width,
                                       pdfTextBoxField.Appearance.Height, (float)0.0, KeepAspectRatio.None);
                            }

                        }
                        while (pdfTextBoxField.ActivateNextWidget());
                    }
				
					if (ControlType.ComboBox == aceField.Type)
					{
						PDFDropDownListField pdfComboBoxField = (PDFDropDownListField)pdfField;

						// The PDF list is emptied and rebuilt from the ACE items, so items
						// replaced through a value set or an XML import are what gets saved.
						while (pdfComboBoxField.Items.Count != 0)
							pdfComboBoxField.Items.RemoveAt(0);
						
						foreach (ComboItem item in aceField.Items)
						{
							PDFListItem pdfListItem = new PDFListItem(item.Name,item.Value);
							pdfComboBoxField.Items.Add(pdfListItem);
						}
                        // The index is written first. For an editable combo the value is written
                        // again afterwards, so free text with index -1 is kept.
                        pdfComboBoxField.SelectedIndex = aceField.SelectedIndex;
                        if (pdfComboBoxField.Edit.Equals(true))
                        {
                            pdfField.Value = aceField.Value;
                        }
						
						pdfField.ActivateFirstWidget();
						do
						{
							if(pdfComboBoxField.Appearance.BackColor != null)
							{
								pdfComboBoxField.Appearance.BackColor.R = aceField.FillColor.R;
								pdfComboBoxField.Appearance.BackColor.G = aceField.FillColor.G;
								pdfComboBoxField.Appearance.BackColor.B = aceField.FillColor.B;
							}
						}
						while(pdfField.ActivateNextWidget());
					}

					// If fields are not allowed to edit, then only allow through GUI dialogs.
					if(_fieldsLocked)
						pdfField.ReadOnly = true;
					else
						pdfField.ReadOnly = readOnly;

					// The saved read-only flag is always the ACE field's own. LockFields marks
					// every ACE field read-only, so a locked document is saved read-only through
					// this line.
					pdfField.ReadOnly = aceField.ReadOnly;
					iSucceeded = true;
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, "Can not merge data to ACE Document. " + ex.Message,"ERROR");
				throw new Exception("Can not merge data to ACE Document. " + ex.Message);
			}
			return iSucceeded;
		}
		#endregion
		#region Public Member Methods

		/// <summary>
		/// Fires the event indicating the document has closed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void OnDocumentClosed(EventArgs e)
		{
			if (DocumentClosed != null)
			{
				DocumentClosed(this, e);
			}
		}

		/// <summary>
		/// Fires the event indicating the document is to be shown.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void OnDocumentShow(EventArgs e)
		{
			if (DocumentShow != null)
			{
				DocumentShow(this, e);
			}
		}

		/// <summary>
		/// This method locks all the fields editing in PDF Document.
		/// </summary>
		/// <returns>returns a boolean on the success or failure of this operation.</returns>
		public bool LockFields()
		{
			bool iSucceeded = false;
			try
			{
				// Only the ACE fields are marked, raising ReadOnlyChanged for each. The PDF flags
				// change when MergeData runs during Save.
				foreach (string aceFieldName in Fields.Keys)
				{            
					ACEField aceField = Fields[aceFieldName];
					if(aceField != null)
					{                    
						aceField.ReadOnly = true;
					}
				}
				_fieldsLocked = true;
				iSucceeded = true;
			}
			catch (System.Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, "Can not Lock ACE Document. " + ex.Message,"ERROR");
				throw new Exception("Can not Lock ACE Document. " + ex.Message);
			}
			return iSucceeded;
		}
		/// <summary>
		/// This method returns the specified field from the document.
		/// </summary>
		/// <param name="FieldName">name of the field to be queried for.</param>
		/// <returns>returns an instance of ACEField.</returns>
		public ACEField GetField(string FieldName)
		{
			// Null comes back only when the document has no fields at all. An unknown name
			// otherwise throws from the dictionary, and the exception is wrapped.
			ACEField aceField = null;
			try
			{
				if (Fields != null && Fields.Count != 0)
				{
					aceField = Fields[FieldName];
				}
			}
			catch (System.Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, "Can not draw get ACE Field. " + FieldName,"ERROR");
				throw new Exception("Can not get ACE Field. " + ex.Message);
			}
			return aceField;
		}
		/// <summary>
		/// This method export the field data from the instance of ACEDocument in a XML format specified by IApAce.xsd
		/// </summary>
		/// <param name="dataFileName">full path of the XML to export the data.</param>
		/// <returns>returns a boolean on the success or failure of this operation.</returns>
		public bool ExportData(string dataFileName)
		{
			bool iSucceeded = false;
			try
			{
				if (dataFileName == null || dataFileName.Equals(string.Empty))
				{
					throw new Exception("Data file is not present or is invalid. ");
				}

				XmlDocument xmlDataDoc = new XmlDocument();
				XmlNode xmlPagesNode = xmlDataDoc.CreateElement("pages");

				if (xmlPagesNode == null)
				{
					throw new Exception("Could not create \"pages\" node. ");
				}   
				xmlDataDoc.AppendChild(xmlPagesNode);

				foreach (ACEPage page in Pages)
				{
					page.ExportData(xmlDataDoc, xmlPagesNode);
				}
				xmlDataDoc.Save(dataFileName);
				iSucceeded = true;
			}
			catch (System.Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, "Can not Export data. " + ex.Message,"ERROR");
				throw new Exception("Can not Export data. " + ex.Message);
			}
			return iSucceeded;
		}
		/// <summary>
		/// This method imports the field from the xml to instance of ACEDocument format specified by AgtDocumentViewer_Schema.xsd
		/// </summary>
		/// <param name="dataFileName">full path of the XML to read data.</param>
		/// <returns>returns a boolean on the success or failure of this operation.</returns>
		public bool ImportData(string dataFileName)
		{
			bool iSucceeded = false;
			try
			{
				if (dataFileName == null || dataFileName.Equals(string.Empty) || !File.Exists(dataFileName))
				{
					throw new Exception("Data file is not present or is invalid. ");
				}

				XmlDocument xmlDataDoc = new XmlDocument();
				// With no resolver, external resources such as DTDs or entities referenced by the
				// data file are not fetched while loading.
				xmlDataDoc.XmlResolver = null;
				xmlDataDoc.Load(dataFileName);
				foreach (string sFieldName in Fields.Keys)
				{
					XmlNode xmlDataNode = null;
					// The first field element with a matching name attribute and a values child
					// wins. Later duplicates are ignored.
					foreach (XmlNode xmlFieldNode in xmlDataDoc.SelectNodes("//field"))
					{
						XmlAttribute xmlNameAttr = xmlFieldNode.Attributes["name"];
						if (xmlNameAttr != null && xmlNameAttr.Value == sFieldName)
						{
							xmlDataNode = xmlFieldNode.SelectSingleNode("values");
							if (xmlDataNode != null)
								break;
						}
					}
					// Fields that have no entry in the file keep their current values.
					if (xmlDataNode != null)
					{
						Fields[sFieldName].ImportData(xmlDataNode);
					}
				}


                iSucceeded = true;
			}
			catch (System.Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, "Can not Import data. " + ex.Message,"ERROR");
				throw new Exception("Can not Import data. " + ex.Message);
			}
			return iSucceeded;
		}

		/// <summary>
		/// Opens the PDF file specified in password protected mode. , imports , merges and displays the PDF data with a specified AceViewer
		/// </summary>
		/// <param name="fileName">full path name of the PDF to be opened.</param>
		/// <param name="password">password for opening the PDF.</param>
		/// <returns>returns a boolean on the success or failure of this operation.</returns>
		public bool Open(string fileName, string password)
		{
            // The password is kept so that Save and ImportDataFromFile can reopen the file the
            // same way.
            _password = password;
			bool iSucceeded = false;
			PDFDocument pdfDoc = null;

			try
			{
				// The password is converted with ASCII encoding and must not be null; a null
				// password throws. Use the one-argument Open for files without a password.
				pdfDoc = new PDFDocument(fileName, System.Text.Encoding.ASCII.GetBytes(password));
				_fileName = fileName;
				Open(pdfDoc);
				iSucceeded = true;
			}
			catch (System.Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, "Can not Open ACE Document. " + ex.Message,"ERROR");
				throw new Exception("Can not Open ACE Document. " + ex.Message);
			}
			finally
			{
				// As in the one-argument Open, the library document is released; Save reopens the file.
				if (pdfDoc != null)
					pdfDoc.Dispose();
			}
			return iSucceeded;
		}
		/// <summary>
		/// Opens the PDF file specified, imports, merges and displays the PDF data.
		/// </summary>
		/// <param name="fileName">full path of the PDF to be opened.</param>
		/// <returns>returns a boolean on the success or failure of this operation.</returns>
		public bool Open(string fileName)
		{
			bool iSucceeded = false;
			PDFDocument pdfDoc = null;

			try
			{
				pdfDoc = new PDFDocument(fileName);
				_fileName = fileName;
				Open(pdfDoc);
				iSucceeded = true;
			}
			catch (System.Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, "Can not Open ACE Document. " + ex.Message,"ERROR");
				throw new Exception("Can not Open ACE Document. " + ex.Message);
			}
			finally
			{
                // The pages and fields have been copied into ACE objects by now, so the library
                // document is released, also when the open failed. Save reopens the file from _fileName.
				if (pdfDoc != null)
					pdfDoc.Dispose();
			}
			return iSucceeded;
		}

		/// <summary>
		/// Generates a PDF file from a single PDF closing the file specified then opens the facsimile.PDF file which is created.
		/// </summary>
		/// <param name="templatePDFName">The patch of the template PDF file, using which we need to generate a new PDF form .</param>
		/// <param name="documentTokenName">The name of the token, used in configuration file.</param>
		/// <param name="tokens">information is passed for the generation of the PDF file(to determine what fields to show or hide, passing of btable xml path,etc).</param>
		/// <param name="configurationFilePath">The path of the configuration file which configs the hiding or showing the fields on the ACE document you generate.</param>
		/// <param name="tempFileName">The new generated file name from template</param>
		/// <returns>returns a boolean on the success or failure of this operation.</returns>
		public bool GenerateFromTemplate(string templatePDFName, string documentTokenName, string[] tokens, string configurationFilePath, string tempFileName)
		{
		
			// On success the generated file becomes the open document, so FileName, Close and Save
			// then refer to tempFileName.
			DynamicFormManager dForm = new DynamicFormManager(documentTokenName, configurationFilePath);
			bool retVal = dForm.GeneratePDF(templatePDFName,tokens, tempFileName);
			if (!retVal)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, "Failed to generate the pdf","ERROR");
				return false;
			}
			else
			{
				retVal = Open(tempFileName);
				if (!retVal)
				{
					Trace.WriteLineIf(traceSwitch.TraceError, "Failed to open the generated pdf","ERROR");
					return false;
				}
				
			}
			return true;
		}

		/// <summary>
		/// Generates a PDF file from multiple PDF closing the file specified then opens the facsimile.PDF file.
		/// </summary>
		/// <param name="pdftokenDetails">Information of the template pdf file ,page number and the token file.</param>
		/// <param name="documentTokenName">The name of the token, used in configuration file.</param>
		/// <param name="configurationFilePath">The path of the configuration file which configs the hiding or showing the fields on the ACE document you generate.</param>
		/// <param name="tempFileName">The new generated file name from template</param>
		/// <returns>returns a boolean on the success or failure of this operation.</returns>
		public bool GenerateFromTemplate(PDFFileDetails[] pdfFileDetails, string documentTokenName, string configurationFilePath, string tempFileName)
		{
		
			DynamicFormManager dForm = new DynamicFormManager(documentTokenName, configurationFilePath);
			// On success the generated file becomes the open document, so FileName, Close and Save
			// then refer to tempFileName.
			bool retVal = dForm.GeneratePDF(pdfFileDetails,tempFileName);
			if (!retVal)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, "Failed to generate the pdf","ERROR");
				return false;
			}
			else
			{
				retVal = Open(tempFileName);
				if (!retVal)
				{
					Trace.WriteLineIf(traceSwitch.TraceError, "Failed to open the generated pdf","ERROR");
					return false;
				}
				
			}
			return true;
		}

		/// <summary>
		/// This method displays the document in a specified AceViewer.
		/// </summary>
		/// <param name="aceViewer"></param>
		public void Show(ACEViewer aceViewer)
		{
			try
			{
				if (aceViewer != null)
				{
					// The viewer is reset before the document is attached, then page 1 is opened,
					// since page numbers start at 1. A null viewer is ignored.
					_aceViewer = aceViewer;

					_aceViewer.Reset();
					_aceViewer.AceDocument = this;
					_aceViewer.Show();
					_aceViewer.Open(1);
					_aceViewer.UpdateState(_validateState);
					

				}
			}
			catch (System.Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, "Can not Open ACE Document. " + ex.Message,"ERROR");
				throw new Exception("Can not Open ACE Document. " + ex.Message);
			}
		}
		/// <summary>
		/// This method closes the ACE document.
		/// </summary>
		/// <param name="Save">This indicates whether to save the ACE document or not.</param>
		/// <returns>returns a boolean on the success or failure of this operation.</returns>
		public bool Close(bool Save)
		{
			bool iSucceeded = false;
			try
			{
				if (Save.Equals(true))
				{
					// Saving on close writes back to the file that was opened.
					this.Save(FileName);
				}

                if(_aceViewer != null)
				    _aceViewer.Reset();

				iSucceeded = true;
			}
			catch (System.Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, "Can not close ACE Document. " + ex.Message,"ERROR");
				throw new Exception("Can not close ACE Document. " + ex.Message);
			}
			return iSucceeded;
		}

		/// <summary>
		/// This method saves the ACE document.
		/// </summary>
		/// <param name="fileName">full path of the file to save to.</param>
		/// <returns>returns a boolean on the success or failure of this operation.</returns>
		public bool Save(string fileName)
		{
			bool iSucceeded = true;
			PDFDocument pDFDocument = null;

			// A read-only attribute on the target file is cleared for the write and set again
			// after it, also when the write fails.
			bool readOnly = false;
			try
			{
				if (fileName == null || fileName.Equals(string.Empty))
				{
					throw new Exception("File name not valid. ");
				}
                // The client has the handle to this ACE Document, and we can not dispose this out deliberately.
                // But in pdf4net, if we open the same document twice (with two instances of PDF Document), we will get pair of stream for both the instances.
                // The source is always the file that was opened, whatever target name was passed.
                // Save(other) therefore writes the opened file plus the current field values to
                // the other path.
                if (_password == null)
                    pDFDocument = new PDFDocument(_fileName);
                else
                    pDFDocument = new PDFDocument(_fileName, System.Text.Encoding.ASCII.GetBytes(_password));

				MergeData(pDFDocument);

				// Save PDF file based on permissions to the PDF file.
				if (File.Exists(fileName))
					if ((File.GetAttributes(fileName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
					{
						readOnly = true;
						File.SetAttributes(fileName, FileAttributes.Normal);
					}
                if (pDFDocument != null)
                {
                    // This asks PDF viewers to regenerate field appearances from the saved values.
                    pDFDocument.Form.NeedAppearances = true;
                    pDFDocument.SaveToFile(fileName);
                }

				iSucceeded = true;
			}
			catch (System.Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, "Can not save ACE Document. " + ex.Message,"ERROR");
				throw new Exception("Can not save ACE Document. " + ex.Message);
			}
			finally
			{
				if (pDFDocument != null)
					pDFDocument.Dispose();
				if (readOnly)
				{
					File.SetAttributes(fileName, FileAttributes.ReadOnly);
				}
			}
			return iSucceeded;
		}

		/// <summary>
		/// This method imports the data from the specified file to the PDF document instance.
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="includeReadOnly"></param>
		/// <returns></returns>
		public bool ImportDataFromFile(string fileName, bool includeReadOnly, ref string[] failedFieldNames)
		{
            bool iSucceeded = true;
            List<string> conversionFailedFields = new List<string>();
			
			PDFDocument pDFDocument = null;

			try
			{
				if (fileName == null || fileName.Equals(string.Empty))
				{
					throw new Exception("File name not valid. ");
				}

				// The import source is opened with the password of the currently open document.
				if (_password == null)
					pDFDocument = new PDFDocument(fileName);
				else
					pDFDocument = new PDFDocument(fileName, System.Text.Encoding.ASCII.GetBytes(_password));

				foreach (string aceFieldName in Fields.Keys)
				{
					string sFieldName = aceFieldName;
					PDFField pFld = pDFDocument.Fields[sFieldName];
					if(pFld == null)
					{
						Trace.WriteLineIf(traceSwitch.TraceWarning, "Failed to get field " + sFieldName + " in PDF Document.");
						continue;
					}
					bool readOnly = pFld.ReadOnly;

					// With includeReadOnly false, fields that are read-only in the source file are not
					// imported.
					if(!includeReadOnly)
						if(readOnly)
							continue;
					
					pFld.ReadOnly = false;

					ACEField aceField = Fields[sFieldName];
					if(aceField == null)
					{
						Trace.WriteLineIf(traceSwitch.TraceWarning, "Failed to get field " + sFieldName + " in ACE Document.");
						continue;
					}
					try
					{
						aceField.Value = pFld.Value;
                        aceField.ToolTip = pFld.Tooltip;
					}
					catch(Exception convException)
					{
                        if (!pFld.ReadOnly)
                            conversionFailedFields.Add(pFld.Name);
						Trace.WriteLineIf(traceSwitch.TraceError,"Failed to assign the value of PDFField to ACEField" + convException.TargetSite);
						ExceptionHandler.Publish(convException);
					}
					
					pFld.ReadOnly = readOnly;
				}

				// The source is released first, as it may be the currently open file.
				pDFDocument.Dispose();
				pDFDocument = null;
			
				// The imported values are saved into the currently open file, not into the source
				// file.
				bool imported = Save(_fileName);

				if (!imported)
				{
					Trace.WriteLineIf(traceSwitch.TraceError,"Unable to save imported data in the filename" + _fileName);
					
					iSucceeded = false;
				}
				Trace.WriteLineIf(traceSwitch.TraceInfo,"Imported data is successfully saved to the filename" + _fileName);
				iSucceeded = true;
			}
			catch (System.Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, "Could not import data to ACE Document. " + ex.TargetSite+ex.Message,"ERROR");
				throw new Exception("Could not import data to ACE Document. " + ex.Message);
			}
            finally
            {
                // This runs even when the import throws, so the caller always receives the names
                // of fields whose values could not be assigned.
                if (conversionFailedFields != null)
                   failedFieldNames = conversionFailedFields.ToArray();
                if (pDFDocument != null)
                    pDFDocument.Dispose();
            }
			return iSucceeded;
		}
                
        /// <summary>
        /// Get the index of the section field appearance to displayed
        /// </summary>
        /// <param name="sectionName"></param>
        /// <returns></returns>
        public bool OpenSection(string sectionName)
        {
            // The counter is incremented before the page is searched, so it is the 1-based page
            // number that ACEViewer.Open expects.
            int i = 0;
            foreach (ACEPage page in Pages)
            {
                i++;
                foreach (ACEFieldAppearance fieldApp in page.FieldAppearances)
                {
                    if (fieldApp.Field.Type == ControlType.Section)
                    {
                        string fieldName = fieldApp.Field.Name.Trim('%').Replace("_section", "");
                        if (fieldName.Equals(sectionName))
                        {
                            // The first matching section wins. Without a shown viewer nothing is
                            // opened and the method returns false even when the section exists.
                            if (_aceViewer != null)
                            {
                                _aceViewer.Open(i);
                                fieldApp.Activate();
                                return true;
                            }
                        }
                    }
                }
            }
            return false;

        }


        /// <summary>
        /// Set the focus tothe first invalid field
        /// </summary>
        /// <returns></returns>
		internal bool SetFocus()
		{
			bool eventFired = false;
			int pageNumber = 1;
            try
            {
                // The search starts on the first page; a document with no pages throws here and
                // the method returns false.
                ACEPage acePage = (ACEPage)_pageList[0];
                do
                {
                    // Fields are checked in the order they were created on the page, not in tab
                    // order. The first match on the lowest page receives focus.
                    foreach (ACEFieldAppearance fa in acePage.FieldAppearances)
                    {
                        // Unlike GoToNextField, the field state must equal the navigation state
                        // exactly.
                        if (fa.Field.FieldState == _aceViewer.NavigationState
                            && fa.Visible == true
                            && fa.Field.ReadOnly == false
                            && (fa.Field.Type == ControlType.TextBox || fa.Field.Type == ControlType.ComboBox))
                        {
                            _aceViewer.Open(fa.Page.PageNumber);
                            eventFired = true;
                            // FocusChanged needs a subscriber. Without one this call throws and
                            // the method returns false.
                            FocusChanged(fa, EventArgs.Empty);
                            break;
                        }
                    }
                    if (pageNumber == this.PageCount && !eventFired)
                    {
                        Trace.WriteLine("There is no invalid field ");
                        pageNumber++;
                    }
                    else
                    {
                        // The 1-based number of the page just searched is also the 0-based index
                        // of the next page. Incrementing after the read advances both together.
                        if (!eventFired && pageNumber < PageCount)
                            acePage = (ACEPage)_pageList[pageNumber++];
                    }
                }
                while (!eventFired && pageNumber <= PageCount);
            }
            catch (System.Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Unable to set the Focus on first Invalid field" + ex.Message, "ERROR");
                return false;
            }
			// True is also returned when no matching field exists; false only reports an
			// exception.
			return true;

		}

        /// <summary>
        /// Updates the dictionary containing all the fields in the document with corresponding states
        /// </summary>
        internal void SetFieldState()
        {
            try
            {
                foreach (string name in _fields.Keys)
                {
                    // Fields never validated become Valid. For invalid fields the matching viewer
                    // toolbar item is shown, which requires a shown viewer; an exception is only
                    // traced and stops the remaining updates.
                    if (_fields[name].FieldState == ValidationState.None)
                        _fields[name].FieldState = ValidationState.Valid;
                    else
                        if (_fields[name].FieldState == ValidationState.MandatoryInValid)
                            _aceViewer.SetToolStripItemVisibility(ValidationState.MandatoryInValid, true);
                        else
                            if (_fields[name].FieldState == ValidationState.NonmandatoryInValid)
                                _aceViewer.SetToolStripItemVisibility(ValidationState.NonmandatoryInValid, true);
                }
            }
            catch (System.Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Unable to set the states of all fields " + ex.Message, "ERROR");
            }
        }


        /// <summary>
        /// Get the next navigable field 
        /// If there is no fields to be navigated in the current page then go to next page.
        /// This works when the page is not continuous in tab order or higher page has some field to be navigated.
        /// </summary>
        internal void GoToNextField()
        {
            bool eventFired = false;
            try
            {
            int pageNumber = CurrentFieldAppearance.Page.PageNumber;
            ACEPage acePage = CurrentFieldAppearance.Page;
            ACEFieldAppearance resultAppearance = null;
                do
                {
                    foreach (ACEFieldAppearance fieldApp in acePage.FieldAppearances)
                    {
                        // A candidate must pass the state filter. With no navigation state any
                        // state passes; with non-mandatory-invalid any state other than Valid
                        // passes, so mandatory-invalid fields are visited too; otherwise the state
                        // must match. It must also be a visible, editable text box or combo, and
                        // lie after the current field: a higher tab index on the current page, or
                        // any tab index on a later page.
                        if ((fieldApp.Field.FieldState != _aceViewer.NavigationState
                                && _aceViewer.NavigationState != ValidationState.None
                                && (_aceViewer.NavigationState != ValidationState.NonmandatoryInValid
                                || fieldApp.Field.FieldState == ValidationState.Valid))
                                || fieldApp.Visible == false
                                || fieldApp.Field.ReadOnly == true
                                || (fieldApp.Field.Type != ControlType.TextBox
                                && fieldApp.Field.Type != ControlType.ComboBox)
                                ||
                                ((fieldApp.TabOrderIndex <= CurrentFieldAppearance.TabOrderIndex
                                || fieldApp.Page.PageNumber != CurrentFieldAppearance.Page.PageNumber)
                                && fieldApp.Page.PageNumber <= CurrentFieldAppearance.Page.PageNumber))

                            continue;
                        else
                        {
                            // The lowest tab index among the candidates on the page wins. With the
                            // current field at tab 5 on page 2 and candidates at tabs 3, 7 and 9
                            // there, tab 7 is chosen.
                            if (resultAppearance == null)
                                resultAppearance = fieldApp;
                            else
                                if (fieldApp.TabOrderIndex < resultAppearance.TabOrderIndex)
                                resultAppearance = fieldApp;

                        }


                    }
                    if (resultAppearance != null)
                    {
                        if (resultAppearance.Page.PageNumber != CurrentFieldAppearance.Page.PageNumber)
                            _aceViewer.Open(resultAppearance.Page.PageNumber);

                        eventFired = true;
                        FocusChanged(resultAppearance, EventArgs.Empty);
                        CurrentFieldAppearance = resultAppearance;
                    }
                    // Nothing was found up to the last page. A warning names the kind of field
                    // searched for, focus goes back to the current field, and the increment ends
                    // the loop.
                    if (!eventFired && pageNumber == PageCount)
                    {
                        string message = null;
                        switch (_aceViewer.NavigationState)
                        {
                            case ValidationState.MandatoryInValid:
                                message = string.Format(ACEViewerResources.ReachedLastPage, ACEViewerResources.MandatoryInValid);
                                break;
                            case ValidationState.NonmandatoryInValid:
                                message = string.Format(ACEViewerResources.ReachedLastPage, ACEViewerResources.NonmandatoryInValid);
                                break;
                            default:
                                message = string.Format(ACEViewerResources.ReachedLastPage, ACEViewerResources.Editable);
                                break;
                        }
                        MessageBox.Show(message, ACEViewerResources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        FocusChanged(CurrentFieldAppearance, EventArgs.Empty);
                        pageNumber++;
                        
                    }
                    else
                    {
                        if (!eventFired && pageNumber < PageCount)
                        {
                            // As in SetFocus, the 1-based number of the page just searched indexes
                            // the next page, and the increment makes it that page's number.
                            acePage = (ACEPage)_pageList[pageNumber++];
                            resultAppearance = null;
                        }
                    }
                }
                while (!eventFired && pageNumber <= PageCount);
            }
            catch (System.Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Unable to handle the Key Press Tab event" + ex.Message, "ERROR");
            }


        }

        /// <summary>
        /// Get the previous navigable field 
        /// If there is no navigable fields to be navigated in the current page then go to next page.
        /// This works when the page is not continuous in tab order or higher page has some field to be navigated.
        /// </summary>
        internal void GoToPreviousField()
        {
            bool eventFired = false;
            try
            {
            int pageNumber = CurrentFieldAppearance.Page.PageNumber;
            // Here pageNumber is a 0-based list index, unlike GoToNextField. Page 3 is index 2.
            ACEPage acePage = (ACEPage)_pageList[--pageNumber];
            ACEFieldAppearance resultAppearance = null;
                do
                {
                    foreach (ACEFieldAppearance fieldApp in acePage.FieldAppearances)
                    {
                        // The state filter is the same as in GoToNextField. A candidate must lie
                        // before the current field: a lower tab index on the current page, or any
                        // tab index on an earlier page. Appearances with tab order index 0 are
                        // never chosen going backwards.
                        if (!(fieldApp.Field.FieldState == _aceViewer.NavigationState
                            || _aceViewer.NavigationState == ValidationState.None
                            || (_aceViewer.NavigationState == ValidationState.NonmandatoryInValid && fieldApp.Field.FieldState != ValidationState.Valid))
                            || fieldApp.Visible == false
                            || fieldApp.Field.ReadOnly == true
                            || (fieldApp.Field.Type != ControlType.TextBox
                            && fieldApp.Field.Type != ControlType.ComboBox)
                            || !((fieldApp.TabOrderIndex < CurrentFieldAppearance.TabOrderIndex
                            && fieldApp.Page.PageNumber == CurrentFieldAppearance.Page.PageNumber)
                            || fieldApp.Page.PageNumber < CurrentFieldAppearance.Page.PageNumber)
                            || fieldApp.TabOrderIndex == 0)
                            continue;
                        else
                        {
                            // The highest tab index among the candidates wins. With the current
                            // field at tab 6 and candidates at tabs 2 and 4 on the same page, tab
                            // 4 is chosen.
                            if (resultAppearance == null)
                                resultAppearance = fieldApp;
                            else
                                if (fieldApp.TabOrderIndex > resultAppearance.TabOrderIndex)
                                resultAppearance = fieldApp;

                        }


                    }
                    if (resultAppearance != null)
                    {
                        if (resultAppearance.Page.PageNumber != CurrentFieldAppearance.Page.PageNumber)
                            _aceViewer.Open(resultAppearance.Page.PageNumber);

                        eventFired = true;
                        FocusChanged(resultAppearance, EventArgs.Empty);
                        CurrentFieldAppearance = resultAppearance;
                    }
                    // Index 0 is the first page. A warning is shown, focus returns to the current
                    // field, and the decrement ends the loop.
                    if (!eventFired && pageNumber == 0)
                    {
                        string message = null;
                        switch (_aceViewer.NavigationState)
                        {
                            case ValidationState.MandatoryInValid:
                                message = string.Format(ACEViewerResources.ReachedFirstPage, ACEViewerResources.MandatoryInValid);
                                break;
                            case ValidationState.NonmandatoryInValid:
                                message = string.Format(ACEViewerResources.ReachedFirstPage, ACEViewerResources.NonmandatoryInValid);
                                break;
                            default:
                                message = string.Format(ACEViewerResources.ReachedFirstPage, ACEViewerResources.Editable);
                                break;
                        }
                        MessageBox.Show(message, ACEViewerResources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        FocusChanged(CurrentFieldAppearance, EventArgs.Empty);
                        pageNumber--;
                       
                    }
                    else
                    {
                        if (!eventFired && pageNumber > 0)
                        {
                            acePage = (ACEPage)_pageList[--pageNumber];
                            resultAppearance = null;
                        }
                    }
                }
                while (!eventFired && pageNumber >= 0);
            }
            catch (System.Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Unable to handle the Key Press Shift Tab event" + ex.Message, "ERROR");
            }


        }

		#endregion

		#region ACEPage class
		/// <summary>
		/// This is the Page container for ACEViewer.
		/// 
		/// </summary>
        public class ACEPage : PictureBox
        {
            private static TraceSwitch traceSwitch = new TraceSwitch("Agilent.MVC.AgtDocumentViewer.ACEPage", "Switch for ACEPage Trace");

            /// <summary>
            /// This event requests the image location for the picture fields on this page.
            /// </summary>
            internal event GetImageLocationEventHandler GetImageLocation;
            private ArrayList _fieldsAppearance;
            private int _height;
            private int _width;
            private ACEDocument _document;
            private int _pageNumber;

            public event EventHandler GetFieldAppearence;
            #region Public Properties
            /// <summary>
            /// This read only property gets the height of the current page in pixels.
            /// </summary>
            /// <returns>returns the height of the current page in pixels.</returns>
            public int Height
            {
                // These hide Control.Height and Control.Width. Code typed as ACEPage reads the
                // scaled PDF page size, while code typed as Control or PictureBox reads the
                // control size.
                get
                {
                    return _height;
                }
            }
            /// <summary>
            /// This read only property gets the width of the current page in pixels.
            /// </summary>
            /// <returns>returns the width of the current page in pixels.</returns>
            public int Width
            {
                get
                {
                    return _width;
                }
            }

            /// <summary>
            /// This read only property gets the Array of field appearances from the current page.
            /// </summary>
            /// <returns>returns an object of ArrayList class representing the list of field appearance in current page.</returns>
            public ArrayList FieldAppearances
            {
                get
                {
                    return _fieldsAppearance;
                }
            }

            /// <summary>
            /// Gets or Sets the ACEDocument for the page.
            /// </summary>
            public ACEDocument Document
            {
                get
                {
                    return _document;
                }
                set
                {
                    _document = value;
                }
            }

            public int PageNumber
            {
                get
                {
                    return _pageNumber;
                }
            }

            #endregion
            #region public member methods

            /// <summary>
            /// Initializes an instance of the ACEPage class
            /// </summary>
            public ACEPage()
            {
                this.BackColor = System.Drawing.Color.White;
                _fieldsAppearance = new ArrayList();
                _height = 0;
            }
            /// <summary>
            /// Initializes an instance of the ACEPage class
            /// </summary>
            /// <param name="page"></param>
            /// <param name="doc"></param>
            public ACEPage(PDFPage page, ACEDocument doc)
            {
                this.BackColor = System.Drawing.Color.White;
                _document = doc;
                // Page numbers are 1-based and come from the list size before this page is added.
                // AddACEPage appends the page only after this constructor returns, so the first
                // page gets 1. The viewer is opened with these numbers, for example Open(1) in
                // Show. Building an ACEPage without adding it would give the next page the same
                // number.
                _pageNumber = doc._pageList.Count + 1;
                _fieldsAppearance = new ArrayList();

                // To improve the resolution.
                _height = (int)page.Height;
                // The page is enlarged by a quarter in height and a fifth in width, using integer
                // division, so an 800 by 600 point page becomes 1000 by 720.
                // ACEFieldAppearance.Initialize scales every widget rectangle by the same two
                // ratios. If one side changes without the other, the drawn controls no longer sit
                // on their printed boxes.
                _height += _height / 4;
                _width = (int)page.Width;
                _width += _width / 5;

                InitializePage(page);
            }

            #endregion
            #region private member methods
            /// <summary>
            /// Initializes the PDF page and all its fields to the display structure needed for AceDocument.
            /// </summary>
            /// <param name="Page"></param>
            /// <returns>returns a boolean on the success or failure of this operation.</returns>
            private bool InitializePage(PDFPage Page)
            {
                bool iSucceeded = false;
                try
                {
                    PDFFields pageFields = Page.Fields;
                    
                    for (int i = 0; i < pageFields.Count; i++)
                    {
                        PDFField pdfField = pageFields[i];
                        // The widget cursor of the PDF field is reset to its first widget, and the
                        // do/while below walks every widget through ActivateNextWidget. Each
                        // widget becomes a separate ACEFieldAppearance on this page.
                        pdfField.ActivateFirstWidget();

                        ACEField aceField = null;
                        // Fields are keyed by their full PDF name, markers included. A name met
                        // again, for instance a field with widgets on several pages, reuses the
                        // same ACEField. Each widget then adds its own appearance, so one value is
                        // shared by all of them.
                        if (!Document.Fields.ContainsKey(pdfField.Name))
                        {
                            aceField = new ACEField(pdfField);

                            // The format action script is kept as text and later parsed by
                            // ACEField.ParseFormat. Fields without a format action keep the empty
                            // format, which ParseFormat leaves unformatted.
                            if (pdfField.Actions.Format != null) 
                                aceField.Format = pdfField.Actions.Format.Script;
                            
                            Document.Fields.Add(pdfField.Name, aceField);
                        }
                        else
                        {
                            aceField = Document.Fields[pdfField.Name];
                        }

                        if (aceField != null)
                        {
                            do
                            {
                                ACEFieldAppearance aceFieldAppearance = null;
                                // The tests compare exact types. Any other PDF field kind still
                                // gets an ACEField entry in Fields but no appearance, so it is
                                // never drawn or navigated.
                                if (typeof(PDFTextBoxField) == pdfField.GetType())
                                    aceFieldAppearance = new ACEFieldAppearance(((PDFTextBoxField)pdfField).Appearance, this, aceField);
                                else
                                    if (typeof(PDFDropDownListField) == pdfField.GetType())
                                    aceFieldAppearance = new ACEFieldAppearance(((PDFDropDownListField)pdfField).Appearance, this, aceField);
                                else
                                        if (typeof(PDFPushbuttonField) == pdfField.GetType())
                                    aceFieldAppearance = new ACEFieldAppearance(((PDFPushbuttonField)pdfField).NormalAppearance, this, aceField);
                                

                                if (aceFieldAppearance != null)
                                {                              
                                    aceFieldAppearance.GetImageLocation += new GetImageLocationEventHandler(aceFieldAppearance_GetImageLocation);
                                    aceFieldAppearance.GetFieldAppearence += new EventHandler(aceFieldAppearance_GetFieldAppearence);
                                    
                                    aceField.AddAppearance(aceFieldAppearance);

                                    FieldAppearances.Add(aceFieldAppearance);

                                    if (aceFieldAppearance.Field.Type == ControlType.Section)
                                    {
                                        // The same appearance instance is never listed twice.
                                        // Different appearances of one section field are all
                                        // added.
                                        if (!Document._sectionList.Contains(aceFieldAppearance))
                                        {
                                            Document._sectionList.Add(aceFieldAppearance);
                                        }
                                    }
                                }
                            }
                            while (pdfField.ActivateNextWidget());
                            iSucceeded = true;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, "Can not Initialize ACE page. " + ex.Message,"ERROR");
                    throw new Exception("Can not Initialize ACE page. " + ex.Message);
                }
                return iSucceeded;
            }

            /// <summary>
            /// This method fires when the field appearnce has to be drawn.
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void aceFieldAppearance_GetFieldAppearence( object sender, System.EventArgs e)
            {
                if(GetFieldAppearence != null)
                    GetFieldAppearence(sender, e);	
            }

            /// <summary>
            /// This method fires when the Image is mapped to the fields.
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="args"></param>
            private void aceFieldAppearance_GetImageLocation(object sender, ImageDetailsEventArgs args)
            {
                if (GetImageLocation != null)
                    this.GetImageLocation(this, args);
            }
            /// <summary>
            /// This method fires when the value of the fields changes.
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void aceField_ValueChanged(object sender, EventArgs e)
            {
            }

            /// <summary>
            /// This method exports the field data from a specified page in an xml format specified by AgtDocumentViewer_Schema.xsd
            /// </summary>
            /// <param name="xmlDataDoc">instance of XmlDocument.</param>
            /// <param name="xmlPagesNode">parent node of pages.</param>
            internal void ExportData(XmlDocument xmlDataDoc, XmlNode xmlPagesNode)
            {
                try
                {
                    XmlElement xmlPageNode = xmlDataDoc.CreateElement("page");
                    if (xmlPageNode == null)
                    {
                        throw new Exception("Could not create \"page\" node. ");
                    }

                    xmlPagesNode.AppendChild(xmlPageNode);

                    // A field is exported once per appearance, under the page of that appearance.
                    // A field with several widgets therefore appears more than once in the file,
                    // and ImportData uses the first usable match.
                    foreach (ACEFieldAppearance aceFieldAppearance in FieldAppearances)
                    {
                        aceFieldAppearance.Field.ExportData(xmlDataDoc, xmlPageNode);
                    }
                }
                catch (System.Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, "Can not Export data. " + ex.Message,"ERROR");
                    throw new Exception("Can not Export data. " + ex.Message);
                }
            }
            #endregion
        }
		#endregion

		#region ACEFieldAppearance class
		/// <summary>
		/// This is the container for a field its appearance and field property events.
		/// </summary>
		public class ACEFieldAppearance
		{


            public event EventHandler GetFieldAppearence;
            public event EventHandler FillColorChanged;
            /// <summary>
            /// Bit 8 of the drag key state is the Ctrl key.
            /// </summary>
            private const byte CtrlMask = 8;
            public event EventHandler Activated;
            public event SectionMappedEventHandler SectionMapped;
            public event EventHandler RestoreColor;
            internal event GetImageLocationEventHandler GetImageLocation;
            
            #region variables
            private int _id;
			private bool _visible;
			private Color _backColor;
			private System.Drawing.Font _font;
			private Color _foreColor;
			private Border _border;
			private int _height;
			private int _width;
			private int _left;
			private int _top;
            private ACEPage _page;
            private ACEField _field;
            private int _tabOrderIndex;
            
            /// <summary>
            /// This is set while this class changes control text itself, so that txt_TextChanged
            /// does not validate those changes.
            /// </summary>
            internal bool _hasValidated = false;

            ToolTip toolTip;
            ContextMenu contexMenu;
            #endregion
            #region Public Properties
            /// <summary>
            /// This read only property gets the corresponding page of the current fieldappearance.
            /// </summary>
            public ACEPage Page
            {
                get
                {
                    return _page;
                }
            }
            /// <summary>
            /// This read only property gets the corresponding Field of the current fieldappearance.
            /// </summary>
            public ACEField Field
            {
                get
                {
                    return _field;
                }
            }
            /// <summary>
            /// This poroperty gets or sets the fill color of the dield.
            /// </summary>
            public Color FillColor
            {
                get
                {
                    return _backColor;
                }
                set
                {
                    // Every appearance of the field shares one fill color, which is also what
                    // MergeData writes to each widget. FillColorChanged is raised only on the
                    // appearance whose setter was called.
                    _backColor = value;
                    // Update all the other appearances of the same field.
                    if (Field.Appearances.Count != 0)
                    {
                        foreach (ACEFieldAppearance aceFieldAppearance in Field.Appearances)
                        {
                            aceFieldAppearance._backColor = value;
                        }
                    }
                    OnFillColorChanged(EventArgs.Empty);
                }

            }

            #endregion
            #region Internal Properties
            /// <summary>
            /// This property gets the index which is used to set the tab order and identifies the field in navigation.
            /// </summary>
            internal int TabOrderIndex
            {
                get
                {
                    return _tabOrderIndex;
                }
                set
                {
                    _tabOrderIndex = value;
                }
            }
            /// <summary>
            /// This property gets the tag assigned in the document.
            /// </summary>
            internal int Tag
            {
                get
                {
                    return _id;
                }
            }
            /// <summary>
            /// This property indicates whether the field should be visible or not in the document.
            /// </summary>
            internal bool Visible
            {
                get
                {
                    return _visible;
                }
            }
            /// <summary>
            /// This property gets the top position of the field appearance.
            /// </summary>
            internal int Top
            {
                get
                {
                    return _top;
                }
            }
            /// <summary>
            /// This property ges the left position of the field appearance.
            /// </summary>
            internal int Left
            {
                get
                {
                    return _left;
                }
            }
            /// <summary>
            /// This property gets the height of the field appearance.
            /// </summary>
            internal int Height
            {
                get
                {
                    return _height;
                }
            }
            /// <summary>
            /// Tyhis property gets width of the field appearance
            /// </summary>
            internal int Width
            {
                get
                {
                    return _width;
                }
            }
            #endregion
            #region Public Member Methods
            /// <summary>
            /// This method handles the event when the RightClick -> Properties is selected on a valid field
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            public void contexMenu_PropertiesClicked(object sender, System.EventArgs e)
            {
                ControlProperties cp = new ControlProperties();
                if ((typeof(TextBox) == ((ContextMenu)((MenuItem)sender).Parent).SourceControl.GetType()) ||
                    (typeof(RichTextBox) == ((ContextMenu)((MenuItem)sender).Parent).SourceControl.GetType()))
                {
                    cp.Text = "Text Box Properties";
                }
                else if (typeof(ComboBox) == ((ContextMenu)((MenuItem)sender).Parent).SourceControl.GetType())
                {
                    cp.Text = "Combo Box Properties";
                    cp.ItemsList.Items.Clear();
                    foreach (ComboItem item in Field.Items)
                    {
                        cp.ItemsList.Items.Add(item);
                    }
                }
                cp.ControlName = Field.Name;
                cp.ToolTip = Field.ToolTip;
                cp.ShowDialog();
            }

            /// <summary>
            /// This method handles the event when the RightClick -> GetField is selected on a valid Combobox
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            public void contexMenu_GetFieldClicked(object sender, System.EventArgs e)
            {
                if (typeof(ComboBox) == ((ContextMenu)((MenuItem)sender).Parent).SourceControl.GetType())
                {
                    if(this.GetFieldAppearence!= null)
                        GetFieldAppearence(Field, new EventArgs());
                }
            }

            /// <summary>
            /// This method indicates that if the fill color of the field has been changed.
            /// </summary>
            /// <param name="e"></param>
            private void OnFillColorChanged(EventArgs e)
            {
                if (FillColorChanged != null)
                {
                    FillColorChanged(this, e);
                }
            }

            /// <summary>
            /// Initializes the ACEFieldAppearance class.
            /// </summary>
            public ACEFieldAppearance()
            {
                _field = new ACEField();

            }
            /// <summary>
            /// Initializes the ACEFieldAppearance class
            ///
            /// </summary>
            /// <param name="appearance"></param>
            /// <param name="page"></param>
            /// <param name="aceField"></param>
            public ACEFieldAppearance(PDFFieldAppearance appearance, ACEPage page, ACEField aceField)
            {
                // This may happen in the case of push button.
                if(appearance != null)
                {
                    _page = page;
                    // This is the 1-based position of this widget within its field. AddAppearance
                    // runs only after the constructor, so the count does not yet include this
                    // widget: the first widget of a field gets 1, the second gets 2. The number
                    // goes into the Tag of every control drawn for the widget.
                    _id = aceField.Appearances.Count + 1;
                    _field = aceField;
                    _font = null;
                    _border = null;

                    toolTip = new ToolTip();
                    toolTip.AutoPopDelay = 5000;
                    toolTip.InitialDelay = 500;
                    toolTip.ReshowDelay = 0;
                    toolTip.ShowAlways = true;
                    
                    Initialize(appearance);
                }
            }
            /// <summary>
            /// Initializes the ACEFieldAppearance Object corresponding to the PDFFieldAppearance.
            /// </summary>
            /// <param name="Appearance">an instance of PDFFieldAppearance.</param>
            /// <returns>returns a boolean on the success or failure of this operation.</returns>
            public bool Initialize(PDFFieldAppearance Appearance)
            {
                bool iSucceeded = false;
                try
                {
                    // Hidden-but-printable widgets are treated as hidden on screen.
                    if (Appearance.VisibilityStatus == FieldVisibilityStatus.Hidden || Appearance.VisibilityStatus == FieldVisibilityStatus.HiddenButPrintable)
                        _visible = false;
                    else
                        _visible = true;

                    // Missing colors default to a white fill and black text. Color components must
                    // be 0 to 255, or Color.FromArgb throws.
                    if (Appearance.BackColor != null)
                    {
                        _backColor = Color.FromArgb((int)Appearance.BackColor.R, (int)Appearance.BackColor.G, (int)Appearance.BackColor.B);
                    }
                    else
                    {
                        _backColor = Color.White;
                    }
                    if (Appearance.ForeColor != null)
                    {
                        _foreColor = Color.FromArgb((int)Appearance.ForeColor.R, (int)Appearance.ForeColor.G, (int)Appearance.ForeColor.B);
                    }
                    else
                    {
                        _foreColor = Color.Black;
                    }
                    // A Border object exists only when the widget has a border color, and
                    // DrawTextBox and DrawLink treat a missing border as "draw none".
                    if (Appearance.Border.Color != null)
                    {
                        _border = new Border();
                        _border.Width = Convert.ToInt32(Appearance.Border.Width);
                        if (Appearance.Border.Color != null)
                        {
                            _border.BorderColor = Color.FromArgb((int)Appearance.Border.Color.R, (int)Appearance.Border.Color.G, (int)Appearance.Border.Color.B);
                        }
                    }

                    // The family is always Times New Roman. Only the style after a comma in the
                    // PDF font name is used, and only an exact "Bold" or "Italic"; anything else
                    // is regular.
                    if (Appearance.Font.Metrics.Name.IndexOf(',') != -1)
                    {
                        string[] fonts = Appearance.Font.Metrics.Name.Split(',');
                        System.Drawing.FontStyle style;
                        switch (fonts[1])
                        {
                            case "Bold":
                                style = System.Drawing.FontStyle.Bold;
                                break;
                            case "Italic":
                                style = System.Drawing.FontStyle.Italic;
                                break;
                            default:
                                style = System.Drawing.FontStyle.Regular;
                                break;
                        }
                        _font = new System.Drawing.Font("Times New Roman", Appearance.Font.Size, style);
                    }
                    else
                    {
                        _font = new System.Drawing.Font("Times New Roman", Appearance.Font.Size, System.Drawing.FontStyle.Regular);
                    }
                    // To improvre resolution.
                    _height = Convert.ToInt32(Appearance.Height);
                    // Vertical values grow by a quarter and horizontal ones by a fifth, truncated,
                    // matching the page scaling in the ACEPage constructor. A widget at left 50,
                    // top 100, 200 wide and 20 high is placed at left 60, top 125, 240 wide and 25
                    // high. Values below 4 (vertical) or 5 (horizontal) are not enlarged at all,
                    // because the added part truncates to 0.
                    _height += _height / 4;
                    _width = Convert.ToInt32(Appearance.Width);
                    _width += _width / 5;
                    _left = Convert.ToInt32(Appearance.Left);
                    _left += _left / 5;
                    _top = Convert.ToInt32(Appearance.Top);
                    _top += _top / 4;
                 
                    _tabOrderIndex = Appearance.TabOrderIndex;
                    iSucceeded = true;
                }
                catch (System.Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, "Can not Initialize ACE Field Appearance . " + ex.Message,"ERROR");
                    throw new Exception("Can not Initialize ACE Field Appearance . " + ex.Message);
                }
                return iSucceeded;
            }
            /// <summary>
            /// Draws the corresponding controls in to a picture box based on the field type
            /// </summary>
            /// <param name="pictureBox">the picture box into which controls have to be drawn of the current page</param>
            /// <returns>returns a boolean on the success or failure of this operation.</returns>
            public bool DrawField(PictureBox pictureBox)
            {
                bool iSucceeded = false;
                try
                {

                    if (_field.Type == ControlType.TextBox)
                    {
                        if(Field.MultiLine)
                        {
                            DrawRichTextBox(pictureBox);
                        }
                        else
                            DrawTextBox(pictureBox);
                        
                        iSucceeded = true;
                    }
				
				
                    if (_field.Type == ControlType.ComboBox)
                    {

                        DrawComboBox(pictureBox);
                        iSucceeded = true;
                    }
                    if (_field.Type == ControlType.PictureBox)
                    {
                        DrawPictureBox(pictureBox);
                        iSucceeded = true;
                    }
                    if (_field.Type == ControlType.Section)
                    {

                        DrawSection(pictureBox);
                        iSucceeded = true;
                    }
                    if (_field.Type == ControlType.Line)
                    {
                        DrawLine(pictureBox);
                        iSucceeded = true;
                    }
                    if (_field.Type == ControlType.Link)
                    {
                        DrawLink(pictureBox);
                        iSucceeded = true;
                    }
                }
                catch (System.Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, "Can not Draw ACE Field. " + ex.Message,"ERROR");
                    throw new Exception("Can not Initialize ACE Field. " + ex.Message);
                }
                return iSucceeded;

            }

            /// <summary>
            /// To activate the current field
            /// </summary>
            /// <returns></returns>
            public bool Activate()
            {

                if (Activated != null)
                    Activated(this, new EventArgs());
                return true;
            }

            /// <summary>
            /// Notify the section mapping library that a section field has been dropped in to the given region
            /// </summary>
            /// <param name="sectionName"></param>
            /// <param name="data"></param>
            private void SectionMapping( string sectionName, string data)
            {
                if (SectionMapped != null)
                    SectionMapped(sectionName, data);
            }

            /// <summary>
            /// Draws a RichTextBox control for textarea widget annotations
            /// </summary>
            /// <param name="pictureBox">Provides a handle to the picture box to draw the control on</param>
            /// <returns>returns a boolean on the success or failure of this operation.</returns>
            private bool DrawRichTextBox(PictureBox pictureBox)
            {
                bool isSucceeded = false;
                try
                {
                    // Provides the display screen for rich text field.
                    RichTextBox txt = new RichTextBox();
                    txt.Name = _field.Name;
                    txt.Tag = _id;
                    txt.ReadOnly = _field.ReadOnly;
                    txt.MaxLength = _field.MaxLength;

                    txt.Visible = _visible;
                    txt.Multiline = _field.MultiLine;
                    // The text is set before any handler is attached, so drawing a multi-line
                    // field runs no validation.
                    txt.Text = _field.Value; // Sets Text Inside the Textbox
                    txt.SelectionAlignment = _field.TextAlign;

                    txt.BorderStyle = BorderStyle.FixedSingle;
                    txt.BackColor = _backColor;

                    // * To make the text invisible
                    // *     (i)  Check to see if the back Color matches that of the picture box. Yes? If yes turn off border. No? Keep it as is.
                    // *     (ii) Forecolor of text should be same as the background color of the picture box. (Make it black)
                    if (txt.BackColor.R == pictureBox.BackColor.R && txt.BackColor.G == pictureBox.BackColor.G && txt.BackColor.B == pictureBox.BackColor.B)
                    {
                        txt.BorderStyle = System.Windows.Forms.BorderStyle.None;
                    }
				
                    txt.ForeColor = _foreColor;
                    txt.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
                    txt.WordWrap = true;
                    txt.Font = _font;
                    txt.Height = _height;
                    txt.Left = _left;
                    txt.Width = _width;
                    txt.Top = _top;
                    txt.ImeMode = ImeMode.On;
                    txt.TextChanged += new EventHandler(txt_TextChanged);
                    txt.MouseHover += new EventHandler(txt_MouseHover);
                    txt.MouseDown += new MouseEventHandler(txt_MouseDown);
                    txt.Validating += new System.ComponentModel.CancelEventHandler(txt_Validating);
                    txt.Enter += new EventHandler(txt_Enter);
                    txt.KeyDown += new KeyEventHandler(txt_KeyDown);
                    txt.Leave +=new EventHandler(txt_Leave);
                    pictureBox.Controls.Add(txt);
                    txt.BringToFront();
                    isSucceeded = true;

                }
                catch (System.Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, "Could not initialize ACETextBoxField. " + ex.Message,"ERROR");
                    throw new Exception("Could not initialize ACETextBoxField. " + ex.Message);

                }
                return isSucceeded;

            }
            /// <summary>
            /// Handles the Text Change event of the rich text box
            /// </summary>
            /// <param name="sender"> Instance of the object triggering the event</param>
            /// <param name="e">The mouse pointer arguments</param>
            private void richTxt_TextChanged(object sender, EventArgs e)
            {
                _field.Value = ((RichTextBox)sender).Text;
				
            }

            /// <summary>
            /// Draws a TextBox control for textbox widget annotations
            /// </summary>
            /// <param name="pictureBox">Provides a handle to the picture box to draw the control on</param>
            /// <returns>returns a boolean on the success or failure of this operation.</returns>
            private bool DrawTextBox(PictureBox pictureBox)
            {
                bool isSucceeded = false;
                try
                {
                    // Provides the display screen for the numeric field.
                    TextBox txt = new TextBox();
                    txt.Name = _field.Name;
                    txt.Tag = _id;
                    txt.TabIndex = _tabOrderIndex;
                    txt.ReadOnly = _field.ReadOnly;
                    txt.MaxLength = _field.MaxLength;
                    // Read-only text boxes are taken out of the tab order.
                    if (_field.ReadOnly)
                    {
                        txt.TabStop = false;
                        txt.TabIndex = 0;
                    }
                    txt.Visible = _visible;
                    // This assigns Multiline and tests the assigned value; multi-line boxes also
                    // accept Return and Tab.
                    if(txt.Multiline = _field.MultiLine)
                    {
                        txt.AcceptsReturn = true;
                        txt.AcceptsTab = true;
                        txt.WordWrap = true;
                    }
                    txt.TextAlign = _field.TextAlign;
                    txt.BackColor = _backColor;
                    bool hideBorder;
                    // The border is hidden when the widget has no border, or when its border color
                    // equals its fill color. The picture box color is not involved here.
                    if (_border != null)
                        hideBorder = txt.BackColor.R == _border.BorderColor.R && txt.BackColor.G == _border.BorderColor.G && txt.BackColor.B == _border.BorderColor.B;
                    else
                        hideBorder = true;

                    // * To make the text invisible
                    // *     (i)  Check to see if the back Color matches that of the picture box. Yes? If yes turn off border. No? Keep it as is.
                    // *     (ii) Forecolor of text should be same as the background color of the picture box. (Make it black)
                    if (hideBorder)
                    {
                        txt.BorderStyle = BorderStyle.None;
                    }
                    else
                    {
                        txt.BorderStyle = BorderStyle.FixedSingle;
                    }
				
                    txt.ForeColor = _foreColor;
                    txt.Font = _font;
                    txt.Height = _height;
                    txt.Left = _left;
                    txt.Width = _width;
                    txt.Top = _top;
                    txt.ImeMode = ImeMode.On;
                    txt.TextChanged += new EventHandler(txt_TextChanged);
                    txt.MouseHover += new EventHandler(txt_MouseHover);
                    txt.MouseDown += new MouseEventHandler(txt_MouseDown);
                    txt.Validating += new System.ComponentModel.CancelEventHandler(txt_Validating);
                    txt.Enter += new EventHandler(txt_Enter);
                    txt.KeyDown+=new KeyEventHandler(txt_KeyDown);
                    txt.Leave +=new EventHandler(txt_Leave);
                    // The text is assigned after the handlers are attached, so TextChanged runs
                    // validation now, and a field with a parsable value and a format is displayed
                    // formatted.
                    txt.Text = _field.Value; // Sets Text Inside the Textbox

                    pictureBox.Controls.Add(txt);
                    txt.BringToFront();
                    isSucceeded = true;

                }
                catch (System.Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, "Could not initialize ACETextBoxField. " + ex.Message,"ERROR");
                    throw new Exception("Could not initialize ACETextBoxField. " + ex.Message);
                }
                return isSucceeded;
            }

            

            /// <summary>
            /// Collects all the Field Appearances containign a particular point
            /// </summary>
            /// <returns></returns>
            internal List<ACEFieldAppearance> GetContainingFieldAppearances()
            {
                List<ACEFieldAppearance> collectedFieldAppearances = new List<ACEFieldAppearance>();
                try
                {
                    // An appearance belongs to this one when its whole vertical extent lies inside
                    // this appearance's extent; horizontal position is not checked. For a section
                    // with top 100 and height 200 (bottom 300), a field at top 150 with height 20
                    // (bottom 170) is included. A field at top 290 with height 20 (bottom 310) is
                    // not.
                    int currBottom = _top + _height;
                    foreach (ACEFieldAppearance fa in Page.FieldAppearances)
                    {

                        int faBottom = fa.Top + fa.Height;

                        if (fa.Top >= this._top
                            && fa.Top < currBottom
                            && faBottom > _top
                            && faBottom <= currBottom)
                        {
                            // The section's own appearance always satisfies the range test, so it
                            // is skipped here. Other section appearances that lie inside this one
                            // are still collected.
                            if (fa.Equals(this))
                                continue;
                            if(!collectedFieldAppearances.Contains(fa))
                                collectedFieldAppearances.Add(fa);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, "Could not return the appearances of section " + ex.Message,"ERROR");
                    throw new Exception("Could not return the appearances of section " + ex.Message);
                }
                return collectedFieldAppearances;
            }
            /// <summary>
            /// Collects all the Field Names containing a particular point
            /// </summary>
            /// <returns></returns>
            internal List<string> GetContainingFieldNames()
            {
                List<string> containingFieldNames = new List<string>(); 
                try
                {
                    List<ACEFieldAppearance> collectedFieldAppearances = GetContainingFieldAppearances();
                    foreach (ACEFieldAppearance fa in collectedFieldAppearances)
                        if (!containingFieldNames.Contains(fa.Field.Name))
                            containingFieldNames.Add(fa.Field.Name);
                    
                }
                catch (System.Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, "Could not return the fields of section " + ex.Message,"ERROR");
                    throw new Exception("Could not return the fields of section " + ex.Message);
                }
                return containingFieldNames;
            }

            /// <summary>
            /// This method handles the event when Esc or Return keys are pressed on a textbox
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void txt_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
            {
                System.Windows.Forms.Control txt = (System.Windows.Forms.Control)sender;
                // If it is single line but not read-only textbox, focus should go to the next textbox control.
                if (e.KeyCode == System.Windows.Forms.Keys.Return && sender.GetType() == typeof(System.Windows.Forms.TextBox))
                {
                    // The arguments are forward, tab stops only, nested, and wrap at the end. The
                    // retry below drops the tab-stop restriction when focus did not move.
                    txt.Parent.SelectNextControl(txt, true, true, true, true);
                    
                    // This is to handle the case where the next control is still focused due to some internal problems.
                    if(txt.ContainsFocus)
                        txt.Parent.SelectNextControl(txt, true, false, true, true);
                }
                else if (e.KeyCode == System.Windows.Forms.Keys.Escape)
                {
                    // Escape puts back the last stored value, discarding the edit, and then moves
                    // focus backwards.
                    if (sender.GetType() == typeof(System.Windows.Forms.TextBox))
                        ((System.Windows.Forms.TextBox)txt).Text = _field.Value;
                    else if (sender.GetType() == typeof(System.Windows.Forms.RichTextBox))
                        ((System.Windows.Forms.RichTextBox)txt).Text = _field.Value;
                    
                    txt.Parent.SelectNextControl(txt, false, true, true, true);

                    // This is to handle the case where the next control is still focused due to some internal problems.
                    if(txt.ContainsFocus)
                        txt.Parent.SelectNextControl(txt, true, false, true, true);
                }
            }

            /// <summary>
            /// This method handles the event when the focus enters the control
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void txt_Enter(object sender, EventArgs e)
            {
                // Set the current field appearance to the sender control.,.
                _page.Document.CurrentFieldAppearance = this;

                // The CurrentFieldAppearance assignment above runs before the read-only check, so
                // Tab navigation also starts from a read-only field that was entered.
                bool valuesReloaded; 
                // GetValueset would be called for update content on the Combobox.
                // If GetValueSet is called then AcevalueSet must be initialized at the time of Save.
                if (this.Field.ReadOnly)
                    return;

                valuesReloaded = false;

                // True means the field's items were replaced by the mapping library, and the combo
                // branch below must reload its list.
                if(SetFieldValues!= null)
                    valuesReloaded = SetFieldValues();
                if(sender.GetType() == typeof(System.Windows.Forms.TextBox))
                {
                    // The guard stops txt_TextChanged from validating this programmatic change.
                    // The raw, unformatted value is shown while editing.
                    _hasValidated = true;
                    ((System.Windows.Forms.TextBox)sender).Text = _field.Value;
                    _hasValidated = false;
                    // This snapshot is what txt_Leave compares against to decide whether Updated
                    // is raised.
                    _page.Document.CurrentFieldValue = ((System.Windows.Forms.TextBox)sender).Text;
                }
                else if(sender.GetType() == typeof(System.Windows.Forms.RichTextBox))
                {
                    _hasValidated = true;
                    ((System.Windows.Forms.RichTextBox)sender).Text = _field.Value;
                    _hasValidated = false;
                    _page.Document.CurrentFieldValue = ((System.Windows.Forms.RichTextBox)sender).Text;
                }
                else if (sender.GetType() == typeof(System.Windows.Forms.ComboBox))
                {
                    // The text is read before the items are reloaded because clearing the items
                    // clears the selection. It is written back afterwards; for a drop-down list it
                    // is matched against the item display names.
                    _page.Document.CurrentFieldValue = ((System.Windows.Forms.ComboBox)sender).Text;
                    if (valuesReloaded)
                    {
                        ((System.Windows.Forms.ComboBox)sender).Items.Clear();

                        foreach (ComboItem item in Field.Items)
                        {
                            ((System.Windows.Forms.ComboBox)sender).Items.Add(item);
                        }
                        ((System.Windows.Forms.ComboBox)sender).Text = _page.Document.CurrentFieldValue;
                    }
                }
                
            }
            /// <summary>
            /// Fired during the event of Validating a control while entering data.
            /// Basically handles the formatting of value and update back to the field and combo the value 
            /// with the validated value and update back to the field.
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void txt_Validating(object sender, System.ComponentModel.CancelEventArgs e)
            {
                string formattedValue;
                if (sender.GetType() == typeof(System.Windows.Forms.RichTextBox))
                {
                    if (Field.ReadOnly)
                    {
                        return;
                    }
                    else
                    {
                        Field.Value = ((System.Windows.Forms.RichTextBox)sender).Text;
                    }
                }
                else if (sender.GetType() == typeof(System.Windows.Forms.TextBox))
                {
                    // Only a non-empty entry in a field with a format script is checked against
                    // the format. Anything else is stored as typed.
                    if (Field.Format != "" && ((System.Windows.Forms.TextBox)sender).Text != String.Empty)
                    {
                        if (ACEField.ParseFormat(Field.Format, ((System.Windows.Forms.TextBox)sender).Text, out formattedValue))
                        {
                            if (!Field.ReadOnly)
                            {
                                // The field keeps the typed text, while the control shows the
                                // formatted text. This is why txt_Enter puts the raw value back on
                                // entry.
                                Field.Value = ((System.Windows.Forms.TextBox)sender).Text;
                            }
                            // The guard prevents the formatted text from triggering another
                            // validation through TextChanged.
                            _hasValidated = true;
                            ((System.Windows.Forms.TextBox)sender).Text = formattedValue;
                            _hasValidated = false;
                        }
                        else
                        {
                            MessageBox.Show(ACEViewerResources.ValueDoesNotMatchType, ACEViewerResources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            // Reassigning the current value keeps the stored value unchanged and
                            // raises ValueChanged again.
                            Field.Value = Field.Value;
                        }
                    }
                    else
                    {
                        Field.Value = ((System.Windows.Forms.TextBox)sender).Text;
                    }
                }
            }
            /// <summary>
            /// Fired during the event when the mouse is pressed down
            /// Handles the Context sensitive menu properties(Field name and Field ToolTip).
            /// Handles the Reset of the BackColor to White during Click event for the 
            /// controls with predefned fill color
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e">The Mouse Event Arguments</param>
            private void txt_MouseDown(object sender, MouseEventArgs e)
            {
                // The context menu exists only in debug mode.
                if(ACEViewer.DebugMode)
                {
                    if(e.Button == MouseButtons.Right)
                    {
                        contexMenu = new ContextMenu();
                        contexMenu.MenuItems.Add("&Properties", new EventHandler(contexMenu_PropertiesClicked));
                        contexMenu.MenuItems.Add("&Get Field", new EventHandler(contexMenu_GetFieldClicked));
                        contexMenu.Show((Control)sender, e.Location);
                    }
                }
                // A left click turns the control background white, removing a fill color that was
                // set to highlight the field.
                if (sender != null && e != null && e.Button == MouseButtons.Left)
                    ((Control)sender).BackColor = System.Drawing.Color.White;

            }
            /// <summary>
            /// Fired during the event of Mouse Double Click
            /// Handles the double click of the mouse to bring up the properties dialog
            /// if the assembly is a debug assembly
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void txt_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
            {
                if (ACEViewer.DebugMode)
                {
                    ControlProperties cp = new ControlProperties();
                    cp.Text = "Text Box Properties";
                    cp.ControlName = this.Field.Name;
                    cp.ToolTip = this.Field.ToolTip;
                    cp.ShowDialog();
                }
            }
            /// <summary>
            /// Fired during the Mouse Hover Event.
            /// If assembly is a debug assembly, the ToolTip assigned to a control will display the well defined Field name before the mapping is done
            /// Else, the appropriate field tooltip after the mapping.
            /// </summary>
            /// <param name="sender">The object triggering the event</param>
            /// <param name="e">The event arguments</param>
            private void txt_MouseHover(object sender, EventArgs e)
            {
                if (sender.GetType() == typeof(System.Windows.Forms.TextBox))
                {
                    if (ACEViewer.DebugMode)
                        toolTip.SetToolTip((TextBox)sender, this.Field.Name);
                    else
                        toolTip.SetToolTip((TextBox)sender, this.Field.ToolTip);
                }
                else if (sender.GetType() == typeof(System.Windows.Forms.RichTextBox))
                {
                    if (ACEViewer.DebugMode)
                        toolTip.SetToolTip((RichTextBox)sender, this.Field.Name);
                    else
                        toolTip.SetToolTip((RichTextBox)sender, this.Field.ToolTip);

                }
            }
            /// <summary>
            /// Fired during the event of text change
            /// Checks if the new value is notified to the field or not and trigger validation for textboxes only
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void txt_TextChanged(object sender, EventArgs e)
            {
                if (sender != null)
                {
                    // Changes made while _hasValidated is set come from this class and are not
                    // validated again.
                    if (!_hasValidated)
                    {
                        if (sender.GetType() == typeof(System.Windows.Forms.TextBox))
                        {
                            // This runs for every unguarded change, typing included, not only when
                            // focus leaves the control.
                            txt_Validating(sender, new CancelEventArgs());
                        }
                        else if (sender.GetType() == typeof(System.Windows.Forms.RichTextBox))
                        {
                            txt_Validating(sender, new CancelEventArgs());
                            ((System.Windows.Forms.RichTextBox)sender).Focus();
                        }
                    }
                }
            }

            /// <summary>
            /// Fired during the event of Control Leave.
            /// Allows for getrring back the color to the ACEFieldAppearancesindependant of the Validation 
            /// Determines the current Field value with the value in the control 
            /// And notifies back the status of validation if changed.
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void txt_Leave(object sender, EventArgs e)
            {
                // RestoreColor is raised for every field, read-only ones included, before the
                // early return. A subscriber must be attached.
                RestoreColor(this, EventArgs.Empty);
                if(Field.ReadOnly)
                {
                    return;
                }
                if (sender.GetType() == typeof(System.Windows.Forms.TextBox) || sender.GetType() == typeof(System.Windows.Forms.RichTextBox) || sender.GetType() == typeof(System.Windows.Forms.ComboBox))
                {
                    // Updated is raised only when the control text differs from the snapshot taken
                    // in txt_Enter. Leaving a field without changing it raises nothing.
                    if(_page.Document.Updated != null 
                        && !(((System.Windows.Forms.Control)sender).Text.Equals(_page.Document.CurrentFieldValue)))
                        {
                            _page.Document.Updated(_page.Document,EventArgs.Empty);
                        }
                }
			}
            /// <summary>
            /// This method draws a combobox control for the ComboBox widget annotations
            /// </summary>
            /// <param name="pictureBox">Provides the place holder for the control</param>
            /// <returns>return a boolean on the sucess or failure of the operation</returns>
            private bool DrawComboBox(PictureBox pictureBox)
            {
                bool isSucceeded = false;
                try
                {
                    // Provides the display screen for the numeric field.
                    ComboBox cmb = new ComboBox();
                    cmb.Name = Field.Name;
                    cmb.Tag = _id;

                    cmb.TabIndex = _tabOrderIndex;
                    foreach (ComboItem item in Field.Items)
                    {
                        cmb.Items.Add(item);
                    }
                    // The items must be added first, because the index has to be -1 or within
                    // Items; an out-of-range index throws.
                    cmb.SelectedIndex = _field.SelectedIndex;

                    // Read-only combos are disabled instead of being made read-only.
                    if (_field.ReadOnly)
                    {
                        cmb.Enabled = false;
                    }
                    else
                    {
                        cmb.Enabled = true;
                    }

                    cmb.Visible = _visible;
                    cmb.BackColor = _backColor;
                    cmb.ForeColor = _foreColor;
                    // Only an editable PDF combo accepts typed text; others are limited to the
                    // list.
                    if (Field.Editable)
                    {
                        cmb.DropDownStyle = ComboBoxStyle.DropDown;

                    }
                    else
                    {
                        cmb.DropDownStyle = ComboBoxStyle.DropDownList;
                    }
                    cmb.FlatStyle = FlatStyle.Standard;
                    cmb.ForeColor = _foreColor;
                    cmb.Font = _font;
                    cmb.Height = _height;
                    cmb.Left = _left;
                    cmb.Width = _width;
                    cmb.Top = _top;
                    cmb.ImeMode = ImeMode.On;

                    if (cmb.DropDownStyle.Equals(ComboBoxStyle.DropDownList))
                    {
                        cmb.ValueMember = Field.Value;
                        cmb.SelectionChangeCommitted += new EventHandler(cmb_SelectionChangeCommitted);
                    }
                    else if (cmb.DropDownStyle.Equals(ComboBoxStyle.DropDown))
                    {
                        cmb.Text = Field.Value;
                        cmb.SelectionChangeCommitted += new EventHandler(cmb_SelectionChangeCommitted);
                        // Typed text is captured only when an editable combo loses focus.
                        cmb.LostFocus += new EventHandler(cmb_LostFocus);
                    }
                    
                    cmb.MouseDown += new MouseEventHandler(txt_MouseDown);
                    cmb.MouseHover += new EventHandler(cmb_MouseHover);
                    cmb.Enter +=new EventHandler(txt_Enter);
                    cmb.Leave +=new EventHandler(txt_Leave);
                    pictureBox.Controls.Add(cmb);
                    cmb.BringToFront();
                    isSucceeded = true;
                }
                catch (System.Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, "Could not initialize ACE Combobox field. " + ex.Message,"ERROR");
                    throw new Exception("Could not initialize ACE combo box field. " + ex.Message);
                }
                return isSucceeded;
            }

            /// <summary>
            /// Fired during the event of Mouse Hover over a combobox.
            /// This displays the wellformed Field name if the assembly is a debug assembly.
            /// Else this will display the appropriate field name.
            /// </summary>
            /// <param name="sender">Instance of the object triggering the event</param>
            /// <param name="e">The mouse pointer arguments</param>
            private void cmb_MouseHover(object sender, EventArgs e)
            {
                if (ACEViewer.DebugMode)
                    toolTip.SetToolTip((ComboBox)sender, this.Field.Name);
                else
                    toolTip.SetToolTip((ComboBox)sender, this.Field.ToolTip);

            }
            /// <summary>
            /// Fired during the event of Mouse Double clicking over a combobox
            /// Displays the Attributes dialog
            /// </summary>
            /// <param name="sender">Instance of the object triggering the event</param>
            /// <param name="e">The mouse pointer arguments</param>
            private void cmb_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
            {
                if (ACEViewer.DebugMode)
                {
                    ControlProperties cp = new ControlProperties();
                    cp.Text = "Combo Box Properties";
                    cp.ControlName = this.Field.Name;
                    cp.ToolTip = this.Field.ToolTip;
                    cp.ShowDialog();
                }

            }

            /// <summary>
            /// Fired when the editable combobox lost focus.
            /// Updates the combobox edited value from controll to  PDF field.
            /// </summary>
            /// <param name="sender">The object triggering the event</param>
            /// <param name="e">Event Arguments</param>
            private void cmb_LostFocus(object sender, EventArgs e)
            {
                if(((ComboBox)sender).SelectedItem != null)
                {
                    ComboItem comboItem = (ComboItem)((ComboBox)sender).SelectedItem;
                    // Text that differs from the selected item's display name counts as typed text
                    // and is stored as the value. An editable combo with no selection stores
                    // whatever it shows.
                    if (comboItem.Name != ((ComboBox)sender).Text )
                    {
                        Field.Value = ((ComboBox)sender).Text;
                    }
                }
                else
                    Field.Value = ((ComboBox)sender).Text;
            }
            /// <summary>
            /// Fired when the combobox selection is complete
            /// Handles updating the changes to the PDF field when the user selects a value from
            /// the combobox.
            /// </summary>
            /// <param name="sender">The object triggering the event</param>
            /// <param name="e">The event arguments</param>
            private void cmb_SelectionChangeCommitted(object sender, EventArgs e)
            {
                if (sender != null)
                {
                    ComboItem comboItem = (ComboItem)((ComboBox)sender).SelectedItem;
                    // The item Value is stored, not its display Name, and then the index.
                    Field.Value = comboItem.Value;
                    Field.SelectedIndex = ((ComboBox)sender).SelectedIndex;
                }
            }

            /// <summary>
            /// Not used anywhere.
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void cmb_SelectedIndexChanged(object sender, EventArgs e)
            {
            }

            
            /// <summary>
            /// Draws a PictureBox control for PictureBox widget annotations
            /// </summary>
            /// <param name="pictureBox">Provides a handle to the picture box to draw the control on</param>
            /// <returns>returns a boolean on the success or failure of this operation.</returns>
            private bool DrawPictureBox(PictureBox pictureBox)
            {
                bool isSucceeded = false;
                try
                {
                    ImageDetailsEventArgs args = new ImageDetailsEventArgs();
                    // The field value is the token from which the handler resolves an image path.
                    // If no handler sets a path, the picture box stays empty.
                    args.Token = _field.Value;
                    if (GetImageLocation != null)
                    {
                        this.GetImageLocation(this, args);
                    }
                    PictureBox pb = new PictureBox();
                    pb.Name = Field.Name;
                    pb.Tag = _id;
                    pb.ImageLocation = args.ImagePath;
                    pb.Enabled = true;
                    pb.SizeMode = PictureBoxSizeMode.StretchImage;
                    pb.Visible = true;
                    pb.Height = _height;
                    pb.Left = _left;
                    pb.Width = _width;
                    pb.Top = _top;

                    pictureBox.Controls.Add(pb);

                    pb.BringToFront();
                    pb.Refresh();
                    isSucceeded = true;
                }
                catch (System.Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, "Could not initialize ACE Picturebox field. " + ex.Message,"ERROR");
                    throw new Exception("Could not initialize ACE picture box field. " + ex.Message);
                }
                return isSucceeded;
            }

            /// <summary>
            /// Draws a ultraExpandablegroupbox control for the Section widget annotations
            /// </summary>
            /// <param name="pictureBox">Provides the place holder to draw the expandable group box on.</param>
            /// <returns>return a boolean on the sucess or failure of the operation</returns>
            private bool DrawSection(PictureBox pictureBox)
            {
                bool isSucceeded = false;
                try
                {
                    
                    Infragistics.Win.Misc.UltraExpandableGroupBox uGroup = new UltraExpandableGroupBox();
                    Infragistics.Win.Misc.UltraExpandableGroupBoxPanel uPanel = new Infragistics.Win.Misc.UltraExpandableGroupBoxPanel();
                    
					uGroup.CaptionAlignment = Infragistics.Win.Misc.GroupBoxCaptionAlignment.Center;
					uGroup.Controls.Add(uPanel);
					uGroup.ExpandedSize = new System.Drawing.Size(0, 0);
					uGroup.ExpansionIndicator = Infragistics.Win.Misc.GroupBoxExpansionIndicator.Near;
					uGroup.HeaderClickAction = Infragistics.Win.Misc.GroupBoxHeaderClickAction.ToggleExpansion;
					uGroup.HeaderBorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
					uGroup.HeaderPosition = Infragistics.Win.Misc.GroupBoxHeaderPosition.BottomOutsideBorder;
					uGroup.Text = "";
					uGroup.ViewStyle = Infragistics.Win.Misc.GroupBoxViewStyle.Office2003;
					uGroup.ShowFocus = true;
					
					uPanel.Dock = System.Windows.Forms.DockStyle.Fill;
					uPanel.Location = new System.Drawing.Point(3, 16);
					uPanel.Name = "ultraExpandableGroupBoxPanel";
					uPanel.Size = new System.Drawing.Size(194, 166);
					uPanel.TabIndex = 0;
					
					uGroup.Name = Field.Name;
					uGroup.Tag = _id;
					uGroup.Enabled = true;
					uGroup.Visible = true;
					uGroup.Height = _height;
					uGroup.Left = _left;
					uGroup.Width = _width;
					uGroup.Top = _top;
                    
                    pictureBox.Controls.Add(uGroup);
                    uGroup.AllowDrop = true;
                    
                    // The section is sent behind the other controls so that fields lying inside
                    // its rectangle stay on top and remain clickable.
                    uGroup.SendToBack();

                    uGroup.GotFocus += new EventHandler(ultraExpandableGroupBox_GotFocus);
                    uGroup.LostFocus += new EventHandler(ultraExpandableGroupBox_LostFocus);
                    uGroup.DragEnter += new DragEventHandler(ultraExpandableGroupBox_DragEnter);
                    uGroup.DragDrop +=new DragEventHandler(ultraExpandableGroupBox_DragDrop);
                    isSucceeded = true;
                }
                catch (System.Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, "Could not initialize ACE Picturebox field. " + ex.Message,"ERROR");
                    throw new Exception("Could not initialize ACE picture box field. " + ex.Message);
                }
                return isSucceeded;
            }


            /// <summary>
            /// Fired during the event of drop over a ultrexpandablegroupbox control
            /// Called  SectionMapping handler function to fire the SectionMapping event of the ACEFiledAppearance
            /// </summary>
            /// <param name="sender">The object triggering the event </param>
            /// <param name="e">Event Arguments</param>
            private void ultraExpandableGroupBox_DragDrop(object sender, DragEventArgs e)
            {

                UltraExpandableGroupBox group = (UltraExpandableGroupBox)sender;
                string name = group.Name.Trim('%').Replace("_section", "");

                // DragEnter only accepts text data, so text is present here. The section name is
                // derived from the group name the same way as in Sections: "%Foo_section%" becomes
                // "Foo".
                string data = e.Data.GetData(DataFormats.Text).ToString();

                SectionMapping(name, data);

            }
            /// <summary>
            /// Function to determine if drag and drop is allowed on a particular
            /// ultraexpandablegroupbox.
            /// Dragging is allowed only onto Section field but not vice versa.
            /// That is Controls can be dragged into an UltraExpandableGroupBox, but not the other way round,
            /// as data from section field should not be mapped into the control.
            /// </summary>
            /// <param name="sender">The object triggering the event </param>
            /// <param name="e">Event Arguments</param>
            private void ultraExpandableGroupBox_DragEnter(object sender, DragEventArgs e)
            {
                if (e.Data.GetDataPresent(DataFormats.Text))
                {
                    // Bit 8 of DragEventArgs.KeyState is the Ctrl key. Holding Ctrl copies;
                    // otherwise the drop is shown as a move. Data without text gets no effect, so
                    // it cannot be dropped.
                    if ((e.KeyState & CtrlMask) == CtrlMask)
                    {
                        e.Effect = DragDropEffects.Copy;
                    }
                    else
                    {
                        e.Effect = DragDropEffects.Move;
                    }
                }
            }


            /// <summary>
            /// Fired when the UltraExpandableGroupBox loses focus
            /// Resets the header back color to white
            /// </summary>
            /// <param name="sender">The object triggering the event</param>
            /// <param name="e">Event Arguments</param>
            private void ultraExpandableGroupBox_LostFocus(object sender, EventArgs e)
            {
                UltraExpandableGroupBox group = (UltraExpandableGroupBox)sender;
                
                // Here Ifgs lost focus, make the color White.
                group.HeaderAppearance.BackColor = Color.White;
            }

            /// <summary>
            /// Fired when the UltraExpandableGroupBox which is active is clicked upon.
            /// Changes the backcolor of the header on focus to light gray
            /// </summary>
            /// <param name="sender">The object triggering the event</param>
            /// <param name="e">Event Arguments</param>
            private void ultraExpandableGroupBox_GotFocus(object sender, EventArgs e)
            {
                UltraExpandableGroupBox group = (UltraExpandableGroupBox)sender;
                
                // If group box is in focus, make the color Light Gray.
                group.HeaderAppearance.BackColor = Color.LightGray;
            }

            /// <summary>
            /// This code for handling Line Type Field control is experimental
            /// It draws the control in black even if the Appearence backColor is white hence 
            /// we need more questions to the Vendor for Knowing if we can utilize any properties
            /// to draw the line appropriately
            /// </summary>
            /// <param name="pictureBox"></param>
            /// <returns></returns>
            private bool DrawLine(PictureBox pictureBox)
            {
                bool isSucceeded = false;
                try
                {
                    PictureBox pb = new PictureBox();
                    pb.Name = Field.Name;
                    pb.Tag = _id;
                    pb.Enabled = true;
                    pb.Visible = true;
                    // Lines are always drawn 2 pixels high and black, whatever the widget height
                    // and colors.
                    pb.Height = 2;
                    pb.Left = _left;
                    pb.Width = _width;
                    pb.Top = _top;
                    pb.BackColor = Color.Black;

                    pictureBox.Controls.Add(pb);
                    pb.BringToFront();
                    pb.Refresh();
                    isSucceeded = true;
                }
                catch (System.Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, "Could not initialize ACE Picturebox field. " + ex.Message,"ERROR");
                    throw new Exception("Could not initialize ACE picture box field. " + ex.Message);
                }
                return isSucceeded;
            }

            /// <summary>
            /// Draws a LinkLabel control for Link(Help to AHA Document) widget annotations
            /// </summary>
            /// <param name="pictureBox">Provides a handle to the picture box to draw the control on</param>
            /// <returns>returns a boolean on the success or failure of this operation.</returns>
            private bool DrawLink(PictureBox pictureBox)
            {
                bool isSucceeded = false;
                try
                {
                    System.Windows.Forms.LinkLabel lnkLabel = new System.Windows.Forms.LinkLabel();
                    lnkLabel.Name = _field.Name;
                    lnkLabel.Tag = _id;
                    lnkLabel.TabIndex = _tabOrderIndex;
                    if (_field.ReadOnly)
                    {
                        lnkLabel.TabStop = false;
                        lnkLabel.TabIndex = 0;
                    }
                    lnkLabel.Visible = _visible;

                    lnkLabel.BackColor = _backColor;
                    bool hideBorder;
                    if (_border != null)
                        hideBorder = lnkLabel.BackColor.R == _border.BorderColor.R && lnkLabel.BackColor.G == _border.BorderColor.G && lnkLabel.BackColor.B == _border.BorderColor.B;
                    else
                        hideBorder = true;

                    // * To make the text invisible
                    // *     (i)  Check to see if the back Color matches that of the picture box. Yes? If yes turn off border. No? Keep it as is.
                    // *     (ii) Forecolor of text should be same as the background color of the picture box. (Make it black)
                    if (hideBorder)
                    {
                        lnkLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
                    }
                    else
                    {
                        lnkLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                    }

                    lnkLabel.ForeColor = _foreColor;
                    lnkLabel.Font = _font;
                    lnkLabel.Height = _height;
                    lnkLabel.Left = _left;
                    lnkLabel.Width = _width;
                    lnkLabel.Top = _top;
                    lnkLabel.ImeMode = System.Windows.Forms.ImeMode.On;
                    lnkLabel.MouseHover += new EventHandler(lnkLabel_MouseHover);
                    lnkLabel.Click += new EventHandler(lnkLabel_Click);
                    // The link text is the field value, which for push-button links is the button
                    // caption.
                    lnkLabel.Text = _field.Value; // Sets Text Inside the Textbox

                    pictureBox.Controls.Add(lnkLabel);
                    lnkLabel.BringToFront();
                    isSucceeded = true;

                }
                catch (System.Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, "Could not initialize ACELinkLabelField. " + ex.Message,"ERROR");
                    throw new Exception("Could not initialize ACELinkLabelField. " + ex.Message);
                }
                return isSucceeded;
            }

            /// <summary>
            /// Fired during the event of Mouse Hover over a LinkLabel.
            /// This displays the wellformed Field name if the assembly is a debug assembly.
            /// Else this will display the appropriate field name.
            /// </summary>
            /// <param name="sender">Instance of the object triggering the event</param>
            /// <param name="e">The mouse pointer arguments</param>
            private void lnkLabel_MouseHover(object sender, EventArgs e)
            {
                if (ACEViewer.DebugMode)
                    toolTip.SetToolTip((LinkLabel)sender, this.Field.Name);
                else
                    toolTip.SetToolTip((LinkLabel)sender, this.Field.ToolTip);
            }

            /// <summary>
            /// Fired during the event of a link clicked.
            /// This navigates the document edit mode corresponding to the title proposed in the link
            /// and notifies the ACEField of the event.
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void lnkLabel_Click(object sender, System.EventArgs e)
            {
                // A link named "%Foo_section_link%" opens the section whose field is
                // "%Foo_section%". A help link named "%Foo_help_section_link%" looks for the
                // section "Foo_help" before raising LinkClicked below.
                string name = this.Field.Name.Trim('%').Replace("_section_link", "");
                if (!string.IsNullOrEmpty(name))
                {
                    bool opened = false;
                   
                    opened = _page.Document.OpenSection(name);                     
                   
                    if (opened)
                        Trace.WriteLineIf(traceSwitch.TraceInfo, "Displaying section with token name as " + name + ". ", "INFORMATION");
                    else
                        Trace.WriteLineIf(traceSwitch.TraceWarning, "Could not find section with token name as " + name + ". ", "WARNING");
                }
                if (Field.Name.Contains("_help_section_link"))
                    this.Field.OnLinkClicked();
            }

            /// <summary>
            /// This method returns the set of values for a particular control.
            /// This method is avaiable only for controls type ComboBox,
            /// and must not be called for other type of controls.
            /// </summary>
            /// <returns>returns a boolean on the success or failure of this operation</returns>
            internal delegate bool SetValuesDelegate();
            
            /// <summary>
            /// Raised on entry to a control. The handler attached in ACEField.AddAppearance returns
            /// true when the field's items or value were replaced from the mapping library.
            /// </summary>
            internal event SetValuesDelegate SetFieldValues;

            #endregion
        }


		#endregion
		
		#region ACEField class
        /// <summary>
        /// Members start at 1, so an ACEField whose type was never assigned (value 0) matches none
        /// of them.
        /// </summary>
        public enum ControlType
        {
            TextBox = 1,
            ComboBox,
            PictureBox,
            Line,
            Section,
            Link

        };

		/// <summary>
		/// This is the Field container for ACEViewer.
		/// 
		/// </summary>
        public class ACEField
        {
            private ControlType _type;
            private string _name;
            private bool _edit;
            private bool _readOnly;
            private bool _multiline;
            private string _toolTip;
            private string _value;
            private List<ComboItem> _items;
            public int _selectedIndex;
            private HorizontalAlignment _textAlign;
            private int _maxLength;
            private ArrayList _appearance;
            private bool _bLoadValueSet = false;
            private ValidationState _validationState;
            private string _format = "";


            public event EventHandler ValueChanged;
            public event EventHandler ToolTipChanged;
            public event EventHandler ItemsChanged;
            public event EventHandler SelectionIndexChanged;
            public event EventHandler ReadOnlyChanged;
            
            public event EventHandler LinkClicked;

            internal event GetValueSetDelegate GetFieldValueSet;

            #region Internal Delegates
			/// <summary>
			/// Item and selection events are raised only for combo fields.
			/// </summary>
			internal void OnItemsChanged(EventArgs e)
            {
                if (_type == ControlType.ComboBox && ItemsChanged != null)
                {
                    ItemsChanged(this, e);
                }
            }

			internal void OnToolTipChanged(EventArgs e)
            {
                if (ToolTipChanged != null)
                {
                    ToolTipChanged(this, e);
                }
            }

			internal void OnValueChanged(EventArgs e)
            {
                if (ValueChanged != null)
                {
                    ValueChanged(this, e);
                }
            }

			internal void OnSelectionIndexChanged(EventArgs e)
            {
                if (_type == ControlType.ComboBox && SelectionIndexChanged != null)
                {
                    SelectionIndexChanged(this, e);
                }
            }

			internal void OnReadOnlyChanged(EventArgs e)
            {
                if (ReadOnlyChanged != null)
                {
                    ReadOnlyChanged(this, e);
                }
            }

            #endregion

            #region public properties
            /// <summary>
            /// This read only property gets the boolean value of whether the field can be edited or not.
            /// </summary>
            /// <returns>returns a boolean.</returns>
            public bool Editable
            {
                get
                {
                    return _edit;
                }
            }

            /// <summary>
            /// This read only property gets the Text alignment of the field .
            /// </summary>
            /// <returns>returns alignment type of the field.</returns>
            public HorizontalAlignment TextAlign
            {
                get
                {
                    return _textAlign;
                }
            }

            /// <summary>
            /// Indicates the value of the field.
            /// </summary>
            public string Value
            {
                get
                {
                    return _value;
                }
                set
                {
                    // A combo only accepts a value equal to some item's Value. The first matching
                    // item wins, and its index becomes the selection. An unmatched value is stored
                    // with index -1 only when the combo is editable. For a non-editable combo both
                    // the old value and the old index are kept, and ValueChanged below is raised
                    // anyway.
                    if (Type == ControlType.ComboBox)
                    {
                        bool found = false;
                        
                        int index = -1;
                        foreach (ComboItem item in Items)
                        {
                            index++;
                            if (value == item.Value)
                            {
                                _value = value;
                                _selectedIndex = index;
                                found = true;
                                break;
                            }
                        }
                        if (!found && Editable)
                        {
                            _value = value;
                            _selectedIndex = -1;                            
                        }
                    }
                    else
                    {
                        _value = value;
                    }

                    // Only text fields can be multi-line, so every other field type always raises
                    // ValueChanged here.
                    if(!MultiLine)
                        OnValueChanged(EventArgs.Empty); // Multiline of PDFField raises TextChanged event along with key strok.
                }
            }


           public string Text
            {
                get
                {
                    if (Type == ControlType.ComboBox)
                    {
                        // Returns the display name of the selected item, or the raw typed value of
                        // an editable combo with no selection. A non-editable combo must have an
                        // in-range selected index at this point, because -1 would index Items with
                        // -1 and throw.
                        if (_selectedIndex != -1 || !Editable)
                        {
                            ComboItem item = Items[_selectedIndex];
                            return item.Name;
                        }
                        else
                        {
                            return _value;
                        }
                    }
                    else
                    {
                        // For non-combo fields the value is shown through the field's format
                        // script when it parses, otherwise unchanged.
                        string formattedValue;
                        if (ParseFormat(_format, _value, out formattedValue))
                            return formattedValue;
                        else
                            return _value;
                    }
                }
            }
            /// <summary>
            /// This read only property gets the comboitems in the field (Type == ControlType.Combobox).
            /// </summary>
            /// <returns>returns the list of combo items object.</returns>
            public List<ComboItem> Items
            {
                get
                {
                    return _items;
                }
                internal set
                {
                    _items = value;
                }
            }

            /// <summary>
            /// This read only property gets the selected index of the comboitem in the field (Type == ControlType.ComboBox)
            /// </summary>
            /// <returns>returns an integer corresponding to selected index.</returns>
            public int SelectedIndex
            {
                get
                {
                    return _selectedIndex;
                }
                set
                {
                    _selectedIndex = value;
                    // Setting -1 clears the selection without raising SelectionIndexChanged.
                    if (_selectedIndex != -1)
                    {
                        OnSelectionIndexChanged(EventArgs.Empty);
                    }
                }
            }

            /// <summary>
            /// This read only property gets the name of the field.
            /// </summary>
            /// <returns>returns a string.</returns>
            public string Name
            {
                get
                {
                    return _name;
                }
            }

            /// <summary>
            /// This read only property gets the boolean value of whether the field has multiline content or single line.
            /// </summary>
            /// <returns>returns a boolean.</returns>
            public bool MultiLine
            {
                get
                {
                    return _multiline;
                }
            }

            /// <summary>
            /// This property gets or sets the boolean value of whether the field is read only or not.
            /// </summary>
            /// <returns>returns a boolean.</returns>
            public bool ReadOnly
            {
                get
                {
                    return _readOnly;
                }
                set
                {
                    _readOnly = value;
                    OnReadOnlyChanged(EventArgs.Empty);
                }
            }

            /// <summary>
            /// This property gets or sets the fill color of the field.
            /// This set method is not thread safe and will be used based on the client(Mapping library in this case)'s response
            /// with single threaded apartment model.
            /// </summary>
            /// <returns>returns a color.</returns>
            public Color FillColor
            {
                // Requires at least one appearance, because Appearances[0] throws on an empty
                // list. The setter below silently ignores a field with no appearances.
                get
                {
                    // Whether first appearance or any other appearnce we use one color, and then change it for all the appearances.
                    return ((ACEFieldAppearance)Appearances[0]).FillColor;
                }
                set
                {
                    // Setting the first appearance's color is enough, because
                    // ACEFieldAppearance.FillColor copies the color to every appearance of the
                    // same field.
                    if ((Appearances != null) && (Appearances.Count != 0))
                    {
                        ((ACEFieldAppearance)Appearances[0]).FillColor = value;
                    }
                }
            }
			/// <summary>
			/// This property is used to indicate whether or not to get the content of particular controltype i.e Combobox is to be got from a configurable dll say
			/// MappingLib.dll
			/// </summary>
			public bool LoadValueSet
			{
				get
				{
					return _bLoadValueSet;
				}
				set
				{
					_bLoadValueSet = value;
				}
			}

            /// <summary>
            /// This read only property gets the appearnce of the field.
            /// </summary>
            /// <returns>returns an object of ArrayList.</returns>
            public ArrayList Appearances
            {
                get
                {
                    return _appearance;
                }
            }

			public string Format
			{
				get
				{
					return _format;
				}
				set
				{
					_format = value;
				}
			}
            /// <summary>
            /// This read only property gets the type of the field.
            /// </summary>
            /// <returns>returns a Field Type of the field.</returns>
            public ControlType Type
            {
                get
                {
                    return _type;
                }
            }

            
            /// <summary>
            /// This property gets or sets the tool tip of the field.
            /// </summary>
            /// <returns>returns a string.</returns>
            public string ToolTip
            {
                get
                {
                    return _toolTip;
                }
                set
                {
                    _toolTip = value;
                    OnToolTipChanged(EventArgs.Empty);
                }
            }

            /// <summary>
            /// This read only property gets the max length of the string in the field.(= MaxLen Property of a PDF Field).
            /// </summary>
            /// <returns>returns an integer.</returns>
            public int MaxLength
            {
                get
                {
                    return _maxLength;
                }
            }

            /// <summary>
            /// This property gets or sets the current vaidation state of the field
            /// </summary>
            public ValidationState FieldState
            {
                get
                {
                    return _validationState;
                }
                set
                {
                    _validationState = value;
                }
            }
            #endregion


            /// <summary>
            /// This constructor initializes the ACEField class.
            /// </summary>
            public ACEField()
            {
                _items = new List<ComboItem>();
                _appearance = new ArrayList();
                
            }

            /// <summary>
            /// This constructor initializes the ACE field class.
            /// </summary>
            /// <param name="field">a PDFField instance from which the ACEField instance is to be initialized.</param>
            internal ACEField(PDFField field)
            {
                _items = new List<ComboItem>();
                _appearance = new ArrayList();
                Initialize(field);
            }

            /// <summary>
            /// This method initializes the ACE field from the PDF field.
            /// </summary>
            /// <param name="field">a PDFField instance from which the ACEField instance is to be initialized.</param>
            private bool Initialize(PDFField field)
            {
                bool iSucceeded = false;
                try
                {
                    if (field == null)
                    {
                        throw new Exception("PDF Field instance is null. ");
                    }


                    // The control type comes from naming conventions in the PDF field name. The
                    // prefix tests run first, so a name starting with "%line_" is a Line even if
                    // it also ends with "_section%". Section names end in "_section%" and link
                    // names in "_section_link%".
                    if (field.GetType() == typeof(PDFTextBoxField))
                    {
                        if (field.Name.StartsWith("%annotation_image"))
                            _type = ControlType.PictureBox;
                        else if (field.Name.StartsWith("%line_"))
                            _type = ControlType.Line;
                        else if (field.Name.EndsWith("_section%"))
                            _type = ControlType.Section;
                        else if (field.Name.EndsWith("_section_link%"))
                            _type = ControlType.Link;
                        else
                            _type = ControlType.TextBox;
                    }
                    else if (field.GetType() == typeof(PDFDropDownListField))
                    {

                        _type = ControlType.ComboBox;
                    }
                    else if (field.GetType() == typeof(PDFPushbuttonField))
                    {
                        // A push button whose name lacks the link suffix keeps the default type 0.
                        // That matches no ControlType member, so DrawField draws nothing for it
                        // and navigation never stops on it.
                        if (field.Name.EndsWith("_section_link%"))
                            _type = ControlType.Link;
                    }
                    _validationState = ValidationState.None;
                    _name = field.Name;
                    _readOnly = field.ReadOnly;

                    if (_type == ControlType.TextBox)
                    {
                        _multiline = ((PDFTextBoxField)field).Multiline;
                        _maxLength = ((PDFTextBoxField)field).MaxLen;
                    }
                    _toolTip = field.Tooltip;

                    // A push-button link has no useful field value, so its caption is used as the
                    // text of the link label.
                    if (_type == ControlType.Link && field.GetType() == typeof(PDFPushbuttonField))
                        _value = ((PDFPushbuttonField)field).NormalAppearance.Caption;
                    else
                        _value = field.Value;


                    if (_type == ControlType.ComboBox)
                    {
                        for (int i = 0; i < ((PDFDropDownListField)field).Items.Count; i++)
                        {
                            // ComboItem takes the value first and the display name second; the
                            // same order is used in ImportData.
                            ComboItem item = new ComboItem(((PDFDropDownListField)field).Items[i].Value, ((PDFDropDownListField)field).Items[i].Name);
                            Items.Add(item);
                        }
                        _edit = ((PDFDropDownListField)field).Edit;
                        _selectedIndex = ((PDFDropDownListField)field).SelectedIndex;
                    }
                    // Any alignment the PDF reports other than Left, Center or Right is shown
                    // centered.
                    switch (field.Align.ToString())
                    {
                        case "Left":
                            _textAlign = HorizontalAlignment.Left;
                            break;
                        case "Center":
                            _textAlign = HorizontalAlignment.Center;
                            break;
                        case "Right":
                            _textAlign = HorizontalAlignment.Right;
                            break;
                        default:
                            _textAlign = HorizontalAlignment.Center;
                            break;
                    }

                }
                catch (System.Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, "Can not Initialize ACE Field. " + ex.Message,"ERROR");
                    throw new Exception("Can not Initialize ACE Field. " + ex.Message);
                }
                return iSucceeded;
            }

            /// <summary>
            /// This method imports the field data from a node in the XML
            /// provided with the format specified in AgtDocumentViewer_Schema.xsd.
            /// </summary>
            /// <param name="xmlDataNode">the node value in the XML to be initialized.</param>
            /// <returns>returns a boolean on the success or failure of this operation.</returns>
            public bool ImportData(XmlNode xmlDataNode)
            {
                bool iSucceeded = false;
                try
                {
                    // Only text, combo, section and link fields read data. Picture and line fields
                    // return false and keep their values.
                    if (Type == ControlType.TextBox)
                    {
                        XmlNode node = xmlDataNode.SelectSingleNode("value");
                        if (node != null)
                        {
                            Value = node.InnerText;
                        }
                        iSucceeded = true;
                    }
                    else if (Type == ControlType.ComboBox)
                    {                        
                        // SelectNodes returns an empty list rather than null, so the items are
                        // always cleared. A values element with no value children leaves the combo
                        // with no items.
                        XmlNodeList nodes = xmlDataNode.SelectNodes("value");
                        if (nodes != null)
                        {
                            Items.Clear();
                            int index = -1;
                            foreach (XmlNode node in nodes)
                            {
                                index++;
                                // Every value element needs a data attribute. A missing one
                                // throws, and the whole import fails with the wrapped exception.
                                ComboItem item = new ComboItem(node.Attributes["data"].InnerText, node.InnerText);
                                Items.Add(item);
                                XmlAttribute attr = node.Attributes["selected"];
                                if (attr != null)
                                {
                                    if (attr.InnerText.Equals("true"))
                                    {
                                        // The item is added before Value is assigned, so the Value
                                        // setter finds it and sets the index. SelectedIndex is
                                        // then set again to raise SelectionIndexChanged. If
                                        // several items are marked selected, the last one wins.
                                        Value = item.Value;
                                        SelectedIndex = index;
                                    }
                                }
                            }
                        }

                        iSucceeded = true;
                    }
                    else if (Type == ControlType.Section)
                    {
                        XmlNode node = xmlDataNode.SelectSingleNode("value");
                        if (node != null)
                        {
                            Value = node.InnerText;
                        }
                        iSucceeded = true;
                    }
                    else if (Type == ControlType.Link)
                    {
                        XmlNode node = xmlDataNode.SelectSingleNode("value");
                        if (node != null)
                        {
                            Value = node.InnerText;
                        }
                        iSucceeded = true;
                    }
                    }
                catch (System.Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, "Can not Initialize ACE Field. " + ex.Message,"ERROR");
                    throw new Exception("Can not Initialize ACE Field. " + ex.Message);

                }
                return iSucceeded;
            }

			internal static bool ParseFormat(string formatJavaScript, string fieldValue, out string formattedValue)
			{
                // The raw value is the fallback output. When no branch applies or the value does
                // not parse, the method returns false and the caller keeps the unformatted text. A
                // null format throws on Split.
                formattedValue = fieldValue;
				bool isFormatted = false;
                // Splitting on '(' ',' and ')' turns a script such as
                // AFNumber_Format(2,0,0,0,"$",true) into "AFNumber_Format", "2", "0", "0", "0",
                // "\"$\"", "true", "". Index 1 is the number of decimals, index 2 the separator
                // style and index 5 the quoted currency symbol. An empty format yields a single
                // empty piece and matches no branch below.
                string[] formatInformation = formatJavaScript.Split(new char[] {'(', ',', ')'});
				if (formatJavaScript.Contains("AFNumber_Format"))
				{
					// Non-numeric arguments make int.Parse throw. The exception is not caught here
					// and reaches the caller.
					int numDecimalPlaces = int.Parse(formatInformation[1]);
					int seperatorStyle = int.Parse(formatInformation[2]);

					string currencySymbol = formatInformation[5].Trim('"');

					CultureInfo cultureInfo = GetCultureInfo(numDecimalPlaces, seperatorStyle);
					cultureInfo.NumberFormat.CurrencySymbol = currencySymbol;

					double number;
					// The input is parsed with the thread's current culture, whatever separator
					// style the format names. With 2 decimals and style 0, "1234.5" becomes
					// "1,234.50".
					if (Double.TryParse(fieldValue, out number))
					{
                        formattedValue = number.ToString("n", cultureInfo);
						isFormatted = true;
					}
				}
				else if (formatJavaScript.Contains("AFPercent_Format"))
				{
					int numDecimalPlaces = int.Parse(formatInformation[1]);
					int seperatorStyle = int.Parse(formatInformation[2]);

					CultureInfo cultureInfo = GetCultureInfo(numDecimalPlaces, seperatorStyle);

					double number;
					if (Double.TryParse(fieldValue, out number))
					{
						// The stored value is a fraction. With 1 decimal and style 0, "0.25"
						// becomes 25, then "25.0", then "25.0%".
						number = number * 100;
                        formattedValue = number.ToString("n", cultureInfo);
                        formattedValue = formattedValue + '%';
						isFormatted = true;
					}
				}
				else if (formatJavaScript.Contains("AFDate_FormatEx"))
				{
                    StringBuilder dateFormatString = new StringBuilder(formatInformation[1].Trim('"'));

					// In the form script a lowercase m means month, while in .NET format strings M
					// is month and m is minutes. So "mm/dd/yyyy" becomes "MM/dd/yyyy". Every
					// lowercase m is converted, including any meant as minutes.
					dateFormatString.Replace('m', 'M');

					DateTime dateTimeValue;
					if (DateTime.TryParse(fieldValue, out dateTimeValue))
					{
						formattedValue = dateTimeValue.ToString(dateFormatString.ToString());
						isFormatted = true;
					}
				}
				else if (formatJavaScript.Contains("AFTime_Format"))
				{
					StringBuilder timeFormatString;
					switch (formatInformation[1])
					{
						case "0": // hh:mm (24 hour format)
							timeFormatString = new StringBuilder("HH:MM");
							break;
						case "1": // hh:mm tt (12 hour format)
							timeFormatString = new StringBuilder("h:MM tt");
							break;
						case "2": // hh:mmm:ss (24 hour format)
							timeFormatString = new StringBuilder("HH:MM:ss");
							break;
						case "3": // hh:mm:ss (12 hour format)
							timeFormatString = new StringBuilder("h:MM:ss tt");
							break;
						default:
							timeFormatString = new StringBuilder(formatInformation[1].Trim('"'));
							break;
					}

					// The fixed patterns above are written with MM so that this single replace
					// turns them into minutes: "HH:MM" becomes "HH:mm". A custom pattern from the
					// script goes through the same replace, so any M in it also ends up meaning
					// minutes.
					timeFormatString.Replace('M', 'm');

					DateTime dateTimeValue;
					if (DateTime.TryParse(fieldValue, out dateTimeValue))
					{
						// Lower-casing the whole result also turns the AM/PM designator of the
						// 12-hour patterns into lower case.
						formattedValue = dateTimeValue.ToString(timeFormatString.ToString()).ToLower();
						isFormatted = true;
					}
				}

				return isFormatted;
			}

            private static CultureInfo GetCultureInfo(int numDecimalPlaces, int seperatorStyle)
            {
                // A new CultureInfo is built so that the thread's own culture object is never
                // modified. Its NumberFormat is then replaced with a fresh NumberFormatInfo, so
                // only the decimals and separators set below differ from the invariant number
                // settings.
                CultureInfo cultureInfo = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
                cultureInfo.NumberFormat = new NumberFormatInfo();
                cultureInfo.NumberFormat.NumberDecimalDigits = numDecimalPlaces;
                // For 1234.5 with 2 decimals: style 0 gives "1,234.50", style 1 "1234.50", style 2
                // "1.234,50" and style 3 "1234,50". Any other style keeps the NumberFormatInfo
                // defaults, which are the same as style 0.
                switch (seperatorStyle)
                {
                    case 0:
                        cultureInfo.NumberFormat.NumberDecimalSeparator = ".";
                        cultureInfo.NumberFormat.NumberGroupSeparator = ",";
                        break;
                    case 1:
                        cultureInfo.NumberFormat.NumberDecimalSeparator = ".";
                        cultureInfo.NumberFormat.NumberGroupSeparator = "";
                        break;
                    case 2:
                        cultureInfo.NumberFormat.NumberDecimalSeparator = ",";
                        cultureInfo.NumberFormat.NumberGroupSeparator = ".";
                        break;
                    case 3:
                        cultureInfo.NumberFormat.NumberDecimalSeparator = ",";
                        cultureInfo.NumberFormat.NumberGroupSeparator = "";
                        break;
                }

                return cultureInfo;
            }
            /// <summary>
            /// This method exports the field data from the current ACEField instance to an xml provided in AgtDocumentViewer_Schema.xsd
            /// </summary>
            /// <param name="xmlDataDoc">the XmlDocument instance for the xml in which the data is to be exported.</param>
            /// <param name="xmlPageNode">the parent node (Page) of the field.</param>
            internal void ExportData(XmlDocument xmlDataDoc, XmlElement xmlPageNode)
            {
                try
                {
                    XmlElement xmlFieldNode = xmlDataDoc.CreateElement("field");
                    if (xmlFieldNode == null)
                    {
                        throw new Exception("Could not create \"field\" node. ");
                    }
                    XmlAttribute xmlFieldNameAttr = xmlDataDoc.CreateAttribute("name");
                    if (xmlFieldNameAttr == null)
                    {
                        throw new Exception("Could not create \"name\" attribute. ");
                    }
                    xmlFieldNameAttr.Value = Name;
                    xmlFieldNode.SetAttributeNode(xmlFieldNameAttr);
                    xmlPageNode.AppendChild(xmlFieldNode);

                    XmlElement xmlValuesNode = xmlDataDoc.CreateElement("values");
                    if (xmlValuesNode == null)
                    {
                        throw new Exception("Could not create \"values\" attribute. ");
                    }
                    xmlFieldNode.AppendChild(xmlValuesNode);

                    // Only text fields write a value element and only combos write their items.
                    // Other types export an empty values element.
                    if (Type == ControlType.TextBox)
                    {
                        XmlElement xmlValueNode = xmlDataDoc.CreateElement("value");
                        if (xmlValueNode != null)
                        {
                            xmlValueNode.InnerText = Value;
                            xmlValuesNode.AppendChild(xmlValueNode);
                        }
                        else
                        {
                            Trace.WriteLineIf(traceSwitch.TraceError, "Can not add value node for Text box. ","ERROR");
                            throw new Exception("Can not add value node for Text box. ");
                        }
                    }
                    else if (Type == ControlType.ComboBox)
                    {

                        // Items are written as value elements carrying the data attribute. No
                        // selected attribute is written.
                        foreach (ComboItem item in Items)
                        {
                            XmlElement xmlValueNode = xmlDataDoc.CreateElement("value");
                            XmlAttribute xmlDataAttr = xmlDataDoc.CreateAttribute("data");

                            if (xmlValueNode != null && xmlDataAttr != null)
                            {
                                xmlValueNode.InnerText = item.Name;
                                xmlDataAttr.Value = item.Value;
                                xmlValueNode.SetAttributeNode(xmlDataAttr);
                                xmlValuesNode.AppendChild(xmlValueNode);
                            }
                            else
                            {
                                Trace.WriteLineIf(traceSwitch.TraceError, "Can not add combo box item: " + item.Name,"ERROR");
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, "Can not Export data. " + ex.Message,"ERROR");
                    throw new Exception("Can not Export data. " + ex.Message);

                }
            }

            /// <summary>
            /// This method adds an appearnace of the corresponding field.
            /// </summary>
            /// <param name="fieldAppearance">the field appearnce to be added to the current field.</param>
            internal void AddAppearance(ACEFieldAppearance fieldAppearance)
            {
                _appearance.Add(fieldAppearance);
                fieldAppearance.SetFieldValues +=new ACEFieldAppearance.SetValuesDelegate(fieldAppearance_SetFieldValues);
            }

            /// <summary>
            /// This method fires when the GetFieldvalues(GetValueSetDelegate delegate) of the corresponding
            /// Mapping library is specified to be got back.
            /// </summary>
            /// <returns>returns a boolean on the success or failure of this operation.</returns>
            private bool fieldAppearance_SetFieldValues()
            {
                List<ComboItem> fieldValues = null;
                try
                {
                    // Without LoadValueSet the mapping library is never asked, and the caller does
                    // not reload the combo items.
                    if (LoadValueSet == true)
                    {
                        
                        if (GetFieldValueSet != null && GetFieldValueSet(this, _name, out fieldValues))
                        // PDF viewer event to get PDF values set (and its value to match the default value)
                        {
                            if (_type == ControlType.ComboBox)
                            {
                                _items = fieldValues;
                                foreach (ComboItem item in _items)
                                {
                                    // The current value is compared with the Value of each new
                                    // item, as the Value setter stores it. On a match the new list
                                    // is kept with the current value untouched.
                                    if (item.Value == _value) // based on Aceconvert, we set the default first value to the combo box. IF it's different, we want to set the current(whatever set) value.
                                    {
                                        // THis is to handle the problem of setting the default value even when the old value is valid in the updated combobox.
                                        return true;
                                    }
                                }
                                if (_items.Count != 0)
                                {
                                    // Only the index moves to the first item; the stored value
                                    // keeps its previous content.
                                    SelectedIndex = 0;
                                }
                            }
                            else if (_type == ControlType.TextBox)
                            {
                                // A text field takes the Value of the first supplied item. An
                                // empty list throws here, and the catch below turns that into
                                // false.
                                _value = fieldValues[0].Value;
                            }
                            return true;
                        }
                    }
                    return false;
                }
                catch ( System.Exception)
                {
                    return false;
                }
            }

            /// <summary>
            /// This method fires after navigation the section.
            /// </summary>
            internal void OnLinkClicked()
            {
                if (LinkClicked != null)
                    LinkClicked(this, EventArgs.Empty);
            }

        }
		#endregion
        #region Combo Item
        /// <summary>
        /// Object which is used to hold Combobox 
        /// items,with the name as its display name and value as its value
        /// </summary>
        public struct ComboItem
        {
            public string Name;
            public string Value;

            /// <summary>
            /// The first argument is the stored value and the second the display name. This is the
            /// reverse of the field order, so swapping the arguments swaps what is shown and what
            /// is saved.
            /// </summary>
            public ComboItem(string sValue, string sName)
            {
                this.Name = sName;
                this.Value = sValue;
            }

            /// <summary>
            /// Displays the combo items in the form of Name
            /// in the Combobox.
            /// The Combobox is set to display the Items list box 
            /// in the form of ValueMember member.
            /// To display the actual items in a particular way
            /// overwriting this function is an option
            /// </summary>
            /// <returns></returns>
            override public string ToString()
            {
                // The combo boxes show ToString of their items, so they display Name while
                // selection handlers store Value.
                return Name;
            }
        };
        #endregion
        #region Border Class
        /// <summary>
        /// Border class to which 
        /// holds the border color and border width of a field.
        /// THis class is in experimental phase and may
        /// be used depending upon the requirements
        /// </summary>
        public class Border
        {
            public int Width;
            public System.Drawing.Color BorderColor;
        }
        #endregion

        /// <summary>
        /// Returns true when fieldValues holds a value set for the named field; false leaves the
        /// control unchanged.
        /// </summary>
        public delegate bool GetValueSetDelegate(object sender, string sFieldName, out List<ComboItem> fieldValues);
	}
}
