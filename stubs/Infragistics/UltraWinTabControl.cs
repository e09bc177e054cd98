// Stand-in for Infragistics.Win.UltraWinTabControl (Infragistics NetAdvantage): a tab control built on the
// Windows Forms TabControl. Each UltraTab's TabPage (an UltraTabPageControl) is parented inside the control.
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinTabControl
{
    /// <summary>
    /// The page that holds the controls of one tab.
    /// </summary>
    public class UltraTabPageControl : Panel
    {
    }

    /// <summary>
    /// The page of controls shared by every tab.
    /// </summary>
    public class UltraTabSharedControlsPage : Panel
    {
    }

    /// <summary>
    /// One tab: a caption and the page of controls shown when it is selected.
    /// </summary>
    public class UltraTab : SubObjectBase
    {
        private UltraTabPageControl m_tabPage = new UltraTabPageControl();
        private TabPage m_hostPage;
        private string m_text = string.Empty;

        /// <summary>The tab caption.</summary>
        public string Text
        {
            get { return m_text; }
            set
            {
                m_text = value;
                if (m_hostPage != null) m_hostPage.Text = value;
            }
        }

        /// <summary>The page of controls of this tab.</summary>
        public UltraTabPageControl TabPage
        {
            get { return m_tabPage; }
        }

        /// <summary>
        /// Places the tab's page inside the given Windows Forms tab page.
        /// </summary>
        internal void Attach(TabPage hostPage)
        {
            m_hostPage = hostPage;
            hostPage.Text = m_text;
            m_tabPage.Dock = DockStyle.Fill;
            hostPage.Controls.Add(m_tabPage);
        }
    }

    /// <summary>
    /// The tabs of an UltraTabControl, in display order.
    /// </summary>
    public class UltraTabsCollection : IEnumerable
    {
        private ArrayList m_tabs = new ArrayList();
        private UltraTabControl m_owner;

        internal UltraTabsCollection(UltraTabControl owner)
        {
            m_owner = owner;
        }

        /// <summary>Number of tabs.</summary>
        public int Count
        {
            get { return m_tabs.Count; }
        }

        /// <summary>The tab at the given position.</summary>
        public UltraTab this[int index]
        {
            get { return (UltraTab)m_tabs[index]; }
        }

        /// <summary>
        /// Adds a tab at the end and parents its page inside the control.
        /// </summary>
        public UltraTab Add(UltraTab tab)
        {
            m_tabs.Add(tab);
            m_owner.AddTabPage(tab);
            return tab;
        }

        /// <summary>Enumerates the tabs in order.</summary>
        public IEnumerator GetEnumerator()
        {
            return m_tabs.GetEnumerator();
        }
    }

    /// <summary>
    /// A tab control: one page per UltraTab in Tabs.
    /// </summary>
    public class UltraTabControl : Control, ISupportInitialize
    {
        private TabControl m_tabControl = new TabControl();
        private UltraTabsCollection m_tabs;
        private UltraTabSharedControlsPage m_sharedControlsPage;
        private bool m_shown;

        /// <summary>Creates an empty tab control.</summary>
        public UltraTabControl()
        {
            m_tabs = new UltraTabsCollection(this);
            m_tabControl.Dock = DockStyle.Fill;
            Controls.Add(m_tabControl);
        }

        /// <summary>The tabs, in display order.</summary>
        public UltraTabsCollection Tabs
        {
            get { return m_tabs; }
        }

        /// <summary>The page of controls shared by every tab (kept hidden behind the tabs when empty).</summary>
        public UltraTabSharedControlsPage SharedControlsPage
        {
            get { return m_sharedControlsPage; }
            set
            {
                m_sharedControlsPage = value;
                if (value != null && value.Controls.Count == 0) value.Visible = false;
            }
        }

        /// <summary>Begins designer initialisation (nothing is deferred).</summary>
        public void BeginInit()
        {
        }

        /// <summary>Ends designer initialisation.</summary>
        public void EndInit()
        {
        }

        /// <summary>
        /// The first time the control shows, every tab page is shown once (last to first), so the
        /// controls of every tab are created as with the real control, not only those of the first tab.
        /// </summary>
        protected override void OnVisibleChanged(System.EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible && !m_shown)
            {
                m_shown = true;
                for (int i = m_tabControl.TabCount - 1; i >= 0; i--)
                    m_tabControl.SelectedIndex = i;
            }
        }

        /// <summary>
        /// Adds a Windows Forms tab page that hosts the tab's page.
        /// </summary>
        internal void AddTabPage(UltraTab tab)
        {
            TabPage hostPage = new TabPage();
            tab.Attach(hostPage);
            m_tabControl.TabPages.Add(hostPage);
        }
    }
}
