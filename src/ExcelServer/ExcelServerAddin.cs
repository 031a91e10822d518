/*
 * Adds an "Excel Server" submenu to the shared log-entry context menu, and each item narrows the
 * current live entry view. Attach merges the designer-built menu into the application's menu. Each
 * handler finds the current view, reads its selected entry where needed, and builds a filter
 * operation from a factory looked up by name. It then adds a restriction on one named column to
 * that view's filter group and restarts the output so the new filter takes effect. Opening the
 * submenu enables the two correlation-based items only when the selected entry has a correlation
 * id.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using UlsGump.Addin;
using UlsGump;
using System.Windows.Forms;
using UlsGump.Column;
using UlsGump.Plugin.Control;

namespace UlsGump.ExcelServer
{
    [AddinClass("Excel Server Addin")]
    public partial class ExcelServerAddin : AddinComponent
    {
        private Dictionary<string, string> m_users = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private object m_usersLock = new object();
        private static readonly char[] GuidSeparator = new char[] { '-' };

        static string ExcelServicesSignature = "50f7b00b";

        /// <summary>
        /// Only this constructor wires the click and drop-down handlers; the container overload
        /// below just calls InitializeComponent.
        /// </summary>
        public ExcelServerAddin()
        {
            this.InitializeComponent();
            this.filterByThisUserMenuItem.Click += new EventHandler(this.FilterByThisUserMenuItem_Click);
            this.filterByThisRequstMenuItem.Click += new EventHandler(this.FilterByThisRequstMenuItem_Click);
            this.filterByExcelServices.Click += new EventHandler(this.FilterByExcelServicesMenuItem_Click);
            this.filterBgThread.Click += new EventHandler(FilterByBackgroundThreadMenuItem_Click);

            // Menu state is worked out each time the submenu opens, not when an entry is selected.
            this.excelServerGroup.DropDownOpening += new EventHandler(this.ExcelServerGroup_DropDownOpening);
        }

        /// <summary>
        /// Keeps the entries whose correlation matches the first eight characters of the selected
        /// entry's correlation id.
        /// </summary>
        private void FilterByThisRequstMenuItem_Click(object sender, EventArgs e)
        {
            //get selected ULS entry
            LiveUlsEntriesPage gump = Gumplication.MainFormWrapper.CurrentPumpGump as LiveUlsEntriesPage;
            if (gump == null)
            {
                return;
            }
            
            UlsEntry selectedEntry = gump.SelectedUlsEntry;
            if (selectedEntry != null && (!string.IsNullOrEmpty(selectedEntry.CorrelationId)))
            {
                string cid = selectedEntry.CorrelationId;
                // For an id of the form aaaaaaaa-bbbb-cccc-dddd-eeeeeeeeeeee the pattern becomes
                // "aaaaaaaa.*".
                cid = cid.Substring(0, 8);
                cid += ".*";
                FilterOperation operation = Gumplication.FilterOperationFactoryCollection["Regex Match"].CreateFilterOperation(cid);
                // The pattern text is given to Restrict as well as to the regex operation built
                // from it.
                gump.Output.FilterGroup.Restrict(cid,
                    Program.Gumplication.Columns.GetColumnByName("Correlation"), operation);
                // Restart is needed so entries already shown are run through the new restriction.
                gump.Output.Restart();
            }
        }

        /// <summary>
        /// Does nothing when the current view is not a live entries page, so the items keep
        /// whatever state they had before.
        /// </summary>
        private void ExcelServerGroup_DropDownOpening(object sender, EventArgs e)
        {
            //get selected ULS entry
            LiveUlsEntriesPage gump = Gumplication.MainFormWrapper.CurrentPumpGump as LiveUlsEntriesPage;
            if (gump == null)
            {
                return;
            }

            UlsEntry selectedEntry = gump.SelectedUlsEntry;

            // Both items need a non-empty correlation id, because both build their pattern from
            // it.
            this.filterByThisRequstMenuItem.Enabled = 
                this.filterByThisUserMenuItem.Enabled = selectedEntry != null && (!string.IsNullOrEmpty(selectedEntry.CorrelationId)); 


        }

        /// <summary>
        /// Matches the second and third groups of the selected entry's correlation id anywhere in
        /// the Correlation column.
        /// </summary>
        private void FilterByThisUserMenuItem_Click(object sender, EventArgs e)
        {
            //get selected ULS entry
            LiveUlsEntriesPage gump = Gumplication.MainFormWrapper.CurrentPumpGump as LiveUlsEntriesPage;
            if (gump == null)
            {
                return;
            }
            
            UlsEntry selectedEntry = gump.SelectedUlsEntry;
            if (selectedEntry != null && (!string.IsNullOrEmpty(selectedEntry.CorrelationId)))
            {
                string cid = selectedEntry.CorrelationId;
                // Starts after the first '-' and takes nine characters: for
                // aaaaaaaa-bbbb-cccc-dddd-eeeeeeeeeeee that is "bbbb-cccc", giving
                // ".*bbbb-cccc.*". With no '-', IndexOf returns -1 and the slice starts at 0.
                cid = cid.Substring(cid.IndexOf('-') + 1, 9);
                cid = @".*"+cid+@".*";
                FilterOperation operation = Gumplication.FilterOperationFactoryCollection["Regex Match"].CreateFilterOperation(cid);
                gump.Output.FilterGroup.Restrict(cid,
                    Program.Gumplication.Columns.GetColumnByName("Correlation"), operation);
                gump.Output.Restart();
            }
        }

        /// <summary>
        /// The filter value is fixed, but the handler still requires a selected entry before it
        /// applies it.
        /// </summary>
        private void FilterByExcelServicesMenuItem_Click(object sender, EventArgs e)
        {
            //get selected ULS entry
            LiveUlsEntriesPage gump = Gumplication.MainFormWrapper.CurrentPumpGump as LiveUlsEntriesPage;
            if (gump == null)
            {
                return;
            }

            UlsEntry selectedEntry = gump.SelectedUlsEntry;
            if (selectedEntry != null)
            {
                string productValue = "Excel Services";
                FilterOperation operation = Gumplication.FilterOperationFactoryCollection["Equals"].CreateFilterOperation(productValue);
                gump.Output.FilterGroup.Restrict(productValue,
                    Program.Gumplication.Columns.GetColumnByName("Product"), operation);
                gump.Output.Restart();
            }
        }

        /// <summary>
        /// Restricts the Message column with a "Not Contains" operation on this fixed text; as with
        /// the Product filter, it only runs when an entry is selected.
        /// </summary>
        private void FilterByBackgroundThreadMenuItem_Click(object sender, EventArgs e)
        {
            //get selected ULS entry
            LiveUlsEntriesPage gump = Gumplication.MainFormWrapper.CurrentPumpGump as LiveUlsEntriesPage;
            if (gump == null)
            {
                return;
            }

            UlsEntry selectedEntry = gump.SelectedUlsEntry;
            if (selectedEntry != null)
            {
                string message = "BackgroundTaskManager.ExecuteBackgroundTasks:";
                FilterOperation operation = Gumplication.FilterOperationFactoryCollection["Not Contains"].CreateFilterOperation(message);

                gump.Output.FilterGroup.Restrict(message,
                    Program.Gumplication.Columns.GetColumnByName("Message"), operation);
                gump.Output.Restart();
            }
        }

        /// <summary>
        /// Registers with the container before it builds the menu; it does not attach the handlers
        /// that the parameterless constructor attaches.
        /// </summary>
        public ExcelServerAddin(IContainer container)
        {
            container.Add(this);
            this.InitializeComponent();
        }


        /// <summary>
        /// Calls the base Attach first, then merges this add-in's menu into the application's
        /// entry-list context menu.
        /// </summary>
        public override void Attach(Gumplication application)
        {
            base.Attach(application);
            ToolStripManager.Merge(this.contextMenuStrip, Gumplication.UlsEntryListContextMenu);
        }

        private void Gumplication_PumpInputAdded(object sender, PumpInputEventArgs e)
        {
        }

        #region private methods

        /// <summary>
        /// True only for a non-empty id ending in the signature constant; the check is
        /// ordinal-sensitive to case as EndsWith is called without a comparison.
        /// </summary>
        private static bool IsExcelServicesLogEntry(string cid)
        {
            return !string.IsNullOrEmpty(cid) && cid.EndsWith(ExcelServerAddin.ExcelServicesSignature);
        }

        #endregion

        private void contextMenuStrip_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Unlike the other handlers, this one does not read the selected entry, so it works with
        /// nothing selected.
        /// </summary>
        private void filterOutO14BackgroundThreadOption_Click(object sender, EventArgs e)
        {
            //get selected ULS entry
            LiveUlsEntriesPage gump = Gumplication.MainFormWrapper.CurrentPumpGump as LiveUlsEntriesPage;
            if (gump == null)
            {
                return;
            }
            FilterOperation operation = Gumplication.FilterOperationFactoryCollection["Not Contains"].CreateFilterOperation("");
            gump.Output.FilterGroup.Restrict("50f7b00c",
                Program.Gumplication.Columns.GetColumnByName("Correlation"), operation);
            gump.Output.Restart();
        }
    }
}
