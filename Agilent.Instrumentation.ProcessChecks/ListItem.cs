namespace Agilent.Instrumentation.ProcessChecks
{
    /// <summary>
    /// Item Class required for list box display
    /// </summary>
    public class ListItem
    {
        /// <summary>
        /// Both fields start empty rather than null, but the constructor and setters can still
        /// store null.
        /// </summary>
        string id = string.Empty;
        string name = string.Empty;

        /// <summary>
        /// Overloaded constructor 
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="sname"></param>
        public ListItem(string sid, string sname)
        {
            id = sid;
            name = sname;
        }
        /// <summary>
        /// overide ToString method
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return name;
        }
        /// <summary>
        /// Get/set item id
        /// </summary>
        public string ID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        /// <summary>
        /// Gets/sets item name
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
    }
}
