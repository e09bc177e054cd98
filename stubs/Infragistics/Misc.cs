// Stand-in for Infragistics.Win.Misc (Infragistics NetAdvantage): UltraLabel and UltraExpandableGroupBox as plain
// Windows Forms controls.
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    #region Enums
    /// <summary>Where the caption sits in the header.</summary>
    public enum GroupBoxCaptionAlignment { Default, Near, Center, Far }

    /// <summary>Where the expansion indicator sits in the header.</summary>
    public enum GroupBoxExpansionIndicator { Default, None, Near, Far }

    /// <summary>What a click on the header does.</summary>
    public enum GroupBoxHeaderClickAction { Default, None, ToggleExpansion }

    /// <summary>Where the header is drawn.</summary>
    public enum GroupBoxHeaderPosition { Default, TopOnBorder, BottomOutsideBorder }

    /// <summary>Drawing style of the group box.</summary>
    public enum GroupBoxViewStyle { Default, Office2003 }
    #endregion

    /// <summary>
    /// A label whose colours and alignment come from an Appearance.
    /// </summary>
    public class UltraLabel : Label
    {
        private Appearance m_appearance;
        private UIElementBorderStyle m_borderStyleInner = UIElementBorderStyle.Default;

        /// <summary>Colours and text alignment of the label.</summary>
        public Appearance Appearance
        {
            get { return m_appearance; }
            set
            {
                m_appearance = value;
                if (value == null) return;
                if (!value.BackColor.IsEmpty) BackColor = value.BackColor;
                if (!value.ForeColor.IsEmpty) ForeColor = value.ForeColor;
                TextAlign = value.ToContentAlignment(TextAlign);
            }
        }

        /// <summary>Border drawn inside the label: Solid draws a single line, None or Default none.</summary>
        public UIElementBorderStyle BorderStyleInner
        {
            get { return m_borderStyleInner; }
            set
            {
                m_borderStyleInner = value;
                BorderStyle = value == UIElementBorderStyle.Solid ? BorderStyle.FixedSingle : BorderStyle.None;
            }
        }
    }

    /// <summary>
    /// A group box with a caption. The header settings are kept but change nothing: the callers draw it behind
    /// their own controls as a frame that accepts drops.
    /// </summary>
    public class UltraExpandableGroupBox : GroupBox
    {
        #region Private Members
        private Appearance m_headerAppearance = new Appearance();
        private Size m_expandedSize = Size.Empty;
        #endregion

        #region Properties
        /// <summary>Alignment of the caption in the header.</summary>
        public GroupBoxCaptionAlignment CaptionAlignment { get; set; }

        /// <summary>Size of the box when expanded.</summary>
        public Size ExpandedSize
        {
            get { return m_expandedSize; }
            set { m_expandedSize = value; }
        }

        /// <summary>Position of the expansion indicator.</summary>
        public GroupBoxExpansionIndicator ExpansionIndicator { get; set; }

        /// <summary>What a click on the header does.</summary>
        public GroupBoxHeaderClickAction HeaderClickAction { get; set; }

        /// <summary>Border of the header.</summary>
        public UIElementBorderStyle HeaderBorderStyle { get; set; }

        /// <summary>Position of the header.</summary>
        public GroupBoxHeaderPosition HeaderPosition { get; set; }

        /// <summary>Drawing style.</summary>
        public GroupBoxViewStyle ViewStyle { get; set; }

        /// <summary>Whether a focus rectangle is drawn when the box has focus.</summary>
        public bool ShowFocus { get; set; }

        /// <summary>Colours of the header.</summary>
        public Appearance HeaderAppearance
        {
            get { return m_headerAppearance; }
        }
        #endregion
    }

    /// <summary>
    /// The panel that holds the content of an UltraExpandableGroupBox.
    /// </summary>
    public class UltraExpandableGroupBoxPanel : Panel
    {
    }
}
