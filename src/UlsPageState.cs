using System;
using System.Collections.Generic;
using System.Xml;

namespace UlsGump
{
	/// <summary>
	/// A page state, or probably more correctly a UlsOutput's state, includes bookmarks,
	/// selected items, and scroll position. It is serializable to an XML element.
	/// Is used when a workspace is switched away from or it's just time to save the 
	/// workspace.
	/// </summary>
	public class UlsPageState
	{
		/// <summary>
		/// These names are the element and attribute names in the workspace file; renaming any of
		/// them breaks loading of files already saved.
		/// </summary>
		private const string SelID = "Selection";
		private const string IndexID = "Index";
		private const string BookmarkID = "Bookmark";
		private const string ValueID = "Value";
		private const string ScrollID = "ScrollPos";
		private const string ConfigID = "Pump";
		private const string ConfigTypeID = "Type";
		private const string FileNameID = "FileName";
		private const string RemoteNameID = "RemoteName";

		private const string DumpNameID = "DumpName";
		private const string UseLogID = "UseLog";
		private const string LogDirID = "LogDir";

		private int m_vertScrollPos;
		private List<Int32> m_selection;
		private List<Int32> m_bookmarks;

		/// <summary>
		/// Config for the Pump that is loading into this page. Null, if there is no config
		/// </summary>
		public PumpConfig Config;

		public UlsPageState()
		{
		}

		/// <summary>
		/// any config for what pump will be loaded
		/// </summary>
		public class PumpConfig
		{
			/// <summary>
			/// The Type string selects the subclass in SaveConfig and LoadConfig: "file",
			/// "realtime" or "composite".
			/// </summary>
			public String Type;
		}
		public class CompositeConfig : PumpConfig
		{
			public PumpConfig[] Configs;
		}

		public class NetworkConfig : PumpConfig
		{
			public String RemoteName;
		}
		public class FileConfig : PumpConfig
		{
			public String FileName;
		}

		public class RealTimeConfig : PumpConfig
		{
			public String DumpName;
			public Boolean UseLogs;
			public String LogDir;
		}

		/// <summary>
		/// The PumpInput is an abstract factory and you can't know what to serialize from
		/// the base class. In order to serialize all pump types that we know of right now,
		/// we must type check the inputs. When new Pump types are created, this routine must
		/// be expanded to store additional information.
		/// </summary>
		/// <param name="pump"></param>
		/// <returns></returns>
		static private PumpConfig GetConfig(PumpInput pump)
		{
			// Any pump type not tested here yields null, and SaveConfig then writes no Pump
			// element for it.
			PumpConfig found = null;
			if (pump is FilePump)
			{
				FilePump real = (FilePump)pump;
				found = new FileConfig() { Type = "file", FileName = real.FileName};
			}
			else if (pump is UlsRealtimePump)
			{
				UlsRealtimePump real = (UlsRealtimePump)pump;
				// DumpName is not filled in here, so it is saved as whatever the field holds.
				found = new RealTimeConfig() { Type = "realtime", UseLogs = real.SetupForm.UseLogs, LogDir = real.SetupForm.LogDirectory };
			}
			else if (pump is CompositePump)
			{
				CompositePump real = (CompositePump)pump;
				CompositeConfig comp = new CompositeConfig()
				{
					Type = "composite",
					Configs = new PumpConfig[real.PumpInputs.Count]
				};

				// Composites recurse, so nested composite pumps produce nested configs in the same
				// order as PumpInputs.
				for (int n = 0; n < real.PumpInputs.Count; n++)
					comp.Configs[n] = GetConfig(real.PumpInputs[n]);

				found = comp;
			}
			return found;
		}

		/// <summary>
		/// Creates from a page and computes the selection and bookmarks as indices
		/// </summary>
		/// <param name="page"></param>
		public UlsPageState(LiveUlsEntriesPage page, PumpInput input)
		{
			Config = GetConfig(input);
			// The page must also be an EntryListPage; the cast otherwise gives null and the Viewer
			// access throws.
			m_vertScrollPos = (page as EntryListPage).Viewer.VerticalScroll.Value;
			m_selection = new List<int>();
			foreach (int ind in page.GetSelectedIndices())
				m_selection.Add(ind);
			m_bookmarks = new List<int>();
			// Bookmarks are kept as positions in EntryCollection, so they only restore correctly
			// if the entries reload in the same order.
			for (int n = 0; n < page.Output.EntryCollection.Count; n++)
				if (page.Output.EntryCollection[n].IsBookmarked)
					m_bookmarks.Add(n);
		}

