/*
 * Runs the main window of a log viewer in which each tab is a GumpPage. Menu and toolbar commands
 * act on the selected tab by casting it to capability interfaces such as IStartable, ISearchable
 * or IHasModifiableFilter. A source is opened by wrapping PumpInput objects in a CompositePump
 * that feeds a Pump, whose entries appear in a new EntryListPage or are appended to the current
 * one. Notifications and column additions that arrive off the UI thread, or before the window
 * exists, are marshalled or deferred onto it. Each page owns a MainFormStatusBar that caches its
 * values and writes the shared status labels only while it is active. Construction, handle
 * creation and Load run in that order, and Load opens the command-line sources.
 */
using System;
using System.Text;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;
using UlsGump.GumpPages;
using UlsGump.Addin;
using UlsGump.Column;
using UlsGump.AdvancedFilters;
using System.Media;
using System.Xml;
using System.IO;

namespace UlsGump
{
	public class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MenuStrip mainMenu;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton pauseToolButton;
		private System.Windows.Forms.ContextMenuStrip listContextMenu;
		private System.Windows.Forms.ToolStripButton closeTabToolbarButton;
		private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
		private System.Windows.Forms.ToolStripButton modifyFilterToolButton;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private TabControl mainTabControl;
		private EntryViewerControl entryViewer;
		private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem findToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem findAgainToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem findPreviousToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem commandLineHelpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem recentToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem windowToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem closePageToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem filterToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem clearPageToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem debugToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem nullPumpToolStripMenuItem;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel longNameStatusText;
		private System.Windows.Forms.ToolStripProgressBar loadProgressStatus;
		private System.Windows.Forms.ToolStripStatusLabel statusStatusText;
		private System.Windows.Forms.ToolStripMenuItem nextTabToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem previousTabToolStripMenuItem;
		private System.Windows.Forms.ToolStripStatusLabel totalEntriesStatusLabel;
		private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem quickFilterMenuStripItem;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolStripStatusLabel currentLineStatusBar;
        private System.Windows.Forms.ToolStripMenuItem addinManagerToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem bookmarkToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nextBookmarkToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem previousBookmarkToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem collectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newTabToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newPageByThisItemToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem filterByThisItemToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem formattingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editDefaultFormattingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton notificationListButton;
        /// <summary>
        /// Tray icon whose balloon announces notifications. Its Tag holds the Notification a click
        /// should jump to, or null when a click should open the notification list instead.
        /// </summary>
        internal System.Windows.Forms.NotifyIcon notifyIcon;
        private System.Windows.Forms.ToolStripMenuItem notificationFilterToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton trackNotificationsButton;
        private System.Windows.Forms.ToolStripMenuItem exportToFileToolStripMenuItem;
        private System.Windows.Forms.SaveFileDialog exportEntriesSaveDialog;
        private System.Windows.Forms.ToolStripMenuItem gotoToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripStatusLabel extraInfoStripLabel;
        /// <summary>
        /// Last text entered in the search form. While it is null or empty, DoSearch opens the form
        /// instead of searching.
        /// </summary>
        private string m_searchString;
        /// <summary>
        /// The single modeless search form. BringUpSearchForm replaces it only after it has been
        /// disposed, so repeated Find commands reactivate the same window.
        /// </summary>
        private SearchPhraseForm m_searchForm;
        private UlsGump.Addin.Gumplication m_gumplication;
        private System.Windows.Forms.ToolStripButton startToolButton;
        /// <summary>
        /// The open notification list window, or null. UpdateTopLevelControls checks the toolbar
        /// button exactly when this is set.
        /// </summary>
        private NotificationListForm m_notificationForm;
        /// <summary>
        /// Created in the constructor with this form. NotificationManager_NotificationAdded hands
        /// its balloon-and-sound work to this object instead of running it on the raising thread.
        /// </summary>
        private AsyncUICall  m_notificationAddedCall;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem clearBookmarksToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem filterByThisTimeRangeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nextSameThreadToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem prevSameThreadToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nextSameProcessToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem prevSameProcessToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nextSameCorrelationIDToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem prevSameCorrelationIDToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem abortLoadToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveWorkspaceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadWorkspaceToolStripMenuItem;
        private System.Windows.Forms.ToolStripComboBox toolStripSelectFilter;
        private System.Windows.Forms.ToolStripComboBox toolStripSelectFormat;
        private System.Windows.Forms.ToolStripButton toolStripButtonFltVerboseEx;
        private System.Windows.Forms.ToolStripButton toolStripButtonFltVerbose;
        private System.Windows.Forms.ToolStripButton toolStripButtonFltMedium;
        private System.Windows.Forms.ToolStripButton toolStripButtonFltHigh;
        private System.Windows.Forms.ToolStripMenuItem showErrosOnlyToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton toolStripButtonStartRecording;
        private System.Windows.Forms.ToolStripButton toolStripButtonStopRecording;
        private System.Windows.Forms.ToolStripMenuItem sortEntriesToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton smartHighlightButton;
        private System.Windows.Forms.ToolStripMenuItem quickFormattingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem autoColorColumnToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearAllQuickFormattingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem staticGroupingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem groupFromAllEntriesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem groupFromSelectedToolStripMenuItem;
        private System.Windows.Forms.ToolStripComboBox zoomCombo;
        private System.Windows.Forms.ToolStripButton toolStripButtonToggleTreeView;
        private System.Windows.Forms.ToolStripMenuItem OpenFromToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem AppendFromToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openFromFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openFromULSToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openFromClipboardToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem appendFromULSToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem appendFromClipboardToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem appendFromFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem chooseColumnToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem quickFilterShowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem quickFilterHideToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem advancedCodeFilterToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem formatByColumnToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip colorDropDown;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private UlsGump.QuickFilterMenuItem showByColumnToolStripMenuItem;
        private UlsGump.QuickFilterMenuItem hideByColumnToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem clearFormattingToolStripMenuItem;
        /// <summary>
        /// Whether Smart Highlight is on. Its button toggles it, and UpdateGumpState pushes it into
        /// each page.
        /// </summary>
        private bool m_smartHighlight;

        /// <summary>
        /// DateTime pattern for recording file names. Month, day, year, hours, minutes, seconds and
        /// hundredths are joined by underscores, so the name holds no slashes or colons.
        /// </summary>
        private const string OutputFileNameFormat = "MM_dd_yyyy_HH_mm_ss_ff";
        /// <summary>
        /// Filter string shared by the workspace open and save dialogs: one entry for .ulsworkspace
        /// files and one for all files.
        /// </summary>
        private const string WorkspaceFilter = "Uls Viewer Workspace Files (*.ulsworkspace)|*.ulsworkspace|All Files(*.*)|*.*";

        private ContextMenuManager m_contextMenuManager = new ContextMenuManager();
        private System.Windows.Forms.Label m_hintLabel = new System.Windows.Forms.Label();
        /// <summary>
        /// The Restart Filtering choice from the filter dialog. It starts true and carries over
        /// from one Modify Filter session to the next.
        /// </summary>
        private bool m_restartFiltering = true;

