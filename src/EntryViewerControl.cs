/*
 * Shows the selected log entry through a strip of radio buttons, one per entry analyzer, above a
 * panel where each analyzer's view control is stacked and filled. The constructor builds one Page
 * per analyzer. Setting UlsEntry or Formatting calls UpdateControl, which runs every analyzer's
 * Fill, enables the buttons whose Fill returned true and chooses which view to show. Clicking a
 * button makes that page active and remembers it, so the next update can bring it back. At most
 * one view is visible at a time, because ActivePage hides the old page before it shows the new
 * one.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace UlsGump
{
    public partial class EntryViewerControl : UserControl
    {
        /// <summary>
        /// Holds the pages in the same order as the analyzer array, so page 0 belongs to the first
        /// analyzer and is the fallback in UpdateControl.
        /// </summary>
        private List<Page> m_pages = new List<Page>();

        public EntryViewerControl()
        {
            InitializeComponent();
            // This must be set before the loop below, because pages are built only here, from
            // whatever GetAnalyzers returns at this point.
            m_analyzers = new IEntryAnalyzer[] {
                new DefaultEntryAnalyzers.Default(),
                new DefaultEntryAnalyzers.ExceptionFormatter()
            };
            foreach (IEntryAnalyzer analyzer in this.GetAnalyzers())
            {
                Page page = new Page(analyzer);
                page.PageSelected += new EventHandler(Page_PageSelected);
                this.m_pages.Add(page);
                this.selectionButtonPanel.Controls.Add(page.RadioButton);
                // Makes the button 90% of the strip's height, truncated; with the 25-pixel strip
                // from the designer this gives 22.
                page.RadioButton.Height = (int)(this.selectionButtonPanel.Height * 0.9);
                // Every view starts hidden, so nothing shows until ActivePage picks a page.
                page.Visualizer.Visible = false;
                this.controlLocationPanel.Controls.Add(page.Visualizer);
                page.Visualizer.Dock = DockStyle.Fill;
            }
            // UlsEntry is still null here, so this disables every button and clears every view,
            // and it does not make any page active.
            UpdateControl();
        }

        private void EntryViewerControl_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Sets both the active page and the remembered choice, so a later UpdateControl can bring
        /// this page back if its analyzer still accepts the entry.
        /// </summary>
        void Page_PageSelected(object sender, EventArgs e)
        {
            Page page = (Page)sender;
            this.ActivePage = page;
            this.m_lastSelectedPage = page;
        }

        private Page m_activePage = null;
        /// <summary>
        /// Setting the same page again does nothing. Otherwise the old page is hidden and unchecked
        /// before the new one is shown and checked. Null is allowed and just hides the current
        /// page.
        /// </summary>
        private Page ActivePage
        {
            get
            {
                return this.m_activePage;
            }
            set
            {
                if (this.m_activePage == value)
                {
                    return;
                }
                if (this.m_activePage != null)
                {
                    this.m_activePage.Visible = false;
                }
                this.m_activePage = value;
                if (this.m_activePage != null)
                {
                    this.m_activePage.Visible = true;
                }
            }
        }


        /// <summary>
        /// Pairs an analyzer with its selection button and the view control the analyzer created,
        /// and keeps the button's check state in step with the view's visibility.
        /// </summary>
        private class Page
        {
            private RadioButton m_radioButton = null;
            private Control m_visualizer = null;
            private IEntryAnalyzer m_analyzer = null;

            internal Page(IEntryAnalyzer analyzer)
            {
                this.RadioButton = new RadioButton();
                this.RadioButton.Text = analyzer.GetName();
                // Stores the page on its button so code that only has the control can get back to
                // the page.
                this.RadioButton.Tag = this;
                this.RadioButton.AutoSize = true;
                this.RadioButton.Checked = false;
                // A click raises PageSelected with the page, not the button, as sender; the owning
                // control depends on that when it casts.
                this.RadioButton.Click += new EventHandler(Button_Click);
                this.Visualizer = analyzer.CreateControl();
                this.Visualizer.VisibleChanged += new EventHandler(Visualizer_VisibleChanged);
                this.Analyzer = analyzer;
            }

            public event EventHandler PageSelected;

            void Visualizer_VisibleChanged(object sender, EventArgs e)
            {
            }

            void Button_Click(object sender, EventArgs e)
            {
                if (this.PageSelected != null)
                {
                    this.PageSelected(this, EventArgs.Empty);
                }
            }


            public static Page PageFromButton(object ctrl)
            {
                Control control = ctrl as Button;
                if (control == null)
                {
                    return null;
                }
                return control.Tag as Page;
            }

            public RadioButton RadioButton
            {
                get
                {
                    return this.m_radioButton;
                }
                set
                {
                    this.m_radioButton = value;
                }
            }

            public Control Visualizer
            {
                get
                {
                    return this.m_visualizer;
                }
                set
                {
                    this.m_visualizer = value;
                }
            }

            public IEntryAnalyzer Analyzer
            {
                get
                {
                    return this.m_analyzer;
                }
                set
                {
                    this.m_analyzer = value;
                }
            }

            /// <summary>
            /// Showing a page also checks its button, and hiding it unchecks the button, so the
            /// strip always shows which view is open.
            /// </summary>
            public bool Visible
            {
                get
                {
                    return this.Visualizer.Visible;
                }
                set
                {
                    this.Visualizer.Visible = value;
                    this.RadioButton.Checked = value;
                }
            }

            /// <summary>
            /// Returns early when nothing changes; disabling a page also hides it so a disabled
            /// view is never left on screen.
            /// </summary>
            public bool Enabled
            {
                get
                {
                    return this.RadioButton.Enabled;
                }
                set
                {
                    if (this.RadioButton.Enabled == value)
                    {
                        return;
                    }
                    this.RadioButton.Enabled = value;
                    if (!this.RadioButton.Enabled)
                    {
                        this.Visible = false;
                    }
                }
            }

            /// <summary>
            /// Passes a null entry and null formatting so the analyzer clears its view.
            /// </summary>
            internal void Empty()
            {
                this.Analyzer.Fill(this.Visualizer, null, null);
            }
        }

        private UlsEntry m_entry = null;

        /// <summary>
        /// Every assignment, including null and the same entry again, refills all views.
        /// </summary>
        public UlsEntry UlsEntry
        {
            get
            {
                return this.m_entry;
            }
            set
            {
                this.m_entry = value;
                this.UpdateControl();
            }
        }

        private IEntryAnalyzer[] m_analyzers;

        public IEntryAnalyzer[] GetAnalyzers()
        {
            return this.m_analyzers;
        }

        /// <summary>
        /// Only replaces the array; the pages built in the constructor stay as they are.
        /// </summary>
        public void SetAnalyzers(IEntryAnalyzer[] value)
        {
            this.m_analyzers = value;
        }

        private UlsFormatCollection m_formatting;

        /// <summary>
        /// Changing formatting refills every view with the current entry, the same as setting a new
        /// entry.
        /// </summary>
        public UlsFormatCollection Formatting
        {
            get
            {
                return this.m_formatting;
            }
            set
            {
                this.m_formatting = value;
                this.UpdateControl();
            }
        }

        /// <summary>
        /// Survives entry changes so the user's last choice can be restored; it is only set by
        /// clicking a button.
        /// </summary>
        private Page m_lastSelectedPage = null;


        /// <summary>
        /// Pages are checked in order, and the first enabled page wins if it is either the
        /// remembered page or not a Default analyzer. With pages [Default, ExceptionFormatter], the
        /// user last picked Default, and both enabled: Default wins at index 0. If the user picked
        /// ExceptionFormatter: Default is skipped and ExceptionFormatter wins.
        /// </summary>
        private void UpdateControl()
        {
            // With no entry, buttons are disabled and views cleared, but the active page is left
            // as it was.
            if (this.UlsEntry == null)
            {
                foreach (Page page in this.m_pages)
                {
                    page.RadioButton.Enabled = false;
                    page.Empty();
                }
                return;
            }
            bool newPicked = false;
            foreach (Page page in this.m_pages)
            {
                // Fill's return value both fills the view and decides whether its button can be
                // clicked.
                page.RadioButton.Enabled = page.Analyzer.Fill(page.Visualizer, this.UlsEntry, this.Formatting);
                if (page.RadioButton.Enabled && !newPicked)
                {
                    if (m_lastSelectedPage == page)
                    {
                        this.ActivePage = page;
                        newPicked = true;
                    }
                    // An enabled page of any analyzer other than Default is preferred over one the
                    // user did not choose, so Default is only shown when it was picked or when
                    // nothing else applies.
                    if (!newPicked && page.Analyzer.GetType() != typeof(UlsGump.DefaultEntryAnalyzers.Default))
                    {
                        this.ActivePage = page;
                        newPicked = true;
                    }
                }
            }
            if (!newPicked)
            {
                // When no page qualified, page 0 is shown even if its button is disabled.
                this.ActivePage = this.m_pages[0];
            }
        }
    }
}
