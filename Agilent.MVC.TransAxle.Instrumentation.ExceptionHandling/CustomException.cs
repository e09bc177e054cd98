namespace Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling
{
	using System;

	/// <summary>
	/// An error read from a custom error file (//error[id='N']): its name, details and resolution.
	/// It derives from Exception so that it is logged like any other exception.
	/// </summary>
	internal class CustomException : Exception
	{
		#region Private Variables
		private string m_name;
		private string m_details;
		private string m_resolution;
		#endregion

		#region Properties
		/// <summary>Name of the error (the dialog caption).</summary>
		public string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		/// <summary>Details of the error (the cause shown to the user).</summary>
		public string Details
		{
			get { return m_details; }
			set { m_details = value; }
		}

		/// <summary>What the user can do about the error.</summary>
		public string Resolution
		{
			get { return m_resolution; }
			set { m_resolution = value; }
		}

		/// <summary>The message of a custom error is its details.</summary>
		public override string Message
		{
			get { return m_details ?? base.Message; }
		}
		#endregion
	}
}
