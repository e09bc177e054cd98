/*
 * Shows an ACE document one page at a time. Each page's field appearances are drawn as child
 * controls on a picture box inside a scrolling panel, with first, previous, next and last buttons,
 * a page-number box, page turns from the mouse wheel at the scroll ends, and a validation toolbar
 * that steps between invalid fields. LoadACEDoc or the AceDocument setter wires handlers onto the
 * document and its fields, and Open(page) draws through DrawACEPage and then refreshes the
 * navigation buttons and page text. Field events raised by the document come back through handlers
 * that find the matching child control by name, and for focus and colour also by Tag, and then
 * update it. The 1-based _currentPageNumber is shared by the buttons, the wheel logic and the page
 * box, while Editable and the Unlock button gate editing by enabling or disabling the picture box.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using O2S.Components.PDF4NET;
using O2S.Components.PDF4NET.Forms;
using System.Windows.Forms.ComponentModel;
using System.ComponentModel;
using System.Collections.Generic;
using Infragistics.Win.UltraWinDataSource;

namespace Agilent.MVC.ACEViewer
{
    /// <summary>
    /// User control that displays ACE documents page by page.
    /// </summary>
    public class ACEViewer : System.Windows.Forms.UserControl 
    {
        #region Private Members
        //***********************Private Variable********************
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Context menu created inside the components container, so Dispose releases it; its
        /// ItemClicked handler does nothing.
        /// </summary>
        private ContextMenuStrip whoMI;
        private ToolStripContainer toolStripContainer1;
        private ToolStrip toolStripMain;
        private ToolStripButton btnSaveAs;
        private OpenFileDialog openFileDialog1;
        private SaveFileDialog saveFileDialog1;
        private ToolStripButton toolStripBtnFirst;
        private ToolStripButton toolStripPrevious;
        private ToolStripButton toolStripBtnNext;
        private ToolStripButton toolStripBtnLast;
        private ToolStrip toolStripBottom;
        private ToolStrip validationToolbar;
        private ToolStripDropDownButton toolStripButState;
        private ToolStripMenuItem toolStripItemMandInvalid;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripPrev;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton toolStripNext;
        private ToolStripMenuItem toolStripItemNonMandInvalid;
        private ToolStripMenuItem toolStripItemAll;
        private ToolStripTextBox toolStripTextBoxPage;
        private ToolStripButton toolStripButtonUnlock;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripSeparator toolStripSeparator10;
        private ToolTip toolTip1;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource ultraDataSource1;
        //*****************Private Variables*****************

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Document being shown. The constructor sets it to an empty ACEDocument, LoadACEDoc
        /// replaces it, and Reset and the AceDocument setter can set it to null, so most members
        /// check it before use.
        /// </summary>
        private ACEDocument _aceDocument;
        /// <summary>
        /// 1-based number of the page last drawn. It is written by DrawACEPage, Open and
        /// LoadACEDoc, and it is read by every navigation path.
        /// </summary>
        private int _currentPageNumber;
        /// <summary>
        /// Set by toolStripTextBoxPage_KeyDown for any key other than a digit, Backspace or Enter,
        /// so that the KeyPress which follows swallows the character.
        /// </summary>
        private bool nonNumberedKeyEntered = false;
        /// <summary>
        /// Set by toolStripTextBoxPage_KeyDown when Enter is pressed, so that the following
        /// KeyPress parses the box text and opens that page.
        /// </summary>
        private bool openPageRequested = false;
        // This counter determines when bottom has been hit
        private int bottomHitCount = 0;
        // This counter determines when top has been hit
        private int topHitCount = 0;

        // This debug mode flag is set to true if the system uses it at the time of initialization or explicitly.
        private static bool debugMode = false;

        /// <summary>
        /// Application Trace Switch for ACEViewer
        /// </summary>
        private static TraceSwitch traceSwitch = new TraceSwitch("Agilent.MVC.ACEViewer",
                            "Switch for ACEViewer Trace");

        /// <summary>
        /// Matches DrawACEPage's signature so that it can be re-invoked on the UI thread through
        /// Control.Invoke.
        /// </summary>
        private delegate bool DrawPageDelegate(int pageNumber);

        /// <summary>
        /// Which invalid fields the validation toolbar walks. It is set by the state menu items and
        /// by UpdateState, and is exposed through NavigationState.
        /// </summary>
        private ValidationState _navigationState;

        #endregion Private Members

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The container holds only the parts created with it in InitializeComponent: the
                // context menu, the data source and the tooltip.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("File Name");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn2 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Document Name");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ACEViewer));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.validationToolbar = new System.Windows.Forms.ToolStrip();
            this.toolStripButState = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripItemMandInvalid = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripItemNonMandInvalid = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripItemAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripPrev = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripNext = new System.Windows.Forms.ToolStripButton();
            this.whoMI = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ultraDataSource1 = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.btnSaveAs = new System.Windows.Forms.ToolStripButton();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.toolStripBottom = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripBtnFirst = new System.Windows.Forms.ToolStripButton();
            this.toolStripPrevious = new System.Windows.Forms.ToolStripButton();
            this.toolStripTextBoxPage = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripBtnNext = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnLast = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonUnlock = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.validationToolbar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDataSource1)).BeginInit();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.toolStripMain.SuspendLayout();
            this.toolStripBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(28, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(571, 526);
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(817, 572);
            this.panel1.TabIndex = 6;
            this.panel1.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseWheel);
            this.panel1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.panel1_Scroll);
            // 
            // validationToolbar
            // 
            this.validationToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButState,
            this.toolStripSeparator1,
            this.toolStripPrev,
            this.toolStripSeparator2,
            this.toolStripNext});
            this.validationToolbar.Location = new System.Drawing.Point(0, 0);
            this.validationToolbar.Name = "validationToolbar";
            this.validationToolbar.Size = new System.Drawing.Size(817, 25);
            this.validationToolbar.TabIndex = 7;
            this.validationToolbar.Text = "toolStrip1";
            this.validationToolbar.Visible = false;
            // 
            // toolStripButState
            // 
            this.toolStripButState.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButState.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripItemMandInvalid,
            this.toolStripItemNonMandInvalid,
            this.toolStripItemAll});
            this.toolStripButState.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButState.Name = "toolStripButState";
            this.toolStripButState.Size = new System.Drawing.Size(100, 22);
            this.toolStripButState.Text = "Validation States";
            // 
            // toolStripItemMandInvalid
            // 
            this.toolStripItemMandInvalid.CheckOnClick = true;
            this.toolStripItemMandInvalid.Name = "toolStripItemMandInvalid";
            this.toolStripItemMandInvalid.Size = new System.Drawing.Size(183, 22);
            this.toolStripItemMandInvalid.Text = "Mandatory InValid";
            this.toolStripItemMandInvalid.Visible = false;
            this.toolStripItemMandInvalid.CheckedChanged += new System.EventHandler(this.toolStripMenuItem_CheckedChanged);
            // 
            // toolStripItemNonMandInvalid
            // 
            this.toolStripItemNonMandInvalid.CheckOnClick = true;
            this.toolStripItemNonMandInvalid.Name = "toolStripItemNonMandInvalid";
            this.toolStripItemNonMandInvalid.Size = new System.Drawing.Size(183, 22);
            this.toolStripItemNonMandInvalid.Text = "Non Mandatory Invalid";
            this.toolStripItemNonMandInvalid.Visible = false;
            this.toolStripItemNonMandInvalid.CheckedChanged += new System.EventHandler(this.toolStripMenuItem_CheckedChanged);
            // 
            // toolStripItemAll
            // 
            this.toolStripItemAll.CheckOnClick = true;
            this.toolStripItemAll.Name = "toolStripItemAll";
            this.toolStripItemAll.Size = new System.Drawing.Size(183, 22);
            this.toolStripItemAll.Text = "All";
            this.toolStripItemAll.CheckStateChanged += new System.EventHandler(this.toolStripMenuItem_CheckedChanged);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripPrev
            // 
            this.toolStripPrev.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripPrev.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripPrev.Name = "toolStripPrev";
            this.toolStripPrev.Size = new System.Drawing.Size(63, 22);
            this.toolStripPrev.Text = "< Previous";
            this.toolStripPrev.Click += new System.EventHandler(this.toolStripPrev_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripNext
            // 
            this.toolStripNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripNext.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripNext.Name = "toolStripNext";
            this.toolStripNext.Size = new System.Drawing.Size(45, 22);
            this.toolStripNext.Text = "Next >";
            this.toolStripNext.Click += new System.EventHandler(this.toolStripNext_Click);
            // 
            // whoMI
            // 
            this.whoMI.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.whoMI.Name = "whoMI";
            this.whoMI.Size = new System.Drawing.Size(61, 4);
            this.whoMI.Text = "Properties";
            this.whoMI.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.whoMI_ItemClicked);
            // 
            // ultraDataSource1
            // 
            ultraDataColumn1.AllowDBNull = Infragistics.Win.DefaultableBoolean.False;
            ultraDataColumn1.ReadOnly = Infragistics.Win.DefaultableBoolean.True;
            ultraDataColumn2.AllowDBNull = Infragistics.Win.DefaultableBoolean.False;
            ultraDataColumn2.ReadOnly = Infragistics.Win.DefaultableBoolean.False;
            this.ultraDataSource1.Band.Columns.AddRange(new object[] {
            ultraDataColumn1,
            ultraDataColumn2});
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.AutoScroll = true;
            this.toolStripContainer1.ContentPanel.Controls.Add(this.panel1);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(817, 572);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            this.toolStripContainer1.Size = new System.Drawing.Size(817, 572);
            this.toolStripContainer1.TabIndex = 6;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStripMain);
            this.toolStripContainer1.TopToolStripPanel.MaximumSize = new System.Drawing.Size(238, 25);
            // 
            // toolStripMain
            // 
            this.toolStripMain.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSaveAs});
            this.toolStripMain.Location = new System.Drawing.Point(3, 0);
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.Size = new System.Drawing.Size(78, 25);
            this.toolStripMain.TabIndex = 1;
            this.toolStripMain.Visible = false;
            // 
            // btnSaveAs
            // 
            this.btnSaveAs.Image = ((System.Drawing.Image)(resources.GetObject("btnSaveAs.Image")));
            this.btnSaveAs.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSaveAs.Name = "btnSaveAs";
            this.btnSaveAs.Size = new System.Drawing.Size(66, 22);
            this.btnSaveAs.Text = "Save &As";
            this.btnSaveAs.Click += new System.EventHandler(this.btnSaveAs_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // toolStripBottom
            // 
            this.toolStripBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolStripBottom.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripBottom.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator7,
            this.toolStripBtnFirst,
            this.toolStripPrevious,
            this.toolStripTextBoxPage,
            this.toolStripBtnNext,
            this.toolStripBtnLast,
            this.toolStripSeparator8,
            this.toolStripSeparator10,
            this.toolStripButtonUnlock,
            this.toolStripSeparator9});
            this.toolStripBottom.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStripBottom.Location = new System.Drawing.Point(0, 572);
            this.toolStripBottom.Name = "toolStripBottom";
            this.toolStripBottom.Padding = new System.Windows.Forms.Padding(300, 0, 0, 0);
            this.toolStripBottom.Size = new System.Drawing.Size(817, 23);
            this.toolStripBottom.TabIndex = 7;
            this.toolStripBottom.Text = "Edit";
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 23);
            // 
            // toolStripBtnFirst
            // 
            this.toolStripBtnFirst.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnFirst.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtnFirst.Image")));
            this.toolStripBtnFirst.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtnFirst.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripBtnFirst.Name = "toolStripBtnFirst";
            this.toolStripBtnFirst.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.toolStripBtnFirst.Size = new System.Drawing.Size(23, 20);
            this.toolStripBtnFirst.Click += new System.EventHandler(this.toolStripBtnFirst_Click);
            // 
            // toolStripPrevious
            // 
            this.toolStripPrevious.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripPrevious.Image = ((System.Drawing.Image)(resources.GetObject("toolStripPrevious.Image")));
            this.toolStripPrevious.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripPrevious.Name = "toolStripPrevious";
            this.toolStripPrevious.Size = new System.Drawing.Size(23, 20);
            this.toolStripPrevious.Click += new System.EventHandler(this.toolStripPrevious_Click);
            // 
            // toolStripTextBoxPage
            // 
            this.toolStripTextBoxPage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.toolStripTextBoxPage.Name = "toolStripTextBoxPage";
            this.toolStripTextBoxPage.Size = new System.Drawing.Size(100, 21);
            this.toolStripTextBoxPage.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolStripTextBoxPage.KeyDown += new System.Windows.Forms.KeyEventHandler(this.toolStripTextBoxPage_KeyDown);
            this.toolStripTextBoxPage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.toolStripTextBoxPage_MouseDown);
            this.toolStripTextBoxPage.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.toolStripTextBoxPage_KeyPress);
            // 
            // toolStripBtnNext
            // 
            this.toolStripBtnNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnNext.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtnNext.Image")));
            this.toolStripBtnNext.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtnNext.Name = "toolStripBtnNext";
            this.toolStripBtnNext.Size = new System.Drawing.Size(23, 20);
            this.toolStripBtnNext.Click += new System.EventHandler(this.toolStripBtnNext_Click);
            // 
            // toolStripBtnLast
            // 
            this.toolStripBtnLast.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnLast.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtnLast.Image")));
            this.toolStripBtnLast.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtnLast.Name = "toolStripBtnLast";
            this.toolStripBtnLast.Size = new System.Drawing.Size(23, 20);
            this.toolStripBtnLast.Click += new System.EventHandler(this.toolStripBtnLast_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 23);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Margin = new System.Windows.Forms.Padding(150, 0, 0, 0);
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(6, 23);
            // 
            // toolStripButtonUnlock
            // 
            this.toolStripButtonUnlock.Enabled = false;
            this.toolStripButtonUnlock.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonUnlock.Image")));
            this.toolStripButtonUnlock.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonUnlock.Name = "toolStripButtonUnlock";
            this.toolStripButtonUnlock.Size = new System.Drawing.Size(58, 20);
            this.toolStripButtonUnlock.Text = "Unlock";
            this.toolStripButtonUnlock.ToolTipText = "Press to unlock the form for editing.";
            this.toolStripButtonUnlock.Click += new System.EventHandler(this.toolStripButtonUnlock_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(6, 23);
            // 
            // ACEViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.toolStripContainer1);
            this.Controls.Add(this.toolStripBottom);
            this.Controls.Add(this.validationToolbar);
            this.Name = "ACEViewer";
            this.Size = new System.Drawing.Size(817, 595);
            this.Load += new System.EventHandler(this.ACEViewer_Load);
            this.Resize += new System.EventHandler(this.ACEViewer_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.validationToolbar.ResumeLayout(false);
            this.validationToolbar.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDataSource1)).EndInit();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.toolStripBottom.ResumeLayout(false);
            this.toolStripBottom.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Component Designer generated code

        #region Locals

        /// <summary>
        /// Empties the viewer without disposing anything: the field controls are removed, the page
        /// text is cleared, the document reference is dropped and the validation toolbar is hidden.
        /// The navigation buttons keep their last enabled state.
        /// </summary>
        public void Reset()
        {
            // Removes the controls that the field appearances drew for the current page.
            pictureBox1.Controls.Clear();
            toolStripTextBoxPage.Text = string.Empty;
            // After this, Open returns false and the handlers that check the document do nothing
            // until a new document is set.
            _aceDocument = null;
            validationToolbar.Visible = false;
           
        }

        /// <summary>
        /// Commit the fields on the Ace Page
        /// </summary>
        public void CommitFields()
        {
            // Moving focus onto the picture box takes it away from whichever field control holds
            // it. Any commit depends on that control's focus-loss handling, which the document's
            // drawing code sets up.
            pictureBox1.Focus();
        }

        /// <summary>
        /// Opens an object of type ACEDocument out of the passed file path.
        /// </summary>
        /// <param name="filePath">File path of ACE document that to be load</param>
        /// <returns>True (PDF load successfully) else False (Load Operation failed)</returns>
        public bool LoadACEDoc(string filePath)
        {
            bool returnFlag = false;

            try
            {
                // The field is replaced before Open is attempted, so if opening fails the viewer
                // holds this new, unopened instance.
                _aceDocument = new ACEDocument();//Instantiates a temp Document Object
                _aceDocument.Open(filePath); //Open a document located on the file path passed
                // Handlers are attached before the first page is drawn, so field events raised
                // while the page is being built already reach the viewer.
                AssignEventHandlers(); // Assigning Event Handlers for Fields
                // The bottom navigation strip is re-enabled for the new document.
                toolStripBottom.Enabled = true; // To Enable Buttons On the Menu Strip.

                if (_aceDocument != null)
                {
                    // Every load starts on page 1. Open then corrects the button states and sets
                    // the page text, for example "1 / 12".
                    _currentPageNumber = 1;
                    // Open the first page of Document                    
                    Open(_currentPageNumber);

                    panel1.AutoScroll = true;
                    panel1.Refresh();
                }
                // Reached once the file has opened and the handlers are attached. Because Open
                // catches and reports its own errors, true is returned even if drawing page 1
                // failed.
                returnFlag = true;
            }
            catch (Exception e)
            {
                // Errors from ACEDocument.Open or AssignEventHandlers end here, and the method
                // returns false.
                MessageBox.Show(ACEViewerResources.FailedToOpenDocument, ACEViewerResources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // A failure is also reported through the message box.
            return returnFlag;
        }

        /// <summary>
        /// Opens an ACE page randomly
        /// </summary>
        /// <param name="PageNumber">Page Number of the ACE page</param>
        /// <returns>True if the ACE Page gets open</returns>
        public bool Open(int PageNumber)
        {
            // Any new page starts with no edge hits, so ContinuousScrolling needs two more wheel
            // events at an edge before it turns the page again.
            bottomHitCount = 0;
            topHitCount = 0;
            
            
            // Without a document nothing is drawn and the toolbar is left untouched.
            if (_aceDocument == null)   return false;

            bool returnFlag = false;

            try
            {
                // DrawACEPage returns false only for a page number outside 1..PageCount. Other
                // drawing failures throw and reach the catch below.
                if (DrawACEPage(PageNumber) == true)
                {
                    _currentPageNumber = PageNumber;
                    returnFlag = true;
                }
                else
                {
                    // For example, asking for page 0 or page 13 of a 12-page document shows this
                    // warning with the requested number, and _currentPageNumber keeps its previous
                    // value.
                    string errorMessage = string.Format(ACEViewerResources.WrongPageNumber, PageNumber.ToString());
                    MessageBox.Show(errorMessage, ACEViewerResources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

            }

            catch (Exception e)
            {
                MessageBox.Show(ACEViewerResources.FailedToOpenDocument, ACEViewerResources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Enables and Disables the "Previous" and "First" Buttons of the Menu Strip
                if (_currentPageNumber == 1)
                {
                    // Runs after every draw attempt, so the buttons always reflect
                    // _currentPageNumber. On page 1 of 5, First and Previous are disabled while
                    // Next and Last stay enabled.
                    toolStripPrevious.Enabled = false;
                    toolStripBtnFirst.Enabled = false;
                }
                else
                {
                    toolStripPrevious.Enabled = true;
                    toolStripBtnFirst.Enabled = true;
                }

                // Enables and Disables the "Last" and "Next" Buttons of the Menu Strip
                if (_currentPageNumber == _aceDocument.PageCount)
                {
                    // On the last page, Next and Last are disabled. A one-page document therefore
                    // disables all four buttons.
                    toolStripBtnNext.Enabled = false;
                    toolStripBtnLast.Enabled = false;
                }
                else
                {
                    toolStripBtnNext.Enabled = true;
                    toolStripBtnLast.Enabled = true;
                }
                // Writes the "current / total" form, such as "3 / 10", which
                // toolStripTextBoxPage_KeyPress later splits to read the page number back.
                toolStripTextBoxPage.Text = _currentPageNumber.ToString() + " / " + _aceDocument.PageCount.ToString();
            }

            pictureBox1.Focus();
            // The scroll handlers are detached while AutoScroll is reset, so the reset cannot feed
            // into ContinuousScrolling and cause another page turn.
            panel1.Scroll -= new ScrollEventHandler(panel1_Scroll);
            panel1.MouseWheel -= new MouseEventHandler(panel1_MouseWheel);

            // Switching AutoScroll off and on again makes the panel recompute its scroll range for
            // the newly sized picture box.
            panel1.AutoScroll = false;
            panel1.AutoScroll = true;

            
            // The handlers are reattached each time, so every Open leaves exactly one subscription
            // of each in place.
            panel1.Scroll += new ScrollEventHandler(panel1_Scroll);
            panel1.MouseWheel += new MouseEventHandler(panel1_MouseWheel);

            // True only when the requested page was drawn.
            return returnFlag;
        }

        /// <summary>
        /// Draws ACE page
        /// </summary>
        /// <param name="pageNumber">Page Number</param>
        /// <returns>returns true if page gets drawn</returns>
        public bool DrawACEPage(int pageNumber)
        {
            bool returnFlag = false;

            try
            {
                // Drawing creates and removes child controls, so a call from another thread is
                // re-run on the UI thread through Invoke, and that call's result is returned.
                if (InvokeRequired == true)
                {
                    DrawPageDelegate tempDelegate = new DrawPageDelegate(DrawACEPage);

                    return (bool)Invoke(tempDelegate, new object[] { pageNumber });
                }

                // Accepts only page numbers 1..PageCount. For example, with PageCount 5, page 6
                // gives 5 > 4 and page 0 gives -1 < 0, and both return false without drawing.
                if (pageNumber - 1 < 0 || pageNumber - 1 > AceDocument.PageCount - 1)              
                {
                    return false;
                }

                // A page number in range whose page entry is null is treated as an error and goes
                // through the catch, which rethrows.
                if (AceDocument.Pages[pageNumber-1] == null)
                {
                    throw new Exception("Page not found. ");
                }

                pictureBox1.SuspendLayout();
                // Removes the previous page's field controls before the new page's appearances add
                // theirs.
                pictureBox1.Controls.Clear();
                _currentPageNumber = pageNumber;
                // The picture box is sized and coloured to match the page, and the scrolling panel
                // then sets its scroll range to that size.
                pictureBox1.Height = ((ACEDocument.ACEPage)AceDocument.Pages[pageNumber - 1]).Height;
                pictureBox1.Width = ((ACEDocument.ACEPage)AceDocument.Pages[pageNumber - 1]).Width;
                pictureBox1.BackColor = ((ACEDocument.ACEPage)AceDocument.Pages[pageNumber - 1]).BackColor;
                // The panel around the page gets the same colour, so the area outside a small page
                // matches the page.
                pictureBox1.Parent.BackColor = pictureBox1.BackColor;

                // Each field appearance on the page is handed the picture box and draws its own
                // control into it. This gives the controls that the field-event handlers later
                // find by name.
                foreach (ACEDocument.ACEFieldAppearance fa in ((ACEDocument.ACEPage)AceDocument.Pages[pageNumber - 1]).FieldAppearances)
                {
                    fa.DrawField(pictureBox1);
                }
                returnFlag = true;

            }
            catch (Exception e)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Can not draw ACE Document. " + e.Message, "ERROR");
                // The failure is traced and rethrown with the same message, so callers such as
                // Open show their own error box.
                throw new Exception("Can not draw ACE Document. " + e.Message);
            }
            finally
            {
                // Layout is resumed even when drawing throws.
                pictureBox1.ResumeLayout();
            }

            return returnFlag;
        }

        /// <summary>
        /// Draws previous page
        /// </summary>
        /// <returns>returns true if the page gets drawn</returns>
        public bool DrawPreviousPage()
        {
            // Unlike Open, this does not update the buttons or page text. From page 1 it asks for
            // page 0 and gets false, with no message.
            return DrawACEPage(_currentPageNumber - 1);
        }

        /// <summary>
        /// Draws next page
        /// </summary>
        /// <returns>returns true if the page gets drawn</returns>
        public bool DrawNextPage()
        {
            // Like DrawPreviousPage, this does not update the toolbar. Past the last page it
            // returns false silently.
            return DrawACEPage(_currentPageNumber + 1);
        }

        ///<summary>
        /// Updates the validation state
        /// </summary>
        /// <param name="state">Denotes the current validation state.</param>
        /// <returns>True (if State updated successfully) else false (State update failed).</returns>
        public bool UpdateStateAndNavigationOption(ValidationState state, bool option)
        {
            // The drop-down's visibility changes only when UpdateState reports success, which
            // fails only when there is no document.
            bool status = UpdateState(state);

            if (status)
            {
                // The option controls whether the user may switch between the validation states.
                toolStripButState.Visible = option;
                return true;

            }
            else return false;
            
        }
        ///<summary>
        /// Updates the validation state
        /// </summary>
        /// <param name="state">Denotes the current validation state.</param>
        /// <returns>True (if State updated successfully) else false (State update failed).</returns>
        public bool UpdateState(ValidationState state)
        {
            try
            {
                if (_aceDocument == null)
                {
                    Trace.WriteLineIf(traceSwitch.TraceInfo, "Acedocument does not exist");
                    return false;
                }

                

                // Both invalid-state items are hidden first. They become visible again only
                // through SetToolStripItemVisibility.
                toolStripItemMandInvalid.Visible = false;
                toolStripItemNonMandInvalid.Visible = false;

                // The document recomputes its field states before the current state decides what
                // the toolbar shows.
                _aceDocument.SetFieldState();
                                
                if (state == ValidationState.MandatoryInValid)
                {
                    // Checking the item raises toolStripMenuItem_CheckedChanged, which sets
                    // _navigationState, unchecks the other items and focuses the document's
                    // current field appearance. If the item is already checked, no event is
                    // raised.
                    toolStripItemMandInvalid.Checked = true;
                    
                    // The toolbar appears only when the document reports that it could move focus
                    // to a field.
                    if (_aceDocument.SetFocus())
                        validationToolbar.Visible = true;
                }
                else
                {
                    if (state == ValidationState.NonmandatoryInValid)
                    {
                        toolStripItemNonMandInvalid.Checked = true;
                        if (_aceDocument.SetFocus())
                            validationToolbar.Visible = true;
                        
                    }
                    else
                    {
                        // A valid or unset state hides the toolbar, clears both invalid checks and
                        // resets navigation to Valid. Any other state value leaves the toolbar as
                        // it was.
                        if (state == ValidationState.Valid || state == ValidationState.None)
                        {
                            validationToolbar.Visible = false;
                            toolStripItemMandInvalid.Checked = false;
                            toolStripItemNonMandInvalid.Checked = false;
                            _navigationState = ValidationState.Valid;
                        }
                    }
                }

            }
            catch (Exception e)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Can not update the states of all the Fields. " + e.Message, "ERROR");
            }
            // Exceptions are traced and swallowed, so once a document exists the method returns
            // true.
            return true;
        }

        #endregion

        #region Events handlers

        /// <summary>
        /// Raised by the Unlock button after the viewer makes itself editable.
        /// </summary>
        public delegate void EditPDFEventHandler(object sender, EventArgs e);
        public event EditPDFEventHandler UnlockPDFEvent;
        /// <summary>
        /// Relays a field appearance's SectionMapped notification, with its section name and data,
        /// to subscribers of the viewer.
        /// </summary>
        public event SectionMappedEventHandler SectionMapped;

        /// <summary>
        /// Assigns event handlers for the ACE Fields
        /// </summary>
        private void AssignEventHandlers()
        {
            try
            {
                // Closing the document resets the viewer through _aceDocument_DocumentClosed.
                _aceDocument.DocumentClosed += new EventHandler(_aceDocument_DocumentClosed);
                _aceDocument.FocusChanged += new FocusEventHandler(aceFieldAppearance_FocusChanged);

                // Handlers are attached to every field in the document, not only to those on the
                // visible page. Null entries are skipped.
                foreach (string fieldName in _aceDocument.Fields.Keys)
                {

                    ACEDocument.ACEField ACEfld = _aceDocument.Fields[fieldName];

                    if (ACEfld != null)
                    {
                        ACEfld.ValueChanged += new EventHandler(aceField_ValueChanged);
                        ACEfld.ReadOnlyChanged += new EventHandler(aceField_ReadOnlyChanged);

                        // Only combo-box fields raise selection and item-list changes, so only
                        // they get those two handlers.
                        if (ACEfld.Type == ACEDocument.ControlType.ComboBox)
                        {
                            ACEfld.SelectionIndexChanged += new EventHandler(aceField_SelectionIndexChanged);
                            ACEfld.ItemsChanged += new EventHandler(aceField_ItemsChanged);
                        }

                        // A field can have several appearances, and each one reports colour,
                        // activation, section mapping and colour restore separately.
                        foreach (ACEDocument.ACEFieldAppearance fa in ACEfld.Appearances)
                        {
                            fa.FillColorChanged += new EventHandler(aceFieldAppearance_FillColorChanged);
                            fa.Activated += new EventHandler(aceFieldAppearance_Activated);
                            fa.SectionMapped += new SectionMappedEventHandler(aceFieldAppearance_SectionMapped);
                            fa.RestoreColor += new EventHandler(aceFieldAppearance_RestoreColor);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Can not assign Event Handlers to ACE Fields. " + e.Message, "ERROR");
                // Rethrown so that LoadACEDoc reports the load as failed.
                throw new Exception("Can not assign Event Handlers to ACE Fields. " + e.Message);
            }

        }

        private void aceFieldAppearance_SectionMapped(string sectionName, string data)
        {
            // Nothing is raised when no one has subscribed.
            if (SectionMapped != null) SectionMapped(sectionName, data);
        }

        /// <summary>
        /// Event handler for the DocumentClose event of the ACE Document.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event Argument.</param>
        private void _aceDocument_DocumentClosed(object sender, EventArgs e)
        {
            // Reset leaves the viewer with no document and an empty page box.
            Reset();
        }
        
        /// <summary>
        /// Enables continuous scrolling of pages when the scrollbar is at the top and bottom.
        /// </summary>
        private void ContinuousScrolling()
        {
            // Stays false in this method, so the top-edge branch depends only on the scroll
            // position.
            bool openTrigger = false;
            int prevHorizontalScrollValue = 0;

            if (AceDocument != null)
            {
                // The bottom of the visible area in scroll units. For example, with LargeChange
                // 400, Value 601 and Maximum 1000, the sum is 1001 > 1000, so the panel is at its
                // bottom edge.
                int visibleBottom = panel1.VerticalScroll.LargeChange + panel1.VerticalScroll.Value;

                if (visibleBottom > panel1.VerticalScroll.Maximum)
                {
                    // A page turn needs the edge to be hit on two wheel events in a row, so
                    // bottomHitCount must exceed 1. One wheel notch that just reaches the bottom does
                    // not jump pages. Each wheel event away from the edge decrements the opposite
                    // counter.
                    bottomHitCount++;

                    // A hit at the bottom wears down a pending top count by one.
                    if (topHitCount != 0)
                        topHitCount--;

                    // With bottomHitCount now 2 or more and a page following, the next page is
                    // opened. Open resets both counters to 0.
                    if (_currentPageNumber != AceDocument.PageCount && bottomHitCount > 1)
                    {
                        // The horizontal offset is saved so that the user stays at the same left
                        // position on the next page.
                        if (panel1.HorizontalScroll.Visible)
                            prevHorizontalScrollValue = panel1.HorizontalScroll.Value;

                        Open(_currentPageNumber + 1);
                        openTrigger = true;

                        // The saved offset is restored while AutoScroll is off, then AutoScroll is
                        // turned back on. An offset of 0 is not restored.
                        panel1.AutoScroll = false;
                        if (prevHorizontalScrollValue > 0)
                            panel1.HorizontalScroll.Value = prevHorizontalScrollValue;
                        panel1.AutoScroll = true;

                    }
                }
                else if (panel1.VerticalScroll.Value <= 0 && !openTrigger)
                {
                    // At the top edge, a second consecutive hit on a page after page 1 turns back
                    // a page.
                    topHitCount++;

                    if (bottomHitCount != 0)
                        bottomHitCount--;

                    // On page 1, hits at the top count up but never turn a page.
                    if (_currentPageNumber > 1 && topHitCount > 1)
                    {
                        if (panel1.HorizontalScroll.Visible)
                            prevHorizontalScrollValue = panel1.HorizontalScroll.Value;

                        Open(_currentPageNumber - 1);

                        panel1.AutoScroll = false;
                        if (prevHorizontalScrollValue > 0)
                            panel1.HorizontalScroll.Value = prevHorizontalScrollValue;

                        // The previous page is shown scrolled to its bottom, so scrolling up
                        // continues into it. For example, Maximum 1000 and LargeChange 400 put
                        // Value at 600.
                        panel1.VerticalScroll.Value = panel1.VerticalScroll.Maximum - panel1.VerticalScroll.LargeChange;
                        panel1.AutoScroll = true;
                    }
                }
                else
                {
                    // A wheel event in the middle of the page lowers both counters, so two edge
                    // hits must be close together to turn a page.
                    if (bottomHitCount != 0)
                        bottomHitCount--;

                    if (topHitCount != 0)
                        topHitCount--;
                }

            }
            else
                _currentPageNumber = 0;
        }

        /// <summary>
        /// Event Handler for ReadOnlyChanged Event on ACE field.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void aceField_ReadOnlyChanged(object sender, EventArgs e)
        {
            try
            {
                // Only child controls whose Name equals the field's name are updated, so every
                // appearance of that field on the current page changes.
                foreach (Control cntrl in pictureBox1.Controls)
                {
                    if (cntrl.Name == ((ACEDocument.ACEField)sender).Name)
                    {
                        // The exact control type is compared, so subclasses of these controls are
                        // not matched.
                        if (cntrl.GetType() == typeof(System.Windows.Forms.TextBox))
                        {
                            ((System.Windows.Forms.TextBox)cntrl).ReadOnly = ((ACEDocument.ACEField)sender).ReadOnly;
                        }
                        else if (cntrl.GetType() == typeof(System.Windows.Forms.RichTextBox))
                        {
                            ((System.Windows.Forms.RichTextBox)cntrl).ReadOnly = ((ACEDocument.ACEField)sender).ReadOnly;
                        }
                        else if (cntrl.GetType() == typeof(System.Windows.Forms.ComboBox))
                        {
                            // ComboBox has no ReadOnly property, so a read-only combo field is
                            // disabled instead.
                            if (((ACEDocument.ACEField)sender).ReadOnly)
                                cntrl.Enabled = false;
                            else
                                cntrl.Enabled = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ACEViewerResources.UIUpdateFailedForFieldItems, ACEViewerResources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

        }

        /// <summary>
        /// Event Handler for FillColorChanged Event on ACE field.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void aceFieldAppearance_FillColorChanged(object sender, EventArgs e)
        {
            try
            {
                
                    // Each control that belongs to the appearance's field takes the appearance's
                    // fill colour.
                    foreach (Control cntrl in pictureBox1.Controls)
                    {
                        if (cntrl.Name == ((ACEDocument.ACEFieldAppearance)sender).Field.Name)
                        {
                            cntrl.BackColor = ((ACEDocument.ACEFieldAppearance)sender).FillColor;                        
                        }
                    }
                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ACEViewerResources.UIUpdateFailedForFieldItems, ACEViewerResources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

        }

        /// <summary>
        /// Event Handler for Activated Event on ACE field.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void aceFieldAppearance_Activated(object sender, EventArgs e)
        {
            try
            {
                foreach (Control cntrl in pictureBox1.Controls)
                {
                    if (cntrl.Name == ((ACEDocument.ACEFieldAppearance)sender).Field.Name)
                    {
                        // Focus is requested only for a control that does not already have it.
                        if (!cntrl.Focused)
                        {
                            cntrl.Focus();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ACEViewerResources.UIUpdateFailedForFieldItems, ACEViewerResources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

        }

        /// <summary>
        /// Event Handler for ItemsChanged Event on ACE field.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void aceField_ItemsChanged(object sender, EventArgs e)
        {
            try
            {
                foreach (Control cntrl in pictureBox1.Controls)
                {
                    if (cntrl.Name == ((ACEDocument.ACEField)sender).Name)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ACEViewerResources.UIUpdateFailedForFieldItems, ACEViewerResources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Event Handler for SelectionIndexChanged Event on ACE field.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void aceField_SelectionIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The matched control is cast to ComboBox. A same-named control of another type
                // throws and ends in the error box.
                foreach (Control cntrl in pictureBox1.Controls)
                {
                    if (cntrl.Name == ((ACEDocument.ACEField)sender).Name)
                    {
                        ((System.Windows.Forms.ComboBox)cntrl).SelectedIndex = ((ACEDocument.ACEField)sender).SelectedIndex;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ACEViewerResources.UIUpdateFailedForFieldSelectedIndex, ACEViewerResources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Event Handler for Value Changed Event on ACE field.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void aceField_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Pushes the field's new value into each control drawn for that field on the
                // current page.
                foreach (Control cntrl in pictureBox1.Controls)
                {
                    if (cntrl.Name == ((ACEDocument.ACEField)sender).Name)
                    {
                        // A combo box first looks for an item whose Value equals the field value.
                        // Each item is cast to ComboItem, so an item of another type throws and
                        // ends in the catch.
                        if (cntrl.GetType() == typeof(System.Windows.Forms.ComboBox))
                        {
                            bool found = false;
                            foreach (ACEDocument.ComboItem item in ((System.Windows.Forms.ComboBox)cntrl).Items)
                            {
                                // SelectedItem is cleared before the match is assigned, so the
                                // assignment counts as a change even when that item was already
                                // selected.
                                if (((ACEDocument.ACEField)sender).Value == item.Value)
                                {
                                    ((System.Windows.Forms.ComboBox)cntrl).SelectedItem = null;
                                    ((System.Windows.Forms.ComboBox)cntrl).SelectedItem = item;
                                    found = true;
                                    break;
                                }
                            }
                            // A value that matches no item is written as free text into the combo
                            // box.
                            if (!found)
                            {
                                ((System.Windows.Forms.ComboBox)cntrl).Text = ((ACEDocument.ACEField)sender).Value;
                            }
                        }
                        else if (cntrl.GetType() == typeof(System.Windows.Forms.TextBox) || cntrl.GetType() == typeof(System.Windows.Forms.RichTextBox))
                        {
                            // Text and rich-text boxes take the value unchanged.
                            cntrl.Text = ((ACEDocument.ACEField)sender).Value;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ACEViewerResources.UIUpdateFailedForFieldValue, ACEViewerResources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Event Handler for FocusChanged Event on ACE fieldAppearance.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void aceFieldAppearance_FocusChanged(object sender, EventArgs e)
        {
            string controlName = string.Empty;
            try
            {
                // A null sender, such as a document with no current field appearance, does
                // nothing.
                if (sender != null)
                {
                    foreach (Control cntrl in pictureBox1.Controls)
                    {
                        // Matching on both name and Tag picks the one control for this appearance
                        // when a field has several on the page. A control with a null Tag converts
                        // to 0.
                        if (cntrl.Name == ((ACEDocument.ACEFieldAppearance)sender).Field.Name
                            && Convert.ToInt16(cntrl.Tag) == ((ACEDocument.ACEFieldAppearance)sender).Tag)
                        {
                            controlName = cntrl.Name;
                            cntrl.Focus();
                            // The focused field is shown white until
                            // aceFieldAppearance_RestoreColor puts back its fill colour.
                            cntrl.BackColor = Color.White;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Could not Focus on " + controlName + " control. " + ex.Message, "ERROR");
            }
        }

        /// <summary>
        /// Event Handler for RestoreColor Event on ACE fieldAppearance.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void aceFieldAppearance_RestoreColor(object sender, EventArgs e)
        {
            string controlName = string.Empty;
            try
            {
                if (sender != null)
                {
                    foreach (Control cntrl in pictureBox1.Controls)
                    {
                        // Uses the same name-and-Tag match as aceFieldAppearance_FocusChanged, so
                        // the control that was whitened is the one restored.
                        if (cntrl.Name == ((ACEDocument.ACEFieldAppearance)sender).Field.Name
                            && Convert.ToInt16(cntrl.Tag) == ((ACEDocument.ACEFieldAppearance)sender).Tag)
                        {
                            controlName = cntrl.Name;
                            // Puts back the appearance's own fill colour and stops at the first
                            // match.
                            cntrl.BackColor = ((ACEDocument.ACEFieldAppearance)sender).FillColor;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Could not change the color of " + controlName + " control" + ex.Message, "ERROR");
            }
        }

        /// <summary>
        /// Handles Tab and Shift+Tab to move between fields on the ACE Document.
        /// </summary>
        /// <param name="msg">The window message to process.</param>
        /// <param name="keyData">Specifies the Key event passed.</param>
        /// <returns>True if handled else false.</returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            try
            {
                // Tab anywhere inside the viewer moves to the next field in the validation order
                // instead of the next control. Returning true stops the default focus change.
                if (keyData == Keys.Tab)
                {
                    // Shift+Tab below goes to the previous field. If there is no document, the
                    // call throws, the error is traced, and the key falls through to the base
                    // handling.
                    toolStripNext_Click(this, null);
                    return true;
                }
                else if (keyData == (Keys.Tab | Keys.Shift))
                {
                    toolStripPrev_Click(this, null);
                    return true;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Could not handle the Key Press event " + e.Message, "ERROR");
            }

            // Every other key, and a Tab whose handling failed, gets normal processing.
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion Events handlers

        #region UI Control Events

        // "InitializeComponent" is from VS-Generated Code
        public ACEViewer()
        {
            // The click handler is attached here rather than in InitializeComponent. Clicking an
            // empty part of the page takes focus away from the field controls.
            InitializeComponent();
            pictureBox1.MouseClick += new MouseEventHandler(pictureBox1_MouseClick);
            // The viewer starts with an empty, unopened document, not null. Open and the other
            // document checks therefore pass until Reset or the AceDocument setter clears it.
            _aceDocument = new ACEDocument();
        }

        /// <summary>
        /// Event Handler for Load Event on ACE Viewer.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ACEViewer_Load(object sender, EventArgs e)
        {
            // The bottom toolbar is laid out once the control has its size, and again on every
            // resize.
            FitBottomToolBar();
        }

        /// <summary>
        /// Event handler for the "Previous" Button Clicked Event on the Menu Strip.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event Argument.</param>
        private void toolStripPrevious_Click(object sender, System.EventArgs e)
        {
            // On page 1 this asks for page 0 and Open shows the wrong-page warning, although the
            // button is disabled in that state.
            Open(_currentPageNumber - 1);
        }

        /// <summary>
        /// Event handler for the "Next" Button Clicked Event on the Menu Strip.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event Argument.</param>
        private void toolStripBtnNext_Click(object sender, System.EventArgs e)
        {
            // Past the last page, Open shows the wrong-page warning. Open keeps the button
            // disabled on the last page.
            Open(_currentPageNumber + 1);
        }
        

        /// <summary>
        /// Event handler for the "First" Button Clicked Event on the Menu Strip.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event Argument.</param>
        private void toolStripBtnFirst_Click(object sender, System.EventArgs e)
        {
            // Always goes to page 1 and refreshes the buttons.
            Open(1);
        }

        /// <summary>
        /// Event handler for the "Last" Button Clicked Event on the Menu Strip.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event Argument.</param>
        private void toolStripBtnLast_Click(object sender, System.EventArgs e)
        {
            // Without a document there is no page count to open.
            if (_aceDocument == null)
                return;
            //Open the Last Page
            Open(_aceDocument.PageCount);
        }

        /// <summary>
        /// Fits the BottomToolbar.
        /// </summary>
        private void FitBottomToolBar()
        {
            //// Get Current Width of Control.
            int maxWidth = this.Width;
            
            // Set Width of ToolStripBottom
            toolStripBottom.Width = maxWidth;

            // Calculate Actual width of Items
            int buttonsWidth = toolStripBtnFirst.Width
                               + toolStripBtnLast.Width
                               + toolStripBtnNext.Width
                               + toolStripPrevious.Width + toolStripTextBoxPage.Width;

           // Set Percentage for distance from left
           toolStripBottom.Padding = new Padding((maxWidth - buttonsWidth) / 2, 0, 0, 0);

            // Get the width left over beside the buttons, the Unlock button and its separators
            // - 25 is for the scrollbar
            int unlockMargin = maxWidth - 25 - toolStripBottom.Padding.Left - buttonsWidth -
                               toolStripSeparator10.Width - toolStripSeparator9.Width -
                               toolStripButtonUnlock.Width;

            

            // The Unlock spacing is set only when there is room left. For example, at width 817
            // the buttons take 23+23+23+23+100 = 192, the left padding is (817-192)/2 = 312, and
            // the margin is 817-25-312-192-6-6-58 = 218. A margin of 0 or less keeps the previous
            // one.
            if (unlockMargin > 0)
            {
                //// Set the Distance of Unlock Button From the Right End
                toolStripSeparator10.Margin = new Padding(unlockMargin, 0, 0, 0);

            }
        }

        /// <summary>
        /// Event Handler for Resize Event on ACE Viewer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ACEViewer_Resize(object sender, EventArgs e)
        {
            FitBottomToolBar();
        }

        /// <summary>
        /// Event Handler for the Resize event for the toolStripBottom toolbar.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Resize event.</param>
        private void toolStripBottom_Resize(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Event handler for the "Page" Button Clicked Event on the Right hand side Context Menu.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event Argument.</param>
        private void pictureBoxToolStrip_Click(object sender, EventArgs e)
        {
            // This item only shows the functionality-disabled message.
            MessageBox.Show(ACEViewerResources.FunctionalityDisabled, ACEViewerResources.Error);
        }

        /// <summary>
        /// Handler for the KeyPress Event of the page number textbox.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event Arguments.</param>
        private void toolStripTextBoxPage_KeyPress(object sender, KeyPressEventArgs e)
        {
            // A key that toolStripTextBoxPage_KeyDown flagged as non-numeric is swallowed, so only
            // digits, Backspace and Enter reach the box text.
            if (nonNumberedKeyEntered == true)
            {
                e.Handled = true;
            }
            else if (openPageRequested == true)
            {
                try
                {
                    // Splitting on "of", "o", "f" and spaces with empty entries removed takes the
                    // first number from the text. For example, "3 / 10" gives "3", "/" and "10",
                    // and "3 of 10" gives "3" and "10", so page 3 is opened.
                    string[] pageTokens = ((ToolStripTextBox)sender).Text.Split(new string[] { "of", "o", "f", " " },
                                                                                StringSplitOptions.RemoveEmptyEntries);
                    // An empty box leaves no tokens, so indexing throws and the failure message
                    // below is shown instead of opening a page.
                    if (pageTokens[0] != null)
                        Open(Convert.ToInt32(pageTokens[0]));
                }
                catch (Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, "Could not Open page. " + ex.Message, "ERROR");
                    MessageBox.Show(ACEViewerResources.FailedToOpenPage, ACEViewerResources.Error, MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Event Handler for the Key down Event of the toolStripTextBoxPage textbox.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event Arguments.</param>
        private void toolStripTextBoxPage_KeyDown(object sender, KeyEventArgs e)
        {
            // Both flags are cleared on every key, so they describe only the key now being
            // pressed. The KeyPress that follows reads them.
            nonNumberedKeyEntered = false;

            openPageRequested = false;

            // Top-row digits, keypad digits and Backspace leave both flags false and are typed
            // normally.
            if ((e.KeyCode < Keys.NumPad0 || e.KeyCode > Keys.NumPad9)
                && (e.KeyCode < Keys.D0 || e.KeyCode > Keys.D9)
                && e.KeyCode != Keys.Back)
            {
                // Enter requests the page typed in. Every other key, such as a letter or "/", is
                // marked for suppression.
                if (e.KeyCode == Keys.Return)
                {
                    openPageRequested = true;
                }
                else
                {
                    nonNumberedKeyEntered = true;
                }
            }
        }

        /// <summary>
        /// Event Handler for the MouseDown Event of the toolStripTextBoxPage textbox.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event Arguments.</param>
        private void toolStripTextBoxPage_MouseDown(object sender, MouseEventArgs e)
        {
            ((ToolStripTextBox)sender).TextBox.SelectAll();
        }

        /// <summary>
        /// Event handler for the "Properties" Button Clicked Event on the Right hand side Context Menu.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The Event Argument.</param>
        private void whoMI_ItemClicked(object sender, System.EventArgs e)
        {
            
        }
       
        /// <summary>
        /// Event handler for the "Save As" Button Clicked Event on the Menu Strip.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event Argument.</param>
        private void btnSaveAs_Click(object sender, System.EventArgs e)
        {            
            // The dialog's title, filter and extension are set before each use.
            saveFileDialog1.Title = "Select the location where the file should be saved";
            saveFileDialog1.Filter = "*.pdf(PDF Files)|*.pdf";
            saveFileDialog1.AddExtension = true;
            // Without a document the button does nothing. The document saves itself to the chosen
            // path.
            if (AceDocument != null)
            {
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    AceDocument.Save(saveFileDialog1.FileName);
            }
            
        }

        /// <summary>
        /// Event Handler for the MouseWheel Event of picturebox.
        /// </summary>
        /// <param name="sender">Picturebox sender object.</param>
        /// <param name="e">Mouse Wheel event arguments.</param>
        private void pictureBox1_MouseWheel(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Event Handler for the MouseEnter Event of picturebox.
        /// </summary>
        /// <param name="sender">Picturebox sender object.</param>
        /// <param name="e">Event Handler parameters.</param>
        private void pictureBox1_MouseEnter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Event Handler for the MouseClick Event of picturebox
        /// </summary>
        /// <param name="sender">Picturebox sender object.</param>
        /// <param name="e">Event Handler parameters.</param>
        private void pictureBox1_MouseClick(object sender, MouseEventArgs e)
        {
            // Clicking the page background moves focus off any field control.
            pictureBox1.Focus();
        }

        /// <summary>
        /// Event Handler for the ItemClicked Event of the toolStripAttachments toolstrip.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">The ToolStripItemClickedEventArgs parameters.</param>
        private void toolStripAttachments_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            
        }

        /// <summary>
        /// Event handler for the Edit button click event on the form.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event parameters.</param>
        private void toolStripButtonUnlock_Click(object sender, EventArgs e)
        {
            // Editing is enabled before subscribers are told, so they see an editable viewer when
            // handling UnlockPDFEvent.
            Editable = true;
            if (UnlockPDFEvent != null)
            {
                UnlockPDFEvent(sender, EventArgs.Empty);
            }
        }

        #endregion UI Control Events

        #region Validation State Event
        /// <summary>
        /// Shows or hides one entry of the validation-state drop-down. Valid maps to the "All"
        /// item, and any other state value changes nothing.
        /// </summary>
        internal void SetToolStripItemVisibility(ValidationState validationState, bool bIsVisible)
        {
            try
            {
                if (validationState.Equals(ValidationState.MandatoryInValid))
                    toolStripItemMandInvalid.Visible = bIsVisible;
                else if (validationState.Equals(ValidationState.NonmandatoryInValid))
                    toolStripItemNonMandInvalid.Visible = bIsVisible;
                else if (validationState.Equals(ValidationState.Valid))
                    toolStripItemAll.Visible = bIsVisible;
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Could not change the visibility of toolstrip on Fieldstate Toolbar " + e.Message, "ERROR");
            }
        }

        ///<summary>
        /// Event Handlers for the CheckedChanged Event of the toolStripItemMandInvalid and toolsStripItemNonMandInvalid toolstrip items.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event parameters.</param>
        private void toolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The three state items act as radio choices: checking one unchecks the other two,
                // which re-enters this handler with Checked false and falls through every branch.
                if (((ToolStripMenuItem)sender).Name == toolStripItemMandInvalid.Name && ((ToolStripMenuItem)sender).Checked == true)
                {
                    _navigationState = ValidationState.MandatoryInValid;
                    toolStripItemNonMandInvalid.Checked = false;
                    toolStripItemAll.Checked = false;
                    toolStripButState.Text = "Mandatory InValid";                    
                }
                else if (((ToolStripMenuItem)sender).Name == toolStripItemNonMandInvalid.Name && ((ToolStripMenuItem)sender).Checked == true)
                {
                    _navigationState = ValidationState.NonmandatoryInValid;
                    toolStripItemMandInvalid.Checked = false;
                    toolStripItemAll.Checked = false;
                    toolStripButState.Text = "Non Mandatory Invalid";
                }
                else if (((ToolStripMenuItem)sender).Name == toolStripItemAll.Name && ((ToolStripMenuItem)sender).Checked == true)
                {
                    _navigationState = ValidationState.None;
                    toolStripItemMandInvalid.Checked = false;
                    toolStripItemNonMandInvalid.Checked = false;
                    toolStripButState.Text = "All";
                }

                // Only a newly checked item moves focus. It does this by replaying the focus
                // handler for the document's current field appearance.
                if (((ToolStripMenuItem)sender).Checked == true)
                    aceFieldAppearance_FocusChanged(_aceDocument.CurrentFieldAppearance, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Could not handle the Fieldstate Toolbar " + ex.Message, "ERROR");
            }
        }

        /// <summary>
        /// Event handler for the "Previous" Button Clicked Event on the validation toolbar.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event parameters.</param>
        private void toolStripPrev_Click(object sender, EventArgs e)
        {
            // The document decides which field comes before the current one. Tab handling in
            // ProcessCmdKey also comes here through toolStripPrev_Click.
            _aceDocument.GoToPreviousField();
        }

        /// <summary>
        /// Event handler for the "Next" Button Clicked Event on the validation toolbar.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event parameters.</param>
        private void toolStripNext_Click(object sender, EventArgs e)
        {
            // Shift+Tab reaches toolStripPrev_Click, while Tab comes here and lets the document
            // move to the following field.
            _aceDocument.GoToNextField();
        }
        #endregion Validation State Event

        #region Continuous Scrolling
        /// <summary>
        /// Event Handler for the Scroll Event on the ACE Document.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event parameters.</param>            
        private void panel1_Scroll(object sender, ScrollEventArgs e)
        {
        }

        /// <summary>
        /// Event Handler for the MouseWheel Event on the ACE Document.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event parameters.</param>
        private void panel1_MouseWheel(object sender, MouseEventArgs e)
        {
            // Each wheel notch over the panel goes through the edge counters in
            // ContinuousScrolling, which may turn the page.
            ContinuousScrolling();
        }
        #endregion Continuous Scrolling

        #region Getter and Setters

        /// <summary>
        /// Editing is controlled by enabling the picture box. When the box is disabled, the field
        /// controls inside it cannot be used either.
        /// </summary>
        public bool Editable
        {
            get
            {
                return pictureBox1.Enabled;
            }
            set
            {
                // The Unlock button is usable only while editing is off, so unlocking is a one-way
                // step until this is set false again.
                if (!value)
                {
                    toolStripButtonUnlock.Enabled = true;
                }
                else
                    toolStripButtonUnlock.Enabled = false;

                pictureBox1.Enabled = value;
            }
        }

        /// <summary>
        /// A query & set property to find out whether DebugMode is on or off.
        /// </summary>
        public static bool DebugMode
        {
            get
            {
                return debugMode;
            }
            set
            {
                debugMode = value;
            }
        }

        /// <summary>
        /// The Unlock button is shown or hidden together with its two separators, so the strip
        /// leaves no stray dividers.
        /// </summary>
        public bool ShowUnlock
        {
            get
            {
                return toolStripButtonUnlock.Visible;
            }
            set
            {
                toolStripButtonUnlock.Visible = value;
                toolStripSeparator9.Visible = value;
                toolStripSeparator10.Visible = value;
            }

        }

        /// <summary>
        /// UpdateState also shows and hides this toolbar, so a value set here can be replaced by
        /// the next state update.
        /// </summary>
        public bool ShowValidationToolbar
        {
            get
            {
                return validationToolbar.Visible;
            }
            set
            {
                validationToolbar.Visible = value;
            }
        }

        /// <summary>
        /// The validation state currently chosen for field navigation. It is also changed by the
        /// state menu and by UpdateState.
        /// </summary>
        internal ValidationState NavigationState
        {
            get
            {
                return _navigationState;
            }
            set
            {
                _navigationState = value;
            }
        }

        /// <summary>
        /// Gets the  opened ACE Document. Pass value as NULL to nullify the document.
        /// </summary>
        public ACEDocument AceDocument
        {
            get
            { return _aceDocument; }
            set
            {
                // Setting a new document wires its handlers but does not draw a page, so Open must
                // be called afterwards.
                if (value == null)
                {
                    Reset();
                }
                _aceDocument = value;
                // A null value only clears the viewer: there are no fields to wire.
                if (_aceDocument != null)
                    AssignEventHandlers();
            }
        }

        #endregion Getter and Setters
    }
}
