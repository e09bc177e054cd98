/*
 * Pairs a check-type value with the text shown for it, and reads the pre- and post-installation
 * values from the first two entries of the CheckTypes setting.
 */
namespace Agilent.Instrumentation.ProcessChecks
{
    public class CheckType
    {
        string _value;
        string _displayString;

        public CheckType(string checkTypeValue, string displayString)
        {
            _value = checkTypeValue;
            _displayString = displayString;
        }

        /// <summary>
        /// List controls that call ToString show the display text rather than the value.
        /// </summary>
        public override string ToString()
        {
            return _displayString;
        }
        
        public string CheckTypeValue
        {
            get { return _value; }
        }

        public string DisplayString
        {
            get 
            {
                return _displayString;
            }
        }

        public static string PreInstallation
        {
            get
            {
                 // Needs the CheckTypes setting to hold at least two entries, since index 1 is
                 // read below.
                 return Agilent.Instrumentation.ProcessChecks.Properties.Settings.Default.CheckTypes[0];
            }
        }

        public static string PostInstallation
        {
            get
            {
                return Agilent.Instrumentation.ProcessChecks.Properties.Settings.Default.CheckTypes[1];
            }
        }
    }
}
