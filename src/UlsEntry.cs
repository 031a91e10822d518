using System.Collections.Generic;
using System.Threading;
using System;
using System.Text;
using System.Runtime.InteropServices;
using UlsGump.Column;
using UlsGump.Encodings;
using System.Runtime.CompilerServices;

namespace UlsGump
{
    /// <summary>
    /// A ULS entry represents a single located message in the ULS
    /// log. A message line is made up of 9 parts such as the time, the
    /// message length and the message.
    /// 
    /// This class has been optimized to minimze the amount of memory needed.
    /// Despite being a class, attempts have been made to keep it light weight.
    /// For example, repeat strings such as PID and TID are atomized so that
    /// there is never two pieces of memory with the same content.
    /// 
    /// The Message field is further minimized using a couple of techniques.
    /// First, the UlsEntry supports the notion of lazzy strings through the
    /// StringFacade base class. This allows us to "pretend" a raw file
    /// block is the actual string until something forces it to materialize.
    /// Should the string facade be alive while a log is open, it will attempt
    /// to keep the underlying buffer alive in memory. For example, if you have
    /// reading a 50 Mb file in chunks, the facade used to represent the message
    /// would have a reference to its chunk that would prevent it from being
    /// GC'ed even after another chunk has been read.
    /// 
    /// The GetMemoryOptimized function can be used on a facade to force it to
    /// a more memory efficient state.
    /// </summary>
    public class UlsEntry
    {
        #region public members
        /// <summary>
        /// Encoding used to read the message back from the cache file, and to turn it into bytes
        /// when it is written there. SetEntryFromThread reads its IsZip flag, so it must be set
        /// before any parse method runs.
        /// </summary>
        internal UlsEncoding MessageCacheEncoding { get; set; }

        private static long g_id;
        /// <summary>
        /// Ids rise strictly across all threads, so two entries with the same Time still sort in a
        /// stable order by TimeComparer.
        /// </summary>
        public readonly long Id = Interlocked.Increment(ref g_id);

        /// <summary>
        /// Time of the entry
        /// </summary>
        public DateTime Time
        {
            get { return m_time; }
            set { m_time = value; }
        }

        /// <summary>
        /// String representation of the time
        /// </summary>
        public string TimeString
        {
            get
            {
                // Shows hundredths of a second only, so two entries that differ by less than 10 ms
                // show the same text.
                return m_time.ToString("MM/dd/yyyy HH:mm:ss.ff");
            }
        }

        /// <summary>
        /// Message of the entry
        /// Attempts to lazzily load the message, meaning we keep it in memory
        /// as a slice of the larger buffer and only materialize the string if
        /// it is requested and not in memory.
        /// </summary>
        public string Message
        {
            get
            {
                // Lookup order is in-memory facade first, then the weakly held string, then a read
                // from the cache file. If none of these is set, the result is null.
                if (m_message != null)
                {
                    return m_message.ToString();
                }

                var weakMessage = m_weakMessage.Target;
                if (weakMessage != null)
                {
                    return weakMessage;
                }

                if (m_stringCacheFile != null)
                {
                    // Each cache-file read is kept only through a weak reference, so later reads
                    // may hit the file again once the GC has reclaimed the string.
                    weakMessage = m_stringCacheFile.GetReader().ReadString(m_messageLocation, m_messageByteLength, MessageCacheEncoding);
                    m_weakMessage.Target = weakMessage;
                    m_stringCacheFile.KeepaliveStrings.Add(weakMessage);
                }

                return weakMessage;
            }
            set
            {
                m_message = new StringPart(value);
            }
        }

        /// <summary>
        /// Each thread keeps one reusable set of nine facades, so parsing does not allocate per
        /// line. These are scratch values only and must be copied or atomized before the next parse
        /// on the same thread.
        /// </summary>
        [ThreadStatic]
        private static StringFacade[] m_threadStaticParts;

