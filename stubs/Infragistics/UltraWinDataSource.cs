// Stand-in for Infragistics.Win.UltraWinDataSource (Infragistics NetAdvantage): a data source component that
// holds its column definitions in one band.
using System.Collections;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinDataSource
{
    /// <summary>
    /// One column definition.
    /// </summary>
    public class UltraDataColumn
    {
        /// <summary>Creates a column with the given key.</summary>
        public UltraDataColumn(string key)
        {
            Key = key;
        }

        /// <summary>The column key.</summary>
        public string Key { get; private set; }

        /// <summary>Whether the column accepts DBNull.</summary>
        public DefaultableBoolean AllowDBNull { get; set; }

        /// <summary>Whether the column is read-only.</summary>
        public DefaultableBoolean ReadOnly { get; set; }
    }

    /// <summary>
    /// The columns of a band.
    /// </summary>
    public class UltraDataColumnsCollection
    {
        private ArrayList m_columns = new ArrayList();

        /// <summary>Adds the given UltraDataColumn objects.</summary>
        public void AddRange(object[] columns)
        {
            foreach (object column in columns) m_columns.Add((UltraDataColumn)column);
        }
    }

    /// <summary>
    /// A band (table) of the data source.
    /// </summary>
    public class UltraDataBand
    {
        private UltraDataColumnsCollection m_columns = new UltraDataColumnsCollection();

        /// <summary>The column definitions.</summary>
        public UltraDataColumnsCollection Columns
        {
            get { return m_columns; }
        }
    }

    /// <summary>
    /// A data source component with one root band.
    /// </summary>
    public class UltraDataSource : Component, ISupportInitialize
    {
        private UltraDataBand m_band = new UltraDataBand();

        /// <summary>Creates the data source and adds it to the container.</summary>
        public UltraDataSource(IContainer container)
        {
            if (container != null) container.Add(this);
        }

        /// <summary>The root band.</summary>
        public UltraDataBand Band
        {
            get { return m_band; }
        }

        /// <summary>Begins designer initialisation.</summary>
        public void BeginInit()
        {
        }

        /// <summary>Ends designer initialisation.</summary>
        public void EndInit()
        {
        }
    }
}