		/// <summary>
		/// Writes one Pump element under top; composites nest their child Pump elements inside it.
		/// </summary>
		private static void SaveConfig(XmlElement top, PumpConfig config)
		{
			if (config == null)
				return;

			XmlDocument doc = top.OwnerDocument;
			XmlElement me = doc.CreateElement(ConfigID);
			me.SetAttribute(ConfigTypeID, config.Type);

			// An unrecognized Type still writes the element with just its Type attribute.
			switch (config.Type)
			{
				case "file":
					me.SetAttribute(FileNameID, ((FileConfig)config).FileName);
					break;
				case "realtime":
					me.SetAttribute(DumpNameID, ((RealTimeConfig)config).DumpName);
					me.SetAttribute(UseLogID, ((RealTimeConfig)config).UseLogs.ToString());
					me.SetAttribute(LogDirID, ((RealTimeConfig)config).LogDir);
					break;
				case "composite":
					PumpConfig[] configs = ((CompositeConfig)config).Configs;
					for (int n = 0; n < configs.Length; n++)
						SaveConfig(me, configs[n]);
					break;
			}
			top.AppendChild(me);
		}

		/// <summary>
		/// Reverses SaveConfig; an unknown or missing Type attribute returns null.
		/// </summary>
		private static PumpConfig LoadConfig(XmlElement top)
		{
			if (top == null)
				return null;

			PumpConfig config = null;
			switch (top.GetAttribute(ConfigTypeID))
			{
				case "file":
					config = new FileConfig() { Type = "file", FileName = top.GetAttribute(FileNameID) };
					break;
				case "realtime":
					config = new RealTimeConfig() {
						Type = "realtime", 
						DumpName = top.GetAttribute(DumpNameID),
						UseLogs = bool.Parse(top.GetAttribute(UseLogID)),
						LogDir = top.GetAttribute(LogDirID)
					};
					break;
				case "composite":
					CompositeConfig comp = new CompositeConfig()
					{
						Type = "composite",
						Configs = new PumpConfig[top.ChildNodes.Count]
					};
					for (int n = 0; n < top.ChildNodes.Count; n++)
						comp.Configs[n] = LoadConfig((XmlElement)top.ChildNodes[n]);
					config = comp;
					break;
			}
			return config;
		}




		/// <summary>
		/// Serializes this instance to an XML element
		/// </summary>
		/// <param name="top"></param>
		public void Save(XmlElement top)
		{
			// Scroll position goes in an attribute; selection and bookmarks go in child elements
			// of Index entries with a Value attribute.
			top.SetAttribute(ScrollID, m_vertScrollPos.ToString());

			XmlDocument doc = top.OwnerDocument;
			XmlElement selection = doc.CreateElement(SelID);
			top.AppendChild(selection);
			foreach (int index in m_selection)
			{
				XmlElement me = doc.CreateElement(IndexID);
				selection.AppendChild(me);
				me.SetAttribute(ValueID, index.ToString());
			}
			XmlElement list = doc.CreateElement(BookmarkID);
			top.AppendChild(list);
			foreach (int index in m_bookmarks)
			{
				XmlElement me = doc.CreateElement(IndexID);
				list.AppendChild(me);
				me.SetAttribute(ValueID, index.ToString());
			}
			SaveConfig(top, Config);
		}

		/// <summary>
		/// Deserializes and populates the members with selection and bookmarks as indices
		/// </summary>
		/// <param name="top"></param>
		public void Load(XmlElement top)
		{
			string scroll = top.GetAttribute(ScrollID);
			// A missing or bad scroll attribute leaves the position at 0.
			int.TryParse(scroll, out m_vertScrollPos);

			m_selection = new List<int>();

			// The Selection and Bookmark elements must exist; if either is absent the SelectNodes
			// call throws on null.
			XmlElement parent = (XmlElement)top.SelectSingleNode(SelID);
			XmlNodeList sels = parent.SelectNodes(IndexID);
			foreach (XmlElement sel in sels)
			{
				int ret = 0;
				// Index entries whose Value is not an integer are skipped rather than failing the
				// whole load.
				if (int.TryParse(sel.GetAttribute(ValueID), out ret))
					m_selection.Add(ret);
			}
			m_bookmarks = new List<int>();
			XmlElement marks = (XmlElement)top.SelectSingleNode(BookmarkID);
			XmlNodeList bookmarks = marks.SelectNodes(IndexID);
			foreach (XmlElement bkm in bookmarks)
			{
				int ret = 0;
				if (int.TryParse(bkm.GetAttribute(ValueID), out ret))
					m_bookmarks.Add(ret);
			}
			Config = LoadConfig((XmlElement)top.SelectSingleNode(ConfigID));
		}

		public int VertScrollPos
		{
			get { return m_vertScrollPos; }
		}
		public List<int> Selection
		{
			get { return m_selection; }
		}

		public List<int> Bookmarks
		{
			get { return m_bookmarks; }
		}
	}
}
