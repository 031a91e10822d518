/*
 * Models a filter expression as a tree. A FilterGroup holds an ordered list of child filters, each
 * paired with an operand that joins it to the next child, and nested groups act as parentheses.
 * Fits evaluates the list left to right with And binding tighter than Or. Save and Load round-trip
 * the tree through XmlElement containers, using FilterFromTag to turn element names back into
 * instances. Fold replaces selected filters by their enclosing group, and CollapseIfNeeded removes
 * groups that are left with a single child.
 */
using System;
using System.Xml;
using System.Text;
using System.Collections.Generic;
using UlsGump.Column;
using System.Windows.Forms;

namespace UlsGump
{
    /// <summary>
    /// The operand joins this filter to the one after it in the group. The last pair's operand does
    /// not change what Fits or ToString produce, though Save still writes it.
    /// </summary>
    public struct FilterOperandPair
    {
        public FilterBase Filter;
        public Operand Operand;

        public FilterOperandPair(FilterBase filter, Operand operand)
        {
            Filter = filter;
            Operand = operand;
        }
    }

    public abstract class FilterBase : ICloneable
    {
        private FilterBase m_parent;

        public abstract bool Fits(UlsEntry entry);

        public delegate void RecurseAction(FilterBase filter);

        public event EventHandler FilterChanged;

        /// <summary>
        /// Recursion to the parent happens first, so handlers on the root run before those of each
        /// descendant, down to this filter's own.
        /// </summary>
        public void FireFilterChanged()
        {
            if (Parent != null)
            {
                Parent.FireFilterChanged();
            }

            if (FilterChanged != null)
            {
                FilterChanged(this, EventArgs.Empty);
            }
        }

        public FilterBase Parent
        {
            get
            {
                return m_parent;
            }

            set
            {
                m_parent = value;
            }
        }

        /// <summary>
        /// Walks i further steps up from the parent: GetAncestor(0) is the parent and
        /// GetAncestor(1) the grandparent. It returns null once the chain runs out.
        /// </summary>
        public FilterBase GetAncestor(int i)
        {
            FilterBase filter = m_parent;
            while (i > 0 && filter != null)
            {
                filter = filter.Parent;
                i--;
            }

            return filter;
        }

        /// <summary>
        /// Calls action on this filter only. Groups override this to visit their children after
        /// themselves, which gives a pre-order walk.
        /// </summary>
        public virtual void Recurse(RecurseAction action)
        {
            action(this);
        }

        /// <summary>
        /// Lets the tree replace entries of list in place through InternalFold, then returns a new
        /// array with the nulls removed. Example: a list {A, B, X}, where group G holds exactly A
        /// and B, becomes {null, G, X}, and the result is {G, X}.
        /// </summary>
        public virtual FilterBase[] Fold(FilterBase[] list)
        {
            InternalFold(list);

            int count = 0;
            foreach (FilterBase item in list)
            {
                if (item != null)
                {
                    count++;
                }
            }

            FilterBase[] newList = new FilterBase[count];
            int i = 0;
            foreach (FilterBase item in list)
            {
                if (item != null)
                {
                    newList[i] = item;
                    i++;
                }
            }

            return newList;
        }

        public virtual void InternalFold(FilterBase[] list)
        {
        }

        public virtual void CollapseIfNeeded(bool collapseThis)
        {
        }

        public abstract string XmlSerializationElement
        {
            get;
        }

        public abstract void Save(XmlElement top);
        public abstract void Load(XmlElement top);

        public abstract bool IsEmpty
        {
            get;
        }

        #region ICloneable Members

        object ICloneable.Clone()
        {
            return InternalClone();
        }

        public FilterBase Clone()
        {
            return InternalClone();
        }

        public abstract FilterBase InternalClone();

        #endregion

        /// <summary>
        /// Only the two names shown produce a filter; any other element name gives null.
        /// </summary>
        internal static FilterBase FilterFromTag(string name)
        {
            FilterBase filter = null;
            if (name == "FilterGroup")
            {
                filter = new FilterGroup();
            }
            else if (name == "FieldFilter")
            {
                filter = new FieldFilter();
            }

            return filter;
        }
    }

    public class FilterGroup : FilterBase, IEnumerable<FilterOperandPair>
    {
        private List<FilterOperandPair> m_list = new List<FilterOperandPair>();

        internal const string XmlElementName = "FilterGroup";
        private const string FilterContainerElement = "FilterContainer";
        private const string OperandAttribute = "Operand";

        public void Add(FilterBase filter, Operand operand)
        {
            Add(new FilterOperandPair(filter, operand));
        }

        #region Cloneable
        /// <summary>
        /// Deep copy: each child is cloned through InternalClone and added with the same operand,
        /// so the copies get the new group as Parent. FilterChanged handlers are not copied.
        /// </summary>
        public new FilterGroup Clone()
        {
            FilterGroup filter = new FilterGroup();

            foreach (FilterOperandPair pair in this)
            {
                filter.Add(pair.Filter.InternalClone(), pair.Operand);
            }

            return filter;
        }

