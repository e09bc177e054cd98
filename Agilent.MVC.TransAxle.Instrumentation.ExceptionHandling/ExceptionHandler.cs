namespace Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using System.Reflection;
	using System.Diagnostics;
	using System.Windows.Forms;
	using System.Text;
	using System.Xml;
	using System.IO;
	using System.Threading;
	using System.Security.Principal;
	using System.Configuration;

    /// <summary>
    /// Summary description for ExceptionHandler.
    /// </summary>
    public class ExceptionHandler
    {
        /// <summary>
        /// Private constructor
        /// </summary>
        private ExceptionHandler()
        {
        }

        public static event ExceptionRaisedEventHandler ExceptionRaised;

        /// <summary>
        /// Registers the handlers for unhandled exceptions of the application domain and the UI thread
        /// </summary>
        public static void HandleExceptions()
        {
            // Removing before adding keeps one registration, so calling HandleExceptions more than
            // once does not log or show the dialog more than once for each error.
            AppDomain.CurrentDomain.UnhandledException -= new UnhandledExceptionEventHandler(unhandledExceptionEventHandler);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(unhandledExceptionEventHandler);
            
            Application.ThreadException -= new ThreadExceptionEventHandler(threadExceptionEventHandler);
            Application.ThreadException += new ThreadExceptionEventHandler(threadExceptionEventHandler);
        }

		/// <summary>
		/// A centralized exception publisher and logger
		/// </summary>
		/// <param name="exception">The exception object</param>
		public static void Publish(Exception exception)
		{
			try
			{
				// Captured here because GetCallingAssembly inside the shared private overload
				// would return this assembly; GetSystemStateInformation reads this field and then
				// clears it.
				callingAssembly = Assembly.GetCallingAssembly();
				Publish(exception,null,false,MessageBoxButtons.OK);
			}
			catch(Exception ex)
			{
				Trace.WriteLine(ex.Message);
			}
		}

		/// <summary>
		/// A centralized exception publisher and logger
		/// </summary>
		/// <param name="exception">The exception object</param>
		/// <param name="additionalInformation">Any additional information to log with the exception</param>
		public static void Publish(Exception exception,NameValueCollection additionalInformation)
		{
			try
			{
				callingAssembly = Assembly.GetCallingAssembly();
				Publish(exception,additionalInformation,false,MessageBoxButtons.OK);
			}
			catch(Exception ex)
			{
				Trace.WriteLine(ex.Message);
			}
		}
		
		/// <summary>
		/// A centralized exception publisher and logger
		/// </summary>
		/// <param name="exception">The exception object</param>
		/// <param name="buttonType">What kind of buttons to show in the message dialog box</param>
		/// <returns>Dialog result</returns>
		public static DialogResult Publish(Exception exception,MessageBoxButtons buttonType)
		{
			try
			{
				callingAssembly = Assembly.GetCallingAssembly();
				return Publish(exception,null,true,buttonType);
			}
			catch(Exception ex)
			{
				Trace.WriteLine(ex.Message);
				return DialogResult.OK;
			}
		}

		/// <summary>
		/// A centralized exception publisher and logger
		/// </summary>
		/// <param name="exception">The exception object</param>
		/// <param name="additionalInformation">Any additional information to log with the exception</param>
		/// <param name="buttonType">What kind of buttons to show in the message dialog box</param>
		/// <returns></returns>
		private static DialogResult Publish(Exception exception,NameValueCollection additionalInformation,MessageBoxButtons buttonType)
		{
			try
			{
				callingAssembly = Assembly.GetCallingAssembly();
				return Publish(exception,additionalInformation,true,buttonType);
			}
			catch(Exception ex)
			{
				Trace.WriteLine(ex.Message);
				return DialogResult.OK;
			}
		}

        /// <summary>
        /// A centralized exception publisher and logger
        /// </summary>
        /// <param name="section">The custom exception section file index</param>
        /// <param name="exceptionId">The custom exception id</param>
		public static void Publish(int section,int exceptionId)
		{
			try
			{
				callingAssembly = Assembly.GetCallingAssembly();
				Publish(section, exceptionId,null,false,MessageBoxButtons.OK);
			}
			catch(Exception ex)
			{
				Trace.WriteLine(ex.Message);
			}
		}
        /// <summary>
        /// A centralized exception publisher and logger
        /// </summary>
        /// <param name="section">The custom exception section file index</param>
        /// <param name="exceptionId">The custom exception id</param>
        /// <param name="additionalInformation">Any additional information to log with the exception</param>
        public static void Publish(int section, int exceptionId, NameValueCollection additionalInformation)
        {
			try
			{
				callingAssembly = Assembly.GetCallingAssembly();
				Publish(section,exceptionId,additionalInformation,false,MessageBoxButtons.OK);
			}
			catch(Exception ex)
			{
				Trace.WriteLine(ex.Message);
			}
        }

        /// <summary>
        /// A centralized exception publisher and logger
        /// </summary>
        /// <param name="section">The custom exception section file index</param>
        /// <param name="exceptionId">The custom exception id</param>
        /// <param name="buttonType">What kind of buttons to show in the message dialog box</param>
        /// <returns>The dialogresult</returns>
        public static DialogResult Publish(int section, int exceptionId, MessageBoxButtons buttonType)
        {
			try
			{
				callingAssembly = Assembly.GetCallingAssembly();
				return Publish(section,exceptionId,null,true,buttonType);
			}
			catch(Exception ex)
			{
				Trace.WriteLine(ex.Message);
				return DialogResult.OK;
			}
        }

        /// <summary>
        /// A centralized exception publisher and logger
        /// </summary>
        /// <param name="section">The custom exception section file index</param>
        /// <param name="exceptionId">The custom exception id</param>
        /// <param name="additionalInformation">Any additional information to log with the exception</param>
        /// <param name="buttonType">What kind of buttons to show in the message dialog box</param>
        /// <returns>The dialog result</returns>
        public static DialogResult Publish(int section, int exceptionId, NameValueCollection additionalInformation, MessageBoxButtons buttonType)
        {
			try
			{
				callingAssembly = Assembly.GetCallingAssembly();
				return Publish(section,exceptionId,additionalInformation,true,buttonType);
			}
			catch(Exception ex)
			{
				Trace.WriteLine(ex.Message);
				return DialogResult.OK;
			}
        }

        /// <summary>
        /// Held in static fields so the same delegate instances are removed and added again, which
        /// lets the "-=" in HandleExceptions find the earlier registration.
        /// </summary>
        private static UnhandledExceptionEventHandler unhandledExceptionEventHandler = new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

        private static ThreadExceptionEventHandler threadExceptionEventHandler = new ThreadExceptionEventHandler(Application_ThreadException);
        
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed as object; this cast assumes it holds an Exception.
            Exception ex = (Exception)e.ExceptionObject;
            // Inside an event callback this is the assembly that raised the event, not application
            // code.
            callingAssembly = Assembly.GetCallingAssembly();
              
                Trace.WriteLine("ERROR: An unhandled exception occured " + ex.Message);

				// Errors whose Source contains "Infragistics2" are logged without the dialog; all
				// others show it, and so do those without a Source.
				if(ex.Source != null && ex.Source.Contains("Infragistics2"))
					Publish(ex,null,false,MessageBoxButtons.OK);		
				else
					Publish(ex,null,true,MessageBoxButtons.OK);
    
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
			Exception ex = e.Exception;
			callingAssembly = Assembly.GetCallingAssembly();

		    Trace.WriteLine("An unhandled thread exception occured " + ex.Message,"ERROR");

			// Same rule as the AppDomain handler: "Infragistics2" errors are logged only, others
			// are logged and shown.
			if(ex.Source != null && ex.Source.Contains("Infragistics2"))
				Publish(ex,null,false,MessageBoxButtons.OK);		
			else
				Publish(ex,null,true,MessageBoxButtons.OK);

        }

		/// <summary>
		/// A centralized exception publisher and logger
		/// </summary>
		/// <param name="section">The custom exception section file index</param>
		/// <param name="exceptionId">The custom exception id</param>
		/// <param name="additionalInformation">Any additional information to log with the exception</param>
		/// <param name="showUI">A flag for showing the user interface of the error dialog</param>
		/// <param name="buttonType">What kind of buttons to show in the message dialog box</param>
		/// <returns>The dialog result</returns>
		private static DialogResult Publish(int section, int exceptionId, NameValueCollection additionalInformation, bool showUI,MessageBoxButtons buttonType)
		{
			// Get the configsettings object.
			ExceptionConfigSettings mConfigSettings = (ExceptionConfigSettings)ConfigurationSettings.GetConfig("exceptionManagement");
			if(mConfigSettings == null)
			{
				Trace.WriteLine("Failed to get the configuration section for exception handler");	
				return DialogResult.OK;
			}


			// The section number is used as a string key, so section 3 looks up "3". When there is
			// no entry, or the id is not found, nothing is logged and OK is returned.
			if(mConfigSettings.CustomExceptionFiles[section.ToString()] != null)
			{
				CustomException customException;
				CustomExceptionHandler ceh = new CustomExceptionHandler(mConfigSettings.CustomExceptionFiles[section.ToString()]);
				if(ceh.GetCustomException(exceptionId,out customException))
				{
					if(customException == null)
					{
						Trace.WriteLine("Failed to get the configuration section for exception handler");	
						return DialogResult.OK;
					}

					// With Mode Off the format becomes Text, and PublishToText writes the file
					// only when Mode is On, so the entry only reaches Trace. This changes the
					// config object that GetConfig returned.
					if(mConfigSettings.Mode == ModeType.Off)
					{
						Trace.WriteLine("Exception Handling Turned Off");
						mConfigSettings.ExceptionFormat = Format.Text;
					}

					if(mConfigSettings.ExceptionFormat == Format.Xml)
					{
						// Relies on CustomException deriving from Exception. GetExceptionDetails
						// then logs only its Name and Details.
						PublishToXML(customException,additionalInformation,mConfigSettings);
					}
					else
					{
						PublishToText(customException,additionalInformation,mConfigSettings);
					}

					if(showUI)
					{
						string log = CreateLog(customException,additionalInformation);

						DialogBox oDBox = new DialogBox();
						oDBox.Cause = customException.Details;
						oDBox.Resolution = customException.Resolution;
						oDBox.Details = log;
						oDBox.TypeOfButtons = buttonType;
						oDBox.Text = customException.Name;
						// The dialog is modal, so this call blocks until the user closes it, and
						// its result goes back to the caller.
						return oDBox.ShowDialog();
					}
				}
			}

			return DialogResult.OK;
		}

		/// <summary>
		/// A centralized exception publisher and logger
		/// </summary>
		/// <param name="exception">The exception object</param>
		/// <param name="additionalInformation">Any additional information to log with the exception</param>
		/// <param name="showUI">A flag for showing the user interface of the error dialog</param>
		/// <param name="buttonType">What kind of buttons to show in the message dialog box</param>
		/// <returns></returns>
		private static DialogResult Publish(Exception exception,NameValueCollection additionalInformation, bool showUI,MessageBoxButtons buttonType)
		{
			// Subscribers are told before the config check, so they hear about every error even
			// when the config section is missing.
			if(ExceptionRaised != null)
			{
				ExceptionRaised(exception);
			}

            // Get the configsettings object.
            ExceptionConfigSettings mConfigSettings = (ExceptionConfigSettings)ConfigurationSettings.GetConfig("exceptionManagement");
            if (mConfigSettings == null)
            {
                Trace.WriteLine("Failed to get the configuration section for exception handler");
                return DialogResult.OK;
            }

			// Mode Off makes the format Text, so no XML file is written and PublishToText sends
			// the entry only to Trace.
			if(mConfigSettings.Mode == ModeType.Off)
			{
				Trace.WriteLine("Exception Handling Turned Off");
				mConfigSettings.ExceptionFormat = Format.Text;
			}

            

			if(mConfigSettings.ExceptionFormat == Format.Xml)
			{
				PublishToXML(exception,additionalInformation,mConfigSettings);
			}
			else
			{
				PublishToText(exception,additionalInformation,mConfigSettings);
			}

			if(showUI)
			{
				string log = CreateLog(exception,additionalInformation);

				DialogBox oDBox = new DialogBox();
				oDBox.Cause = exception.Message;
				oDBox.Resolution = "";
				oDBox.Details = log;
				oDBox.TypeOfButtons = buttonType;
				oDBox.Text = "Exception Occured";
				return oDBox.ShowDialog();
			}


			return DialogResult.OK;
		}

		/// <summary>
		/// Publish the exception object to a xml file
		/// </summary>
		/// <param name="exception">The exception object</param>
		/// <param name="additionalInformation">Any additional information to log with the exception</param>
		/// <param name="configSettings">The configuration properties</param>
		private static void PublishToXML(Exception exception,NameValueCollection additionalInformation,ExceptionConfigSettings configSettings)
		{
			XmlDocument document = SerializeToXML(exception,additionalInformation);

			XmlDocument newdoc = new XmlDocument();

			// The whole log file is loaded and saved again for each entry, so the time taken grows
			// with the file size. A file that exists but is not valid XML makes Load throw.
			if(File.Exists(configSettings.FileName))
			{
				newdoc.Load(configSettings.FileName);
			}

			// This covers a missing or empty file by starting a new document with a single <root>
			// element.
			if(newdoc.DocumentElement == null)
			{
				newdoc.LoadXml("<?xml version='1.0'?><root></root>");
			}

			// The node has to be imported first, because a node from another XmlDocument cannot be
			// appended directly.
			XmlNode node = newdoc.ImportNode(document.DocumentElement,true);
			newdoc.DocumentElement.AppendChild(node);

			newdoc.Save(configSettings.FileName);

			Trace.WriteLine(document.OuterXml);

		}

		/// <summary>
		/// Publish the exception object to a text file
		/// </summary>
		/// <param name="exception">The exception object</param>
		/// <param name="additionalInformation">Any additional information to log with the exception</param>
		/// <param name="configSettings">The configuration properties</param>
		private static void PublishToText(Exception exception,NameValueCollection additionalInformation,ExceptionConfigSettings configSettings)
		{
			string log = CreateLog(exception,additionalInformation);
			// The file is written only when Mode is On. The Trace output below is always written.
			if(configSettings.Mode == ModeType.On)
			{
				StreamWriter streamWriter = new StreamWriter(configSettings.FileName,true);
				// A constructor never returns null, so this check is never true; a file that
				// cannot be opened throws instead.
				if(streamWriter == null)
				{
					Trace.WriteLine("Failed to create the file " + configSettings.FileName);
					return;
				}
				streamWriter.WriteLine(new string('*',100) + Environment.NewLine);
				streamWriter.WriteLine(log);
				streamWriter.WriteLine(new string('*',100) + Environment.NewLine);
				streamWriter.Close();
			}
			
			Trace.WriteLine(log);
		}

		/// <summary>
		/// The various state informations collected at the time of exception
		/// </summary>
		/// <returns>State information</returns>
		private static NameValueCollection GetSystemStateInformation()
		{
			NameValueCollection systemInformation = new NameValueCollection();
			string info = "";	

			info = DateTime.Now.ToString();
			systemInformation.Add("DateTime",info);
			
			info = Environment.MachineName;
			systemInformation.Add("MachineName",info);

			info = WindowsIdentity.GetCurrent().Name;
			systemInformation.Add("UserName",info);

			info = AppDomain.CurrentDomain.FriendlyName;
			systemInformation.Add("ApplicationDomain",info);

			info = AppDomain.GetCurrentThreadId().ToString();
			systemInformation.Add("ThreadIdentity",info);

			// Every Publish overload sets callingAssembly just before this call. Clearing it here
			// stops a later entry from picking up a stale value. The field is per thread, so calls
			// on different threads keep their own value.
			if(callingAssembly != null)
			{
				systemInformation.Add("CallingAssemblyCodebase",callingAssembly.CodeBase);
				systemInformation.Add("CallingAssemblyName",callingAssembly.FullName);
				systemInformation.Add("CallingAssemblyVersion",callingAssembly.GetName().Version.ToString());
				callingAssembly = null;
			}

			Assembly assembly = Assembly.GetEntryAssembly();
			if(assembly != null)
			{
				systemInformation.Add("EntryAssemblyCodebase",assembly.CodeBase);
				systemInformation.Add("EntryAssemblyName",assembly.FullName);
				systemInformation.Add("EntryAssemblyVersion",assembly.GetName().Version.ToString());
			}

			return systemInformation;
		}

		/// <summary>
		/// The exception details collected
		/// </summary>
		/// <param name="exception">The exception object</param>
		/// <returns>Collection of exception details</returns>
		private static NameValueCollection GetExceptionDetails(Exception exception)
		{
			if(exception == null)
				return null;

			NameValueCollection exceptionDetails = new NameValueCollection();
			// A CustomException, or a type derived from it, logs its Name and Details; any other
			// exception logs its Type, Message, Source, TargetSite and StackTrace.
			if(!(exception is CustomException))
			{
				exceptionDetails.Add("Type",exception.GetType().ToString());
				exceptionDetails.Add("Message",exception.Message);
				if(exception.Source != null)
				{
					exceptionDetails.Add("Source",exception.Source);
				}
				if(exception.TargetSite != null)
				{
					exceptionDetails.Add("TargetSite",exception.TargetSite.ToString());
				}
				if(exception.StackTrace != null)
				{
					exceptionDetails.Add("StackTrace",exception.StackTrace);
				}
			}
			else
			{
				CustomException customException = (CustomException)exception;

				exceptionDetails.Add("Name",customException.Name);
				exceptionDetails.Add("Details",customException.Details);
				
			}

			return exceptionDetails;
		}

		/// <summary>
		/// The complete exception log collection
		/// </summary>
		/// <param name="exception">The exception object</param>
		/// <param name="additionalInformation">Any additional information to log with the exception</param>
		/// <returns>a xml document with the collection of exception information</returns>
		private static XmlDocument SerializeToXML(Exception exception,NameValueCollection additionalInformation)
		{
			XmlDocument document = new XmlDocument();
			StringWriter stringWriter = new StringWriter();
			XmlTextWriter textWriter = new XmlTextWriter(stringWriter);

			textWriter.Formatting = Formatting.Indented;
			textWriter.Indentation = 4;

			textWriter.WriteStartDocument(true);

			textWriter.WriteStartElement("exception_details");

			NameValueCollection systemState = GetSystemStateInformation();
			if(systemState != null)
			{
				textWriter.WriteStartElement("system_state_information");
				foreach(string key in systemState.Keys)
				{
					textWriter.WriteElementString(key,systemState[key]);
				}
				textWriter.WriteEndElement();
			}

			if(additionalInformation != null)
			{
				textWriter.WriteStartElement("additional_information");
				foreach(string key in additionalInformation.Keys)
				{
					textWriter.WriteElementString(key,additionalInformation[key]);
				}
				textWriter.WriteEndElement();
			}

			systemState = GetStackTrace();
			if(systemState != null)
			{
				textWriter.WriteStartElement("stack_trace");
				foreach(string key in systemState.Keys)
				{
					textWriter.WriteElementString(key,systemState[key]);
				}
				textWriter.WriteEndElement();
			}

			Exception currentexception = exception;
					
			if(currentexception != null)
			{
				textWriter.WriteStartElement("exceptions");
				while(currentexception != null)
				{
					NameValueCollection exceptionDetails = GetExceptionDetails(currentexception);
					if(exceptionDetails != null)
					{
						textWriter.WriteStartElement("exception");
				
						foreach(string key in exceptionDetails.Keys)
						{
							textWriter.WriteElementString(key,exceptionDetails[key]);
						}

						textWriter.WriteEndElement();
					}
					currentexception = currentexception.InnerException;
				}
				textWriter.WriteEndElement();
			}

			textWriter.WriteEndElement();

			textWriter.WriteEndDocument();

			textWriter.Close();

			document.LoadXml(stringWriter.ToString());

			return document;
		}

		/// <summary>
		/// The stack trace collected at the time of the exception
		/// </summary>
		/// <returns>An collection of the stack trace</returns>
		private static NameValueCollection GetStackTrace()
		{
			NameValueCollection stackTrace = new NameValueCollection();
			
			// The stack is captured here, at logging time, not from the exception, so it shows the
			// path into the logger rather than where the error was thrown.
			StackTrace trace = new StackTrace(Thread.CurrentThread,true);
			for(int i = 0; i < trace.FrameCount; i++)
			{
				StringBuilder currentTrace = new StringBuilder();
				StackFrame currentFrame = trace.GetFrame(i);
				MethodBase method = currentFrame.GetMethod();

				// Frames from types whose full name contains "ExceptionHandling" or "System", and
				// frames of methods without a type (dynamic methods), are skipped. Keys keep the
				// original frame index, so they can have gaps, for example Method3, Method7.
				if(method.ReflectedType == null || method.ReflectedType.FullName.IndexOf("ExceptionHandling") > -1 || method.ReflectedType.FullName.IndexOf("System") > -1)
				{
				}
				else
				{
					currentTrace.Append(method.ReflectedType + "." + method.Name + " in ");
					// File names and line numbers appear only when PDB files are present;
					// otherwise the name is empty and the line number is 0.
					currentTrace.Append(currentFrame.GetFileName() + " :line " + currentFrame.GetFileLineNumber());
					stackTrace.Add("Method" + i.ToString(),currentTrace.ToString());
				}

				
			}

			return stackTrace;
		}

		/// <summary>
		/// The complete exception log created
		/// </summary>
		/// <param name="exception">the exception object</param>
		/// <param name="additionalInformation">Any additional information to log with the exception</param>
		/// <returns>The complete exception log</returns>
		private static string CreateLog(Exception exception,NameValueCollection additionalInformation)
		{
			StringBuilder exceptionLog = new StringBuilder();
			exceptionLog.Append(Environment.NewLine);

			NameValueCollection systemState = GetSystemStateInformation();
			if(systemState != null)
			{
				exceptionLog.Append("System State Information" + Environment.NewLine + Environment.NewLine);
				foreach(string key in systemState.Keys)
				{
					exceptionLog.Append("\t" + key + "\t:\t" + systemState[key] + Environment.NewLine);
				}
				exceptionLog.Append(Environment.NewLine);
			}

			systemState = GetStackTrace();
			if(systemState != null)
			{
				exceptionLog.Append("------Stack Trace-----" + Environment.NewLine + Environment.NewLine);
				foreach(string key in systemState.Keys)
				{
					exceptionLog.Append("\t" + systemState[key] + Environment.NewLine);
				}
				exceptionLog.Append(Environment.NewLine);
			}

			exceptionLog.Append("Exception Information " + Environment.NewLine + Environment.NewLine);
			if(additionalInformation != null)
			{
				exceptionLog.Append("Additional Information " + Environment.NewLine);
				foreach(string key in additionalInformation.Keys)
				{
					exceptionLog.Append("\t" + key + "\t:\t" + additionalInformation[key] + Environment.NewLine);
				}
				exceptionLog.Append(Environment.NewLine);
			}

			Exception currentexception = exception;
			// With a null exception, a fixed note is written in place of the exception chain.
			if(exception == null)
			{
				exceptionLog.Append("Null Object passed to the exception.");
			}
			else
			{
				int exceptionlevel = 0;
				while(currentexception != null)
				{
					NameValueCollection exceptionDetails = GetExceptionDetails(currentexception);
					if(exceptionDetails != null)
					{
						// Level 0 is the outer exception, and each InnerException adds 1 to the
						// level.
						exceptionLog.Append("Exception " + exceptionlevel.ToString() + Environment.NewLine);
						foreach(string key in exceptionDetails.Keys)
						{
							exceptionLog.Append("\t" + key + "\t:\t" + exceptionDetails[key] + Environment.NewLine);
						}
						exceptionLog.Append(Environment.NewLine);
					}
					currentexception = currentexception.InnerException;
					exceptionlevel++;
				}
			}

			return exceptionLog.ToString();
		}

        [ThreadStatic]
        private static Assembly callingAssembly;
    }

    public delegate void ExceptionRaisedEventHandler(Exception exception);
}
