using System.Collections.Specialized;

namespace Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling
{
	/// <summary>
	/// This class has variables that define how to publish an exception
    /// <catched>If no value is specified, mode will default to ON</catched>
	/// </summary>
	public class ExceptionConfigSettings
	{
		private string fileName;
		private Format exceptionFormat;

        /// <summary>
        /// Defaults to On so publishing stays enabled when the mode attribute is absent.
        /// </summary>
        private ModeType mode = ModeType.On;
        /// <summary>
        /// To enable or disable publishing of exceptions
        /// </summary>
        public ModeType Mode
        {
            get { return mode; }
            set { mode = value; }
        }

		/// <summary>
		/// Specifies the file where the published exception can go
		/// </summary>
		public string FileName
		{
			get { return fileName;}
			set { fileName = value;}
		}
		/// <summary>
		/// Specifies the format of the exception - Xml or Text
		/// </summary>
		public Format ExceptionFormat
		{
			get {return exceptionFormat;}
			set {exceptionFormat =value;}
		}

		/// <summary>
		/// Created empty so callers can add entries without a null check; the setter can still
		/// replace it with null.
		/// </summary>
		private NameValueCollection custExceptionFiles = new NameValueCollection();
		/// <summary>
		/// The name value collection of the exception id as the key and the exception file as the value
		/// </summary>
		public NameValueCollection CustomExceptionFiles
		{
			// Returns the live collection, so changes made through it affect these settings
			// directly.
			get { return custExceptionFiles; }
			set { custExceptionFiles = value; }
		}
	}
}
