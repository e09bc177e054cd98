using System.Xml;
using System.Diagnostics;

namespace Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling
{
	/// <summary>
	/// This class is used to retrieve custom errors descriptions from a provided error file...
	/// </summary>
	class CustomExceptionHandler
	{
		private string xmlFileName;
		internal CustomExceptionHandler()
		{
		}

		internal CustomExceptionHandler(string fileName)
		{
			xmlFileName = fileName;
		}

		internal string XmlFileName
		{
			get { return xmlFileName; }
			set { xmlFileName = value; }
		}

		/// <summary>
		/// Gets the custom exception from a user provided xml file. This uses user specified id as the key.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="custException"></param>
		/// <returns>true-On Success</returns>
		internal bool GetCustomException( int id , out CustomException custException)
		{
			// A fresh object is assigned first because an out parameter must be set on every
			// return path, including failures.
			custException = new CustomException();
			
			if ( xmlFileName == null )
			{
				Trace.WriteLine("ERROR: No filename set for the exception object retrieval");
				return false;
			}

			XmlDocument xDoc = new XmlDocument();
			// A null resolver stops the document from fetching external DTDs or entities while
			// loading.
			xDoc.XmlResolver = null;
			// Load throws on a missing or malformed file, so failures here are exceptions rather
			// than a false return.
			xDoc.Load(xmlFileName);

			if ( xDoc == null)
			{
				Trace.WriteLine( "ERROR: Could not load the xml file " + xmlFileName );
				return false;
			}

			// The id is an int, so the quoted XPath literal stays well formed; for id 42 the query
			// is //error[id='42'].
			XmlNode errorNode = xDoc.DocumentElement.SelectSingleNode("//error[id='"+id.ToString()+ "']" );
			if ( errorNode == null)
			{
                Trace.WriteLine("ERROR: Failed to get the error node for the id " + id.ToString());
				return false;
			}

			// Each child is optional; a missing one leaves that field unset while the call still
			// returns true.
			XmlNode childNode = errorNode.SelectSingleNode(".//name");
			if ( childNode != null )
				custException.Name = childNode.InnerText;

			childNode = errorNode.SelectSingleNode(".//details");
			if ( childNode != null )
				custException.Details = childNode.InnerText;

			childNode = errorNode.SelectSingleNode(".//resolution");
			if ( childNode != null )
				custException.Resolution = childNode.InnerText;
			
			return true;
		}
	}
}