        /// <summary>
        /// Disposing the components container also frees the context menus, tooltip and tray icon,
        /// because InitializeComponent created them with that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the menu bar, toolbar, context menus, status strip and a horizontal split with
        /// the entry viewer above the tab control, and wires every handler. Layout is suspended
        /// until all items are in place. The Debug menu and the Advanced Code Filter item start
        /// hidden, the level buttons start disabled, and the tab control is owner-drawn so
        /// mainTabControl_DrawItem paints each tab.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.appendFromFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveWorkspaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadWorkspaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.OpenFromToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openFromFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openFromULSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openFromClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AppendFromToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.appendFromULSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.appendFromClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.recentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.abortLoadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.debugToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nullPumpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sortEntriesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.findToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.findAgainToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.findPreviousToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.gotoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nextSameThreadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.prevSameThreadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nextSameProcessToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.prevSameProcessToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nextSameCorrelationIDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.prevSameCorrelationIDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.filterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.advancedCodeFilterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.bookmarkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nextBookmarkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.previousBookmarkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearBookmarksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.formattingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editDefaultFormattingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chooseColumnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearFormattingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addinManagerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.notificationFilterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.windowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closePageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearPageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nextTabToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.previousTabToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newTabToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.commandLineHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.startToolButton = new System.Windows.Forms.ToolStripButton();
            this.pauseToolButton = new System.Windows.Forms.ToolStripButton();
            this.modifyFilterToolButton = new System.Windows.Forms.ToolStripButton();
            this.closeTabToolbarButton = new System.Windows.Forms.ToolStripButton();
            this.notificationListButton = new System.Windows.Forms.ToolStripButton();
            this.trackNotificationsButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSelectFilter = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSelectFormat = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripButtonFltVerboseEx = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonFltVerbose = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonFltMedium = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonFltHigh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonStartRecording = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonStopRecording = new System.Windows.Forms.ToolStripButton();
            this.smartHighlightButton = new System.Windows.Forms.ToolStripButton();
            this.zoomCombo = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripButtonToggleTreeView = new System.Windows.Forms.ToolStripButton();
            this.listContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.newPageByThisItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.filterByThisItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.filterByThisTimeRangeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showErrosOnlyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.staticGroupingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupFromAllEntriesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupFromSelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.quickFilterMenuStripItem = new System.Windows.Forms.ToolStripMenuItem();
            this.quickFilterShowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.quickFilterHideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.showByColumnToolStripMenuItem = new UlsGump.QuickFilterMenuItem();
            this.hideByColumnToolStripMenuItem = new UlsGump.QuickFilterMenuItem();
            this.quickFormattingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.autoColorColumnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearAllQuickFormattingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.formatByColumnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.colorDropDown = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.entryViewer = new EntryViewerControl();
            this.mainTabControl = new System.Windows.Forms.TabControl();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.longNameStatusText = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusStatusText = new System.Windows.Forms.ToolStripStatusLabel();
            this.loadProgressStatus = new System.Windows.Forms.ToolStripProgressBar();
            this.totalEntriesStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.currentLineStatusBar = new System.Windows.Forms.ToolStripStatusLabel();
            this.extraInfoStripLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.exportEntriesSaveDialog = new System.Windows.Forms.SaveFileDialog();
            this.mainMenu.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.listContextMenu.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // appendFromFileToolStripMenuItem
            // 
            this.appendFromFileToolStripMenuItem.Name = "appendFromFileToolStripMenuItem";
            this.appendFromFileToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.O)));
            this.appendFromFileToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.appendFromFileToolStripMenuItem.Text = "&File";
            this.appendFromFileToolStripMenuItem.Click += new System.EventHandler(this.appendFromFileToolStripMenuItem_Click);
            // 
            // mainMenu
            // 
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.formattingToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.windowToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.mainMenu.Location = new System.Drawing.Point(0, 0);
            this.mainMenu.Name = "mainMenu";
            this.mainMenu.Size = new System.Drawing.Size(940, 24);
            this.mainMenu.TabIndex = 0;
            this.mainMenu.TabStop = true;
            this.mainMenu.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveAsToolStripMenuItem,
            this.saveWorkspaceToolStripMenuItem,
            this.loadWorkspaceToolStripMenuItem,
            this.toolStripSeparator1,
            this.OpenFromToolStripMenuItem,
            this.AppendFromToolStripMenuItem,
            this.recentToolStripMenuItem,
            this.abortLoadToolStripMenuItem,
            this.debugToolStripMenuItem,
            this.toolStripSeparator9,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "&File";
            this.fileToolStripMenuItem.DropDownOpening += new System.EventHandler(this.fileToolStripMenuItem_DropDownOpening);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(165, 22);
            this.saveAsToolStripMenuItem.Text = "Save As...";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // saveWorkspaceToolStripMenuItem
            // 
            this.saveWorkspaceToolStripMenuItem.Name = "saveWorkspaceToolStripMenuItem";
            this.saveWorkspaceToolStripMenuItem.Size = new System.Drawing.Size(165, 22);
            this.saveWorkspaceToolStripMenuItem.Text = "&Save Workspace";
            this.saveWorkspaceToolStripMenuItem.Click += new System.EventHandler(this.saveWorkspaceToolStripMenuItem_Click);
            // 
            // loadWorkspaceToolStripMenuItem
            // 
            this.loadWorkspaceToolStripMenuItem.Name = "loadWorkspaceToolStripMenuItem";
            this.loadWorkspaceToolStripMenuItem.Size = new System.Drawing.Size(165, 22);
            this.loadWorkspaceToolStripMenuItem.Text = "&Load Workspace";
            this.loadWorkspaceToolStripMenuItem.Click += new System.EventHandler(this.loadWorkspaceToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(162, 6);
            // 
            // OpenFromToolStripMenuItem
            // 
            this.OpenFromToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openFromFileToolStripMenuItem,
            this.openFromULSToolStripMenuItem,
            this.openFromClipboardToolStripMenuItem});
            this.OpenFromToolStripMenuItem.Name = "OpenFromToolStripMenuItem";
            this.OpenFromToolStripMenuItem.Size = new System.Drawing.Size(165, 22);
            this.OpenFromToolStripMenuItem.Text = "&Open From";
            // 
            // openFromFileToolStripMenuItem
            // 
            this.openFromFileToolStripMenuItem.Name = "openFromFileToolStripMenuItem";
            this.openFromFileToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.openFromFileToolStripMenuItem.Size = new System.Drawing.Size(131, 22);
            this.openFromFileToolStripMenuItem.Text = "&File";
            this.openFromFileToolStripMenuItem.Click += new System.EventHandler(this.openFromFileToolStripMenuItem_Click);
            // 
            // openFromULSToolStripMenuItem
            // 
            this.openFromULSToolStripMenuItem.Name = "openFromULSToolStripMenuItem";
            this.openFromULSToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.U)));
            this.openFromULSToolStripMenuItem.Size = new System.Drawing.Size(131, 22);
            this.openFromULSToolStripMenuItem.Text = "&ULS";
            this.openFromULSToolStripMenuItem.Click += new System.EventHandler(this.openFromULSToolStripMenuItem_Click);
            // 
            // openFromClipboardToolStripMenuItem
            // 
            this.openFromClipboardToolStripMenuItem.Name = "openFromClipboardToolStripMenuItem";
            this.openFromClipboardToolStripMenuItem.Size = new System.Drawing.Size(131, 22);
            this.openFromClipboardToolStripMenuItem.Text = "&Clipboard";
            this.openFromClipboardToolStripMenuItem.Click += new System.EventHandler(this.openFromClipboardToolStripMenuItem_Click);
            // 
            // AppendFromToolStripMenuItem
            // 
            this.AppendFromToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.appendFromFileToolStripMenuItem,
            this.appendFromULSToolStripMenuItem,
            this.appendFromClipboardToolStripMenuItem});
            this.AppendFromToolStripMenuItem.Name = "AppendFromToolStripMenuItem";
            this.AppendFromToolStripMenuItem.Size = new System.Drawing.Size(165, 22);
            this.AppendFromToolStripMenuItem.Text = "&Append From";
            // 
            // appendFromULSToolStripMenuItem
            // 
            this.appendFromULSToolStripMenuItem.Name = "appendFromULSToolStripMenuItem";
            this.appendFromULSToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.U)));
            this.appendFromULSToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.appendFromULSToolStripMenuItem.Text = "&ULS";
            this.appendFromULSToolStripMenuItem.Click += new System.EventHandler(this.appendFromULSToolStripMenuItem_Click);
            // 
            // appendFromClipboardToolStripMenuItem
            // 
            this.appendFromClipboardToolStripMenuItem.Name = "appendFromClipboardToolStripMenuItem";
            this.appendFromClipboardToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.appendFromClipboardToolStripMenuItem.Text = "&Clipboard";
            this.appendFromClipboardToolStripMenuItem.Click += new System.EventHandler(this.appendFromClipboardToolStripMenuItem_Click);
            // 
            // recentToolStripMenuItem
            // 
            this.recentToolStripMenuItem.Name = "recentToolStripMenuItem";
            this.recentToolStripMenuItem.Size = new System.Drawing.Size(165, 22);
            this.recentToolStripMenuItem.Text = "R&ecent";
            // 
            // abortLoadToolStripMenuItem
            // 
            this.abortLoadToolStripMenuItem.Name = "abortLoadToolStripMenuItem";
            this.abortLoadToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.B)));
            this.abortLoadToolStripMenuItem.Size = new System.Drawing.Size(165, 22);
            this.abortLoadToolStripMenuItem.Text = "A&bort Load";
            this.abortLoadToolStripMenuItem.Click += new System.EventHandler(this.toolAbortLoad_Click);
            // 
            // debugToolStripMenuItem
            // 
            this.debugToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.nullPumpToolStripMenuItem,
            this.collectToolStripMenuItem});
            this.debugToolStripMenuItem.Name = "debugToolStripMenuItem";
            this.debugToolStripMenuItem.Size = new System.Drawing.Size(165, 22);
            this.debugToolStripMenuItem.Text = "Debug";
            this.debugToolStripMenuItem.Visible = false;
            // 
            // nullPumpToolStripMenuItem
            // 
            this.nullPumpToolStripMenuItem.Name = "nullPumpToolStripMenuItem";
            this.nullPumpToolStripMenuItem.Size = new System.Drawing.Size(117, 22);
            this.nullPumpToolStripMenuItem.Text = "NullPump";
            this.nullPumpToolStripMenuItem.Click += new System.EventHandler(this.nullPumpToolStripMenuItem_Click);
            // 
            // collectToolStripMenuItem
            // 
            this.collectToolStripMenuItem.Name = "collectToolStripMenuItem";
            this.collectToolStripMenuItem.Size = new System.Drawing.Size(117, 22);
            this.collectToolStripMenuItem.Text = "Collect";
            this.collectToolStripMenuItem.Click += new System.EventHandler(this.collectToolStripMenuItem_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(162, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(165, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToolStripMenuItem,
            this.sortEntriesToolStripMenuItem,
            this.toolStripSeparator3,
            this.findToolStripMenuItem,
            this.findAgainToolStripMenuItem,
            this.findPreviousToolStripMenuItem,
            this.toolStripSeparator2,
            this.gotoToolStripMenuItem,
            this.nextSameThreadToolStripMenuItem,
            this.prevSameThreadToolStripMenuItem,
            this.nextSameProcessToolStripMenuItem,
            this.prevSameProcessToolStripMenuItem,
            this.nextSameCorrelationIDToolStripMenuItem,
            this.prevSameCorrelationIDToolStripMenuItem,
            this.toolStripSeparator5,
            this.filterToolStripMenuItem,
            this.advancedCodeFilterToolStripMenuItem,
            this.toolStripMenuItem1,
            this.toolStripSeparator4,
            this.bookmarkToolStripMenuItem,
            this.nextBookmarkToolStripMenuItem,
            this.previousBookmarkToolStripMenuItem,
            this.clearBookmarksToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F3;
            this.editToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.editToolStripMenuItem.Text = "&Edit";
            this.editToolStripMenuItem.DropDownOpening += new System.EventHandler(this.editToolStripMenuItem_DropDownOpening);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.copyToolStripMenuItem.Text = "&Copy";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // sortEntriesToolStripMenuItem
            // 
            this.sortEntriesToolStripMenuItem.Name = "sortEntriesToolStripMenuItem";
            this.sortEntriesToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.sortEntriesToolStripMenuItem.Text = "&Sort Entries";
            this.sortEntriesToolStripMenuItem.Click += new System.EventHandler(this.sortEntriesToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(258, 6);
            // 
            // findToolStripMenuItem
            // 
            this.findToolStripMenuItem.Name = "findToolStripMenuItem";
            this.findToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
            this.findToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.findToolStripMenuItem.Text = "&Find";
            this.findToolStripMenuItem.Click += new System.EventHandler(this.findToolStripMenuItem_Click);
            // 
            // findAgainToolStripMenuItem
            // 
            this.findAgainToolStripMenuItem.Name = "findAgainToolStripMenuItem";
            this.findAgainToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F3;
            this.findAgainToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.findAgainToolStripMenuItem.Text = "Find &Again";
            this.findAgainToolStripMenuItem.Click += new System.EventHandler(this.findAgainToolStripMenuItem_Click);
            // 
            // findPreviousToolStripMenuItem
            // 
            this.findPreviousToolStripMenuItem.Name = "findPreviousToolStripMenuItem";
            this.findPreviousToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F3)));
            this.findPreviousToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.findPreviousToolStripMenuItem.Text = "Find &Previous";
            this.findPreviousToolStripMenuItem.Click += new System.EventHandler(this.findPreviousToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(258, 6);
            // 
            // gotoToolStripMenuItem
            // 
            this.gotoToolStripMenuItem.Name = "gotoToolStripMenuItem";
            this.gotoToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.G)));
            this.gotoToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.gotoToolStripMenuItem.Text = "&Goto";
            this.gotoToolStripMenuItem.Click += new System.EventHandler(this.gotoToolStripMenuItem_Click);
            // 
            // nextSameThreadToolStripMenuItem
            // 
            this.nextSameThreadToolStripMenuItem.Name = "nextSameThreadToolStripMenuItem";
            this.nextSameThreadToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.T)));
            this.nextSameThreadToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.nextSameThreadToolStripMenuItem.Text = "Next Same &Thread";
            this.nextSameThreadToolStripMenuItem.Click += new System.EventHandler(this.nextSameThreadToolStripMenuItem_Click);
            // 
            // prevSameThreadToolStripMenuItem
            // 
            this.prevSameThreadToolStripMenuItem.Name = "prevSameThreadToolStripMenuItem";
            this.prevSameThreadToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.T)));
            this.prevSameThreadToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.prevSameThreadToolStripMenuItem.Text = "Prev Same T&hread";
            this.prevSameThreadToolStripMenuItem.Click += new System.EventHandler(this.prevSameThreadToolStripMenuItem_Click);
            // 
            // nextSameProcessToolStripMenuItem
            // 
            this.nextSameProcessToolStripMenuItem.Name = "nextSameProcessToolStripMenuItem";
            this.nextSameProcessToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
            this.nextSameProcessToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.nextSameProcessToolStripMenuItem.Text = "Next Same P&rocess";
            this.nextSameProcessToolStripMenuItem.Click += new System.EventHandler(this.nextSameProcessToolStripMenuItem_Click);
            // 
            // prevSameProcessToolStripMenuItem
            // 
            this.prevSameProcessToolStripMenuItem.Name = "prevSameProcessToolStripMenuItem";
            this.prevSameProcessToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.P)));
            this.prevSameProcessToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.prevSameProcessToolStripMenuItem.Text = "Prev Same Pr&ocess";
            this.prevSameProcessToolStripMenuItem.Click += new System.EventHandler(this.prevSameProcessToolStripMenuItem_Click);
            // 
            // nextSameCorrelationIDToolStripMenuItem
            // 
            this.nextSameCorrelationIDToolStripMenuItem.Name = "nextSameCorrelationIDToolStripMenuItem";
            this.nextSameCorrelationIDToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.I)));
            this.nextSameCorrelationIDToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.nextSameCorrelationIDToolStripMenuItem.Text = "Next Same Correlation &ID";
            this.nextSameCorrelationIDToolStripMenuItem.Click += new System.EventHandler(this.nextSameCorrelationIDToolStripMenuItem_Click);
            // 
            // prevSameCorrelationIDToolStripMenuItem
            // 
            this.prevSameCorrelationIDToolStripMenuItem.Name = "prevSameCorrelationIDToolStripMenuItem";
            this.prevSameCorrelationIDToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.I)));
            this.prevSameCorrelationIDToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.prevSameCorrelationIDToolStripMenuItem.Text = "Prev Same Correlation I&D";
            this.prevSameCorrelationIDToolStripMenuItem.Click += new System.EventHandler(this.prevSameCorrelationIDToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(258, 6);
            // 
            // filterToolStripMenuItem
            // 
            this.filterToolStripMenuItem.Image = global::UlsGump.Properties.Resources.Filter_Small;
            this.filterToolStripMenuItem.Name = "filterToolStripMenuItem";
            this.filterToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.M)));
            this.filterToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.filterToolStripMenuItem.Text = "&Modify Filter";
            this.filterToolStripMenuItem.Click += new System.EventHandler(this.modifyFilterToolButton_Click);
            // 
            // advancedCodeFilterToolStripMenuItem
            // 
            this.advancedCodeFilterToolStripMenuItem.Name = "advancedCodeFilterToolStripMenuItem";
            this.advancedCodeFilterToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt) | System.Windows.Forms.Keys.M)));
            this.advancedCodeFilterToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.advancedCodeFilterToolStripMenuItem.Text = "Advanced Code Filter";
            this.advancedCodeFilterToolStripMenuItem.Visible = false;
            this.advancedCodeFilterToolStripMenuItem.Click += new System.EventHandler(this.advancedCodeFilterToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E)));
            this.toolStripMenuItem1.Size = new System.Drawing.Size(261, 22);
            this.toolStripMenuItem1.Text = "Cl&ear Filters";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.clearFilters);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(258, 6);
            // 
            // bookmarkToolStripMenuItem
            // 
            this.bookmarkToolStripMenuItem.Image = global::UlsGump.Properties.Resources.Bookmark;
            this.bookmarkToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.bookmarkToolStripMenuItem.Name = "bookmarkToolStripMenuItem";
            this.bookmarkToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F2)));
            this.bookmarkToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.bookmarkToolStripMenuItem.Text = "Toggle &Bookmark";
            this.bookmarkToolStripMenuItem.Click += new System.EventHandler(this.bookmarkToolStripMenuItem_Click);
            // 
            // nextBookmarkToolStripMenuItem
            // 
            this.nextBookmarkToolStripMenuItem.Image = global::UlsGump.Properties.Resources.NextBookmark_small;
            this.nextBookmarkToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.nextBookmarkToolStripMenuItem.Name = "nextBookmarkToolStripMenuItem";
            this.nextBookmarkToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F2;
            this.nextBookmarkToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.nextBookmarkToolStripMenuItem.Text = "&Next Bookmark";
            this.nextBookmarkToolStripMenuItem.Click += new System.EventHandler(this.nextBookmarkToolStripMenuItem_Click);
            // 
            // previousBookmarkToolStripMenuItem
            // 
            this.previousBookmarkToolStripMenuItem.Image = global::UlsGump.Properties.Resources.PrevBookmark_small;
            this.previousBookmarkToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.previousBookmarkToolStripMenuItem.Name = "previousBookmarkToolStripMenuItem";
            this.previousBookmarkToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F2)));
            this.previousBookmarkToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.previousBookmarkToolStripMenuItem.Text = "&Previous Bookmark";
            this.previousBookmarkToolStripMenuItem.Click += new System.EventHandler(this.previousBookmarkToolStripMenuItem_Click);
            // 
            // clearBookmarksToolStripMenuItem
            // 
            this.clearBookmarksToolStripMenuItem.Name = "clearBookmarksToolStripMenuItem";
            this.clearBookmarksToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F3)));
            this.clearBookmarksToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.clearBookmarksToolStripMenuItem.Text = "Clear Boo&kmarks";
            this.clearBookmarksToolStripMenuItem.Click += new System.EventHandler(this.clearBookmarksToolStripMenuItem_Click);
            // 
            // formattingToolStripMenuItem
            // 
            this.formattingToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editDefaultFormattingToolStripMenuItem,
            this.chooseColumnToolStripMenuItem,
            this.clearFormattingToolStripMenuItem});
            this.formattingToolStripMenuItem.Name = "formattingToolStripMenuItem";
            this.formattingToolStripMenuItem.Size = new System.Drawing.Size(71, 20);
            this.formattingToolStripMenuItem.Text = "F&ormatting";
            // 
            // editDefaultFormattingToolStripMenuItem
            // 
            this.editDefaultFormattingToolStripMenuItem.Name = "editDefaultFormattingToolStripMenuItem";
            this.editDefaultFormattingToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.editDefaultFormattingToolStripMenuItem.Text = "Edit &Default Formatting...";
            this.editDefaultFormattingToolStripMenuItem.Click += new System.EventHandler(this.editDefaultFormattingToolStripMenuItem_Click);
            // 
            // chooseColumnToolStripMenuItem
            // 
            this.chooseColumnToolStripMenuItem.Enabled = false;
            this.chooseColumnToolStripMenuItem.Name = "chooseColumnToolStripMenuItem";
            this.chooseColumnToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.chooseColumnToolStripMenuItem.Text = "Choose Columns...";
            this.chooseColumnToolStripMenuItem.Click += new System.EventHandler(this.chooseColumnToolStripMenuItem_Click);
            // 
            // clearFormattingToolStripMenuItem
            // 
            this.clearFormattingToolStripMenuItem.Name = "clearFormattingToolStripMenuItem";
            this.clearFormattingToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.clearFormattingToolStripMenuItem.Text = "Cl&ear Formatting";
            this.clearFormattingToolStripMenuItem.Click += new System.EventHandler(this.clearFormattingToolStripMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addinManagerToolStripMenuItem,
            this.notificationFilterToolStripMenuItem,
            this.optionsToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.toolsToolStripMenuItem.Text = "&Tools";
            // 
            // addinManagerToolStripMenuItem
            // 
            this.addinManagerToolStripMenuItem.Name = "addinManagerToolStripMenuItem";
            this.addinManagerToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.addinManagerToolStripMenuItem.Text = "&Addin Manager...";
            this.addinManagerToolStripMenuItem.Click += new System.EventHandler(this.addinManagerToolStripMenuItem_Click);
            // 
            // notificationFilterToolStripMenuItem
            // 
            this.notificationFilterToolStripMenuItem.Name = "notificationFilterToolStripMenuItem";
            this.notificationFilterToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.notificationFilterToolStripMenuItem.Text = "&Notification Filter...";
            this.notificationFilterToolStripMenuItem.Click += new System.EventHandler(this.notificationFilterToolStripMenuItem_Click);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.optionsToolStripMenuItem.Text = "&Options...";
            this.optionsToolStripMenuItem.Click += new System.EventHandler(this.optionsToolStripMenuItem_Click);
            // 
            // windowToolStripMenuItem
            // 
            this.windowToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.closePageToolStripMenuItem,
            this.clearPageToolStripMenuItem,
            this.nextTabToolStripMenuItem,
            this.previousTabToolStripMenuItem,
            this.newTabToolStripMenuItem});
            this.windowToolStripMenuItem.Name = "windowToolStripMenuItem";
            this.windowToolStripMenuItem.Size = new System.Drawing.Size(57, 20);
            this.windowToolStripMenuItem.Text = "&Window";
            this.windowToolStripMenuItem.DropDownOpening += new System.EventHandler(this.windowToolStripMenuItem_DropDownOpening);
            // 
            // closePageToolStripMenuItem
            // 
            this.closePageToolStripMenuItem.Image = global::UlsGump.Properties.Resources.Close_Small;
            this.closePageToolStripMenuItem.Name = "closePageToolStripMenuItem";
            this.closePageToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F4)));
            this.closePageToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
            this.closePageToolStripMenuItem.Text = "&Close Page";
            this.closePageToolStripMenuItem.Click += new System.EventHandler(this.closeTabToolbarButton_Click);
            // 
            // clearPageToolStripMenuItem
            // 
            this.clearPageToolStripMenuItem.Name = "clearPageToolStripMenuItem";
            this.clearPageToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this.clearPageToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
            this.clearPageToolStripMenuItem.Text = "C&lear Page";
            this.clearPageToolStripMenuItem.Click += new System.EventHandler(this.clearPageToolStripMenuItem_Click);
            // 
            // nextTabToolStripMenuItem
            // 
            this.nextTabToolStripMenuItem.Name = "nextTabToolStripMenuItem";
            this.nextTabToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Tab)));
            this.nextTabToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
            this.nextTabToolStripMenuItem.Text = "&Next Tab";
            this.nextTabToolStripMenuItem.Click += new System.EventHandler(this.nextTabToolStripMenuItem_Click);
            // 
            // previousTabToolStripMenuItem
            // 
            this.previousTabToolStripMenuItem.Name = "previousTabToolStripMenuItem";
            this.previousTabToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.Tab)));
            this.previousTabToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
            this.previousTabToolStripMenuItem.Text = "&Previous Tab";
            this.previousTabToolStripMenuItem.Click += new System.EventHandler(this.previousTabToolStripMenuItem_Click);
            // 
            // newTabToolStripMenuItem
            // 
            this.newTabToolStripMenuItem.Name = "newTabToolStripMenuItem";
            this.newTabToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.newTabToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
            this.newTabToolStripMenuItem.Text = "&New Tab";
            this.newTabToolStripMenuItem.Click += new System.EventHandler(this.newTabToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.commandLineHelpToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // commandLineHelpToolStripMenuItem
            // 
            this.commandLineHelpToolStripMenuItem.Name = "commandLineHelpToolStripMenuItem";
            this.commandLineHelpToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.commandLineHelpToolStripMenuItem.Text = "&Command Line Help...";
            this.commandLineHelpToolStripMenuItem.Click += new System.EventHandler(this.commandLineHelpToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.aboutToolStripMenuItem.Text = "About...";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.startToolButton,
            this.pauseToolButton,
            this.modifyFilterToolButton,
            this.closeTabToolbarButton,
            this.notificationListButton,
            this.trackNotificationsButton,
            this.toolStripSelectFilter,
            this.toolStripSelectFormat,
            this.toolStripButtonFltVerboseEx,
            this.toolStripButtonFltVerbose,
            this.toolStripButtonFltMedium,
            this.toolStripButtonFltHigh,
            this.toolStripSeparator6,
            this.toolStripButtonStartRecording,
            this.toolStripButtonStopRecording,
            this.smartHighlightButton,
            this.zoomCombo,
            this.toolStripButtonToggleTreeView});
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(940, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "Go To";
            // 
            // startToolButton
            // 
            this.startToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.startToolButton.Image = global::UlsGump.Properties.Resources.Play_Small;
            this.startToolButton.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.startToolButton.Name = "startToolButton";
            this.startToolButton.Size = new System.Drawing.Size(23, 22);
            this.startToolButton.Text = "Start";
            this.startToolButton.Click += new System.EventHandler(this.startToolButton_Click);
            // 
            // pauseToolButton
            // 
            this.pauseToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pauseToolButton.Image = global::UlsGump.Properties.Resources.Pause_small;
            this.pauseToolButton.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.pauseToolButton.Name = "pauseToolButton";
            this.pauseToolButton.Size = new System.Drawing.Size(23, 22);
            this.pauseToolButton.Text = "Pause";
            this.pauseToolButton.Click += new System.EventHandler(this.pauseToolButton_Click);
            // 
            // modifyFilterToolButton
            // 
            this.modifyFilterToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.modifyFilterToolButton.Image = global::UlsGump.Properties.Resources.Filter_Small;
            this.modifyFilterToolButton.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.modifyFilterToolButton.Name = "modifyFilterToolButton";
            this.modifyFilterToolButton.Size = new System.Drawing.Size(23, 22);
            this.modifyFilterToolButton.Text = "Filter...";
            this.modifyFilterToolButton.Click += new System.EventHandler(this.modifyFilterToolButton_Click);
            // 
            // closeTabToolbarButton
            // 
            this.closeTabToolbarButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.closeTabToolbarButton.Image = global::UlsGump.Properties.Resources.Close_Small;
            this.closeTabToolbarButton.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(2)))), ((int)(((byte)(252)))));
            this.closeTabToolbarButton.Name = "closeTabToolbarButton";
            this.closeTabToolbarButton.Size = new System.Drawing.Size(23, 22);
            this.closeTabToolbarButton.Text = "Close";
            this.closeTabToolbarButton.Click += new System.EventHandler(this.closeTabToolbarButton_Click);
            // 
            // notificationListButton
            // 
            this.notificationListButton.Image = global::UlsGump.Properties.Resources.NotificationList_Small;
            this.notificationListButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.notificationListButton.Name = "notificationListButton";
            this.notificationListButton.Size = new System.Drawing.Size(100, 22);
            this.notificationListButton.Text = "Notification List";
            this.notificationListButton.Click += new System.EventHandler(this.notificationListButton_Click);
            // 
            // trackNotificationsButton
            // 
            this.trackNotificationsButton.Image = global::UlsGump.Properties.Resources.Notification_Small;
            this.trackNotificationsButton.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.trackNotificationsButton.Name = "trackNotificationsButton";
            this.trackNotificationsButton.Size = new System.Drawing.Size(115, 22);
            this.trackNotificationsButton.Text = "Show Notifications";
            this.trackNotificationsButton.Click += new System.EventHandler(this.trackNotificationsButton_Click);
            // 
            // toolStripSelectFilter
            // 
            this.toolStripSelectFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripSelectFilter.Name = "toolStripSelectFilter";
            this.toolStripSelectFilter.Size = new System.Drawing.Size(121, 25);
            this.toolStripSelectFilter.ToolTipText = "Change filter for active tab";
            this.toolStripSelectFilter.SelectedIndexChanged += new System.EventHandler(this.toolStripSelectFilter_SelectedIndexChanged);
            // 
            // toolStripSelectFormat
            // 
            this.toolStripSelectFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripSelectFormat.Name = "toolStripSelectFormat";
            this.toolStripSelectFormat.Size = new System.Drawing.Size(121, 25);
            this.toolStripSelectFormat.ToolTipText = "Change format";
            this.toolStripSelectFormat.SelectedIndexChanged += new System.EventHandler(this.toolStripSelectFormat_SelectedIndexChanged);
            // 
            // toolStripButtonFltVerboseEx
            // 
            this.toolStripButtonFltVerboseEx.CheckOnClick = true;
            this.toolStripButtonFltVerboseEx.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonFltVerboseEx.Enabled = false;
            this.toolStripButtonFltVerboseEx.Image = global::UlsGump.Properties.Resources.VerboseEx;
            this.toolStripButtonFltVerboseEx.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonFltVerboseEx.Name = "toolStripButtonFltVerboseEx";
            this.toolStripButtonFltVerboseEx.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonFltVerboseEx.Text = "toolStripButton1";
            this.toolStripButtonFltVerboseEx.ToolTipText = "Show VerboseEx Messages";
            this.toolStripButtonFltVerboseEx.Click += new System.EventHandler(this.toolStripButtonFltVerboseEx_Click);
            // 
            // toolStripButtonFltVerbose
            // 
            this.toolStripButtonFltVerbose.CheckOnClick = true;
            this.toolStripButtonFltVerbose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonFltVerbose.Enabled = false;
            this.toolStripButtonFltVerbose.Image = global::UlsGump.Properties.Resources.Information;
            this.toolStripButtonFltVerbose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonFltVerbose.Name = "toolStripButtonFltVerbose";
            this.toolStripButtonFltVerbose.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonFltVerbose.Text = "toolStripButton1";
            this.toolStripButtonFltVerbose.ToolTipText = "Show Verbose Messages";
            this.toolStripButtonFltVerbose.Click += new System.EventHandler(this.toolStripButtonFltVerbose_Click);
            // 
            // toolStripButtonFltMedium
            // 
            this.toolStripButtonFltMedium.CheckOnClick = true;
            this.toolStripButtonFltMedium.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonFltMedium.Enabled = false;
            this.toolStripButtonFltMedium.Image = global::UlsGump.Properties.Resources.Warning;
            this.toolStripButtonFltMedium.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonFltMedium.Name = "toolStripButtonFltMedium";
            this.toolStripButtonFltMedium.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonFltMedium.Text = "toolStripButton1";
            this.toolStripButtonFltMedium.ToolTipText = "Show Medium Messages";
            this.toolStripButtonFltMedium.Click += new System.EventHandler(this.toolStripButtonFltMedium_Click);
            // 
            // toolStripButtonFltHigh
            // 
            this.toolStripButtonFltHigh.CheckOnClick = true;
            this.toolStripButtonFltHigh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonFltHigh.Enabled = false;
            this.toolStripButtonFltHigh.Image = global::UlsGump.Properties.Resources.Critical;
            this.toolStripButtonFltHigh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonFltHigh.Name = "toolStripButtonFltHigh";
            this.toolStripButtonFltHigh.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonFltHigh.Text = "toolStripButton1";
            this.toolStripButtonFltHigh.ToolTipText = "Show High Messages";
            this.toolStripButtonFltHigh.Click += new System.EventHandler(this.toolStripButtonFltHigh_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonStartRecording
            // 
            this.toolStripButtonStartRecording.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonStartRecording.Image = global::UlsGump.Properties.Resources.StartRecord_Small;
            this.toolStripButtonStartRecording.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonStartRecording.Name = "toolStripButtonStartRecording";
            this.toolStripButtonStartRecording.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonStartRecording.Text = "toolStripButton1";
            this.toolStripButtonStartRecording.ToolTipText = "Start record data to new csv file";
            this.toolStripButtonStartRecording.Click += new System.EventHandler(this.toolStripButtonStartRecording_Click);
            // 
            // toolStripButtonStopRecording
            // 
            this.toolStripButtonStopRecording.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonStopRecording.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonStopRecording.Image")));
            this.toolStripButtonStopRecording.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonStopRecording.Name = "toolStripButtonStopRecording";
            this.toolStripButtonStopRecording.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonStopRecording.Text = "toolStripButton1";
            this.toolStripButtonStopRecording.ToolTipText = "Stop record data to new csv file";
            this.toolStripButtonStopRecording.Click += new System.EventHandler(this.toolStripButtonStopRecording_Click);
            // 
            // smartHighlightButton
            // 
            this.smartHighlightButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.smartHighlightButton.Image = ((System.Drawing.Image)(resources.GetObject("smartHighlightButton.Image")));
            this.smartHighlightButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.smartHighlightButton.Name = "smartHighlightButton";
            this.smartHighlightButton.Size = new System.Drawing.Size(83, 22);
            this.smartHighlightButton.Text = "Smart Highlight";
            this.smartHighlightButton.Click += new System.EventHandler(this.smartHighlightButton_Click);
            // 
            // zoomCombo
            // 
            this.zoomCombo.Items.AddRange(new object[] {
            "25%",
            "50%",
            "75%",
            "100%",
            "150%",
            "200%"});
            this.zoomCombo.Name = "zoomCombo";
            this.zoomCombo.Size = new System.Drawing.Size(121, 25);
            this.zoomCombo.Text = "100%";
            this.zoomCombo.TextChanged += new System.EventHandler(this.zoomCombo_TextChanged);
            // 
            // toolStripButtonToggleTreeView
            // 
            this.toolStripButtonToggleTreeView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonToggleTreeView.Image = global::UlsGump.Properties.Resources.Control_TreeView;
            this.toolStripButtonToggleTreeView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonToggleTreeView.Name = "toolStripButtonToggleTreeView";
            this.toolStripButtonToggleTreeView.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonToggleTreeView.Text = "Toggle Correlation Tree";
            this.toolStripButtonToggleTreeView.Click += new System.EventHandler(this.toolStripButtonToggleTreeView_Click);
            // 
            // listContextMenu
            // 
            this.listContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newPageByThisItemToolStripMenuItem,
            this.filterByThisItemToolStripMenuItem,
            this.filterByThisTimeRangeToolStripMenuItem,
            this.showErrosOnlyToolStripMenuItem,
            this.copyToolStripMenuItem1,
            this.exportToFileToolStripMenuItem,
            this.staticGroupingToolStripMenuItem,
            this.quickFilterMenuStripItem,
            this.quickFormattingToolStripMenuItem});
            this.listContextMenu.Name = "listContextMenu";
            this.listContextMenu.Size = new System.Drawing.Size(195, 202);
            this.listContextMenu.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.listContextMenu_Closed);
            this.listContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.listContextMenu_Opening);
            // 
            // newPageByThisItemToolStripMenuItem
            // 
            this.newPageByThisItemToolStripMenuItem.Name = "newPageByThisItemToolStripMenuItem";
            this.newPageByThisItemToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
            this.newPageByThisItemToolStripMenuItem.Text = "New Page By This Item";
            this.newPageByThisItemToolStripMenuItem.Click += new System.EventHandler(this.newPageByThisItemToolStripMenuItem_Click);
            // 
            // filterByThisItemToolStripMenuItem
            // 
            this.filterByThisItemToolStripMenuItem.Name = "filterByThisItemToolStripMenuItem";
            this.filterByThisItemToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
            this.filterByThisItemToolStripMenuItem.Text = "Filter By This Item";
            this.filterByThisItemToolStripMenuItem.Click += new System.EventHandler(this.filterByThisItemToolStripMenuItem_Click_1);
            // 
            // filterByThisTimeRangeToolStripMenuItem
            // 
            this.filterByThisTimeRangeToolStripMenuItem.Name = "filterByThisTimeRangeToolStripMenuItem";
            this.filterByThisTimeRangeToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
            this.filterByThisTimeRangeToolStripMenuItem.Text = "Filter By This Time Range";
            this.filterByThisTimeRangeToolStripMenuItem.Click += new System.EventHandler(this.filterByThisTimeRangeToolStripMenuItem_Click);
            // 
            // showErrosOnlyToolStripMenuItem
            // 
            this.showErrosOnlyToolStripMenuItem.Name = "showErrosOnlyToolStripMenuItem";
            this.showErrosOnlyToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
            this.showErrosOnlyToolStripMenuItem.Text = "Show Errors Only";
            this.showErrosOnlyToolStripMenuItem.Click += new System.EventHandler(this.showErrosOnlyToolStripMenuItem_Click);
            // 
            // copyToolStripMenuItem1
            // 
            this.copyToolStripMenuItem1.Name = "copyToolStripMenuItem1";
            this.copyToolStripMenuItem1.Size = new System.Drawing.Size(194, 22);
            this.copyToolStripMenuItem1.Text = "&Copy";
            this.copyToolStripMenuItem1.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // exportToFileToolStripMenuItem
            // 
            this.exportToFileToolStripMenuItem.Name = "exportToFileToolStripMenuItem";
            this.exportToFileToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
            this.exportToFileToolStripMenuItem.Text = "&Export To File";
            this.exportToFileToolStripMenuItem.Click += new System.EventHandler(this.exportToFileToolStripMenuItem_Click);
            // 
            // staticGroupingToolStripMenuItem
            // 
            this.staticGroupingToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.groupFromAllEntriesToolStripMenuItem,
            this.groupFromSelectedToolStripMenuItem});
            this.staticGroupingToolStripMenuItem.Name = "staticGroupingToolStripMenuItem";
            this.staticGroupingToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
            this.staticGroupingToolStripMenuItem.Text = "Static &Grouping";
            // 
            // groupFromAllEntriesToolStripMenuItem
            // 
            this.groupFromAllEntriesToolStripMenuItem.Name = "groupFromAllEntriesToolStripMenuItem";
            this.groupFromAllEntriesToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.groupFromAllEntriesToolStripMenuItem.Text = "From All";
            this.groupFromAllEntriesToolStripMenuItem.Click += new System.EventHandler(this.GroupMenuItem_Click);
            // 
            // groupFromSelectedToolStripMenuItem
            // 
            this.groupFromSelectedToolStripMenuItem.Name = "groupFromSelectedToolStripMenuItem";
            this.groupFromSelectedToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.groupFromSelectedToolStripMenuItem.Text = "From Selected";
            this.groupFromSelectedToolStripMenuItem.Click += new System.EventHandler(this.GroupMenuItem_Click);
            // 
            // quickFilterMenuStripItem
            // 
            this.quickFilterMenuStripItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.quickFilterShowToolStripMenuItem,
            this.quickFilterHideToolStripMenuItem,
            this.toolStripSeparator8,
            this.showByColumnToolStripMenuItem,
            this.hideByColumnToolStripMenuItem});
            this.quickFilterMenuStripItem.Name = "quickFilterMenuStripItem";
            this.quickFilterMenuStripItem.Size = new System.Drawing.Size(194, 22);
            this.quickFilterMenuStripItem.Text = "&Quick Filter";
            this.quickFilterMenuStripItem.DropDownOpening += new System.EventHandler(this.quickFilterMenuStripItem_DropDownOpening);
            // 
            // quickFilterShowToolStripMenuItem
            // 
            this.quickFilterShowToolStripMenuItem.Name = "quickFilterShowToolStripMenuItem";
            this.quickFilterShowToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.quickFilterShowToolStripMenuItem.Text = "Show Entries With ...";
            this.quickFilterShowToolStripMenuItem.DropDownOpening += new System.EventHandler(this.quickFilterShowMenuStripItem_DropDownOpening);
            // 
            // quickFilterHideToolStripMenuItem
            // 
            this.quickFilterHideToolStripMenuItem.Name = "quickFilterHideToolStripMenuItem";
            this.quickFilterHideToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.quickFilterHideToolStripMenuItem.Text = "Hide Entries With ...";
            this.quickFilterHideToolStripMenuItem.DropDownOpening += new System.EventHandler(this.quickFilterHideToolStripMenuItem_DropDownOpening);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(173, 6);
            // 
            // showByColumnToolStripMenuItem
            // 
            this.showByColumnToolStripMenuItem.Column = null;
            this.showByColumnToolStripMenuItem.Name = "showByColumnToolStripMenuItem";
            this.showByColumnToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.showByColumnToolStripMenuItem.Text = "Show By Column";
            this.showByColumnToolStripMenuItem.Click += new System.EventHandler(this.showByColumnToolStripMenuItem_Click);
            // 
            // hideByColumnToolStripMenuItem
            // 
            this.hideByColumnToolStripMenuItem.Column = null;
            this.hideByColumnToolStripMenuItem.Name = "hideByColumnToolStripMenuItem";
            this.hideByColumnToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.hideByColumnToolStripMenuItem.Text = "Hide By Column";
            this.hideByColumnToolStripMenuItem.Click += new System.EventHandler(this.hideByColumnToolStripMenuItem_Click);
            // 
            // quickFormattingToolStripMenuItem
            // 
            this.quickFormattingToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.autoColorColumnToolStripMenuItem,
            this.clearAllQuickFormattingToolStripMenuItem,
            this.toolStripSeparator7,
            this.formatByColumnToolStripMenuItem});
            this.quickFormattingToolStripMenuItem.Name = "quickFormattingToolStripMenuItem";
            this.quickFormattingToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
            this.quickFormattingToolStripMenuItem.Text = "Quick &Formatting";
            this.quickFormattingToolStripMenuItem.DropDownOpening += new System.EventHandler(this.quickFormattingToolStripMenuItem_DropDownOpening);
            // 
            // autoColorColumnToolStripMenuItem
            // 
            this.autoColorColumnToolStripMenuItem.Name = "autoColorColumnToolStripMenuItem";
            this.autoColorColumnToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.autoColorColumnToolStripMenuItem.Text = "&Auto Color Column";
            // 
            // clearAllQuickFormattingToolStripMenuItem
            // 
            this.clearAllQuickFormattingToolStripMenuItem.Name = "clearAllQuickFormattingToolStripMenuItem";
            this.clearAllQuickFormattingToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.clearAllQuickFormattingToolStripMenuItem.Text = "&Clear All Quick Formatting";
            this.clearAllQuickFormattingToolStripMenuItem.Click += new System.EventHandler(this.clearAllQuickFormattingToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(194, 6);
            // 
            // formatByColumnToolStripMenuItem
            // 
            this.formatByColumnToolStripMenuItem.DropDown = this.colorDropDown;
            this.formatByColumnToolStripMenuItem.Name = "formatByColumnToolStripMenuItem";
            this.formatByColumnToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.formatByColumnToolStripMenuItem.Text = "Format By Column";
            // 
            // colorDropDown
            // 
            this.colorDropDown.Name = "colorDropDown";
            this.colorDropDown.OwnerItem = this.formatByColumnToolStripMenuItem;
            this.colorDropDown.Size = new System.Drawing.Size(61, 4);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 49);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.entryViewer);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.mainTabControl);
            this.splitContainer1.Size = new System.Drawing.Size(940, 446);
            this.splitContainer1.SplitterDistance = 66;
            this.splitContainer1.TabIndex = 5;
            // 
            // entryViewer
            // 
            this.entryViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.entryViewer.Formatting = null;
            this.entryViewer.Location = new System.Drawing.Point(0, 0);
            this.entryViewer.Name = "entryViewer";
            this.entryViewer.Size = new System.Drawing.Size(940, 66);
            this.entryViewer.TabIndex = 0;
            this.entryViewer.UlsEntry = null;
            // 
            // mainTabControl
            // 
            this.mainTabControl.AllowDrop = true;
            this.mainTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mainTabControl.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.mainTabControl.Location = new System.Drawing.Point(0, 0);
            this.mainTabControl.Name = "mainTabControl";
            this.mainTabControl.SelectedIndex = 0;
            this.mainTabControl.ShowToolTips = true;
            this.mainTabControl.Size = new System.Drawing.Size(940, 351);
            this.mainTabControl.TabIndex = 0;
            this.mainTabControl.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.mainTabControl_ControlAdded);
            this.mainTabControl.DragDrop += new System.Windows.Forms.DragEventHandler(this.mainTabControl_DragDrop);
            this.mainTabControl.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.mainTabControl_DrawItem);
            this.mainTabControl.DragEnter += new System.Windows.Forms.DragEventHandler(this.mainTabControl_DragEnter);
            this.mainTabControl.SelectedIndexChanged += new System.EventHandler(this.mainTabControl_SelectedIndexChanged);
            this.mainTabControl.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.mainTabControl_ControlRemoved);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.longNameStatusText,
            this.statusStatusText,
            this.loadProgressStatus,
            this.totalEntriesStatusLabel,
            this.currentLineStatusBar,
            this.extraInfoStripLabel});
            this.statusStrip1.Location = new System.Drawing.Point(0, 473);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(940, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // longNameStatusText
            // 
            this.longNameStatusText.Name = "longNameStatusText";
            this.longNameStatusText.Size = new System.Drawing.Size(53, 17);
            this.longNameStatusText.Text = "UlsViewer";
            // 
            // statusStatusText
            // 
            this.statusStatusText.Name = "statusStatusText";
            this.statusStatusText.Size = new System.Drawing.Size(50, 17);
            this.statusStatusText.Text = "Status...";
            // 
            // loadProgressStatus
            // 
            this.loadProgressStatus.Name = "loadProgressStatus";
            this.loadProgressStatus.Size = new System.Drawing.Size(100, 16);
            this.loadProgressStatus.Visible = false;
            // 
            // totalEntriesStatusLabel
            // 
            this.totalEntriesStatusLabel.Name = "totalEntriesStatusLabel";
            this.totalEntriesStatusLabel.Size = new System.Drawing.Size(67, 17);
            this.totalEntriesStatusLabel.Text = "Total Entries";
            // 
            // currentLineStatusBar
            // 
            this.currentLineStatusBar.Name = "currentLineStatusBar";
            this.currentLineStatusBar.Size = new System.Drawing.Size(66, 17);
            this.currentLineStatusBar.Text = "Current Line";
            // 
            // extraInfoStripLabel
            // 
            this.extraInfoStripLabel.Name = "extraInfoStripLabel";
            this.extraInfoStripLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // notifyIcon
            // 
            this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
            this.notifyIcon.Text = "notifyIcon";
            this.notifyIcon.Visible = true;
            this.notifyIcon.BalloonTipClosed += new System.EventHandler(this.notifyIcon_BalloonTipClosed);
            this.notifyIcon.BalloonTipClicked += new System.EventHandler(this.notifyIcon_BalloonTipClicked);
            this.notifyIcon.BalloonTipShown += new System.EventHandler(this.notifyIcon_BalloonTipShown);
            this.notifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseDoubleClick);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(940, 495);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.mainMenu);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.mainMenu;
            this.Name = "MainForm";
            this.Text = "ULS Viewer";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.listContextMenu.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Fills a toolbar combo with the base names of the files that have the given extension in
        /// Config.MyGumpDirectory. Only the top level of that folder is searched.
        /// </summary>
        private void GetListing(ToolStripComboBox result, string extension)
        {
            // Clearing first lets the dialogs call this again after saving files, without the
            // combo collecting duplicate names.
            result.Items.Clear();
            string[] files = Directory.GetFiles(Config.MyGumpDirectory, "*." + extension);
            foreach (string file in files)
            {
                // If no separator is found, LastIndexOf returns -1 and the substring starts at
                // index 0.
                int index = file.LastIndexOf(Path.DirectorySeparatorChar);
                // Keeps the text after the last directory separator and cuts off the dot and the extension.
                // For example, "C:\g\errors.ulsfilter" with extension "ulsfilter" gives "errors".
                // applySelectedFilter and toolStripSelectFormat_SelectedIndexChanged rebuild the
                // full path from this name.
                string name = file.Substring(index + 1, file.Length - (index + 1) - (extension.Length + 1));
                // The combo lists names in the order Directory.GetFiles returns them.
                result.Items.Add(name);
            }
        }

        /// <summary>
        /// Sets up the form in an order each step depends on. The controls must exist before
        /// listings and menus fill them, and m_gumplication must be set before the Gumplication
        /// property is read for the event subscriptions.
        /// </summary>
        internal MainForm(Gumplication gumplication)
		{
            InitializeComponent();
            // Tied to this form so that notification work can be marshalled to its thread later.
            m_notificationAddedCall = new AsyncUICall(this);
            m_gumplication = gumplication;

            // A notification may be raised from any thread. The handler only queues work through
            // m_notificationAddedCall.
            Gumplication.NotificationManager.NotificationAdded += new NotificationAddedDelegate(NotificationManager_NotificationAdded);
            // Columns registered later, for example by addins, reach the quick-filter menus
            // through OnColumnAdded.
            Gumplication.Columns.ColumnAdded += new EventHandler<UlsGump.Column.ColumnAddedEventArgs>(OnColumnAdded);

            GetListing(toolStripSelectFilter, "ulsfilter");
            GetListing(toolStripSelectFormat, "ulsformat");

            // Used by ActivateStatusBar for any page that does not implement IStatusBarUser. It
            // must exist before the first tab is selected.
            m_defaultStatusBar = new MainFormStatusBar(this);

            // Covers columns already present. OnColumnAdded handles those added afterwards.
            addExistingColumnsToQuickFilter();

            addinManagerToolStripMenuItem.Visible = false;// Disable plug-in function
        }

        /// <summary>
        /// Adds a Show/Hide quick-filter pair for every registered column except the one named
        /// Message.
        /// </summary>
        private void addExistingColumnsToQuickFilter()
        {
            foreach (UlsGump.Column.UlsColumn column in Gumplication.Columns)
            {
                if (column.Name != "Message")
                {
                    addColumnToQuickFilter(column);
                }
            }
        }

        /// <summary>
        /// Puts one item in the Show Entries With submenu and one in the Hide Entries With submenu,
        /// both carrying the column. The opening handlers later rewrite their text and store the
        /// selected entry's value in Tag. The click handlers read the column and value from the
        /// item.
        /// </summary>
        private void addColumnToQuickFilter(UlsColumn column)
        {
            QuickFilterMenuItem item = new QuickFilterMenuItem();
            quickFilterShowToolStripMenuItem.DropDownItems.Add(item);
            item.Name = column.Name;
            item.Text = column.Text;
            item.Column = column;
            item.Click += new EventHandler(QuickFilterSubItemClick);

            QuickFilterMenuItem hideItem = new QuickFilterMenuItem();
            quickFilterHideToolStripMenuItem.DropDownItems.Add(hideItem);
            hideItem.Name = column.Name;
            hideItem.Text = column.Text;
            hideItem.Column = column;
            hideItem.Click += new EventHandler(QuickFilterHideSubItemClick);
        }

        /// <summary>
        /// A captured ColumnAdded call that arrived before the window handle existed, kept so it
        /// can be replayed.
        /// </summary>
        protected struct DeferredColumnAddEvent
        {
            public object Sender;
            public UlsGump.Column.ColumnAddedEventArgs Event;
        }

        /// <summary>
        /// Created on first use. Null means no event has been deferred.
        /// </summary>
        List<DeferredColumnAddEvent> m_deferredColumnAddEvents;
        /// <summary>
        /// Invoke needs a window handle, so the call is either run synchronously on the UI thread
        /// or queued until OnHandleCreated. Invoke blocks the raising thread until the menu items
        /// exist.
        /// </summary>
        private void OnColumnAdded(object _sender, UlsGump.Column.ColumnAddedEventArgs _e)
        {
            if (IsHandleCreated)
            {
                this.Invoke(new EventHandler<UlsGump.Column.ColumnAddedEventArgs>((sender, e) => 
                    {
                        addColumnToQuickFilter(e.Column);
                    }), new object[] { _sender, _e }
                );
            }
            else
            {
                // This is a bit of a hack, it seemed that the new Windows 10 process creation mechanism
                // starts up UlsViewer before CorFlags marks the binary as able to run on x64. Our addins
                // will not load until the CorFlags flag is set, and our form isn't created before that so
                // place this in a list of events which can be processed after the handle is created.
                if (m_deferredColumnAddEvents == null)
                    m_deferredColumnAddEvents = new List<DeferredColumnAddEvent>();

                // Both fields are assigned before the struct value is copied into the list.
                DeferredColumnAddEvent columnEvent;
                columnEvent.Sender = _sender;
                columnEvent.Event = _e;
                m_deferredColumnAddEvents.Add(columnEvent);
            }
        }

        /// <summary>
        /// Replays deferred column events after the base class has finished creating the handle.
        /// Each replay now takes the Invoke branch of OnColumnAdded.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            // Deal with any events from columns being inserted before the handle was created
            if (m_deferredColumnAddEvents != null)
            {
                // Events are taken from the front one by one, so menu items appear in the order
                // the columns were added.
                while (m_deferredColumnAddEvents.Count > 0)
                {
                    OnColumnAdded(m_deferredColumnAddEvents[0].Sender, m_deferredColumnAddEvents[0].Event);
                    m_deferredColumnAddEvents.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Announces a new notification with a tray balloon and a sound. The body runs later
        /// through m_notificationAddedCall, so it reads the tracking button and the manager's count
        /// at that time, not at the moment the event was raised.
        /// </summary>
        private void NotificationManager_NotificationAdded(Notification notification)
        {
            MethodInvoker invoker = () =>
            {
                NotificationManager manager = Gumplication.NotificationManager;

                // If tracking is switched off, pages add no notifications; one that was still on
                // its way gets no balloon or sound.
                if (!trackNotificationsButton.Checked)
                {
                    return;
                }

                // A full manager produces no balloon and no sound.
                if (manager.IsFull)
                {
                    return;
                }

                string title = "ULS Viewer notification";
                string text = "";
                object tag = null;
                // The count picks the balloon. With exactly one notification, the balloon names
                // its source and keeps it as the tag, so a click jumps to it. With two or more,
                // the tag is null and a click opens the list. With zero, the generic title and
                // empty text remain.
                if (manager.Count == 1)
                {
                    title = "You have a ULS Viewer notification!";
                    text = string.Format("The notification arrived from '{0}'. Click this balloon to jump to that item.", notification.Source);
                    tag = notification;
                }
                else if (manager.Count > 1)
                {
                    title = "You have multiple ULS Viewer notifications!";
                    text = "Click this balloon to see the list of notifications.";
                    tag = null;
                }

                // A configured wave file is played only if the path is set and the file exists.
                // Otherwise the system exclamation sound is used.
                string wavefile = RegistryConfig.GetValue("Options", "NotificationFile", "");
                if (!String.IsNullOrEmpty(wavefile) && System.IO.File.Exists(wavefile))
                {
                    SoundPlayer player = new SoundPlayer(wavefile);
                    player.Play();
                }
                else
                {
                    SystemSounds.Exclamation.Play();
                }

                // The timeout is given in milliseconds: 90000 ms is 90 seconds. The tag is set after
                // the call because under Mono the call closes the previous balloon, and
                // notifyIcon_BalloonTipClosed clears the tag.
                notifyIcon.ShowBalloonTip(90000, title, text, ToolTipIcon.Info);
                notifyIcon.Tag = tag;
            };

            m_notificationAddedCall.Invoke(invoker);
        }

        /// <summary>
        /// The application object passed to the constructor. Notification, column, filter-operation
        /// and addin services are reached through it.
        /// </summary>
        public UlsGump.Addin.Gumplication Gumplication
        {
            get { return m_gumplication; }
        }

        /// <summary>
        /// Seven fixed background/foreground pairs handed out to new tabs by GetFreeColor. The
        /// foreground contrasts with each background.
        /// </summary>
        private static readonly TabColor[] m_colors = new TabColor[] 
        {
            new TabColor(Color.LightSalmon, Color.Black),
            new TabColor(Color.LightSeaGreen, Color.White),
            new TabColor(Color.LightCoral, Color.Black),
            new TabColor(Color.MediumPurple, Color.White),
            new TabColor(Color.LightBlue, Color.Black),
            new TabColor(Color.LightYellow, Color.Black),
            new TabColor(Color.LightSkyBlue, Color.Black),
        };

        /// <summary>
        /// Returns the first palette entry that no open tab uses. For example, if the tabs use
        /// LightSalmon and LightCoral, LightSeaGreen is returned. foreach casts every tab to
        /// GumpPage, so every page in MainTab must be one.
        /// </summary>
        private TabColor GetFreeColor()
        {
            foreach(TabColor color in m_colors)
            {
                bool used = false;

                foreach (GumpPage page in MainTab.TabPages)
                {
                    if (page.TabColor.Equals(color))
                    {
                        used = true;
                    }
                }

                if (!used)
                {
                    return color;
                }
            }

            // Once all seven colors are in use, a default TabColor is returned.
            // mainTabControl_DrawItem paints any null color in it with the page's own color.
            return new TabColor();
        }

        /// <summary>
        /// Opens a file source in a new tab through the pump's own setup step. Afterwards it
        /// records the file in the recent list.
        /// </summary>
        private void openFromFileToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            FilePump input = new FilePump();

            OpenPumpInput(input, true, null, false);

            // An empty FileName adds nothing to the recent list. The "file:" prefix is the kind
            // that ClickMruMenuItem splits off and recognizes.
            if (!string.IsNullOrEmpty(input.FileName))
            {
                RegistryConfig.AddMru("file:" + input.FileName);
            }
        }

        /// <summary>
        /// Same as opening a file, except the chosen inputs are appended to the current tab's pump
        /// when there is one.
        /// </summary>
        private void appendFromFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FilePump input = new FilePump();

            OpenPumpInput(input, true, null, true);

            if (!string.IsNullOrEmpty(input.FileName))
            {
                RegistryConfig.AddMru("file:" + input.FileName);
            }
        }

        /// <summary>
        /// Shorthand that always opens a new tab instead of appending.
        /// </summary>
        private bool OpenPumpInput(PumpInput input, Boolean setup, FilterGroup filters)
        {
            return OpenPumpInput(input, setup, filters, false);
        }

        /// <summary>
        /// Turns a source into displayed entries and returns false on cancel or failure. With
        /// setup, the input's Setup may return several inputs, or null when cancelled. The inputs
        /// are wrapped in one CompositePump and prepared. They are then either appended to the
        /// current pump page or given a new Pump and a new tab. Any exception along the way is
        /// shown in a message box and returns false.
        /// </summary>
        private bool OpenPumpInput(PumpInput input, Boolean setup, FilterGroup filters, Boolean append)
        {
            try
            {
                // Without setup, the given input is used as it is, as the command-line,
                // drag-and-drop, recent-list and workspace paths do.
                PumpInput[] inputArray = setup ? input.Setup(this) : new PumpInput[] { input };

                if (inputArray == null)
                    return false;

                CompositePump inputs = new CompositePump();
                inputs.AddRange(inputArray);

                if (!inputs.Prepare(this, false))
                {
                    throw new Exception("Failed to prepare the source.");
                }

                // Appending needs a current LiveUlsEntriesPage. Without one, the new-tab branch
                // runs even though append was asked. The cast relies on that page's pump input
                // being a CompositePump, which every pump built here has.
                if (append && this.CurrentPumpGump != null)
                {
                    ((CompositePump)this.CurrentPumpGump.Pump.Input).AddRange(inputs);
                    inputs.Start();
                    this.CurrentPumpGump.Pump.Start();
                }
                else
                {
                    // The error handler and the addin notification are attached before Initialize
                    // and Start, so errors and addins see the input from its first entry.
                    Pump pump = new Pump();
                    pump.Input = inputs;
                    pump.Input.PumpInputError += new PumpInputError(Input_PumpInputError);
                    this.Gumplication.FirePumpInputAdded(pump.Input);
                    pump.Initialize();
                    pump.Start();

                    if (filters == null)
                        filters = new FilterGroup();

                    // AddEntryListGump activates the new page, so the toolbar filter applied just
                    // after acts on it.
                    AddEntryListGump(pump, filters, this.GetFreeColor());

                    // If a saved filter is selected in the toolbar, it is loaded and applied to
                    // the new tab, replacing the group passed in.
                    if (toolStripSelectFilter.SelectedIndex != -1)
                        applySelectedFilter();
                }
            }
            catch(Exception exception)
            {
                MessageBox.Show("Setting up the pump failed with: " + exception.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs on the pump's processing thread. Waiting on the posted call holds that thread until
        /// the user closes the error dialog.
        /// </summary>
        private void Input_PumpInputError(object sender, PumpInputErrorEventArgs args)
        {
            // The message embeds the exception through String.Format, so its full text appears,
            // not only Message.
            PumpInput input = (PumpInput)sender;
            string message = String.Format("The logs being received from '{0}' were interrupted due to an error.\r\nThe error was: {1}", input.ShortName, args.Exception);
            // We're in the middle of the pump processing thread so we need to dispatch a call to a UI thread
            // to show a dialog.
            MethodInvoker invoker = new MethodInvoker(delegate()
            {
                // Shown modally with this form as owner. It runs on the UI thread because the
                // delegate is posted there.
                ErrorInfoForm form = new ErrorInfoForm();
                form.Text = input.ShortName + " reported an error.";
                form.ErrorText = message;
                form.ShowDialog(this);
            });
            // During MainForm_Load Mono's InvokeRequired is still false (it is set once the handle's
            // creation returns), so Invoke would show the dialog on this thread; it is posted instead.
            this.EndInvoke(this.BeginInvoke(invoker));
        }

        /// <summary>
        /// Starts the current page when it supports start and pause. The buttons are switched so
        /// that only Pause is enabled afterwards. Pages without that support are left alone.
        /// </summary>
        private void startToolButton_Click(object sender, System.EventArgs e)
        {
            IStartable page = this.CurrentGump as IStartable;
            if (page != null)
            {
                if (page.CanStartAndPause)
                {
                    page.IsStarted = true;
                    startToolButton.Enabled = false;
                    pauseToolButton.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Mirror of Start: pauses the page and leaves only Start enabled.
        /// </summary>
        private void pauseToolButton_Click(object sender, System.EventArgs e)
        {
            IStartable page = this.CurrentGump as IStartable;
            if (page != null)
            {
                if (page.CanStartAndPause)
                {
                    page.IsPaused = true;
                    startToolButton.Enabled = true;
                    pauseToolButton.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Reads the saved notification setting before any command-line source opens, so
        /// notifications from those sources already see it. The context menu is built here because
        /// the columns it lists are registered by now.
        /// </summary>
        private void MainForm_Load(object sender, System.EventArgs e)
        {
            trackNotificationsButton.Checked = RegistryConfig.GetValue("Options", "NotificationsEnabled", true);
            BuildListContextMenu();

            ProcessCommandLineResults();

            // The Advanced Code Filter item is hidden, and this also removes its Ctrl+Alt+M
            // shortcut.
            advancedCodeFilterToolStripMenuItem.ShortcutKeys = Keys.None;
        }

        /// <summary>
        /// A workspace given on the command line takes precedence, and the file, ULS and
        /// log-directory options are then ignored. Otherwise each existing file opens in its own
        /// tab, and each missing file produces a message. The ULS option and a real-time log
        /// location each open their own real-time tab, so both can be active together. No setup
        /// dialog is shown for any of these sources.
        /// </summary>
        public void ProcessCommandLineResults()
        {
            if (!String.IsNullOrEmpty(Program.InitialWorkspace))
            {
                LoadWorkspace(Program.InitialWorkspace);
            }
            else
            {
                foreach (string arg in Program.InitialFiles)
                {
                    if (System.IO.File.Exists(arg))
                    {
                        OpenPumpInput(new FilePump(arg), false, null);
                    }
                    else
                    {
                        MessageBox.Show("Cannot find file " + arg);
                    }
                }

                if (Program.ActivateUls)
                {
                    OpenPumpInput(new UlsRealtimePump(), false, null);
                }

                if (!String.IsNullOrEmpty(Program.RealTimeLogLocation))
                {
                    UlsRealtimePump realtimePump = new UlsRealtimePump();
                    // The real-time pump is pointed at the given log directory through its setup
                    // form, which replaces the interactive setup step.
                    realtimePump.SetupForm.UseLogs = true;
                    realtimePump.SetupForm.LogDirectory = Program.RealTimeLogLocation;
                    OpenPumpInput(realtimePump, false, null);
                }
            }
        }

        /// <summary>
        /// Fills the context menu's dynamic parts once. There is one Auto Color Column item per
        /// column, tagged with the column, and thirteen swatches in the Format By Column drop-down.
        /// Nothing is cleared first, so a second call would duplicate every item.
        /// </summary>
        private void BuildListContextMenu()
        {
            foreach (UlsColumn column in Gumplication.Columns)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(column.Name);
                item.Click += new EventHandler(autoColorColumnClicked);
                item.Tag = column;
                item.Text = column.Text;
                autoColorColumnToolStripMenuItem.DropDownItems.Add(item);
            }

            Color[] colors = new Color[]{ Color.Red, Color.Salmon, Color.Orange, Color.Yellow,
                Color.Green, Color.LightGreen, Color.Blue, Color.LightBlue, Color.MediumOrchid,
                Color.Tan, Color.Black, Color.Gray, Color.White};

            foreach(Color color in colors)
            {
                ToolStripMenuItem item = new ToolStripMenuItem("");
                item.BackColor = color;
                // Utils.UseLightForeground picks white or black text for each swatch background.
                // ColorMenuItem_Click later uses that same pair as the format's colors.
                item.ForeColor = Utils.UseLightForeground(color) ? Color.White : Color.Black;
                item.Tag = color;
                item.Click += new EventHandler(ColorMenuItem_Click);
                colorDropDown.Items.Add(item);
            }
        }

        /// <summary>
        /// Auto-colors the column stored in the clicked item's Tag. This happens only if the
        /// current page supports auto-formatting and accepts that column.
        /// </summary>
        private void autoColorColumnClicked(object sender, EventArgs e)
        {
            IAutoFormatSupport page = this.CurrentGump as IAutoFormatSupport;

            ToolStripMenuItem item = (ToolStripMenuItem) sender;
            UlsColumn column = (UlsColumn) item.Tag;

            if (page != null)
            {
                if (page.CanAutoFormatColumn(column))
                {
                    page.AutoFormatColumn(column);
                }
            }
        }

        private void showOnlyThisTidMenuItem_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Where the list context menu was opened, in this form's client coordinates. The quick
        /// filter and quick formatting drop-downs pass it to FieldFromPoint to find the clicked
        /// cell.
        /// </summary>
        private Point m_entryMenuOpenedOnPoint = new Point();
        /// <summary>
        /// Set to the form itself when the menu opens, so FieldFromPoint receives a point and the
        /// control it is relative to.
        /// </summary>
        private Control m_entryMenuOpenedOnControl = null;

        private void listContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Keep track of the location on the list which the user right clicked, we need this for tracking quick filter
            // column for example.
            Point screen = Control.MousePosition;
            // The mouse position is read when the menu opens, not when a submenu later opens,
            // because by then the pointer has moved onto the menu.
            screen = this.PointToClient(screen);
            m_entryMenuOpenedOnPoint = screen;
            m_entryMenuOpenedOnControl = this;
        }

        private void CheckWhenFiltered<T>(T filter, ToolStripMenuItem item)
        {
            item.Checked = filter != null;
        }

        private void listContextMenu_Closed(object sender, System.Windows.Forms.ToolStripDropDownClosedEventArgs e)
        {
        }

        /// <summary>
        /// The tab control holding every GumpPage. Other parts of the program reach tabs through
        /// it.
        /// </summary>
        internal System.Windows.Forms.TabControl MainTab
        {
            get { return mainTabControl; }
        }

        private void mainTabControl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            OnTabSelectionChanged();
        }

        /// <summary>
        /// Refreshes the toolbar for the newly selected page and switches which status bar writes
        /// to the shared labels.
        /// </summary>
        private void OnTabSelectionChanged()
        {
            UpdateTopLevelControls();
            ActivateStatusBar(CurrentGump);

            m_previousGump = mainTabControl.SelectedTab as GumpPage;
        }

        /// <summary>
        /// Mirrors the current page's level flags on the four level buttons. A set flag means the
        /// level is shown, so its button is checked. For example, flags Verbose|High check the
        /// Verbose and High buttons and clear the other two. Pages that are not LiveUlsEntriesPage
        /// get all four buttons disabled.
        /// </summary>
        private void UpdateFastLevelFilteringButtonsState()
        {
            LiveUlsEntriesPage page = this.CurrentGump as LiveUlsEntriesPage;
            if (page != null)
            {
                LiveUlsEntriesPage.LevelFilterFlags filters = page.LevelFilters;
                toolStripButtonFltVerboseEx.Enabled = true;
                toolStripButtonFltVerboseEx.Checked = (filters & UlsGump.LiveUlsEntriesPage.LevelFilterFlags.VerboseEx) != 0;

                toolStripButtonFltVerbose.Enabled = true;
                toolStripButtonFltVerbose.Checked = (filters & UlsGump.LiveUlsEntriesPage.LevelFilterFlags.Verbose) != 0;

                toolStripButtonFltMedium.Enabled = true;
                toolStripButtonFltMedium.Checked = (filters & UlsGump.LiveUlsEntriesPage.LevelFilterFlags.Medium) != 0;

                toolStripButtonFltHigh.Enabled = true;
                toolStripButtonFltHigh.Checked = (filters & UlsGump.LiveUlsEntriesPage.LevelFilterFlags.High) != 0;
            }
            else
            {
                toolStripButtonFltVerboseEx.Enabled = false;
                toolStripButtonFltVerbose.Enabled = false;
                toolStripButtonFltMedium.Enabled = false;
                toolStripButtonFltHigh.Enabled = false;
            }
        }

        /// <summary>
        /// Recomputes toolbar and menu enablement from the current page's capabilities. It runs on
        /// tab selection, tab add and remove, and notification list changes.
        /// </summary>
        private void UpdateTopLevelControls()
        {
            this.notificationListButton.Checked = m_notificationForm != null;
            if (this.CurrentGump == null)
            {
                startToolButton.Enabled = false;
                pauseToolButton.Enabled = false;
            }

            IHasModifiableFilter filterGump = this.CurrentGump as IHasModifiableFilter;
            modifyFilterToolButton.Enabled = filterGump != null && filterGump.CanModifyFilter;
            closeTabToolbarButton.Enabled = this.CurrentGump != null;
            chooseColumnToolStripMenuItem.Enabled = this.CurrentGump != null;

            IStartable startPage = this.CurrentGump as IStartable;

            // Start is enabled only while the page is not started, and Pause only while it is not
            // paused.
            if (startPage != null && startPage.CanStartAndPause)
            {
                startToolButton.Enabled = !startPage.IsStarted;
                pauseToolButton.Enabled = !startPage.IsPaused;
            }

            LiveUlsEntriesPage entriesPage = this.CurrentGump as LiveUlsEntriesPage;
            if (entriesPage != null)
            {
                // Exactly one of the record buttons is enabled for a live page: Start while not
                // recording, Stop while recording.
                toolStripButtonStartRecording.Enabled = !(entriesPage.IsRecording);
                toolStripButtonStopRecording.Enabled = entriesPage.IsRecording;
            }

            UpdateFastLevelFilteringButtonsState();

            IZoomable zoomGump = this.CurrentGump as IZoomable;
            // Zoom is disabled first, so any page that cannot zoom leaves the combo off.
            zoomCombo.Enabled = false;
            if (zoomGump != null)
            {
                zoomCombo.Enabled = zoomGump.CanZoom;
                if (zoomGump.CanZoom)
                {
                    // Setting Text raises TextChanged, so zoomCombo_TextChanged writes the parsed
                    // factor back to the same page.
                    zoomCombo.Text = Utils.ZoomToString(zoomGump.ZoomFactor);
                }
            }
        }

        /// <summary>
        /// The selected GumpPage, or null when no tab is selected. The cast throws if the selected
        /// tab is not a GumpPage.
        /// </summary>
        public GumpPage CurrentGump
        {
            get
            {
                // While a tab is being removed, Mono still holds the old selected index, which
                // may be past the last tab.
                if (this.MainTab.SelectedIndex >= 0 && this.MainTab.SelectedIndex < this.MainTab.TabCount)
                {
                    return (GumpPage)this.MainTab.SelectedTab;
                }
                
                return null;
            }
        }

        /// <summary>
        /// Writes the status label directly, so callers must be on the UI thread, unlike the
        /// MainFormStatusBar setters, which post their updates.
        /// </summary>
        public String StatusBarExtraInfo
        {
            get { return this.extraInfoStripLabel.Text; }
            set { this.extraInfoStripLabel.Text = value; }
        }

        /// <summary>
        /// Null whenever the current tab is not a LiveUlsEntriesPage, such as a grouped page, so
        /// entry-list commands return early there.
        /// </summary>
        public LiveUlsEntriesPage CurrentPumpGump
        {
            get
            {
                return this.CurrentGump as LiveUlsEntriesPage;
            }
        }

        /// <summary>
        /// The shared context menu that every entry list page is created with.
        /// </summary>
        public ContextMenuStrip UlsEntryListContextMenu
        {
            get
            {
                return this.listContextMenu;
            }
        }

        private void FilterPageUIByEntry(bool newWindow, bool restart)
        {
        }

        private void newWindowByThisItemToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            FilterPageUIByEntry(true, true);
        }

        /// <summary>
        /// Creates an entry list page for a pump. A null color becomes a default TabColor. The page
        /// is added and activated before it is initialized with the filter and started, and the
        /// toolbar is refreshed last so Start/Pause reflect the started state.
        /// </summary>
        private LiveUlsEntriesPage AddEntryListGump(Pump pump, UlsGump.FilterGroup filter, Nullable<TabColor> color)
        {
            if (color == null)
            {
                color = new TabColor();
            }

            LiveUlsEntriesPage page = new EntryListPage(this.Gumplication, (TabColor)color, pump, listContextMenu);
            this.AddGumpPage(page, true);
            page.Initialize(filter);
            page.IsStarted = true;
            UpdateTopLevelControls();
            return page;
        }

        /// <summary>
        /// Adds any page to the tab control. A page that implements IStatusBarUser receives its own
        /// status bar before it is added, so it can report status from the start. The current Smart
        /// Highlight mode is applied before the page is shown.
        /// </summary>
        public void AddGumpPage(GumpPage gump, bool activate)
        {
            IStatusBarUser statusBarUser = gump as IStatusBarUser;
            if (statusBarUser != null)
            {
                statusBarUser.StatusBar = new MainFormStatusBar(this);
            }

            this.UpdateGumpState(gump);

            this.MainTab.TabPages.Add(gump);
            // With the first page, the selection update is run directly, so the toolbar and status
            // bar follow that page even when no selection change is raised.
            if (this.MainTab.TabPages.Count == 1)
            {
                this.OnTabSelectionChanged();
            }

            if (activate)
            {
                // Activation goes through the Gumplication's MainFormWrapper. For this form it
                // ends in ActivateGump, which selects the tab.
                Gumplication.MainFormWrapper.ActivateGump(gump);
            }
        }

        /// <summary>
        /// Yields each tab that is a LiveUlsEntriesPage, lazily as the caller enumerates.
        /// </summary>
        private IEnumerable<LiveUlsEntriesPage> GetLiveUlsPages()
        {
            foreach (TabPage tabPage in MainTab.TabPages)
            {
                LiveUlsEntriesPage page = tabPage as LiveUlsEntriesPage;
                if (page != null)
                {
                    yield return page;
                }
            }
        }

        /// <summary>
        /// Sets a page's highlight mode. It is None while Smart Highlight is off. While it is on,
        /// the HighlightEntireRow option, read anew on each call, chooses FullRow or Column. Pages
        /// without ICanSmartHighlight are left alone.
        /// </summary>
        private void UpdateGumpState(GumpPage gump)
        {
            ICanSmartHighlight canHighlight = gump as ICanSmartHighlight;
            if (canHighlight != null)
            {
                if (m_smartHighlight)
                {
                    bool useRow = RegistryConfig.GetValue("Options", "HighlightEntireRow", false);

                    canHighlight.SmartHighlightMethod = useRow ? SmartHighlightMethod.FullRow : SmartHighlightMethod.Column;
                }
                else
                {
                    canHighlight.SmartHighlightMethod = SmartHighlightMethod.None;
                }
            }
        }

        /// <summary>
        /// Opens a real-time ULS source in a new tab, running the pump's setup step first.
        /// </summary>
        private void openFromULSToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            UlsRealtimePump pump = new UlsRealtimePump();

            OpenPumpInput(pump, true, null, false);
        }

        /// <summary>
        /// Same as opening a real-time source, but appended to the current pump page when there is
        /// one.
        /// </summary>
        private void appendFromULSToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            UlsRealtimePump pump = new UlsRealtimePump();

            OpenPumpInput(pump, true, null, true);
        }

        /// <summary>
        /// Disposing the page also removes it from the tab control. The resulting ControlRemoved
        /// event refreshes the toolbar.
        /// </summary>
        private void closeTabToolbarButton_Click(object sender, System.EventArgs e)
        {
            GumpPage page = this.CurrentGump;
            if (page == null)
                return;

            page.Dispose();
        }

        private void mainTabControl_ControlAdded(object sender, ControlEventArgs e)
        {
            UpdateTopLevelControls();
        }

        private void mainTabControl_ControlRemoved(object sender, ControlEventArgs e)
        {
            UpdateTopLevelControls();
        }

        /// <summary>
        /// Lets the user edit the current page's filter in a dialog. The dialog works on a clone,
        /// so Cancel leaves the page untouched. On OK, the toolbar level toggles are written into
        /// the edited group before it replaces the page's filter, so Not Equals level filters
        /// follow the buttons whatever the dialog did to them.
        /// </summary>
        private void modifyFilterToolButton_Click(object sender, System.EventArgs e)
        {
            IHasModifiableFilter filterGump = this.CurrentGump as IHasModifiableFilter;

            if (filterGump == null || !filterGump.CanModifyFilter)
            {
                return;
            }
            
            FilterForm filterForm = new FilterForm();
            
            filterForm.FilterGridControl.FilterGroup = filterGump.GetFilter().Clone() as FilterGroup;
            filterForm.NewPageOptionEnabled = false;
            filterForm.RestartFiltering = m_restartFiltering;

            DialogResult result = filterForm.ShowDialog(this);

            if (result == DialogResult.OK)
            {
                m_restartFiltering = filterForm.RestartFiltering;
                UpdateFilterGroupByLevelFilter(filterForm.FilterGridControl.FilterGroup);
                filterGump.ResetFilter(filterForm.FilterGridControl.FilterGroup, filterForm.RestartFiltering);
            }
            
            //resets the available list of filters
            GetListing(toolStripSelectFilter, "ulsfilter");
        }

        /// <summary>
        /// Shows the single modeless search form, or brings it forward if it is still open. It is
        /// prefilled with the last search string.
        /// </summary>
        private void BringUpSearchForm()
        {
            if (m_searchForm == null || m_searchForm.IsDisposed)
            {
                m_searchForm = new SearchPhraseForm();
                m_searchForm.Show(this);
                m_searchForm.SearchFor = m_searchString;
                m_searchForm.OkayPressed += new EventHandler(SearchForm_OkayPressed);
            }
            else
            {
                m_searchForm.Activate();
            }
        }

        private void findToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            BringUpSearchForm();
        }

        /// <summary>
        /// Saves the text and closes the form before searching, so a not-found message box is not
        /// covered by the search form.
        /// </summary>
        private void SearchForm_OkayPressed(object sender, EventArgs e)
        {
            m_searchString = m_searchForm.SearchFor;
            m_searchForm.Close();

            DoSearch(m_searchForm.SearchDirection);
        }

        /// <summary>
        /// Shows the given entry in the detail viewer above the tabs.
        /// </summary>
        public void ShowUlsEntry(UlsEntry entry)
        {
            entryViewer.UlsEntry = entry;
        }

        /// <summary>
        /// Finds the next match in the given direction on the current page. Nothing happens if the
        /// page cannot search. An empty search string opens the form instead. The match is an OR of
        /// three tests on m_searchString: Message with FieldFilter's default operation, EventID
        /// contains, and Level contains. For example, "High" matches any entry whose Level contains
        /// "High", even when its message does not.
        /// </summary>
        private void DoSearch(SearchDirectionHint dir)
        {
            ISearchable search = this.CurrentGump as ISearchable;
            if (search == null)
                return;

            if (!search.CanFind)
                return;

            if (!CanSearch())
                return;

            FilterGroup searchFilters = new FilterGroup();
            searchFilters.Add(new FilterOperandPair(new FieldFilter(m_searchString, Program.Gumplication.Columns.GetColumnByName("Message")), Operand.Or));
            searchFilters.Add(new FilterOperandPair(new FieldFilter(m_searchString, Program.Gumplication.Columns.GetColumnByName("EventID"), this.Gumplication.FilterOperationFactoryCollection["Contains"].CreateFilterOperation(m_searchString)), Operand.Or));
            searchFilters.Add(new FilterOperandPair(new FieldFilter(m_searchString, Program.Gumplication.Columns.GetColumnByName("Level"), this.Gumplication.FilterOperationFactoryCollection["Contains"].CreateFilterOperation(m_searchString)), Operand.Or));

            // The same filters drive white-on-navy highlighting in the entry viewer. This is set
            // before Find, so the highlight changes even when nothing is found.
            UlsFormatCollection entryViewerFormatCollection = new UlsFormatCollection();
            entryViewerFormatCollection.Add(new UlsFormat(null, Color.White, Color.Navy, searchFilters));
            entryViewer.Formatting = entryViewerFormatCollection;

            if (!search.Find(searchFilters, dir))
            {
                MessageBox.Show(string.Format("The following specified text was not found:\r\n\r\n{0}\r\n", m_searchString));
            }
        }

        /// <summary>
        /// Returns false, after opening the search form, while there is no search text. This makes
        /// F3 without a prior search ask for one.
        /// </summary>
        private bool CanSearch()
        {
            if (string.IsNullOrEmpty(m_searchString))
            {
                BringUpSearchForm();
                return false;
            }

            return true;
        }

        private void findAgainToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            DoSearch(SearchDirectionHint.Down);
        }

        private void findPreviousToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            DoSearch(SearchDirectionHint.Up);
        }

        /// <summary>
        /// Saves every entry of the current page to a CSV file when the page allows SaveOption.All.
        /// Export To File handles only the selection.
        /// </summary>
        private void saveAsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            ISaveable curGump = this.CurrentGump as ISaveable;
            if (curGump == null)
                return;

            if (!curGump.CanSave(SaveOption.All))
                return;

            saveFileDialog.Filter = "CSV Files (*.csv)|*.csv";
            DialogResult result = saveFileDialog.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                curGump.Save(saveFileDialog.FileName, SaveOption.All);
            }
        }

        private void commandLineHelpToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            ShowHelpForm form = new ShowHelpForm();
            form.ShowDialog(this);
        }

        private void aboutToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            AboutForm form = new AboutForm();
            form.ShowDialog(this);
        }

        /// <summary>
        /// Rebuilds the Recent submenu on every opening from the stored list. Each entry
        /// "kind:path" is split at its first colon only. For example, "file:C:\logs\a.log" becomes
        /// "file" and "C:\logs\a.log", and the item text is "&amp;0:C:\logs\a.log", so the index
        /// digit becomes its access key. Entries without a colon are skipped.
        /// </summary>
        private void fileToolStripMenuItem_DropDownOpening(object sender, System.EventArgs e)
        {
            string[] mruList = RegistryConfig.GetMruList();

            // An empty list disables the submenu. Its old items are not cleared then, but they
            // cannot be reached.
            recentToolStripMenuItem.Enabled = mruList.Length > 0;

            if (mruList.Length > 0)
            {
                recentToolStripMenuItem.DropDownItems.Clear();

                for (int mruIndex = 0; mruIndex < mruList.Length; mruIndex++)
                {
                    string mruEntry = mruList[mruIndex];
                    string[] mruEntrySplit = mruEntry.Split(new char[] { ':' }, 2);
                    if (mruEntrySplit.Length == 2)
                    {
                        ToolStripMenuItem item = new ToolStripMenuItem("&" + mruIndex.ToString() + ":" + mruEntrySplit[1], null, new EventHandler(ClickMruMenuItem));
                        item.Tag = mruEntry;
                        this.recentToolStripMenuItem.DropDownItems.Add(item);
                    }
                }
            }

            // The Debug menu is shown only in debug runs and stays visible once shown.
            if (Program.IsDebug)
            {
                this.debugToolStripMenuItem.Visible = true;
            }
        }

        /// <summary>
        /// Reopens a recent entry from the "kind:path" string in the item's Tag. Only the "file"
        /// kind, compared without regard to case, opens anything. A file that no longer exists
        /// produces a message. The reopened file is not added to the list again.
        /// </summary>
        private void ClickMruMenuItem(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = (ToolStripMenuItem) sender;
            string mruEntry = (string) menuItem.Tag;
            string[] mruEntrySplit = mruEntry.Split(new char[] { ':' }, 2);
            if (mruEntrySplit.Length != 2)
            {
                return;
            }
            
            if (mruEntrySplit[0].Equals("file", StringComparison.InvariantCultureIgnoreCase))
            {
                if (System.IO.File.Exists(mruEntrySplit[1]))
                {
                    OpenPumpInput(new FilePump(mruEntrySplit[1]), false, null);
                }
                else
                {
                    MessageBox.Show("Cannot find file " + mruEntrySplit[1]);
                }
            }
        }

        /// <summary>
        /// Clears the current pump page's displayed output. Only pump pages are affected.
        /// </summary>
        private void clearPageToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            LiveUlsEntriesPage page = CurrentPumpGump;
            if (page == null)
                return;

            page.ClearOutputBuffer();
        }

        /// <summary>
        /// Opens a NullPump source, appending to the current tab when Shift is held.
        /// </summary>
        private void nullPumpToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            NullPump input = new NullPump();
            OpenPumpInput(input, true, null, (Control.ModifierKeys == Keys.Shift));
        }

        /// <summary>
        /// Follows ActiveControl down through nested container controls to the control that
        /// actually has focus. It returns null when the chain reaches a control that neither has
        /// focus nor is a container, or when there is no active control at all.
        /// </summary>
        private Control RealActiveControl
        {
            get
            {
                Control ctl = this.ActiveControl;

                while (ctl != null)
                {
                    if (ctl.Focused)
                    {
                        return ctl;
                    }

                    ContainerControl container = ctl as ContainerControl;
                    if (container == null)
                    {
                        return null;
                    }
                    ctl = container.ActiveControl;
                }
                return ctl;
            }
        }
        
        /// <summary>
        /// Walks up from the focused control through its parents, stopping before the form itself,
        /// and returns the first control that implements T. The focused control is tested first.
        /// This lets Copy and the bookmark commands reach whichever nested control implements them,
        /// not only the current tab.
        /// </summary>
        private T FindInterfaceControl<T>() where T : class
        {
            Control ctl = this.RealActiveControl;
            
            T wantedControl = null;
            while(wantedControl == null && ctl != null && ctl != this)
            {
                wantedControl = ctl as T;
                ctl = ctl.Parent;
            }

            return wantedControl;
        }

        private IClipboard FindClipboardSupport()
        {
            return FindInterfaceControl<IClipboard>();
        }

        /// <summary>
        /// Copies through the nearest focused control that implements IClipboard. It does nothing
        /// when none is found.
        /// </summary>
        private void copyToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            IClipboard cp = FindClipboardSupport();

            if (cp != null)
            {
                cp.Copy();
            }
        }

        /// <summary>
        /// Sets the Edit menu's enablement at opening time from the focused control and the current
        /// page. Copy and Toggle Bookmark also need CanCopy or CanBookmark. The same-thread,
        /// same-process and same-correlation navigation items need a selected entry on a pump page.
        /// </summary>
        private void editToolStripMenuItem_DropDownOpening(object sender, System.EventArgs e)
        {
            IClipboard cp = FindClipboardSupport();
            copyToolStripMenuItem.Enabled = (cp != null && cp.CanCopy);

            IBookmark bookmark = FindInterfaceControl<IBookmark>();
            bookmarkToolStripMenuItem.Enabled = (bookmark != null && bookmark.CanBookmark);

            nextBookmarkToolStripMenuItem.Enabled = bookmark != null;
            previousBookmarkToolStripMenuItem.Enabled = bookmark != null;
            clearBookmarksToolStripMenuItem.Enabled = bookmark != null;

            LiveUlsEntriesPage entryListPage = this.CurrentPumpGump;

            bool canNavigate = entryListPage != null && entryListPage.SelectedUlsEntry != null;

            nextSameThreadToolStripMenuItem.Enabled = canNavigate;
            prevSameThreadToolStripMenuItem.Enabled = canNavigate;
            nextSameProcessToolStripMenuItem.Enabled = canNavigate;
            prevSameProcessToolStripMenuItem.Enabled = canNavigate;
            nextSameCorrelationIDToolStripMenuItem.Enabled = canNavigate;
            prevSameCorrelationIDToolStripMenuItem.Enabled = canNavigate;
        }

        /// <summary>
        /// Moves to the next tab with wrap-around. For example, with three tabs, index 2 becomes (2
        /// + 1) % 3 = 0.
        /// </summary>
        private void nextTabToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (mainTabControl.TabPages.Count == 0)
                return;

            mainTabControl.SelectedIndex = (mainTabControl.SelectedIndex + 1) % mainTabControl.TabPages.Count;
        }

        private void previousTabToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (mainTabControl.TabPages.Count == 0)
                return;

            // Count is added before taking the remainder, because C#'s % keeps a negative sign.
            // With three tabs, index 0 becomes (0 + 3 - 1) % 3 = 2.
            mainTabControl.SelectedIndex = (mainTabControl.SelectedIndex + mainTabControl.TabPages.Count - 1) % mainTabControl.TabPages.Count;
        }

        /// <summary>
        /// Paints each tab in its GumpPage's TabColor. Any null color falls back to the page's own
        /// back or fore color, and tabs that are not GumpPages use the page colors entirely.
        /// </summary>
        private void mainTabControl_DrawItem(object sender, DrawItemEventArgs e)
        {
            TabPage page = mainTabControl.TabPages[e.Index];

            GumpPage gumpPage = page as GumpPage;
            TabColor tabColor = new TabColor();
            if (gumpPage != null)
            {
                tabColor = gumpPage.TabColor;
            }

            using (Brush backgroundBrush = new SolidBrush(tabColor.BackColor == null ? page.BackColor : (Color)tabColor.BackColor))
            {
                using (Brush foregroundBrush = new SolidBrush(tabColor.ForeColor == null ? page.ForeColor : (Color)tabColor.ForeColor))
                {
                    e.Graphics.FillRectangle(backgroundBrush, e.Bounds);
                    float xpos = e.Bounds.Left;
                    // The text is drawn 3 pixels lower than the tab's top and centered
                    // horizontally without wrapping. The layout height shrinks by the same 3
                    // pixels.
                    float ypos = e.Bounds.Top + 3;
                    StringFormat sf = new StringFormat();
                    RectangleF layout = new RectangleF(xpos, ypos, e.Bounds.Width, e.Bounds.Height - 3);
                    sf.Alignment = StringAlignment.Center;
                    sf.FormatFlags = StringFormatFlags.NoWrap;
                    e.Graphics.DrawString(page.Text, e.Font, foregroundBrush, layout, sf);
                }
            }
        }

		/// <summary>
		/// Prepares the Show Entries With submenu for the selected entry. Each column item shows
		/// "Column (value)", stores the value in Tag, and is enabled only when that value is
		/// non-empty. An item is checked when the page's filter already has an Equals filter on
		/// that column that the value fits, which makes its click remove the filter.
		/// </summary>
		private void quickFilterShowMenuStripItem_DropDownOpening(object sender, System.EventArgs e)
		{
			LiveUlsEntriesPage gump = this.CurrentPumpGump;
			if (gump == null)
				return;
				
			UlsEntry entry = gump.SelectedUlsEntry;
            FilterGroup filterGroup = gump.Output.FilterGroup;
			if (entry == null)
				return;

			bool encounteredOr = false;
			for (int n = 0; n < quickFilterShowToolStripMenuItem.DropDownItems.Count; n++)
			{
                QuickFilterMenuItem item = quickFilterShowToolStripMenuItem.DropDownItems[n] as QuickFilterMenuItem;
				UlsGump.Column.UlsColumn column = item.Column;

                FieldFilter currentFilter = null;
				// Once any column's scan has met an Or pair, later columns are no longer checked.
				// They stay unchecked because the filter's leading restrictions end at that pair.
				if (!encounteredOr)
				{
					currentFilter = CheckForRestrictingFilter(filterGroup, ref encounteredOr, column);
				}

				bool enabled = false;
				bool active = false;
				string columnName = column.Text;
                if (entry != null)
				{
					string val = entry.GetField(column);
					if (!string.IsNullOrEmpty(val))
					{
						columnName += " (" + val + ")";
						item.Tag = val;

						if (currentFilter != null)
						{
							active = currentFilter.FilterOperation.Fits(currentFilter.FilterText, val);
						}
						
                        enabled = true;
					}
				}
				item.Enabled = enabled;
				item.Text = columnName;
				item.Checked = active;
			}
		}

        /// <summary>
        /// Same as the Show submenu, but with no checked state, since every hide click adds a new
        /// restriction.
        /// </summary>
        private void quickFilterHideToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            LiveUlsEntriesPage gump = this.CurrentPumpGump;
            if (gump == null)
                return;

            UlsEntry entry = gump.SelectedUlsEntry;
            if (entry == null)
                return;

            for (int n = 0; n < quickFilterHideToolStripMenuItem.DropDownItems.Count; n++)
            {
                QuickFilterMenuItem item = quickFilterHideToolStripMenuItem.DropDownItems[n] as QuickFilterMenuItem;
                UlsGump.Column.UlsColumn column = item.Column;

                bool enabled = false;
                string columnName = column.Text;
                if (entry != null)
                {
                    string val = entry.GetField(column);
                    if (!string.IsNullOrEmpty(val))
                    {
                        columnName += " (" + val + ")";
                        item.Tag = val;
                        enabled = true;
                    }
                }
                item.Enabled = enabled;
                item.Text = columnName;
            }
        }

        /// <summary>
        /// Scans the group's leading pairs for an Equals FieldFilter on the column and stops at the
        /// first pair that is not a FieldFilter. encounteredOr is set from each pair examined, so
        /// it ends true when the scan reached an Or pair. For example, with [Process Equals "12"
        /// And, Level Equals "High" Or], the Process column returns the first pair. The Level
        /// column returns the second pair and sets encounteredOr. The Thread column returns null
        /// with encounteredOr set.
        /// </summary>
        private static FieldFilter CheckForRestrictingFilter(FilterGroup filterGroup, ref bool encounteredOr,UlsGump.Column.UlsColumn column)
        {
            FieldFilter currentFilter = null; 
            
            foreach (FilterOperandPair entryFilter in filterGroup)
            {
                FieldFilter ff = entryFilter.Filter as FieldFilter;
                if (ff == null)
                    break;

                encounteredOr = entryFilter.Operand == Operand.Or;
                // A match on a pair joined by Or is still returned, because the column test runs
                // before the Or check.
                if (ff.Column == column && ff.FilterOperation.Factory.Name == "Equals")
                {
                    currentFilter = ff;
                    break;
                }

                if (encounteredOr)
                    break;
            }
            return currentFilter;
        }

        /// <summary>
        /// Toggles a show-by-value restriction on the current pump page. When the item is checked,
        /// the matching Equals filter is removed. Otherwise the group is restricted to the value
        /// stored in Tag when the menu opened. The page's own group is changed in place and then
        /// re-applied with a restart.
        /// </summary>
        private void QuickFilterSubItemClick(object sender, EventArgs e)
        {
            LiveUlsEntriesPage page = this.CurrentPumpGump;
            if (page == null)
                return;

            QuickFilterMenuItem item = sender as QuickFilterMenuItem;

            UlsGump.Column.UlsColumn column = item.Column;
            UlsEntry entry = page.SelectedUlsEntry;

            if (entry == null)
                return;

            FilterGroup grp = page.Output.FilterGroup;

            // The value comes from the menu's Tag, not from re-reading the entry, so it is the
            // value that was shown in the item's text.
            string fieldText = (string) item.Tag;
            bool encounteredOr = false;
            if (item.Checked)
            {
                FieldFilter currentFilter = CheckForRestrictingFilter(grp, ref encounteredOr, column);

                if (currentFilter != null)
                {
                    grp.Remove(currentFilter);
                }
            }
            else
            {
                grp.Restrict(fieldText, column);
            }

            page.ResetFilter(grp, true);
        }

        /// <summary>
        /// Hides entries whose column contains the value stored in the item's Tag. A Not Contains
        /// restriction is added to the page's group and re-applied with a restart. Every click adds
        /// another restriction, and nothing here removes one.
        /// </summary>
        private void QuickFilterHideSubItemClick(object sender, EventArgs e)
        {
            LiveUlsEntriesPage page = this.CurrentPumpGump;
            if (page == null)
                return;

            QuickFilterMenuItem item = sender as QuickFilterMenuItem;

            UlsGump.Column.UlsColumn column = item.Column;
            UlsEntry entry = page.SelectedUlsEntry;

            if (entry == null)
                return;

            FilterGroup grp = page.Output.FilterGroup;

            string fieldText = (string)item.Tag;
            FilterOperation op = this.Gumplication.FilterOperationFactoryCollection["Not Contains"].CreateFilterOperation("");
            grp.Restrict(fieldText, column, op);
            page.ResetFilter(grp, true);
        }

        /// <summary>
        /// Shows the addin manager modally. Its menu item is hidden by the constructor.
        /// </summary>
        private void addinManagerToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            AddinManagerForm form = new AddinManagerForm(this.Gumplication);
            form.ShowDialog(this);
            this.DialogResult = DialogResult.None;//Don't know why there is this but don't remove it.
        }

        /// <summary>
        /// Toggles a bookmark on the focused control that supports bookmarks. This may be a control
        /// inside the current tab rather than the tab itself.
        /// </summary>
        private void bookmarkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IBookmark bookmark = FindInterfaceControl<IBookmark>();
            if (bookmark != null && bookmark.CanBookmark)
            {
                bookmark.ToggleBookmark();
            }
        }

        /// <summary>
        /// Jumps to the next bookmark of the focused control that supports bookmarks.
        /// </summary>
        private void nextBookmarkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IBookmark bookmark = FindInterfaceControl<IBookmark>();
            if (bookmark != null)
            {
                bookmark.NextBookmark();
            }
        }

        /// <summary>
        /// Jumps to the previous bookmark of the focused control that supports bookmarks.
        /// </summary>
        private void previousBookmarkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IBookmark bookmark = FindInterfaceControl<IBookmark>();
            if (bookmark != null)
            {
                bookmark.PrevBookmark();
            }
        }

        /// <summary>
        /// Clears every bookmark of the focused control that supports bookmarks.
        /// </summary>
        private void clearBookmarksToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IBookmark bookmark = FindInterfaceControl<IBookmark>();
            if (bookmark != null)
            {
                bookmark.ClearAllBookmarks();
            }
        }

        /// <summary>
        /// Forces a garbage collection. It is reachable only from the Debug menu.
        /// </summary>
        private void collectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GC.Collect();
        }

        /// <summary>
        /// Sets the Window menu's enablement at opening time. Next and Previous Tab need at least
        /// two tabs. The other items need a current page.
        /// </summary>
        private void windowToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            newTabToolStripMenuItem.Enabled = this.CurrentGump != null;
            previousTabToolStripMenuItem.Enabled = nextTabToolStripMenuItem.Enabled = this.MainTab.TabPages.Count > 1;
            closePageToolStripMenuItem.Enabled = this.CurrentGump != null;
            clearPageToolStripMenuItem.Enabled = this.CurrentGump != null; 
        }

        /// <summary>
        /// Opens a second tab on the same pump with a cloned filter, so later filter edits on
        /// either tab stay separate. The selected entry and tab color are read before the new tab
        /// is added, because adding it makes the new page current.
        /// </summary>
        private void newTabToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LiveUlsEntriesPage page = CurrentPumpGump;
            if (page == null)
                return;

            UlsEntry entry = page.SelectedUlsEntry;
            
            LiveUlsEntriesPage newPage = this.AddEntryListGump(page.Pump, page.Output.FilterGroup.Clone(), CurrentGump.TabColor);

            // The new page's output is rebuilt from the shared pump, so it shows the entries
            // already collected.
            newPage.Output.Restart();

            // Select the entry in the new page
            if (newPage.CanStopOnEntry)
            {
                newPage.StopOnEntry = entry;
            }
        }

        /// <summary>
        /// Opens the restrict-by-entry dialog for the given entry. On OK, the dialog's final New
        /// Tab choice decides the target, which can differ from the newPage argument. A new tab
        /// gets a cloned filter on the same pump and the same color. The current tab has its own
        /// group changed in place. The output restarts only if the dialog's Restart Filtering is
        /// checked.
        /// </summary>
        private void RestrictPage(UlsEntry entry, bool newPage)
        {
            LiveUlsEntriesPage page = CurrentPumpGump;
            if (page == null)
                return;

            using (RestrictByEntryForm form = new RestrictByEntryForm())
            {
                form.UlsEntry = entry;
                form.OpenInNewTab = newPage;
                form.RestartFiltering = true;
                DialogResult res = form.ShowDialog(this);
                if (res == DialogResult.OK)
                {
                    FilterGroup filter = page.Output.FilterGroup;

                    if (form.OpenInNewTab)
                    {
                        filter = filter.Clone();
                        page = this.AddEntryListGump(page.Pump, filter, page.TabColor);
                    }

                    form.ApplyToFilter(filter);

                    if (form.RestartFiltering)
                    {
                        page.Output.Restart();
                    }
                }
            }
        }

        /// <summary>
        /// Context-menu command that restricts by the selected entry in a new tab.
        /// </summary>
        private void newPageByThisItemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LiveUlsEntriesPage page = CurrentPumpGump;
            if (page == null)
                return;

            UlsEntry entry = page.SelectedUlsEntry;
            if (entry != null)
            {
                RestrictPage(entry, true);
            }
        }

        /// <summary>
        /// Context-menu command that restricts the current tab by the selected entry.
        /// </summary>
        private void filterByThisItemToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            LiveUlsEntriesPage page = CurrentPumpGump;
            if (page == null)
                return;

            UlsEntry entry = page.SelectedUlsEntry;
            if (entry != null)
            {
                RestrictPage(entry, false);
            }
        }

        /// <summary>
        /// Limits the current page to the time span of its selection. The result is the old filter
        /// AND time &gt;= earliest AND time &lt;= latest, built as a new group. For example,
        /// selected indices {7, 3, 12} give min 3 and max 12, and the times of output entries 3 and
        /// 12 become the bounds.
        /// </summary>
        private void filterByThisTimeRangeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IHasModifiableFilter filterGump = this.CurrentGump as IHasModifiableFilter;
            
            if (filterGump == null || !filterGump.CanModifyFilter)
                return;

            LiveUlsEntriesPage page = this.CurrentPumpGump;
            if (page == null)
                return;

            int minIndex = int.MaxValue;
            int maxIndex = int.MinValue;
            foreach (int index in page.GetSelectedIndices())
            {
                if (minIndex > index)
                    minIndex = index;

                if (maxIndex < index)
                    maxIndex = index;
            }

            // An empty selection leaves min at int.MaxValue and max at int.MinValue, so min > max
            // and nothing changes.
            if (minIndex > maxIndex)
                return;

            string minTime = page.Output.EntryCollection[minIndex].TimeString;
            string maxTime = page.Output.EntryCollection[maxIndex].TimeString;

            FilterGroup filter = new FilterGroup();
            FieldFilter minTimeFilter = new FieldFilter(minTime, Program.Gumplication.Columns.GetColumnByName("Time"), Program.Gumplication.FilterOperationFactoryCollection["Time Greater Than or Equal"].CreateFilterOperation(minTime));
            FieldFilter maxTimeFilter = new FieldFilter(maxTime, Program.Gumplication.Columns.GetColumnByName("Time"), Program.Gumplication.FilterOperationFactoryCollection["Time Less Than or Equal"].CreateFilterOperation(maxTime));

            filter.Add(filterGump.GetFilter(), Operand.And);
            filter.Add(minTimeFilter, Operand.And);
            filter.Add(maxTimeFilter, Operand.And);

            filterGump.ResetFilter(filter, true);
        }

        /// <summary>
        /// Replaces the shared format list's contents with the given formats. The list object stays
        /// the same, so every holder of Program.MainColorCollection sees the new rules. Each format
        /// is moved, not copied, so the argument collection is left empty.
        /// </summary>
        private void ResetFormats(UlsFormatCollection formats)
        {
            Program.MainColorCollection.Clear();
            while(formats.Count > 0)
            {
                Program.MainColorCollection.Add(formats[0]);
                formats.RemoveAt(0);
            }

            EntryListPage entryPage = CurrentPumpGump as EntryListPage;
            if (entryPage != null)
            {
                // The viewer keeps built rows cached, so it is refreshed explicitly before the
                // form repaints.
                entryPage.Viewer.Refresh();
            }
            this.Refresh();
        }

        /// <summary>
        /// Edits a clone of the shared formats and applies them only on OK. The format combo is
        /// re-listed afterwards in either case, picking up any format files the dialog may have
        /// written.
        /// </summary>
        private void editDefaultFormattingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (FormatCollectionEditorForm form = new FormatCollectionEditorForm())
            {
                form.Formats = Program.MainColorCollection.Clone();
                DialogResult res = form.ShowDialog(this);
                if (res == DialogResult.OK)
                {
                    ResetFormats(form.Formats);
                }
            }
            GetListing(toolStripSelectFormat, "ulsformat");
        }

        /// <summary>
        /// Shows the options dialog. Options such as the highlight mode and the notification sound
        /// are read from the stored settings where they are used.
        /// </summary>
        private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (OptionsForm form = new OptionsForm())
            {
                form.ShowDialog(this);
            }
        }

        /// <summary>
        /// Toggles the notification list window and then refreshes the button's checked state.
        /// </summary>
        private void notificationListButton_Click(object sender, EventArgs e)
        {
            if (m_notificationForm == null)
            {
                ShowNotificationList();
            }
            else
            {
                m_notificationForm.Close();
                m_notificationForm = null;
            }

            UpdateTopLevelControls();
        }

        /// <summary>
        /// Opens the notification list, or activates it if already open. It is owned by this form
        /// and tracked in m_notificationForm until closed.
        /// </summary>
        public void ShowNotificationList()
        {
            if (m_notificationForm != null)
            {
                m_notificationForm.Activate();
            }
            else
            {
                m_notificationForm = new NotificationListForm(this.Gumplication);
                m_notificationForm.FormClosed += NotificationForm_FormClosed;
                m_notificationForm.Show(this);
            }
        }

        /// <summary>
        /// Clears the reference when the list is closed by any means, including its own close box,
        /// so the toolbar button unchecks.
        /// </summary>
        private void NotificationForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            m_notificationForm = null;
            UpdateTopLevelControls();
        }

        /// <summary>
        /// A balloon click either jumps to the single announced notification or opens the list.
        /// </summary>
        private void notifyIcon_BalloonTipClicked(object sender, EventArgs e)
        {
            ActivateNotificationList();
        }

        /// <summary>
        /// Reads the tray icon's Tag as set by NotificationManager_NotificationAdded. Null opens
        /// the list. A Notification is activated directly, which moves to that entry.
        /// </summary>
        private void ActivateNotificationList()
        {
            if (this.notifyIcon.Tag == null)
            {
                ShowNotificationList();
            }
            else
            {
                if (this.notifyIcon.Tag is Notification)
                {
                    Notification notification = this.notifyIcon.Tag as Notification;
                    notification.Activate();
                }
            }
        }

        /// <summary>
        /// Clears the jump target when the balloon closes, so a later double-click on the tray icon
        /// opens the list instead.
        /// </summary>
        private void notifyIcon_BalloonTipClosed(object sender, EventArgs e)
        {
            this.notifyIcon.Tag = null;
        }

        private void notifyIcon_BalloonTipShown(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Edits the notification manager's filter in a dialog whose default file is in
        /// Config.MyGumpDirectory. The result is assigned back only on OK.
        /// </summary>
        private void notificationFilterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (GeneralFilterEditorForm form = new GeneralFilterEditorForm())
            {
                form.Text = "Notification Filter";
                form.DefaultFileName = System.IO.Path.Combine(Config.MyGumpDirectory, Config.DefaultNotificationFilterFile);
                form.FilterGroup = Gumplication.NotificationManager.FilterHolder.Filter as FilterGroup;

                DialogResult result = form.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    Gumplication.NotificationManager.FilterHolder.Filter = form.FilterGroup;
                }
            }
        }

        /// <summary>
        /// The button does not check itself on click, so the state is flipped here. It is saved to
        /// the options so MainForm_Load restores it at the next start.
        /// </summary>
        private void trackNotificationsButton_Click(object sender, EventArgs e)
        {
            trackNotificationsButton.Checked = !trackNotificationsButton.Checked;
            RegistryConfig.SetValue("Options", "NotificationsEnabled", trackNotificationsButton.Checked);
        }

        /// <summary>
        /// True while notification tracking is switched on in the toolbar.
        /// </summary>
        public Boolean ShouldShowNotifications
        {
            get { return trackNotificationsButton.Checked; }
        }

        /// <summary>
        /// Exports only the selected entries of the current page to a file picked in the export
        /// dialog. Nothing happens if the page cannot save its selection.
        /// </summary>
        private void exportToFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ISaveable save = this.CurrentGump as ISaveable;
            if (save == null)
                return;

            if (!save.CanSave(SaveOption.Selection))
                return;

            DialogResult result = exportEntriesSaveDialog.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                save.Save(exportEntriesSaveDialog.FileName, SaveOption.Selection);
            }
        }

        /// <summary>
        /// Opens entries from the clipboard in a new tab, running the clipboard pump's setup step.
        /// </summary>
        private void openFromClipboardToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            ClipboardPump input = new ClipboardPump();

            OpenPumpInput(input, true, null, false);
        }

        /// <summary>
        /// Appends clipboard entries to the current pump page, or to a new tab when there is none.
        /// </summary>
        private void appendFromClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ClipboardPump input = new ClipboardPump();

            OpenPumpInput(input, true, null, true);
        }

        /// <summary>
        /// Jumps to the displayed entry nearest a typed time. The dialog is prefilled with the
        /// selected entry's time. A binary search over the displayed entries assumes they are in
        /// time order. Fewer than two displayed entries make max &lt;= 0, and nothing moves.
        /// </summary>
        private void gotoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EntryListPage entryPage = this.CurrentPumpGump as EntryListPage;
            if (entryPage == null)
                return;

            using (GotoTimeForm form = new GotoTimeForm())
            {
                EntryCollection collection = entryPage.Output.EntryCollection;

                if (entryPage.Viewer.CurrentlyDisplayedCount > 0 && entryPage.Viewer.SelectedIndex >= 0)
                    form.GotoTimeText = collection[entryPage.Viewer.SelectedIndex].Time.ToString("MM/dd/yyyy HH:mm:ss.ff");
                DialogResult res = form.ShowDialog(this);
                if (res == DialogResult.OK)
                {
                    if (form.GotoTime != null)
                    {
                        DateTime dt = form.GotoTime.Value;
                        int min = 0;
                        int max = entryPage.Viewer.CurrentlyDisplayedCount - 1;
                        if (max <= 0)
                            return;

                        // mid rounds up. For example, min 0 and max 4 give mid = 0 + 5 / 2 = 2.
                        // The loop ends on an exact match or when mid lands on a bound, the later
                        // of the two entries around the time.
                        int mid = min + (max - min + 1) / 2;

                        // Trace with times 10, 20, 30, 40, 50 at indices 0 to 4 and target 33. mid
                        // 2 (30 < 33) sets min 2, and mid becomes 3. Then 40 > 33 sets max 3, and
                        // mid recomputes to 3, which equals max, so the loop stops.
                        do
                        {
                            UlsEntry mid_e = collection[mid];
                            if (mid_e.Time > dt)
                            {
                                max = mid;
                            }
                            else if (mid_e.Time < dt)
                            {
                                min = mid;
                            }
                            else
                            {
                                break;
                            }

                            mid = min + (max - min + 1) / 2;

                        } while (mid != max && mid != min);

                        // The earlier of the two entries is taken when it is at least as near.
                        if (mid > 0 && (dt - collection[mid - 1].Time).Duration() <= (collection[mid].Time - dt).Duration())
                            mid--;

                        // Continuing the trace, |33 - 30| = 3 is at most |40 - 33| = 7, so mid
                        // steps back and index 2 is selected.
                        entryPage.SelectedIndex = mid;
                    }
                }
            }
        }

        /// <summary>
        /// Accepts only file drops, with the copy cursor. Anything else is refused.
        /// </summary>
        private void mainTabControl_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Opens each dropped file without a setup dialog. Each file gets its own tab, or, with
        /// Shift held, is appended to the current tab. Every opened file is added to the recent
        /// list, and the window is brought forward after the drop.
        /// </summary>
        private void mainTabControl_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                Array dragData = (Array)e.Data.GetData(DataFormats.FileDrop);
                if (dragData != null)
                {
                    foreach (object o in dragData)
                    {
                        string fileName = o.ToString();
                        
                        FilePump input = new FilePump(fileName);

                        OpenPumpInput(input, false, null, Control.ModifierKeys == Keys.Shift);

                        if (!string.IsNullOrEmpty(input.FileName))
                        {
                            RegistryConfig.AddMru("file:" + input.FileName);
                        }                        
                    }
                    this.Activate();
                }
            }
            catch(Exception)
            {
                //doing nothing, just protecting ourselves from anything unexpected
            }
        }

        /// <summary>
        /// Replaces the current page's filter with an empty group and restarts it. Deselecting the
        /// toolbar filter raises SelectedIndexChanged, and applySelectedFilter returns early for
        /// index -1, so no saved filter is reapplied.
        /// </summary>
        private void clearFilters(object sender, EventArgs e)
        {
            IHasModifiableFilter filterGump = this.CurrentGump as IHasModifiableFilter;

            if (filterGump == null || !filterGump.CanModifyFilter)
                return;

            FilterGroup filterGroup = new FilterGroup();
            filterGump.ResetFilter(filterGroup, true);
            toolStripSelectFilter.SelectedIndex = -1; // deselect filter button
        }

        /// <summary>
        /// Wraps an index past one end of the output to the other end. Only the end matching the
        /// direction is checked. For example, with 10 entries, forward index 10 becomes 0 and
        /// backward index -1 becomes 9.
        /// </summary>
        private int RecalcIndexIfOutOfBounds(int index, LiveUlsEntriesPage page, bool moveForward)
        {
            if (moveForward)
            {
                if (index >= page.Output.EntryCollection.Count)
                {
                    index = 0;
                }
            }
            else
            {
                if (index < 0)
                {
                    index = page.Output.EntryCollection.Count - 1;
                }
            }
            return index;
        }

        /// <summary>
        /// Scans from startIndex in one direction with wrap-around and returns the first index
        /// whose column value equals searchFor exactly, comparing ordinally and case-sensitively.
        /// Called from SearchSameValue, the scan ends at the latest when it wraps back to the
        /// selected entry, which holds that value.
        /// </summary>
        private int Find(string searchFor, LiveUlsEntriesPage searchWhere, bool forward, UlsGump.Column.UlsColumn column, int startIndex)
        {
            int index = startIndex;
            while (true)
            {
                index = RecalcIndexIfOutOfBounds(index, searchWhere, forward);

                string field = searchWhere.Output.EntryCollection[index].GetField(column);
                if (searchFor == field)
                {
                    return index;
                }

                index = index + (forward ? 1 : -1);
            }
        }

        /// <summary>
        /// Moves the selection to the next or previous entry with the same value in the column as
        /// the selected entry. The search starts one step away from it and wraps around. For
        /// example, with entry 4 selected and no other match, the scan wraps round and entry 4
        /// stays selected.
        /// </summary>
        private void SearchSameValue(UlsGump.Column.UlsColumn column, bool forward)
        {
            LiveUlsEntriesPage page = CurrentPumpGump;
            if (page == null)
                return;

            UlsEntry entry = page.SelectedUlsEntry;
            if (entry == null)
                return;

            string find = entry.GetField(column);

            // The position comes from the output's collection, the same one Find indexes and
            // SelectedIndex refers to.
            int selectedIndex = page.Output.EntryCollection.IndexOf(entry);

            if (forward)
                selectedIndex++;
            else
                selectedIndex--;
            selectedIndex = RecalcIndexIfOutOfBounds(selectedIndex, page, forward);
            page.SelectedIndex = Find(find, page, forward, column, selectedIndex);            
        }

        /// <summary>
        /// Column names are looked up by name on each click, so "Thread", "Process" and
        /// "Correlation" must be registered columns.
        /// </summary>
        private void nextSameThreadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SearchSameValue(Program.Gumplication.Columns.GetColumnByName("Thread"), true);
        }

        private void prevSameThreadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SearchSameValue(Program.Gumplication.Columns.GetColumnByName("Thread"), false);
        }

        private void nextSameProcessToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SearchSameValue(Program.Gumplication.Columns.GetColumnByName("Process"), true);
        }

        private void prevSameProcessToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SearchSameValue(Program.Gumplication.Columns.GetColumnByName("Process"), false);
        }

        private void nextSameCorrelationIDToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SearchSameValue(Program.Gumplication.Columns.GetColumnByName("Correlation"), true);
        }

        private void prevSameCorrelationIDToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SearchSameValue(Program.Gumplication.Columns.GetColumnByName("Correlation"), false);
        }

        /// <summary>
        /// Aborts loading on the current pump page's pump. Other pages are not affected.
        /// </summary>
        private void toolAbortLoad_Click(object sender, EventArgs e)
        {
            LiveUlsEntriesPage currentGump = this.CurrentGump as LiveUlsEntriesPage;
            if (currentGump == null)
                return;

            currentGump.Pump.Abort();
        }

        /// <summary>
        /// Asks for a workspace file and loads it, replacing every open tab.
        /// </summary>
        private void loadWorkspaceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = WorkspaceFilter;
            if (System.Windows.Forms.DialogResult.OK == dialog.ShowDialog())
            {
                LoadWorkspace(dialog.FileName);
            }
        }

        /// <summary>
        /// Saves the open tabs and the notification filter as XML under a root element named
        /// WorkSpace. LoadWorkspace reads the first child of that root, so UlsWorkSpace.Save must
        /// write its data as that child.
        /// </summary>
        private void saveWorkspaceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = WorkspaceFilter;
            if (System.Windows.Forms.DialogResult.OK == dialog.ShowDialog())
            {
                UlsWorkSpace workSpace = new UlsWorkSpace(mainTabControl, this.Gumplication.NotificationManager.FilterHolder.Filter as FilterGroup);

                XmlDocument doc = new XmlDocument();
                XmlElement workSpaceElement = doc.CreateElement("WorkSpace");
                doc.AppendChild(workSpaceElement);
                workSpace.Save(workSpaceElement);
                doc.Save(dialog.FileName);
            }
        }

        /// <summary>
        /// Restores a saved workspace. The file is parsed and read into a UlsWorkSpace before any
        /// tab is closed, so a file that fails to load leaves the current tabs open. Then every tab
        /// is closed, the notification filter and formats are replaced, and one tab is opened per
        /// saved page whose source can be rebuilt.
        /// </summary>
        private void LoadWorkspace(string name)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched.
            doc.XmlResolver = null;
            doc.Load(name);
            // The cast yields null when the root's first child is not an element.
            XmlElement workSpaceElement = doc.DocumentElement.FirstChild as XmlElement;

            UlsWorkSpace workSpace = new UlsWorkSpace();
            workSpace.Load(workSpaceElement);

            // Fufill the duties of the user selecting Tab->Close All
            int totalTabs = mainTabControl.TabCount;
            // The count is taken once because each dispose removes a tab. Selecting index 0 each
            // time makes CurrentGump the next tab to close.
            for (int tabIndex = 0; tabIndex < totalTabs; tabIndex++)
            {
                mainTabControl.SelectedIndex = 0;
                GumpPage page = this.CurrentGump;
                page.Dispose();
            }

            this.Gumplication.NotificationManager.FilterHolder.Filter = workSpace.NotificationFilter;
            // ResetFormats moves the formats out, so the workspace's Formats collection is empty
            // afterwards.
            ResetFormats(workSpace.Formats);

            foreach (UlsWorkSpace.PageInfo pageInfo in workSpace.GetPages())
            {
                PumpInput input = CreatePumpFromConfig(pageInfo.State.Config);
                if (input != null)
                {
                    // On success OpenPumpInput has just activated the new tab, so CurrentGump is
                    // that page when its saved state is attached.
                    if (OpenPumpInput(input, false, pageInfo.Filter as FilterGroup))
                    {
                        EntryListPage entryPage = this.CurrentGump as EntryListPage;
                        entryPage.InitialState = pageInfo.State;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a pump input from a saved page configuration by its Type. A missing file shows a
        /// message and yields null. A real-time config gets a setup form prefilled with its log
        /// settings. A composite is built by calling this method on each child config. An unknown
        /// type yields null, and null makes LoadWorkspace skip that page.
        /// </summary>
        private PumpInput CreatePumpFromConfig(UlsPageState.PumpConfig config)
        {
            PumpInput generatedInput = null;

            switch (config.Type)
            {
                case "file":
                    {
                        string fileName = ((UlsPageState.FileConfig)config).FileName;
                        if (File.Exists(fileName))
                        {
                            generatedInput = new FilePump(fileName);
                        }
                        else
                        {
                            MessageBox.Show("Cannot find file " + fileName);
                        }
                    }
                    break;
                case "realtime":
                    {
                        UlsPageState.RealTimeConfig rtConfig = (UlsPageState.RealTimeConfig)config;
                        UlsRealtimeSetupForm setupForm = new UlsRealtimeSetupForm();
                        UlsRealtimePump pump = new UlsRealtimePump();

                        setupForm.UseLogs = rtConfig.UseLogs;
                        setupForm.LogDirectory = rtConfig.LogDir;

                        pump.SetupForm = setupForm;
                        generatedInput = pump;
                    }
                    break;
                case "composite":
                    {
                        UlsPageState.CompositeConfig comConfig = (UlsPageState.CompositeConfig)config;
                        CompositePump pump = new CompositePump();
                        
                        for (int inputIndex = 0; inputIndex < comConfig.Configs.Length; ++inputIndex)
                        {
                            pump.Add(CreatePumpFromConfig(comConfig.Configs[inputIndex]));
                        }

                        // A composite left with no input (its files are gone) opens no tab.
                        if (pump.PumpInputs.Count > 0)
                            generatedInput = pump;
                    }
                    break;
            }

            return generatedInput;
        }

        /// <summary>
        /// Choosing a saved filter in the toolbar applies it to the current tab at once.
        /// </summary>
        private void toolStripSelectFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            applySelectedFilter();
        }

        /// <summary>
        /// Loads the selected toolbar filter into the current page and restarts filtering. For
        /// example, "errors" loads Config.MyGumpDirectory\errors.ulsfilter. An empty name applies
        /// an empty filter, and no selection does nothing.
        /// </summary>
        private void applySelectedFilter()
        {
            IHasModifiableFilter filterGump = this.CurrentGump as IHasModifiableFilter;

            if (filterGump == null || !filterGump.CanModifyFilter)
                return;

            if (toolStripSelectFilter.SelectedIndex == -1)
                return;

            string selectedFile = (string)toolStripSelectFilter.Items[toolStripSelectFilter.SelectedIndex];
            
            if (string.IsNullOrEmpty(selectedFile))
            {
                FilterGroup emptyFilter = new FilterGroup();
                filterGump.ResetFilter(emptyFilter, true);
                return;
            } 
            
            selectedFile = System.IO.Path.Combine(Config.MyGumpDirectory, selectedFile + ".ulsfilter");
            
            FilterBase filter = Utils.LoadFilterFile(selectedFile);

            filterGump.ResetFilter(filter, true);
        }

        /// <summary>
        /// Applies the selected format file as the shared formatting. For example, "mine" loads
        /// Config.MyGumpDirectory\mine.ulsformat into a new collection. No selection, or an empty
        /// name, clears all formatting.
        /// </summary>
        private void toolStripSelectFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            UlsFormatCollection fc = new UlsFormatCollection();

            if ((toolStripSelectFormat.SelectedIndex < 0) || (toolStripSelectFormat.SelectedIndex >= toolStripSelectFormat.Items.Count))
            {
                ResetFormats(fc);
                return;
            }

            string selectedFile = (string)toolStripSelectFormat.Items[toolStripSelectFormat.SelectedIndex];
            if (string.IsNullOrEmpty(selectedFile))
            {
                ResetFormats(fc);
                return;
            }
            
            selectedFile = System.IO.Path.Combine(Config.MyGumpDirectory, selectedFile + ".ulsformat");
            Utils.LoadFormatFile(selectedFile, fc);
            ResetFormats(fc);
        }

        /// <summary>
        /// Returns the first top-level FieldFilter whose text equals the level name and whose
        /// operation is Not Equals. Matching is on the text and the operation name only, and is
        /// exact, so "Verbose" does not match a filter for "VerboseEx".
        /// </summary>
        private FilterBase FindLevelFilter(FilterGroup group, string name)
        {
            for (int n = 0; n < group.Count; n++)
            {
                FieldFilter e = group[n].Filter as FieldFilter;
                if (e != null)
                {
                    if (name == e.FilterText && "Not Equals" == e.FilterOperation.Factory.Name)
                    {
                        return e;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// reset = true means the level is shown, so its Not Equals filter is removed. reset =
        /// false means it is hidden, so the filter restricts the group unless it is already there.
        /// Calling it twice with the same arguments changes nothing.
        /// </summary>
        private void UpdateFilterInGroup(FilterGroup group, string name, Boolean reset)
        {
            FilterBase existFilter = FindLevelFilter(group, name);

            if (reset && existFilter != null)
            {
                group.Remove(existFilter);
            }
            else if (!reset && existFilter == null)
            {
                // The added filter hides entries whose Level equals the name.
                FieldFilter filter = new FieldFilter(name, Program.Gumplication.Columns.GetColumnByName("Level"), Program.Gumplication.FilterOperationFactoryCollection["Not Equals"].CreateFilterOperation(name));
                group.Restrict(filter);
            }
        }

        /// <summary>
        /// Writes all four toolbar level flags into the group. For example, flags Medium|High add
        /// Not Equals filters for VerboseEx and Verbose, and remove any for Medium and High.
        /// </summary>
        private void UpdateFilterGroupByLevelFilter(FilterGroup group)
        {
            LiveUlsEntriesPage.LevelFilterFlags filters = (this.CurrentGump as LiveUlsEntriesPage).LevelFilters;

            UpdateFilterInGroup(group, "VerboseEx", (filters & UlsGump.LiveUlsEntriesPage.LevelFilterFlags.VerboseEx) != 0);
            UpdateFilterInGroup(group, "Verbose", (filters & UlsGump.LiveUlsEntriesPage.LevelFilterFlags.Verbose) != 0);
            UpdateFilterInGroup(group, "Medium", (filters & UlsGump.LiveUlsEntriesPage.LevelFilterFlags.Medium) != 0);
            UpdateFilterInGroup(group, "High", (filters & UlsGump.LiveUlsEntriesPage.LevelFilterFlags.High) != 0);
        }

        /// <summary>
        /// Applies the current page's level flags to its own filter group in place, then re-applies
        /// the group with a restart.
        /// </summary>
        private void ApplyNewLevelFilters()
        {
            IHasModifiableFilter filterGump = this.CurrentGump as IHasModifiableFilter;

            if (filterGump == null || !filterGump.CanModifyFilter)
                return;

            FilterGroup group = (FilterGroup)filterGump.GetFilter();
            
            UpdateFilterGroupByLevelFilter(group);

            filterGump.ResetFilter(group, true);
        }

        /// <summary>
        /// Flips one level flag with XOR and re-filters. For example, flags High|Medium ^ Verbose
        /// adds Verbose, while ^ High removes High. The button checks itself on click, so its state
        /// follows the same flip.
        /// </summary>
        private void ResetLevelFilterFlag(UlsGump.LiveUlsEntriesPage.LevelFilterFlags flag)
        {
            LiveUlsEntriesPage page = this.CurrentGump as LiveUlsEntriesPage;
            if (page == null)
                return;

            var currentFilters = page.LevelFilters;
            currentFilters = currentFilters ^ flag;
            page.LevelFilters = currentFilters;
            ApplyNewLevelFilters();
        }

        private void toolStripButtonFltVerboseEx_Click(object sender, EventArgs e)
        {
            ResetLevelFilterFlag(UlsGump.LiveUlsEntriesPage.LevelFilterFlags.VerboseEx);
        }

        private void toolStripButtonFltVerbose_Click(object sender, EventArgs e)
        {
            ResetLevelFilterFlag(UlsGump.LiveUlsEntriesPage.LevelFilterFlags.Verbose);
        }

        private void toolStripButtonFltMedium_Click(object sender, EventArgs e)
        {
            ResetLevelFilterFlag(UlsGump.LiveUlsEntriesPage.LevelFilterFlags.Medium);
        }

        private void toolStripButtonFltHigh_Click(object sender, EventArgs e)
        {
            ResetLevelFilterFlag(UlsGump.LiveUlsEntriesPage.LevelFilterFlags.High);
        }

        /// <summary>
        /// Replaces the current filter with Level Equals Critical, Exception, Assert or Unexpected,
        /// joined by Or. The previous filter, including any level Not Equals filters, is discarded.
        /// The level flags themselves are left as they are.
        /// </summary>
        private void showErrosOnlyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string[] keywords = { "Critical", "Exception", "Assert", "Unexpected" };

            IHasModifiableFilter filterGump = this.CurrentGump as IHasModifiableFilter;

            if (filterGump == null || !filterGump.CanModifyFilter)
                return;

            FilterGroup group = new FilterGroup();

            foreach (string keyword in keywords)
            {
                FieldFilter filter = new FieldFilter(keyword, Program.Gumplication.Columns.GetColumnByName("Level"), Program.Gumplication.FilterOperationFactoryCollection["Equals"].CreateFilterOperation(keyword));
                group.Add(filter, Operand.Or);
            }

            filterGump.ResetFilter(group, true);
        }

        /// <summary>
        /// Starts recording from the pump's current entry count, which covers all entries rather
        /// than only the filtered output. Only entries that arrive afterwards are recorded.
        /// </summary>
        private void toolStripButtonStartRecording_Click(object sender, EventArgs e)
        {
            LiveUlsEntriesPage page = this.CurrentGump as LiveUlsEntriesPage;
            if (page == null || page.IsRecording == true)
                return;

            page.StartRecordIndex = page.Output.Pump.EntryCollection.Count;
            page.IsRecording = true;

            // set status of buttons
            toolStripButtonStartRecording.Enabled = false;
            toolStripButtonStopRecording.Enabled = true;

        }

        /// <summary>
        /// Writes the entries recorded since Start to a new file in Config.MyGumpDirectory and
        /// opens it as a tab. For example, a start index of 100 and a count of 130 now write
        /// entries 100 to 129, thirty lines in all.
        /// </summary>
        private void toolStripButtonStopRecording_Click(object sender, EventArgs e)
        {
            LiveUlsEntriesPage page = this.CurrentGump as LiveUlsEntriesPage;
            if (page == null || !page.IsRecording)
                return;

            // The end index is fixed before writing, so entries arriving during the write are left
            // out.
            int EndRecordIndex = page.Output.Pump.EntryCollection.Count;

            // creating write stream
            string saveFileName = Config.MyGumpDirectory + "\\Out_" + DateTime.Now.ToString(OutputFileNameFormat) + ".csv";
            // Each line holds time, process id, thread id, product, category, event id, level and
            // message, separated by tabs. The correlation id is added only when present. The using
            // block closes the file before it is reopened as a source.
            using (StreamWriter writer = new StreamWriter(saveFileName)) 
            {
                for (int i = page.StartRecordIndex; i < EndRecordIndex; i++)
                {
                    UlsEntry entry = page.Output.Pump.EntryCollection[i];
                    StringBuilder entryToWrite = new StringBuilder();
                    string formattedTime = entry.Time.ToString("MM/dd/yyyy HH:mm:ss.ff");
                    entryToWrite.Append(formattedTime);
                    entryToWrite.Append('\t');
                    entryToWrite.Append(entry.Pid);
                    entryToWrite.Append('\t');
                    entryToWrite.Append(entry.Tid);
                    entryToWrite.Append('\t');
                    entryToWrite.Append(entry.Product);
                    entryToWrite.Append('\t');
                    entryToWrite.Append(entry.Category);
                    entryToWrite.Append('\t');
                    entryToWrite.Append(entry.EventId);
                    entryToWrite.Append('\t');
                    entryToWrite.Append(entry.Level);
                    entryToWrite.Append('\t');
                    entryToWrite.Append(entry.Message);
                    // if Correlationid is not empty then write to it
                    if (!String.IsNullOrEmpty(entry.CorrelationId))
                    {
                        entryToWrite.Append('\t');
                        entryToWrite.Append(entry.CorrelationId);
                    }
                    // write to file
                    entryToWrite.AppendLine();
                    writer.Write(entryToWrite);
                }
            }
            
            // stopping recording
            page.IsRecording = false;

            // opening resulting file
            OpenPumpInput(new FilePump(saveFileName), false, null);

            // set status to buttons
            toolStripButtonStartRecording.Enabled = true;
            toolStripButtonStopRecording.Enabled = false;
        }

        /// <summary>
        /// Sorts the current page's pump entries. The page is paused during the sort and the output
        /// is rebuilt before resuming. A startable page that is not a LiveUlsEntriesPage is only
        /// paused and restarted.
        /// </summary>
        private void sortEntriesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IStartable startable = this.CurrentGump as IStartable;
            if (startable == null)
                return;
            startable.IsPaused = true;
            LiveUlsEntriesPage page = this.CurrentGump as LiveUlsEntriesPage;
            if (page != null)
            {
                page.Pump.EntryCollection.Sort();
                page.Restart();
            }
            startable.IsStarted = true;
            this.Refresh();
        }

        /// <summary>
        /// Switches Smart Highlight and applies the new mode to every open live page. Pages added
        /// later get it in AddGumpPage.
        /// </summary>
        private void smartHighlightButton_Click(object sender, EventArgs e)
        {
            m_smartHighlight = !m_smartHighlight;
            smartHighlightButton.Checked = m_smartHighlight;
            foreach (LiveUlsEntriesPage page in GetLiveUlsPages())
            {
                UpdateGumpState(page);
            }
        }

        /// <summary>
        /// Removes the auto-format rules of the current page when it supports them.
        /// </summary>
        private void clearAllQuickFormattingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IAutoFormatSupport page = this.CurrentGump as IAutoFormatSupport;
            if (page != null)
            {
                page.ClearAutoFormat();
            }
        }

        /// <summary>
        /// Shared handler for both Static Grouping items, with the sender deciding the source. From
        /// All takes a static clone of the page's output, so later entries do not change it. From
        /// Selected copies the selected entries into a list. Above 1000 entries the user is asked
        /// to confirm. After a column is chosen, the entries open in a grouped page with the
        /// current tab's color.
        /// </summary>
        private void GroupMenuItem_Click(object sender, System.EventArgs e)
        {
            const int SizeWarning = 1000;

            IPumpOutputOwner entriesPage = this.CurrentGump as IPumpOutputOwner;
            IHasSelectedUlsEntry selector = this.CurrentGump as IHasSelectedUlsEntry;

            int count = 0;
            IEnumerable<UlsEntry> entries = null;

            if ((entriesPage != null) && sender == groupFromAllEntriesToolStripMenuItem)
            {
                if (entriesPage.PumpOutput.EntryCollection.Count > SizeWarning)
                {
                    DialogResult res = WarnOnGroupedSize(SizeWarning);
                    if (res == DialogResult.No)
                        return;
                }

                EntryCollection entryCollection = entriesPage.PumpOutput.EntryCollection.CloneStatic();
                count = entryCollection.Count;
                entries = entryCollection;
            }
            else if ((selector != null) && selector.CanGetSelectedMultipleEntries && (sender == groupFromSelectedToolStripMenuItem))
            {
                // When the page cannot report its selection size, count stays 0 and no size
                // warning is shown.
                if (selector.CanGetSelectionCount)
                {
                    count = selector.SelectionCount;
                    if (count > SizeWarning)
                    {
                        DialogResult res = WarnOnGroupedSize(SizeWarning);
                        if (res == DialogResult.No)
                            return;
                    }
                }

                entries = new List<UlsEntry>(selector.GetSelectedEntries());
            }

            if (entries == null)
                return;

            UlsColumn selectedByColumn;
            if (ColumnChooserDialog.ShowDialog(this, out selectedByColumn) == System.Windows.Forms.DialogResult.Cancel)
                return;

            UlsGump.GumpPages.GroupedGumpPage page = new UlsGump.GumpPages.GroupedGumpPage();
            page.SetEntries(entries, count, selectedByColumn);
            page.TabColor = this.CurrentGump.TabColor;
            page.Text = "Static Grouping";
            this.AddGumpPage(page, true);
        }

        /// <summary>
        /// Asks a Yes/No question about slow grouping and returns the answer. No cancels the
        /// grouping.
        /// </summary>
        private DialogResult WarnOnGroupedSize(int SizeWarning)
        {
            return Utils.MessageBox(this, "Grouped View can be very slow with too many items. Are you sure you want to use it?", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
        }

        /// <summary>
        /// Selects the page's tab. A changed selection raises SelectedIndexChanged, which refreshes
        /// the toolbar and status bar.
        /// </summary>
        internal void ActivateGump(GumpPage page)
        {
            MainTab.SelectedTab = page;
        }

        /// <summary>
        /// Makes the page's own status bar the one that writes to the labels. Pages without one use
        /// the default bar. The cast relies on AddGumpPage having given each IStatusBarUser a
        /// MainFormStatusBar. Activated then replays the cached values into the labels.
        /// </summary>
        private void ActivateStatusBar(GumpPage page)
        {
            IStatusBarUser statusUser = page as IStatusBarUser;
            if (statusUser != null)
            {
                m_activeStatusBar = (MainFormStatusBar)statusUser.StatusBar;
            }
            else
            {
                m_activeStatusBar = m_defaultStatusBar;
            }

            m_activeStatusBar.Activated();
        }

        /// <summary>
        /// Applies typed or picked zoom text, such as "150%", to a zoomable page. Text that
        /// Utils.TryParseZoom rejects is ignored.
        /// </summary>
        private void zoomCombo_TextChanged(object sender, EventArgs e)
        {
            IZoomable zoomGump = this.CurrentGump as IZoomable;
            if (zoomGump == null || !zoomGump.CanZoom)
                return;

            double factor;
            if (Utils.TryParseZoom(zoomCombo.Text, out factor))
            {
                zoomGump.ZoomFactor = factor;
            }
        }

        /// <summary>
        /// Shows or hides the correlation tree of the current entry list page.
        /// </summary>
        private void toolStripButtonToggleTreeView_Click(object sender, EventArgs e)
        {
            EntryListPage entryPage = this.CurrentGump as EntryListPage;
            if (entryPage != null)
            {
                entryPage.Viewer.ToggleCorrelationTreeView();
            }
        }

        /// <summary>
        /// Lets the user pick the visible columns of the current entry list. On OK, the column
        /// display settings are saved before the form's changes are applied to the viewer.
        /// </summary>
        private void chooseColumnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EntryListPage entryPage = this.CurrentPumpGump as EntryListPage;
            if (entryPage == null)
                return;

            using (ColumnChooserForm form = new ColumnChooserForm(entryPage.Viewer, this.Gumplication.ColumnDisplayManager))
            {
                DialogResult res = form.ShowDialog(this);
                if (res == DialogResult.OK)
                {
                    this.Gumplication.ColumnDisplayManager.Save();
                    form.ApplyChanges();
                }
            }
        }

        /// <summary>
        /// Edits the current page's code filter. The menu item for this is hidden. On OK, the page
        /// receives the new filter and restarts when it can.
        /// </summary>
        private void advancedCodeFilterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IHasAdvancedFilter filterGump = this.CurrentGump as IHasAdvancedFilter;
            if (filterGump == null)
                return;

            CodeEditorForm form = new CodeEditorForm();
            form.CodeAdvancedFilter = (CodeAdvancedFilter)filterGump.AdvancedFilter;
            DialogResult res = form.ShowDialog(this);
            if (res == DialogResult.OK)
            {
                filterGump.AdvancedFilter = form.CodeAdvancedFilter;
                IRestartable restartable = this.CurrentGump as IRestartable;
                if (restartable != null)
                {
                    restartable.Restart();
                }
            }
        }

        /// <summary>
        /// Labels the Format By Column item from the cell under the right-click. For example,
        /// "Format when Process is 1234". The cell info is kept in the Quick Formatting item's Tag
        /// for ColorMenuItem_Click. When no cell is found, the item is disabled, so a stale Tag
        /// cannot be used.
        /// </summary>
        private void quickFormattingToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            ISupportFieldByPosition fieldGump = this.CurrentGump as ISupportFieldByPosition;
            bool enabled = false;
            string text = "Format by column";
            if (fieldGump != null && fieldGump.SupportsFieldByPosition)
            {
                FieldByPositionInfo info = fieldGump.FieldFromPoint(m_entryMenuOpenedOnControl, m_entryMenuOpenedOnPoint);
                if (info != null)
                {
                    enabled = true;
                    text = string.Format("Format when {0} is {1}", info.Column.Name, info.Entry.GetField(info.Column));
                }
                quickFormattingToolStripMenuItem.Tag = info;
            }
            formatByColumnToolStripMenuItem.Text = text;
            formatByColumnToolStripMenuItem.Enabled = enabled;
        }

        /// <summary>
        /// Adds a global format rule for the clicked cell's column value, in the swatch's colors.
        /// It is appended to the shared format list, so it affects every page using that list.
        /// </summary>
        private void ColorMenuItem_Click(object sender, EventArgs e)
        {
            FieldByPositionInfo info = (FieldByPositionInfo)quickFormattingToolStripMenuItem.Tag;
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            if (info == null)
                return;

            FilterGroup group = new FilterGroup();
            FieldFilter filter = new FieldFilter(info.Entry.GetField(info.Column), info.Column);
            group.Add(filter, Operand.And);
            UlsFormat format = new UlsFormat(null, item.ForeColor, item.BackColor, group);
            Program.MainColorCollection.Add(format);
            // The list keeps built rows in a cache that only its own Refresh drops.
            EntryListPage entryPage = CurrentPumpGump as EntryListPage;
            if (entryPage != null)
            {
                entryPage.Viewer.Refresh();
            }
            this.Refresh();
        }

        /// <summary>
        /// Prepares the Show and Hide By Column items for the right-clicked cell. They receive its
        /// column and value in the Column and Tag properties that the quick filter click handlers
        /// read. For example, a Thread cell "1a2b" gives "Show when Thread is 1a2b". An empty or
        /// missing value leaves both items disabled.
        /// </summary>
        private void quickFilterMenuStripItem_DropDownOpening(object sender, EventArgs e)
        {
            ISupportFieldByPosition fieldGump = this.CurrentGump as ISupportFieldByPosition;
            bool enabled = false;
            string showText = "Show by column";
            string hideText = "Hide by column";
            if (fieldGump != null && fieldGump.SupportsFieldByPosition)
            {
                FieldByPositionInfo info = fieldGump.FieldFromPoint(m_entryMenuOpenedOnControl, m_entryMenuOpenedOnPoint);
                if (info != null)
                {
                    string val = info.Entry.GetField(info.Column);
                    if (!string.IsNullOrEmpty(val))
                    {
                        enabled = true;
                        showText = string.Format("Show when {0} is {1}", info.Column.Name, val);
                        showByColumnToolStripMenuItem.Column = info.Column;
                        showByColumnToolStripMenuItem.Tag = val;
                        hideText = string.Format("Hide when {0} is {1}", info.Column.Name, val);
                        hideByColumnToolStripMenuItem.Column = info.Column;
                        hideByColumnToolStripMenuItem.Tag = val;
                    }
                }
            }
            showByColumnToolStripMenuItem.Text = showText;
            showByColumnToolStripMenuItem.Enabled = enabled;
            hideByColumnToolStripMenuItem.Text = hideText;
            hideByColumnToolStripMenuItem.Enabled = enabled;
        }

        /// <summary>
        /// Reuses the per-column handler, which reads the column and value from the sender's Column
        /// and Tag.
        /// </summary>
        private void showByColumnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            QuickFilterSubItemClick(sender, e);
        }

        /// <summary>
        /// Reuses the hide handler in the same way as the show item does.
        /// </summary>
        private void hideByColumnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            QuickFilterHideSubItemClick(sender, e);
        }

        /// <summary>
        /// Closes the main window.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Clears all formatting by applying an empty collection.
        /// </summary>
        private void clearFormattingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UlsFormatCollection formats = new UlsFormatCollection();
            ResetFormats(formats);
        }

        /// <summary>
        /// A double-click on the tray icon behaves like a balloon click.
        /// </summary>
        private void notifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ActivateNotificationList();
        }

        /// <summary>
        /// A page's view of the shared status labels. Each setter stores its value and, only while
        /// this bar is the form's active one, posts the label change with BeginInvoke, so the
        /// change runs on the UI thread whichever thread calls the setter. Inactive bars only
        /// cache, and Activated replays the cache when their page is selected. Each lambda captures
        /// the parameter, so a later call does not change an update already posted.
        /// </summary>
        public class MainFormStatusBar : IStatusBar
        {
            internal MainFormStatusBar(MainForm form)
            {
                m_form = form;
            }

            /// <summary>
            /// Compared by reference with the form's active bar. It is false for every bar until
            /// the first ActivateStatusBar.
            /// </summary>
            internal bool IsActive
            {
                get { return m_form.m_activeStatusBar == this; }
            }

            private MainForm m_form;
            private string m_position;
            private Boolean m_progressBarVisible;
            private int m_progressBarValue;
            private string m_pageStatistics;
            private string m_fileName;
            private string m_status;
            private string m_extraInfo;

            /// <summary>
            /// Pushes every cached value to the labels. The progress value is sent before its
            /// visibility.
            /// </summary>
            internal void Activated()
            {
                SetCurrentPosition(m_position);
                SetProgressBarValue(m_progressBarValue);
                SetProgressBarVisibility(m_progressBarVisible);
                SetPageStatistics(m_pageStatistics);
                SetFileName(m_fileName);
                SetStatus(m_status);
                SetExtraInfo(m_extraInfo);
            }

            #region IStatusBar Members

            public void SetCurrentPosition(string value)
            {
                m_position = value;
                if (this.IsActive)
                {
                    MethodInvoker invoker = () =>
                    {
                        m_form.currentLineStatusBar.Text = value;
                    };
                    m_form.BeginInvoke(invoker);
                }
            }

            public void SetProgressBarVisibility(bool visible)
            {
                m_progressBarVisible = visible;
                if (this.IsActive)
                {
                    MethodInvoker invoker = () =>
                    {
                        m_form.loadProgressStatus.Visible = visible;
                    };
                    m_form.BeginInvoke(invoker);
                }
            }

            /// <summary>
            /// Stores and shows only values strictly above the bar's Minimum and at most its
            /// Maximum. With 0 to 100, for example, 0 and 101 are ignored and 100 is accepted. A
            /// rejected value leaves the previous one cached.
            /// </summary>
            public void SetProgressBarValue(int value)
            {
                if (value > m_form.loadProgressStatus.Minimum && value <= m_form.loadProgressStatus.Maximum)
                {
                    m_progressBarValue = value;
                    if (this.IsActive)
                    {
                        MethodInvoker invoker = () =>
                        {
                            m_form.loadProgressStatus.Value = value;
                        };
                        m_form.BeginInvoke(invoker);
                    }
                }
            }

            public void SetPageStatistics(string message)
            {
                m_pageStatistics = message;
                if (this.IsActive)
                {
                    MethodInvoker invoker = () =>
                    {
                        m_form.totalEntriesStatusLabel.Text = message;
                    };
                    m_form.BeginInvoke(invoker);
                }
            }

            /// <summary>
            /// A null or empty name leaves the label unchanged. A name longer than 20 characters is
            /// cut to its first 20 plus "...", so a 25-character name shows as 23 characters.
            /// </summary>
            public void SetFileName(string message)
            {
                m_fileName = message;
                if (this.IsActive)
                {
                    MethodInvoker invoker = () =>
                    {
                        if (!string.IsNullOrEmpty(message))
                        {
                            if (message.Length > 20)
                            {
                                m_form.longNameStatusText.Text = message.Substring(0, 20) + "...";
                            }
                            else
                            {
                                m_form.longNameStatusText.Text = message;
                            }
                        }
                    };
                    m_form.BeginInvoke(invoker);
                }
            }

            public void SetStatus(string message)
            {
                m_status = message;

                if (this.IsActive)
                {
                    MethodInvoker invoker = () =>
                    {
                        m_form.statusStatusText.Text = message;
                    };
                    m_form.BeginInvoke(invoker);
                }
            }

            public void SetExtraInfo(string message)
            {
                m_extraInfo = message;
                if (this.IsActive)
                {
                    MethodInvoker invoker = () =>
                    {
                        m_form.extraInfoStripLabel.Text = message;
                    };
                    m_form.BeginInvoke(invoker);
                }
            }

            #endregion
        }

		/// <summary>
		/// The page that was selected at the last selection change.
		/// </summary>
		private GumpPage m_previousGump;
		/// <summary>
		/// Shared bar for pages that have none of their own. It is created in the constructor.
		/// </summary>
		private MainFormStatusBar m_defaultStatusBar;
		/// <summary>
		/// The only bar whose setters reach the labels. It is null until the first tab selection.
		/// </summary>
		private MainFormStatusBar m_activeStatusBar;
	}
}
