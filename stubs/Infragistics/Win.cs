// Stand-in for Infragistics.Win and Infragistics.Shared (Infragistics NetAdvantage): the appearance object and
// the enums that the callers set, built on plain Windows Forms.
using System.Drawing;

namespace Infragistics.Shared
{
    /// <summary>
    /// Base of the sub-objects of a control (here: the tabs of an UltraTabControl).
    /// </summary>
    public abstract class SubObjectBase
    {
    }
}

namespace Infragistics.Win
{
    /// <summary>
    /// A boolean that can also be left at its default.
    /// </summary>
    public enum DefaultableBoolean
    {
        Default,
        True,
        False
    }

    /// <summary>
    /// Border style of an element.
    /// </summary>
    public enum UIElementBorderStyle
    {
        Default,
        None,
        Solid
    }

    /// <summary>
    /// Visual settings applied to a control or a part of it (colours and text alignment).
    /// Designer code fills it through ComponentResourceManager.ApplyResources.
    /// </summary>
    public class Appearance
    {
        #region Private Members
        private Color m_backColor = Color.Empty;
        private Color m_foreColor = Color.Empty;
        private string m_textHAlign = "Default";
        private string m_textVAlign = "Default";
        #endregion

        #region Properties
        /// <summary>Background colour; Color.Empty leaves the control's own.</summary>
        public Color BackColor
        {
            get { return m_backColor; }
            set { m_backColor = value; }
        }

        /// <summary>Text colour; Color.Empty leaves the control's own.</summary>
        public Color ForeColor
        {
            get { return m_foreColor; }
            set { m_foreColor = value; }
        }

        /// <summary>Horizontal text alignment: "Default", "Left", "Center" or "Right".</summary>
        public string TextHAlignAsString
        {
            get { return m_textHAlign; }
            set { m_textHAlign = value; }
        }

        /// <summary>Vertical text alignment: "Default", "Top", "Middle" or "Bottom".</summary>
        public string TextVAlignAsString
        {
            get { return m_textVAlign; }
            set { m_textVAlign = value; }
        }
        #endregion

        #region Internal
        /// <summary>
        /// The alignment as a ContentAlignment, starting from the control's own.
        /// </summary>
        internal ContentAlignment ToContentAlignment(ContentAlignment current)
        {
            string h = m_textHAlign;
            string v = m_textVAlign;
            string name = current.ToString();
            if (h == "Default") h = name.EndsWith("Left") ? "Left" : name.EndsWith("Right") ? "Right" : "Center";
            if (v == "Default") v = name.StartsWith("Top") ? "Top" : name.StartsWith("Bottom") ? "Bottom" : "Middle";
            return (ContentAlignment)System.Enum.Parse(typeof(ContentAlignment), v + h);
        }
        #endregion
    }
}
