//------------------------------------------------------------------------------
// Strongly typed access to Properties/Resources.resx. The images are blank placeholders.
//------------------------------------------------------------------------------

namespace UlsGump.Properties
{
	using System;

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class Resources
	{
		private static global::System.Resources.ResourceManager resourceMan;

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
					resourceMan = new global::System.Resources.ResourceManager("UlsGump.Properties.Resources", typeof(Resources).Assembly);
				return resourceMan;
			}
		}

		static global::System.Drawing.Bitmap GetBitmap(string name)
		{
			return (global::System.Drawing.Bitmap)ResourceManager.GetObject(name);
		}

		internal static global::System.Drawing.Bitmap Bookmark { get { return GetBitmap("Bookmark"); } }

		internal static global::System.Drawing.Bitmap Close_Small { get { return GetBitmap("Close_Small"); } }

		internal static global::System.Drawing.Bitmap Control_TreeView { get { return GetBitmap("Control_TreeView"); } }

		internal static global::System.Drawing.Bitmap Critical { get { return GetBitmap("Critical"); } }

		internal static global::System.Drawing.Bitmap Filter_Small { get { return GetBitmap("Filter_Small"); } }

		internal static global::System.Drawing.Bitmap Information { get { return GetBitmap("Information"); } }

		internal static global::System.Drawing.Bitmap NextBookmark_small { get { return GetBitmap("NextBookmark_small"); } }

		internal static global::System.Drawing.Bitmap NotificationList_Small { get { return GetBitmap("NotificationList_Small"); } }

		internal static global::System.Drawing.Bitmap Notification_Small { get { return GetBitmap("Notification_Small"); } }

		internal static global::System.Drawing.Bitmap Pause_small { get { return GetBitmap("Pause_small"); } }

		internal static global::System.Drawing.Bitmap Play_Small { get { return GetBitmap("Play_Small"); } }

		internal static global::System.Drawing.Bitmap PrevBookmark_small { get { return GetBitmap("PrevBookmark_small"); } }

		internal static global::System.Drawing.Bitmap Refresh { get { return GetBitmap("Refresh"); } }

		internal static global::System.Drawing.Bitmap StartRecord_Small { get { return GetBitmap("StartRecord_Small"); } }

		internal static global::System.Drawing.Bitmap VerboseEx { get { return GetBitmap("VerboseEx"); } }

		internal static global::System.Drawing.Bitmap Warning { get { return GetBitmap("Warning"); } }
	}
}
