#pragma warning disable 1591

namespace Agilent.Is.Ra.Ds.Loggers {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FileParseIntoDsXmlEventsType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FileParseForCompatibilityType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FileParseIntoDsXmlType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FileParseForTransformType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FileParseForAxedaParseType))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    [System.Xml.Serialization.XmlRootAttribute("FileParse", Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers", IsNullable=false)]
    public abstract partial class FileParseBaseType : ActionBaseType {
        
        private InputFormatType inputFormatField;
        
        private string inputDirPathField;
        
        private PatternExType[] inputFileNamesField;
        
        private ProcessByType processByField;
        
        private bool deleteInputOnSuccessField;
        
        public FileParseBaseType() {
            this.deleteInputOnSuccessField = false;
        }
        
        public InputFormatType InputFormat {
            get {
                return this.inputFormatField;
            }
            set {
                this.inputFormatField = value;
            }
        }
        
        public string InputDirPath {
            get {
                return this.inputDirPathField;
            }
            set {
                this.inputDirPathField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("InputFileName", IsNullable=false)]
        public PatternExType[] InputFileNames {
            get {
                return this.inputFileNamesField;
            }
            set {
                this.inputFileNamesField = value;
            }
        }
        
        public ProcessByType ProcessBy {
            get {
                return this.processByField;
            }
            set {
                this.processByField = value;
            }
        }
        
        public bool DeleteInputOnSuccess {
            get {
                return this.deleteInputOnSuccessField;
            }
            set {
                this.deleteInputOnSuccessField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    [System.Xml.Serialization.XmlRootAttribute("FileParseForCompatibility", Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers", IsNullable=false)]
    public partial class FileParseForCompatibilityType : FileParseBaseType {
        
        private PatternExType[] versionsField;
        
        private QueryExType[] queriesField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Version", IsNullable=false)]
        public PatternExType[] Versions {
            get {
                return this.versionsField;
            }
            set {
                this.versionsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Query", IsNullable=false)]
        public QueryExType[] Queries {
            get {
                return this.queriesField;
            }
            set {
                this.queriesField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    [System.Xml.Serialization.XmlRootAttribute("Version", Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers", IsNullable=false)]
    public partial class PatternExType {
        
        private bool isRegexField;
        
        private string valueField;
        
        public PatternExType() {
            this.isRegexField = false;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool IsRegex {
            get {
                return this.isRegexField;
            }
            set {
                this.isRegexField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    public partial class LoggerType {
        
        private string nameField;
        
        private string descriptionField;
        
        private FileSpecExType specificationField;
        
        private LoggerTypeFamily[] familiesField;
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        public FileSpecExType Specification {
            get {
                return this.specificationField;
            }
            set {
                this.specificationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Family", IsNullable=false)]
        public LoggerTypeFamily[] Families {
            get {
                return this.familiesField;
            }
            set {
                this.familiesField = value;
            }
        }

        public override string ToString()
        {
            return this.nameField ?? string.Empty;
        }

        public override bool Equals(object obj)
        {
            var retval = false;
            try
            {
                if (obj == null)
                    return false; // objects are not equal since the true object is not null.
                if (object.ReferenceEquals(this, obj))
                    return true; // the same object is equal to itself, even without a name.
                if (this.GetType() != obj.GetType())
                    return false; // the objects are not equal since they are not the same type.
                // the objects are of the same type
                var rhs = obj as LoggerType;
                if (string.IsNullOrEmpty(this.Name) == false && string.IsNullOrEmpty(rhs.Name) == false)
                    retval = this.Name.Equals(rhs.Name, System.StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                // do not log since we have no logging object!!! In any case, just ensure that the function does not throw the exception
            }
            return retval;
        }

	}

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    public partial class FileSpecExType {
        
        private string dirPathField;
        
        private string fileNameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DirPath {
            get {
                return this.dirPathField;
            }
            set {
                this.dirPathField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FileName {
            get {
                return this.fileNameField;
            }
            set {
                this.fileNameField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    public partial class LoggerTypeFamily {
        
        private string[] systemsField;
        
        private string nameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("System", IsNullable=false)]
        public string[] Systems {
            get {
                return this.systemsField;
            }
            set {
                this.systemsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    public partial class OutputTplType {
        
        private int codepageField;
        
        private bool codepageFieldSpecified;
        
        private int fileModeField;
        
        private bool fileModeFieldSpecified;
        
        private bool noEmptyFieldField;
        
        private bool noEmptyFieldFieldSpecified;
        
        private int oCodepageField;
        
        private bool oCodepageFieldSpecified;
        
        private string tplField;
        
        private string tplFooterField;
        
        private string tplHeaderField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int codepage {
            get {
                return this.codepageField;
            }
            set {
                this.codepageField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool codepageSpecified {
            get {
                return this.codepageFieldSpecified;
            }
            set {
                this.codepageFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int fileMode {
            get {
                return this.fileModeField;
            }
            set {
                this.fileModeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fileModeSpecified {
            get {
                return this.fileModeFieldSpecified;
            }
            set {
                this.fileModeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool noEmptyField {
            get {
                return this.noEmptyFieldField;
            }
            set {
                this.noEmptyFieldField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool noEmptyFieldSpecified {
            get {
                return this.noEmptyFieldFieldSpecified;
            }
            set {
                this.noEmptyFieldFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int oCodepage {
            get {
                return this.oCodepageField;
            }
            set {
                this.oCodepageField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool oCodepageSpecified {
            get {
                return this.oCodepageFieldSpecified;
            }
            set {
                this.oCodepageFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string tpl {
            get {
                return this.tplField;
            }
            set {
                this.tplField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string tplFooter {
            get {
                return this.tplFooterField;
            }
            set {
                this.tplFooterField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string tplHeader {
            get {
                return this.tplHeaderField;
            }
            set {
                this.tplHeaderField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    public partial class OutputXmlType {
        
        private int codepageField;
        
        private bool codepageFieldSpecified;
        
        private bool compactField;
        
        private bool compactFieldSpecified;
        
        private string fieldNameField;
        
        private int fileModeField;
        
        private bool fileModeFieldSpecified;
        
        private bool noEmptyFieldField;
        
        private bool noEmptyFieldFieldSpecified;
        
        private int oCodepageField;
        
        private bool oCodepageFieldSpecified;
        
        private string rootNameField;
        
        private string rowNameField;
        
        private int schemaTypeField;
        
        private bool schemaTypeFieldSpecified;
        
        private bool standAloneField;
        
        private bool standAloneFieldSpecified;
        
        private int structureField;
        
        private bool structureFieldSpecified;
        
        private string xslLinkField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int codepage {
            get {
                return this.codepageField;
            }
            set {
                this.codepageField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool codepageSpecified {
            get {
                return this.codepageFieldSpecified;
            }
            set {
                this.codepageFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool compact {
            get {
                return this.compactField;
            }
            set {
                this.compactField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool compactSpecified {
            get {
                return this.compactFieldSpecified;
            }
            set {
                this.compactFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string fieldName {
            get {
                return this.fieldNameField;
            }
            set {
                this.fieldNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int fileMode {
            get {
                return this.fileModeField;
            }
            set {
                this.fileModeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fileModeSpecified {
            get {
                return this.fileModeFieldSpecified;
            }
            set {
                this.fileModeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool noEmptyField {
            get {
                return this.noEmptyFieldField;
            }
            set {
                this.noEmptyFieldField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool noEmptyFieldSpecified {
            get {
                return this.noEmptyFieldFieldSpecified;
            }
            set {
                this.noEmptyFieldFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int oCodepage {
            get {
                return this.oCodepageField;
            }
            set {
                this.oCodepageField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool oCodepageSpecified {
            get {
                return this.oCodepageFieldSpecified;
            }
            set {
                this.oCodepageFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string rootName {
            get {
                return this.rootNameField;
            }
            set {
                this.rootNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string rowName {
            get {
                return this.rowNameField;
            }
            set {
                this.rowNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int schemaType {
            get {
                return this.schemaTypeField;
            }
            set {
                this.schemaTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool schemaTypeSpecified {
            get {
                return this.schemaTypeFieldSpecified;
            }
            set {
                this.schemaTypeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool standAlone {
            get {
                return this.standAloneField;
            }
            set {
                this.standAloneField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool standAloneSpecified {
            get {
                return this.standAloneFieldSpecified;
            }
            set {
                this.standAloneFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int structure {
            get {
                return this.structureField;
            }
            set {
                this.structureField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool structureSpecified {
            get {
                return this.structureFieldSpecified;
            }
            set {
                this.structureFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string xslLink {
            get {
                return this.xslLinkField;
            }
            set {
                this.xslLinkField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    public partial class InputXmlType {
        
        private string fModeField;
        
        private string fNamesField;
        
        private string iTsFormatField;
        
        private string rootXPathField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string fMode {
            get {
                return this.fModeField;
            }
            set {
                this.fModeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string fNames {
            get {
                return this.fNamesField;
            }
            set {
                this.fNamesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string iTsFormat {
            get {
                return this.iTsFormatField;
            }
            set {
                this.iTsFormatField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string rootXPath {
            get {
                return this.rootXPathField;
            }
            set {
                this.rootXPathField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    public partial class InputTextLineType {
        
        private int codepageField;
        
        private bool codepageFieldSpecified;
        
        private string iCheckpointField;
        
        private int iCodepageField;
        
        private bool iCodepageFieldSpecified;
        
        private int recurseField;
        
        private bool recurseFieldSpecified;
        
        private bool splitLongLinesField;
        
        private bool splitLongLinesFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int codepage {
            get {
                return this.codepageField;
            }
            set {
                this.codepageField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool codepageSpecified {
            get {
                return this.codepageFieldSpecified;
            }
            set {
                this.codepageFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string iCheckpoint {
            get {
                return this.iCheckpointField;
            }
            set {
                this.iCheckpointField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int iCodepage {
            get {
                return this.iCodepageField;
            }
            set {
                this.iCodepageField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool iCodepageSpecified {
            get {
                return this.iCodepageFieldSpecified;
            }
            set {
                this.iCodepageFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int recurse {
            get {
                return this.recurseField;
            }
            set {
                this.recurseField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool recurseSpecified {
            get {
                return this.recurseFieldSpecified;
            }
            set {
                this.recurseFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool splitLongLines {
            get {
                return this.splitLongLinesField;
            }
            set {
                this.splitLongLinesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool splitLongLinesSpecified {
            get {
                return this.splitLongLinesFieldSpecified;
            }
            set {
                this.splitLongLinesFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    public partial class InputCsvType {
        
        private int codepageField;
        
        private bool codepageFieldSpecified;
        
        private string commentField;
        
        private int detectTypesLinesField;
        
        private bool detectTypesLinesFieldSpecified;
        
        private int dtLinesField;
        
        private bool dtLinesFieldSpecified;
        
        private bool fixedFieldsField;
        
        private bool fixedFieldsFieldSpecified;
        
        private string headerFileField;
        
        private bool headerRowField;
        
        private bool headerRowFieldSpecified;
        
        private string iCheckpointField;
        
        private int iCodepageField;
        
        private bool iCodepageFieldSpecified;
        
        private string iDQuotesField;
        
        private string iHeaderFileField;
        
        private string iTsFormatField;
        
        private int nFieldsField;
        
        private bool nFieldsFieldSpecified;
        
        private int nSkipLinesField;
        
        private bool nSkipLinesFieldSpecified;
        
        private string timestampFormatField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int codepage {
            get {
                return this.codepageField;
            }
            set {
                this.codepageField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool codepageSpecified {
            get {
                return this.codepageFieldSpecified;
            }
            set {
                this.codepageFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int detectTypesLines {
            get {
                return this.detectTypesLinesField;
            }
            set {
                this.detectTypesLinesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool detectTypesLinesSpecified {
            get {
                return this.detectTypesLinesFieldSpecified;
            }
            set {
                this.detectTypesLinesFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int dtLines {
            get {
                return this.dtLinesField;
            }
            set {
                this.dtLinesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dtLinesSpecified {
            get {
                return this.dtLinesFieldSpecified;
            }
            set {
                this.dtLinesFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool fixedFields {
            get {
                return this.fixedFieldsField;
            }
            set {
                this.fixedFieldsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fixedFieldsSpecified {
            get {
                return this.fixedFieldsFieldSpecified;
            }
            set {
                this.fixedFieldsFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string headerFile {
            get {
                return this.headerFileField;
            }
            set {
                this.headerFileField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool headerRow {
            get {
                return this.headerRowField;
            }
            set {
                this.headerRowField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool headerRowSpecified {
            get {
                return this.headerRowFieldSpecified;
            }
            set {
                this.headerRowFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string iCheckpoint {
            get {
                return this.iCheckpointField;
            }
            set {
                this.iCheckpointField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int iCodepage {
            get {
                return this.iCodepageField;
            }
            set {
                this.iCodepageField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool iCodepageSpecified {
            get {
                return this.iCodepageFieldSpecified;
            }
            set {
                this.iCodepageFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string iDQuotes {
            get {
                return this.iDQuotesField;
            }
            set {
                this.iDQuotesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string iHeaderFile {
            get {
                return this.iHeaderFileField;
            }
            set {
                this.iHeaderFileField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string iTsFormat {
            get {
                return this.iTsFormatField;
            }
            set {
                this.iTsFormatField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int nFields {
            get {
                return this.nFieldsField;
            }
            set {
                this.nFieldsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool nFieldsSpecified {
            get {
                return this.nFieldsFieldSpecified;
            }
            set {
                this.nFieldsFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int nSkipLines {
            get {
                return this.nSkipLinesField;
            }
            set {
                this.nSkipLinesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool nSkipLinesSpecified {
            get {
                return this.nSkipLinesFieldSpecified;
            }
            set {
                this.nSkipLinesFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string timestampFormat {
            get {
                return this.timestampFormatField;
            }
            set {
                this.timestampFormatField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    public partial class ModelType {
        
        private string valueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    public partial class FormatParms {
        
        private FileSpecType templateFileField;
        
        private FormatParmsRecordSeparator recordSeparatorField;
        
        private string fieldSeparatorField;
        
        /// <remarks/>
        public FileSpecType TemplateFile {
            get {
                return this.templateFileField;
            }
            set {
                this.templateFileField = value;
            }
        }
        
        /// <remarks/>
        public FormatParmsRecordSeparator RecordSeparator {
            get {
                return this.recordSeparatorField;
            }
            set {
                this.recordSeparatorField = value;
            }
        }
        
        /// <remarks/>
        public string FieldSeparator {
            get {
                return this.fieldSeparatorField;
            }
            set {
                this.fieldSeparatorField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    public partial class FileSpecType {
        
        private string fileNameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FileName {
            get {
                return this.fileNameField;
            }
            set {
                this.fileNameField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    public partial class XmlPathToDiConverterType {
        
        private string xPathField;
        
        private string dataItemNameField;
        
        private ReturnTypeType returnTypeField;
        
        public XmlPathToDiConverterType() {
            this.returnTypeField = ReturnTypeType.NotSpecified;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string XPath {
            get {
                return this.xPathField;
            }
            set {
                this.xPathField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DataItemName {
            get {
                return this.dataItemNameField;
            }
            set {
                this.dataItemNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(ReturnTypeType.NotSpecified)]
        public ReturnTypeType ReturnType {
            get {
                return this.returnTypeField;
            }
            set {
                this.returnTypeField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FieldToDiConverterType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DataItemType))]
    public partial class DataItemBaseType {
        
        private string dataItemNameField;
        
        private DataItemBaseTypeReturnType returnTypeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DataItemName {
            get {
                return this.dataItemNameField;
            }
            set {
                this.dataItemNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public DataItemBaseTypeReturnType ReturnType {
            get {
                return this.returnTypeField;
            }
            set {
                this.returnTypeField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    public partial class FileParseIntoDsXmlType : FileParseBaseType {

        private ViTimeStampType viTimeStampField;

        private QueryExType[] queriesField;

        /// <remarks/>
        public ViTimeStampType ViTimeStamp {
            get {
                return this.viTimeStampField;
            }
            set {
                this.viTimeStampField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Query", IsNullable=false)]
        public QueryExType[] Queries {
            get {
                return this.queriesField;
            }
            set {
                this.queriesField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers", IsNullable=false)]
    public partial class FileParseIntoDsXml : FileParseIntoDsXmlType
    {
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    [System.Xml.Serialization.XmlRootAttribute("ViTimeStamp", Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers", IsNullable=false)]
    public partial class ViTimeStampType {
        
        private object itemField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Now", typeof(object))]
        [System.Xml.Serialization.XmlElementAttribute("ReferenceFile", typeof(FileSpecExType))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }
}

#pragma warning restore 1591