        private static void CreateStringParts()
        {
            // The field holds either StringPart or BufferedStringFacade arrays. Switching between
            // the line and buffer parsers on one thread replaces the array.
            if (m_threadStaticParts == null || !(m_threadStaticParts is StringPart[]))
            {
                var parts = new StringPart[PartCount];
                for (int i = 0; i < PartCount; i++)
                {
                    parts[i] = new StringPart(string.Empty);
                }

                m_threadStaticParts = parts;
            }
        }

        private static StringFacade[] CreateBufferedStringFacades(UlsEncoding encoding)
        {
            var parts = m_threadStaticParts;
            // The encoding is fixed when the array is created, so a cache file with another
            // encoding gets new facades.
            if (parts == null || !(parts is BufferedStringFacade[]) || ((BufferedStringFacade)parts[0]).Encoding != encoding)
            {
                var newParts = new BufferedStringFacade[PartCount];
                for (int i = 0; i < PartCount; i++)
                {
                    newParts[i] = new BufferedStringFacade(encoding);
                }

                parts = m_threadStaticParts = newParts;
            }

            return parts;
            }

        private string m_serverName = string.Empty;
        public string Server
        {
            get
            {
                return m_serverName;
            }
            set
            {
                // Atomizing makes entries with the same server name share a single string
                // instance.
                m_serverName = Program.ServerAtomizer.Atomize(value);
            }
        }

        public readonly static IComparer<UlsEntry> TimeComparer = new TimeComparerUtility();
        private class TimeComparerUtility : IComparer<UlsEntry>
        {
            public int Compare(UlsEntry x, UlsEntry y)
            {
                int compare = x.Time.CompareTo(y.Time);
                if (compare != 0)
                {
                    return compare;
                }
                else
                {
                    return x.Id.CompareTo(y.Id);
                }
            }
        }

        public string[] GetStringParts()
        {
            // Index 10 and higher are custom columns, so the per-entry info array is grown only
            // when such columns exist.
            if (Program.Gumplication.Columns.ColumnsCount > 10)
                AddMissingCustomColumns();

            string[] parts = new string[Program.Gumplication.Columns.ColumnsCount];
            parts[0] = this.TimeString;
            parts[1] = this.Pid;
            parts[2] = this.Tid;
            parts[3] = this.Product;
            parts[4] = this.Category;
            parts[5] = this.EventId;
            parts[6] = this.Level;
            parts[7] = this.CorrelationId;
            parts[8] = this.Message;
            // A message of exactly 260 characters gets a trailing space.
            // SetEntryFromUlsFromatArray does the same.
            if (parts[8].Length == 260)
                parts[8] += " ";
            parts[9] = this.Server;

            if (m_customColumnsInfo != null && m_customColumnsInfo.Length > 0)
            {
                int i = 10;
                foreach (var info in m_customColumnsInfo)
                {
                    // Custom values fill the slots after Server, in the same order as
                    // m_customColumnsInfo.
                    parts[i] = info.GetActualValue(this);
                    i++;
                }
            }

            return parts;
        }

        public class ExtendedColumnInfo
        {
            private ExtendedColumnType m_type;
            private UlsColumn m_customColumn = null;
            internal UlsColumn CustomColumn
            {
                get { return m_customColumn; }
                set { m_customColumn = value; }
            }

            internal string StaticValue
            {
                get { return m_staticValue; }
                set
                {
                    Type = ExtendedColumnType.Static;
                    m_staticValue = value;
                }
            }
            private string m_staticValue = string.Empty;

            public ExtendedColumnType Type { get { return m_type; } set { m_type = value; } }

