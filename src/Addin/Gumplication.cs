/*
 * Gumplication is the central application object: it holds the column set, the filter operation
 * factories, the notification manager, the main form wrapper and settings copied from Config. The
 * constructor registers seven filter operation factories and ten basic columns. The assembly,
 * add-in and column display managers are created only when Config is assigned, so their properties
 * return null until then. FirePumpInputAdded raises PumpInputAdded to tell listeners about a new
 * pump input.
 */
using System;
using System.Windows.Forms;

using UlsGump.Addin;
using UlsGump.Column;

namespace UlsGump.Addin
{
	public class Gumplication
	{
		ColumnCollection m_Columns = new ColumnCollection();
		ColumnDisplayManager m_columnDisplayManager;
		AssemblyManager m_assemblyManager;
		AddinManager m_addinManager;

		MainFormWrapper m_mainFormWrapper = new MainFormWrapper();
		FilterOperationFactoryCollection m_operationFactories = new FilterOperationFactoryCollection();
		Config m_config;
		NotificationManager m_notificationManager = new NotificationManager();
		public event EventHandler<PumpInputEventArgs> PumpInputAdded;

		public Gumplication()
		{
			// The name resolves to the property of the same name, so these go into
			// m_operationFactories, which its field initializer has already created. Any factory
			// whose name is already present is skipped.
			FilterOperationFactoryCollection.Register(
				new FilterStringOperationFactory(),
				new FilterNotStringOperationFactory(),
				new FilterSubstringOperationFactory(),
				new FilterNotSubstringOperationFactory(),
				new FilterRegexOperationFactory(),
				new FilterTimeLessThanOperationFactory(),
				new FilterTimeGreaterThanOperationFactory()
			);

			addBasicColumns();
		}

		private void addBasicColumns()
		{
			m_Columns.AddNewColumn(new TimeColumn());
			m_Columns.AddNewColumn(new ProcessColumn());
			m_Columns.AddNewColumn(new ThreadColumn());
			m_Columns.AddNewColumn(new ProductColumn());
			m_Columns.AddNewColumn(new CategoryColumn());
			m_Columns.AddNewColumn(new EventColumn());
			m_Columns.AddNewColumn(new LevelColumn());
			m_Columns.AddNewColumn(new CorrelationColumn());
			m_Columns.AddNewColumn(new MessageColumn());
			m_Columns.AddNewColumn(new ServerColumn());
		}

		public ColumnCollection Columns
		{
			get
			{
				return m_Columns;
			}
		}

		internal bool ShowTreeView
		{
			get;
			set;
		}

		internal bool EnableTreeView
		{
			get;
			set;
		}

		internal int RealTimeDurationInMinutes
		{
			get;
			set;
		}

		public NotificationManager NotificationManager
		{
			get { return m_notificationManager; }
			set { m_notificationManager = value; }
		}

		internal void FirePumpInputAdded(PumpInput input)
		{
			// With no subscribers the event is null, so it is only invoked when someone listens.
			if (PumpInputAdded != null)
			{
				var e = new PumpInputEventArgs(input);
				PumpInputAdded(this, e);
			}
		}

		internal FilterOperationFactoryCollection FilterOperationFactoryCollection
		{
			get
			{
				return m_operationFactories;
			}
		}

		internal Config Config
		{
			get
			{
				return m_config;
			}
			set
			{
				// m_config is stored before the managers are built from this. Each assignment
				// replaces both managers and the column display manager and reloads the latter. A
				// null value throws at the first m_config read, after the two managers have
				// already been replaced.
				m_config = value;
				m_assemblyManager = new AssemblyManager(this);
				m_addinManager = new AddinManager(this);
				this.ShowTreeView = m_config.ShowCorrelationTree;
				this.EnableTreeView = m_config.EnableCorrelationTree;
				this.RealTimeDurationInMinutes = m_config.RealTimeDurationInMinutes;
				// Load runs as soon as the manager is built, so ColumnDisplayManager is ready once
				// Config is set.
				m_columnDisplayManager = new ColumnDisplayManager();
				m_columnDisplayManager.Load();
			}
		}

		public MainFormWrapper MainFormWrapper
		{
			get
			{
				return m_mainFormWrapper;
			}
		}

		public ContextMenuStrip UlsEntryListContextMenu
		{
			get
			{
				// Passes through to the wrapper, so it reflects whatever menu the wrapper
				// currently exposes.
				return this.MainFormWrapper.UlsEntryListContextMenu;
			}
		}

		internal ColumnDisplayManager ColumnDisplayManager
		{
			get
			{
				return m_columnDisplayManager;
			}
		}

		internal AddinManager AddinManager
		{
			get
			{
				return m_addinManager;
			}
		}

		internal AssemblyManager AssemblyManager
		{
			get
			{
				return m_assemblyManager;
			}
		}
	}
}
