#pragma warning disable 1591

namespace Agilent.Is.Ra.Ds.Loggers {
    using System.Xml.Serialization;

    // Types of the loggers' schema that Agilent.Is.Ra.Ds.Loggers.cs names but does not hold,
    // with only the members that file needs.

    /// <remarks>Base of every action; FileParseBaseType derives from it.</remarks>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    public abstract partial class ActionBaseType {
    }

    /// <remarks>Format of the input files (FileParseBaseType.InputFormat).</remarks>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    public partial class InputFormatType {
    }

    /// <remarks>How the input files are processed (FileParseBaseType.ProcessBy).</remarks>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    public partial class ProcessByType {
    }

    /// <remarks>One query of a FileParse document (the Queries/Query items).</remarks>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    public partial class QueryExType {
    }

    /// <remarks>FormatParms.RecordSeparator.</remarks>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    public partial class FormatParmsRecordSeparator {
    }

    /// <remarks>Return type of XmlPathToDiConverterType (default NotSpecified).</remarks>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    public enum ReturnTypeType {
        /// <summary>
        /// This is the only member, so it is also the value 0 that every field of this type starts
        /// with. XmlSerializer reads and writes it by its name. A document holding any other return
        /// type fails to deserialize with an InvalidOperationException; it is not ignored.
        /// </summary>
        NotSpecified,
    }

    /// <remarks>Return type attribute of DataItemBaseType.</remarks>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    public enum DataItemBaseTypeReturnType {
        /// <summary>
        /// The same rule as ReturnTypeType applies: the serialized text is the member name.
        /// AnonymousType=true makes this the attribute's inline schema type, so it is a separate
        /// enum from ReturnTypeType even though the names match. A cast between the two holds only
        /// while both keep NotSpecified at 0.
        /// </summary>
        NotSpecified,
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    public partial class FieldToDiConverterType : DataItemBaseType {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    public partial class DataItemType : DataItemBaseType {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    public partial class FileParseIntoDsXmlEventsType : FileParseBaseType {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    public partial class FileParseForTransformType : FileParseBaseType {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Agilent.com/Agilent.Is.Ra.Ds.Loggers")]
    public partial class FileParseForAxedaParseType : FileParseBaseType {
    }
}

#pragma warning restore 1591