            /// <summary>
            /// Unset means the value has not been computed yet. Calling GetColumnData may change
            /// Type, and that decides whether the result is cached as static.
            /// </summary>
            internal string GetActualValue(UlsEntry ulsEntry)
            {
                string retVal = string.Empty;
                switch (this.Type)
                {
                    case ExtendedColumnType.Unset:
                    case ExtendedColumnType.Dynamic:
                        retVal = this.m_customColumn.GetColumnData(ulsEntry, this);
                        // Type is checked again here because GetColumnData may have changed it. An
                        // Unset column that stays Unset gets its first value frozen as Static.
                        if (Type == ExtendedColumnType.Unset || Type == ExtendedColumnType.Static)
                        {
                            this.StaticValue = retVal;
                            Type = ExtendedColumnType.Static;
                        }
                        break;
                    case ExtendedColumnType.Static:
                        retVal = this.StaticValue;
                        break;
                    default:
                        break;
                }
                return retVal;
            }
        }

        public enum ExtendedColumnType
        {
            Unset = 0,
            Static,
            Dynamic
        }

        public override string ToString()
        {
            StringBuilder retVal = new StringBuilder();
            retVal.Append(TimeString);
            retVal.Append('\t');
            retVal.Append(Pid);
            retVal.Append('\t');
            retVal.Append(Tid);
            retVal.Append('\t');
            retVal.Append(Product);
            retVal.Append('\t');
            retVal.Append(Category);
            retVal.Append('\t');
            retVal.Append(EventId);
            retVal.Append('\t');
            retVal.Append(Level);
            retVal.Append('\t');
            retVal.Append(Message);
            retVal.Append('\t');
            retVal.Append(CorrelationId);
            return retVal.ToString();
        }

        public string GetField(UlsColumn col)
        {
            string val = "";
            if (col != null)
            {
                if (col.IsBasicColumn)
                {
                    UlsBasicColumn bc = (UlsBasicColumn)col;
                    switch (bc.BasicColumnType)
                    {
                        case UlsBasicColumn.BasicColumn.Time: val = this.TimeString; break;
                        case UlsBasicColumn.BasicColumn.PID: val = this.Pid; break;
                        case UlsBasicColumn.BasicColumn.TID: val = this.Tid; break;
                        case UlsBasicColumn.BasicColumn.Product: val = this.Product; break;
                        case UlsBasicColumn.BasicColumn.Category: val = this.Category; break;
                        case UlsBasicColumn.BasicColumn.EventId: val = this.EventId; break;
                        case UlsBasicColumn.BasicColumn.Level: val = this.Level; break;
                        case UlsBasicColumn.BasicColumn.Correlation: val = this.CorrelationId; break;
                        case UlsBasicColumn.BasicColumn.Message: val = this.Message; break;
                        case UlsBasicColumn.BasicColumn.Server: val = this.Server; break;
                        default: val = ""; break;
                    }
                }
                else
                {
                    AddMissingCustomColumns();
                    // Custom columns begin at column index 10, so index 12 maps to
                    // m_customColumnsInfo[2].
                    val = m_customColumnsInfo[col.ColumnIndex - 10].GetActualValue(this);
                }
            }
            if (String.IsNullOrEmpty(val))
            {
                val = "";
            }
            return val;
        }

        public IEnumerable<string> GetTextFields()
        {
            foreach (UlsColumn col in Program.Gumplication.Columns)
            {
                // Time is left out, so callers get only the text-like fields.
                if (col.Name != "Time")
                    yield return GetField(col);
            }
        }

        #endregion

        #region parsing
        private static readonly char[] m_seperator = new char[] { '\t' };

        /// <summary>
        /// Takes the text from index up to the next tab, or up to the end of the line, and moves
        /// index past that tab. Returns false on the last field, which ends the loop.
        /// </summary>
        private bool FillStringPart(string st, ref int index, StringPart part)
        {
            int nextTab = st.IndexOf('\t', index);
            bool foundTab = (nextTab != -1);
            if (nextTab == -1)
            {
                nextTab = st.Length;
            }
            int count = nextTab - index;
            part.Init(st, index, count);
            index = nextTab + 1;
            return foundTab;
        }