        public override FilterBase InternalClone()
        {
            return Clone();
        }
        #endregion

        #region Explicit filtering
        /// <summary>
        /// Inserting at the front with And means the new filter must hold as well as everything
        /// that follows it. Since Fits lets the next Or end the reach of an And, a group that
        /// holds an Or is first moved into one child group.
        /// </summary>
        public void Restrict(FilterBase filter)
        {
            if (m_list.Exists(pair => pair.Operand == Operand.Or))
            {
                FilterGroup all = new FilterGroup();
                m_list.ForEach(all.Add);
                m_list.Clear();
                Add(all, Operand.And);
            }

            Insert(0, filter, Operand.And);
        }

        public void Restrict(string text, UlsColumn column, FilterOperation operation)
        {
            FieldFilter filter = new FieldFilter();
            filter.FilterText = text;
            filter.Column = column;
            filter.FilterOperation = operation;

            Restrict(filter);
        }

        /// <summary>
        /// Returns true if a FieldFilter on column appears before any FieldFilter joined by Or.
        /// Child groups are not searched, and their operands do not stop the scan. For pairs F(a)
        /// And F(b) Or F(c), columns a and b count but c does not.
        /// </summary>
        public bool IsDirectlyRestricted(UlsColumn column)
        {
            foreach (FilterOperandPair pair in this)
            {
                FieldFilter filter = pair.Filter as FieldFilter;

                if (filter != null)
                {
                    if (filter.Column == column)
                    {
                        return true;
                    }
                    else if (pair.Operand == Operand.Or)
                    {
                        return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Both shorter overloads pass null for the arguments they omit. Each ends in
        /// Restrict(FilterBase), so the new filter lands at the front joined by And.
        /// </summary>
        public void Restrict(string text, UlsColumn column)
        {
            Restrict(text, column, null);
        }

        public void Restrict(string text)
        {
            Restrict(text, null, null);
        }
        #endregion

        #region Collection members
        /// <summary>
        /// Sets the child's Parent but, unlike Insert, does not raise FilterChanged. Load, Clone
        /// and Restrict build groups through this without raising events.
        /// </summary>
        public void Add(FilterOperandPair pair)
        {
            pair.Filter.Parent = this;
            m_list.Add(pair);
        }

        public void Insert(int index, FilterBase filter, Operand operand)
        {
            Insert(index, new FilterOperandPair(filter, operand));
        }

        public void Insert(int index, FilterOperandPair pair)
        {
            pair.Filter.Parent = this;
            m_list.Insert(index, pair);
            FireFilterChanged();
        }

        /// <summary>
        /// Removes the pair without clearing the removed filter's Parent and without raising
        /// FilterChanged.
        /// </summary>
        public void RemoveAt(int index)
        {
            m_list.RemoveAt(index);
        }

        public FilterOperandPair this[int index]
        {
            get
            {
                return m_list[index];
            }
            // Stores the pair as given; unlike Add and Insert, it does not set Parent.
            set
            {
                m_list[index] = value;
            }
        }

        public int Count
        {
            get
            {
                return m_list.Count;
            }
        }

        /// <summary>
        /// Compares by reference, so a different instance with equal settings is not found.
        /// </summary>
        public int IndexOf(FilterBase filter)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Filter == filter)
                {
                    return i;
                }
            }

            return -1;
        }
        #endregion

        /// <summary>
        /// Scans left to right. A failing filter joined by And skips the rest of its And chain, up
        /// to and including the next pair joined by Or. A passing filter joined by Or, or a passing
        /// last filter, ends the scan with true. Example: for A And B Or C, if A is false then B is
        /// skipped and C decides the result. If A is true and B is false, C still decides. An empty
        /// group fits every entry.
        /// </summary>
        public override bool Fits(UlsEntry entry)
        {
            bool result = true;
            bool skipping = false;

            for (int i = 0; i < Count; i++)
            {
                FilterOperandPair pair = this[i];
                FilterBase filter = pair.Filter;
                bool lastPair = i == Count - 1;

                if (skipping)
                {
                    skipping = pair.Operand != Operand.Or;
                    continue;
                }

                bool returned = filter.Fits(entry);

                if (!returned)
                {
                    result = false;
                    skipping = (pair.Operand == Operand.And);
                }
                else
                {
                    if ((pair.Operand == Operand.Or) || lastPair)
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        public override void Recurse(RecurseAction action)
        {
            base.Recurse(action);

            foreach (FilterOperandPair pair in this)
            {
                pair.Filter.Recurse(action);
            }
        }

        /// <summary>
        /// Children fold first, so inner groups can replace their own members before this group
        /// counts them. Each slot of a copy of list that holds a direct child is cleared. If the
        /// number of slots cleared equals Count, this group goes into the last cleared slot and the
        /// copy is written back. Otherwise list is left as the children left it.
        /// </summary>
        public override void InternalFold(FilterBase[] list)
        {
            foreach (FilterOperandPair pair in this)
            {
                pair.Filter.InternalFold(list);
            }

            FilterBase[] newList = new FilterBase[list.Length];
            list.CopyTo(newList, 0);

            int count = 0;

            int? index = null;
            foreach (FilterOperandPair pair in this)
            {
                for (int i = 0; i < newList.Length; i++)
                {
                    if (newList[i] == pair.Filter)
                    {
                        newList[i] = null;
                        index = i;
                        count++;
                    }
                }
            }

            if (count == Count && index.HasValue)
            {
                newList[index.Value] = this;
                newList.CopyTo(list, 0);
            }
        }

        #region IEnumerable Members

        public IEnumerator<FilterOperandPair> GetEnumerator()
        {
            return m_list.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        internal void Remove(FilterBase filter)
        {
            int index = this.IndexOf(filter);
            if (index < 0)
            {
                return;
            }

            RemoveAt(index);
        }

        internal Operand OperandForFilter(FilterBase filter)
        {
            int index = IndexOf(filter);
            if (index < 0)
            {
                throw new ArgumentException("Filter does not exist in group.");
            }

            return this[index].Operand;
        }

        public override void CollapseIfNeeded(bool collapseThis)
        {
            // Children are iterated from a copy because a child that collapses removes and
            // reinserts itself in this group's list, which would break a List enumerator.
            FilterOperandPair[] pairs = new FilterOperandPair[Count];
            this.m_list.CopyTo(pairs);

            foreach (FilterOperandPair pair in pairs)
            {
                pair.Filter.CollapseIfNeeded(true);
            }

            // A group with a parent and exactly one child is replaced in the parent by that child,
            // at the same index and with this group's operand. Insert then sets the child's Parent
            // to the outer group and raises FilterChanged. Passing false keeps this group in place
            // while still collapsing its descendants.
            if ((Parent != null) && collapseThis)
            {
                if (Count == 1)
                {
                    FilterGroup parentGroup = Parent as FilterGroup;
                    int index = parentGroup.IndexOf(this);
                    Operand op = parentGroup[index].Operand;
                    parentGroup.RemoveAt(index);
                    parentGroup.Insert(index, this[0].Filter, op);
                }
            }
        }

        /// <summary>
        /// Example: children A, B, C with operands And, Or, And print as (A &amp;&amp; B || C). The
        /// last operand is not shown, and an empty group prints as an empty string.
        /// </summary>
        public override string ToString()
        {
            if (Count == 0)
            {
                return "";
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("(");
            for (int i = 0; i < Count; i++)
            {
                FilterOperandPair pair = this[i];
                sb.Append(pair.Filter.ToString());
                if (i < Count - 1)
                {
                    if (pair.Operand == Operand.And)
                    {
                        sb.Append(" && ");
                    }
                    else
                    {
                        sb.Append(" || ");
                    }
                }
            }
            sb.Append(")");

            return sb.ToString();
        }

        public override string XmlSerializationElement
        {
            get
            {
                return FilterGroup.XmlElementName;
            }
        }

        /// <summary>
        /// Each pair becomes a FilterContainer element that carries the operand name in its Operand
        /// attribute. It holds one child element, named by the filter's XmlSerializationElement,
        /// which the filter fills itself.
        /// </summary>
        public override void Save(XmlElement top)
        {
            XmlDocument doc = top.OwnerDocument;

            foreach (FilterOperandPair pair in this)
            {
                XmlElement container = doc.CreateElement(FilterGroup.FilterContainerElement);
                top.AppendChild(container);

                container.SetAttribute(FilterGroup.OperandAttribute, pair.Operand.ToString());

                XmlElement serialize = doc.CreateElement(pair.Filter.XmlSerializationElement);
                container.AppendChild(serialize);
                pair.Filter.Save(serialize);
            }
        }

        /// <summary>
        /// Reads only FilterContainer elements that are direct children of top, in document order,
        /// and takes each container's first child node as the filter element. The operand text must
        /// be an Operand member name, because Enum.Parse throws otherwise.
        /// </summary>
        public override void Load(XmlElement top)
        {
            Clear();

            XmlNodeList nodes = top.SelectNodes(FilterGroup.FilterContainerElement);

            foreach (XmlElement container in nodes)
            {
                FilterOperandPair pair = new FilterOperandPair();

                string operandText = container.GetAttribute(FilterGroup.OperandAttribute);
                pair.Operand = (Operand) Enum.Parse(typeof(Operand), operandText);

                XmlElement root = container.FirstChild as XmlElement;
                FilterBase filter = FilterBase.FilterFromTag(root.Name);

                filter.Load(root);

                pair.Filter = filter;

                this.Add(pair);
            }
        }

        private void Clear()
        {
            m_list.Clear();
        }

        /// <summary>
        /// True only when the group has no pairs; a group holding only empty child groups is not
        /// empty.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                return m_list.Count == 0;
            }
        }
    }
}