        public void ReadFromUlsLine(string line)
        {
            CreateStringParts();
            int i = 0;
            int start = 0;
            // The loop stops at the first field with no tab after it. That field has already been
            // filled, so this counts as part i.
            for (; i < m_threadStaticParts.Length && FillStringPart(line, ref start, (StringPart)m_threadStaticParts[i]); i++)
            {
            }

            //Reset the ones we didn't hit. We might have parts left over from the last call and we don't want
            //to use those.
            for (int j = i + 1; j < m_threadStaticParts.Length; j++)
            {
                // Parts after the last filled one are cleared so values from the previous line are
                // not reused. Part i itself has just been filled.
                m_threadStaticParts[j].Reset();
            }

            //Trim off spaces
            for (int j = 0; j < m_threadStaticParts.Length; j++)
            {
                m_threadStaticParts[j].Trim();
            }

            // A null facade array here selects the thread's StringPart array, which was just
            // filled.
            SetEntryFromThread(null, null, 0);
        }

        public void ReadFromUlsBuffer(char[] buffer, int bufferStart, int bufferCount, StringCacheFile stringCacheFile, long fileStart)
        {
            //We read a full line. We use the special buffered strings so we do not have to
            //copy small strings out of the buffer.
            var parts = CreateBufferedStringFacades(stringCacheFile.FileEncoding);

            //Read the line
            int i = 0;
            int start = bufferStart;
            long messageStart = 0;
            // i == 6 means the Level field has just been read, so start points at the message. The
            // byte offset is the file offset plus the encoded length of everything before it on
            // the line.
            for (; i < parts.Length && FillStringPart(buffer, bufferStart + bufferCount, ref start, (BufferedStringFacade)parts[i]); i++)
                if (i == 6)
                    messageStart = fileStart + stringCacheFile.FileEncoding.BaseEncoding.GetByteCount(buffer, bufferStart, start - bufferStart);

            //Reset the ones we didn't hit. We might have parts left over from the last call and we don't want
            //to use those.
            for (int j = i + 1; j < parts.Length; j++)
            {
                parts[j].Reset();
            }

            //Trim off spaces
            for (int j = 0; j < parts.Length; j++)
            {
                parts[j].Trim();
            }

            SetEntryFromThread(parts, stringCacheFile, messageStart);
        }

        private bool FillStringPart(char[] buffer, int bufferSize, ref int index, BufferedStringFacade bufferedStringFacade)
        {
            int nextTab = index;
            // The scan stops at bufferSize, which is bufferStart + bufferCount, so it never reads
            // past this line.
            for (; nextTab < bufferSize && buffer[nextTab] != '\t'; nextTab++)
                ;

            bool foundTab = (nextTab != bufferSize);
            if (!foundTab)
            {
                nextTab = bufferSize;
            }

            int count = nextTab - index;
            bufferedStringFacade.Init(buffer, index, count);
            index = nextTab + 1;
            return foundTab;
        }

        /// <summary>
        /// Custom columns added after the entry was parsed get fresh infos. Infos that already
        /// exist keep their cached static values.
        /// </summary>
        private void AddMissingCustomColumns()
        {
            int extendedColumnCount = Program.Gumplication.Columns.CustomColumnCount;
            //no more extended columns found
            if (m_customColumnsInfo.Length == extendedColumnCount)
                return;

            //some extended columns are missing - copy everything and add missing ones
            var tempArray = new ExtendedColumnInfo[extendedColumnCount];
            m_customColumnsInfo.CopyTo(tempArray, 0);
            for (int i = m_customColumnsInfo.Length; i < extendedColumnCount; i++)
            {
                tempArray[i] = new ExtendedColumnInfo();
                tempArray[i].CustomColumn = Program.Gumplication.Columns[i + 10];
            }

            m_customColumnsInfo = tempArray;
        }

        private void SetEntryFromThread(StringFacade[] threadFacades, StringCacheFile stringCacheFile, long messageLocation)
        {
            if (threadFacades == null)
            {
                threadFacades = m_threadStaticParts;
            }

            // Reads always use m_threadStaticParts. The array the buffer path passes in is that
            // same array, since CreateBufferedStringFacades stores it there.
            var threadParts = m_threadStaticParts;
            var dataPart = threadParts[0];
            var messagePart = threadParts[7];

            //Check for continuation
            if (dataPart.Length > 0 && dataPart[dataPart.Length - 1] == '*')
            {
                this.IsNextPart = true;
                dataPart.TrimAsteriskFromEnd();
                // A continued message starts with "...", which is trimmed here.
                if (messagePart.StartsWith("..."))
                {
                    messagePart.TrimDotDotDotFromStart();
                }
            }

            //We are broken into pieces
            if (messagePart.EndsWith("..."))
            {
                messagePart.TrimDotDotDotFromEnd();
                this.HasNextPart = true;
            }

            //Populate data
            this.Time = TimeColumn.ParseTime(threadParts[0]);
            this.Pid = Program.PidAtomizer.Atomize(threadParts[1]);
            this.Tid = Program.TidAtomizer.Atomize(threadParts[2]);
            this.Product = Program.ProductAtomizer.Atomize(threadParts[3]);
            this.Category = Program.CategoryAtomizer.Atomize(threadParts[4]);
            this.EventId = Program.EventAtomizer.Atomize(threadParts[5]);
            this.Level = Program.LevelAtomizer.Atomize(threadParts[6]);

            //Message has to be handled special
            StringFacade message;
            BufferedStringFacade bufferedFacade;
            // Only a single-part, non-zip message read from a buffer can point straight into the
            // cache file, because it is still stored whole in that file.
            if (!MessageCacheEncoding.IsZip && stringCacheFile != null && !IsNextPart && !HasNextPart && (bufferedFacade = threadParts[7] as BufferedStringFacade) != null)
            {
                if (MessageIsOnLocalDrive)
                {
                    // On a local drive nothing stays in memory. The message is read from the file
                    // when needed.
                    this.SetStringCache(stringCacheFile, messageLocation, bufferedFacade.ByteLength);
                    message = null;
                }
                else
                {
                    //A bit fancy, but this lets us keep the string in the string cache file!
                    //This will defer work to later or never be used if the string is in the UI
                    message = new FileStringFacade(stringCacheFile, messageLocation, bufferedFacade.Length, bufferedFacade.ByteLength, stringCacheFile.FileEncoding);
                }
            }
            else
            {
                //This line is multi-part (our current stringcaching shortcut doesn't handle that)
                //OR threads aren't being handled
                message = threadParts[7].GetMemoryOptimized();
            }

            if (message != null)
            {
                m_message = message;
            }

            this.CorrelationId = Program.CidAtomizer.Atomize(threadParts[8]);

            // Custom column infos are rebuilt on every parse. Any values cached from an earlier
            // parse of this entry are discarded.
            m_customColumnsInfo = new ExtendedColumnInfo[Program.Gumplication.Columns.CustomColumnCount];
            for (int i = 0; i < Program.Gumplication.Columns.CustomColumnCount; i++)
            {
                m_customColumnsInfo[i] = new ExtendedColumnInfo();
                m_customColumnsInfo[i].CustomColumn = Program.Gumplication.Columns[i + 10];
            }
        }

        public void SetEntryFromUlsFromatArray(string[] parts)
        {
            // Null fields become empty, so the checks below can call string methods safely. The
            // method still expects at least nine elements.
            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i] == null)
                    parts[i] = String.Empty;
            }
            //Check for continuation
            if (parts[0].EndsWith("*"))
            {
                this.IsNextPart = true;
                parts[0] = parts[0].Substring(0, parts[0].Length - 1);
                if (parts[7].StartsWith("..."))
                {
                    parts[7] = parts[7].Substring(3);
                }
            }

            //We are broken into pieces
            if (parts[7].EndsWith("..."))
            {
                parts[7] = parts[7].Substring(0, parts[7].Length - 3);
                this.HasNextPart = true;
            }

            if (parts[7].Length == 260)
            {
                parts[7] += " ";
            }

            //Populate data
            this.Time = TimeColumn.ParseTime(new StringPart(parts[0]));
            this.Pid = Program.PidAtomizer.Atomize(parts[1]);
            this.Tid = Program.TidAtomizer.Atomize(parts[2]);
            this.Product = Program.ProductAtomizer.Atomize(parts[3]);
            this.Category = Program.CategoryAtomizer.Atomize(parts[4]);
            this.EventId = Program.EventAtomizer.Atomize(parts[5]);
            this.Level = Program.LevelAtomizer.Atomize(parts[6]);
            this.Message = parts[7];

            //correl1d is sometimes missing
            if (String.IsNullOrEmpty(parts[8]))
            {
                parts[8] = "";
            }
            this.CorrelationId = Program.CidAtomizer.Atomize(parts[8]);

            m_customColumnsInfo = new ExtendedColumnInfo[Program.Gumplication.Columns.CustomColumnCount];
            for (int i = 0; i < Program.Gumplication.Columns.CustomColumnCount; i++)
            {
                m_customColumnsInfo[i] = new ExtendedColumnInfo();
                m_customColumnsInfo[i].CustomColumn = Program.Gumplication.Columns[i + 10];
            }
        }

        /// <summary>
        /// Builds a 9-slot array in the full-format layout: time at 0, then mini fields 1 to 3 at
        /// slots 5 to 7. All other slots stay null, and SetEntryFromUlsFromatArray later turns them
        /// into empty strings.
        /// </summary>
        public string[] ReadFromMiniUlsLine(string[] parts)
        {
            string[] retVal = new string[PartCount];
            retVal[0] = parts[0];
            retVal[5] = parts[1];
            retVal[6] = parts[2];
            retVal[7] = parts[3];
            return retVal;
        }
        #endregion

        #region IsBookmarked
        /// <summary>
        /// Whether the entry is bookmarked or not
        /// </summary>
        /// <remarks>
        /// This property is thread-safe as it is expected that Gump controls will read the ULS Entry list from
        /// a worker thread (so that the main thread can stay responsive), but they still need to be able to show
        /// bookmarked lines.
        /// </remarks>
        public bool IsBookmarked
        {
            get { return (m_flags & (int)Flags.IsBookmarked) == (int)Flags.IsBookmarked; }
            set { SetFlagThreadSafe(Flags.IsBookmarked, value); }
        }
        #endregion

        #region Multi-line Information
        internal bool IsNextPart
        {
            get
            {
                return (m_flags & (int)Flags.IsNextPart) == (int)Flags.IsNextPart;
            }
            set
            {
                SetFlagThreadSafe(Flags.IsNextPart, value);
            }
        }

        internal bool HasNextPart
        {
            get
            {
                return (m_flags & (int)Flags.HasNextPart) == (int)Flags.HasNextPart;
            }
            set
            {
                SetFlagThreadSafe(Flags.HasNextPart, value);
            }
        }

        internal bool MessageIsOnLocalDrive
        {
            get
            {
                return (m_flags & (int)Flags.MessageIsOnLocalDrive) == (int)Flags.MessageIsOnLocalDrive;
            }
            set
            {
                SetFlagThreadSafe(Flags.MessageIsOnLocalDrive, value);
            }
        }
        #endregion

        #region flag implementation
        [Flags]
        private enum Flags
        {
            None = 0,
            IsBookmarked = 0X01,
            HasNextPart = 0X02,
            IsNextPart = 0X04,
            MessageIsOnLocalDrive = 0x08
        }

        /// <summary>
        /// Lock-free update. The new value is retried until no other thread has changed m_flags in
        /// between, so concurrent bookmark and part flags are never lost.
        /// </summary>
        private void SetFlagThreadSafe(Flags bit, bool set)
        {
            while (true)
            {
                var val = (Flags)m_flags;
                var expected = val;
                if (set)
                {
                    val |= bit;
                }
                else
                {
                    val = val & ~bit;
                }

                var original = Interlocked.CompareExchange(ref m_flags, (int)val, (int)expected);
                if (original == (int)expected)
                {
                    break;
                }
                // Gives up the time slice before trying again after a lost race.
                Thread.Sleep(0);
            }
        }
        #endregion

        #region lazy string optimization
        /// <summary>
        /// Points the entry at bytes already in the cache file. The weak reference starts empty, so
        /// the first read loads the string from disk.
        /// </summary>
        internal void SetStringCache(StringCacheFile stringCacheFile, long start, int byteLength)
        {
            m_messageLocation = start;
            m_messageByteLength = byteLength;
            m_stringCacheFile = stringCacheFile;
            m_weakMessage = new WeakReference<string>(null);
            m_message = null;
        }

        /// <summary>
        /// Appends the message at the writer's current end and records that offset. For buffered
        /// facades the message is copied into threadBuffer first.
        /// </summary>
        internal unsafe void SetStringCache(StringCacheFile stringCacheFile, byte[] threadBuffer)
        {
            m_messageLocation = stringCacheFile.Writer.BaseStream.Position;
            m_messageByteLength = m_message.ByteLength;

            var bufferedFacade = m_message as BufferedStringFacade;
            var fileFacade = m_message as FileStringFacade;
            string realMessageString = null;

            // The strict > keeps a spare byte. Otherwise the shared buffer falls back to encoding
            // the string.
            if (bufferedFacade != null && threadBuffer.Length > m_message.ByteLength)
            {
                fixed (byte* copyDestination = threadBuffer)
                {
                    Marshal.Copy(bufferedFacade.BaseBuffer, (int)bufferedFacade.Start, (IntPtr)copyDestination, bufferedFacade.Length);
                }

                stringCacheFile.Writer.Write(threadBuffer, 0, m_message.ByteLength);
            }
            else if (fileFacade != null && threadBuffer.Length > m_message.ByteLength)
            {
                fileFacade.StringCacheFile.GetReader().ReadBlock(threadBuffer, fileFacade.Start, m_message.ByteLength);
                stringCacheFile.Writer.Write(threadBuffer, 0, m_message.ByteLength);
            }
            else
            {
                realMessageString = m_message.ToString();
                var bytes = MessageCacheEncoding.BaseEncoding.GetBytes(realMessageString);
                // The length is recomputed from the real encoded bytes, since the fallback
                // encoding may give a different count than the facade did.
                m_messageByteLength = bytes.Length;
                stringCacheFile.Writer.Write(bytes);
            }

            //Flushing keeps the memory overhead low later by making sure the write-behind reader was
            //accurate. This is also required for safety as the Message property will be invalid without it.
            stringCacheFile.Writer.Flush();
            // Only the fallback path has a materialized string to keep in the weak reference.
            m_weakMessage = new WeakReference<string>(realMessageString);
            m_stringCacheFile = stringCacheFile;
            m_message = null;
        }

        private WeakReference<string> m_weakMessage;
        private int m_flags;
        private StringCacheFile m_stringCacheFile;
        private long m_messageLocation;
        private int m_messageByteLength;
        private ExtendedColumnInfo[] m_customColumnsInfo;
        #endregion

        #region attributes
        private const int PartCount = 9;
        public CorrelationTreeInfo CorrelationTreeInfo;
        public DateTime m_time;
        public string Pid = "";
        public string Tid = "";
        public string Product = "";
        public string Category = "";
        public string EventId = "";
        public string Level = "";
        public string CorrelationId = "";
        private StringFacade m_message;
        #endregion
    }

    /// <summary>
    /// Helper class to represent a string that is already materialized
    /// </summary>
    public class StringPart : StringFacade
    {
        private string m_string;

        public StringPart(string s)
            : this(s, 0, s.Length)
        {
        }

        public StringPart(string s, int start, int count)
        {
            m_encoding = UlsEncoding.Default;
            Init(s, start, count);
        }

        protected override long UnderlyingLength
        {
            get { return m_string.Length; }
        }

        public override char this[int i]
        {
            get
            {
                return m_string[(int)m_start + i];
            }
        }

        public override bool StartsWith(string value)
        {
            bool retVal = false;

            //Strings use int indexing internally, so if this
            //string is longer, we already know the check fails.
            if (value.Length <= this.Length)
            {
                retVal = String.Compare(m_string, (int)this.m_start, value, 0, value.Length) == 0;
            }
            return retVal;
        }

        public override bool EndsWith(string value)
        {
            bool retVal = false;

            //Strings use int indexing internally, so if this
            //string is longer, we already know the check fails.
            if (value.Length <= this.Length)
            {
                retVal = String.Compare(m_string, ((int)this.m_start) + this.m_count - value.Length, value, 0, value.Length) == 0;
            }
            return retVal;
        }

        public override void Reset()
        {
            this.Init("", 0, 0);
        }

        public override unsafe int GetHashCode()
        {
            fixed (char* src = m_string)
            {
                return GetHashCode(src + m_start, m_count);
            }
        }

        /// <summary>
        /// The hash of count chars from start, shared with BufferedStringFacade so that equal
        /// text hashes alike in either.
        /// </summary>
        internal static unsafe int GetHashCode(char* start, int count)
        {
            //This is hyper-optimized.
            {
                // This is a two-lane hash that reads two chars at a time as one int, for the range
                // [m_start, m_start + m_count). Equal slices give equal hashes.
                int hash1 = (5381 << 16) + 5381;
                int hash2 = hash1;

                int c = count;
                int* sp = (int*)start;

                for (; c > 0; c -= 2 * 2)
                {
                    if (c <= 1)
                    {
                        hash1 = ((hash1 << 5) + hash1 + (hash1 >> 27)) ^ *((short*)sp);
                        break;
                    }
                    hash1 = ((hash1 << 5) + hash1 + (hash1 >> 27)) ^ *sp;
                    if (c <= 2)
                    {
                        break;
                    }
                    if (c <= 3)
                    {
                        hash2 = ((hash2 << 5) + hash2 + (hash2 >> 27)) ^ *((short*)(sp + 1));
                        break;
                    }
                    hash2 = ((hash2 << 5) + hash2 + (hash2 >> 27)) ^ *(sp + 1);
                    sp += 2;
                }

                return hash1 + (hash2 * 1566083941);
            }
        }

        public override bool Equals(object obj)
        {
            string otherString = obj as string;
            if (otherString != null)
            {
                // Equal only when the lengths match, so no prefix or longer string counts.
                return otherString.Length == m_count && String.Compare(otherString, 0, m_string, (int)m_start, otherString.Length) == 0;
            }
            else
            {
                return base.Equals(obj);
            }
        }

        public override string ToString()
        {
            // A facade that covers the whole string returns it as is, with no copy.
            if (this.m_start == 0 && this.m_count == m_string.Length)
            {
                return m_string;
            }
            else
            {
                return m_string.Substring((int)this.m_start, this.m_count);
            }
        }

        internal void Init(string st, int start, int count)
        {
            this.ValidateLocation(st.Length, start, count);
            m_string = st;
            this.m_start = start;
            this.m_count = count;
            // The byte count is computed up front so the cache-file writer knows the encoded size
            // without encoding again.
            m_byteCount = m_encoding.BaseEncoding.GetByteCount(st.ToCharArray(start, count));
        }

        public override StringFacade Clone()
        {
            return new StringPart(m_string, (int)this.m_start, this.m_count);
        }
    }
}
