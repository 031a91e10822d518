/*
 * Shows a tree of filter groups as a flat virtual-mode grid, with one row per field filter and a
 * blank new-row line at the end. Setting FilterGroup rebuilds Rows by walking the tree depth
 * first. The grid pulls cell text through CellValueNeeded, and edits are written back through
 * CellValuePushed into the filter and operand slot that a row points at. The context menu deletes,
 * inserts, groups and ungroups filters. Each of these changes the tree first and then calls
 * UpdateRows, because Rows is only a snapshot and its stored indexes go stale after any insert or
 * remove.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace UlsGump
{
  public class FilterGridControl : UserControl
  {
    /// <summary>
    /// Pixels per nesting level; it sets both the row header width and each tree trunk's horizontal
    /// position.
    /// </summary>
    const int TreeNodeWidth = 16;
    /// <summary>
    /// Text shown for a filter whose Column is null; pushing this text back sets Column to null
    /// again.
    /// </summary>
    const string AllColumns = "[All]";

    FilterGroup m_filterGroup;
    List<FilterGridControlRow> m_rows;
    /// <summary>
    /// Deepest group level reached in the last rebuild; used to size the row header.
    /// </summary>
    int m_maxDepth;

    /// <summary>
    /// Filter prepared when the grid asks for a new row, kept until RowsAdded puts it into the
    /// group; null otherwise.
    /// </summary>
    FieldFilter m_newFilter;

    #region Properties

    int MaxDepth
    {
      get { return m_maxDepth; }
      set { m_maxDepth = value; }
    }

    List<FilterGridControlRow> Rows
    {
      get { return m_rows; }
      set { m_rows = value; }
    }

    public FilterGroup FilterGroup
    {
      get
      {
        return m_filterGroup;
      }

      set
      {
        // Assigning the same group again neither rebuilds rows nor drops a pending new filter.
        if (m_filterGroup == value)
          return;

        // A pending new-row filter is dropped so RowsAdded cannot add it to the newly assigned
        // group.
        m_newFilter = null;

        m_filterGroup = value;

        // Rows can only be added when there is a group to add them to; deleting goes through the
        // context menu, not the grid's own key handling.
        grid.AllowUserToAddRows = this.FilterGroup != null;
        grid.AllowUserToDeleteRows = false;
        UpdateControl();
      }
    }

    #endregion

    #region Methods

    void UpdateControl()
    {
      UpdateRows();
    }

    void UpdateRows()
    {
      if( this.FilterGroup == null )
      {
        // RowCount 0, together with AllowUserToAddRows being false, leaves the grid fully empty.
        grid.RowCount = 0;
        return;
      }

      Rows = new List<FilterGridControlRow>();
      MaxDepth = 0;

      RecurseFilters( m_filterGroup, 0 );

      // One extra row for the new-row line: three field filters give RowCount 4.
      grid.RowCount = Rows.Count + 1;
      // Example: filters nested two groups deep give MaxDepth 2 and a header (2 + 1) * 16 = 48
      // pixels wide, with room for a trunk at each level.
      grid.RowHeadersWidth = ( MaxDepth + 1 ) * TreeNodeWidth;
      grid.Refresh();
    }

    /// <summary>
    /// Appends one row for each field filter in group order and descends into subgroups at depth +
    /// 1, so the row order is the tree's depth-first order. An empty subgroup adds no row but still
    /// raises MaxDepth.
    /// </summary>
    void RecurseFilters( FilterGroup group, int depth )
    {
      if( depth > MaxDepth )
        MaxDepth = depth;

      for (int i = 0; i < group.Count; i++ )
      {
        FilterOperandPair filterOperandPair = group[i];
        FilterBase f = filterOperandPair.Filter;

        FilterGroup childFilterGroup = f as FilterGroup;
        FieldFilter fieldFilter = f as FieldFilter;

        if( fieldFilter != null )
        {
          FilterGridControlRow row = new FilterGridControlRow();

          row.Depth = depth;
          row.Filter = fieldFilter;
          row.OperandGroup = group;
          row.OperandIndex = i;
          // Index equals the row's position in Rows, which is also its grid row index.
          row.Index = Rows.Count;

          Rows.Add( row );
        }
        else
        {
          if( this.FilterGroup != null )
            RecurseFilters( childFilterGroup, depth + 1 );
        }
      }
    }

    #region Constructor

    public FilterGridControl()
    {
      InitializeComponent();
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// In virtual mode the grid asks for every visible cell here, so displayed values always come
    /// from Rows and the filters.
    /// </summary>
    private void grid_CellValueNeeded( object sender, DataGridViewCellValueEventArgs e )
    {
      if( this.FilterGroup == null )
        return;

      // This value is also used for new row! (but only the string operation part)
      if( e.RowIndex >= Rows.Count )
      {
        // On the new-row line columns 0 to 2 are blank and column 3 shows And, the operand a new
        // filter is added with.
        switch( e.ColumnIndex )
        {
          case 0:
          case 1:
          case 2:
            e.Value = "";
            break;

          case 3:
            e.Value = Operand.And;
            break;

          default:
            e.Value = "";
            break;
        }
        return;
      }

      FilterGridControlRow gridRow = Rows[e.RowIndex];

      switch( e.ColumnIndex )
      {
        case 0:
          e.Value = gridRow.Filter.Column == null ? 
            AllColumns : Utils.GetColumnName( gridRow.Filter.Column );

          break;

        case 1:
          // The factory object itself is the value, matching the factory objects that the Load
          // handler put into operationColumn's items.
          e.Value = gridRow.Filter.FilterOperation.Factory;
          break;

        case 2:
          e.Value = gridRow.Filter.FilterText;
          break;

        case 3:
          // Read through the row's group and index, so it shows the operand stored in the tree.
          e.Value = gridRow.Operand;
          break;

        default:
          e.Value = "";
          break;
      }
    }

    private void grid_CellValuePushed( object sender, DataGridViewCellValueEventArgs e )
    {
      int dgvIndex = e.RowIndex;
      // Mono raises no NewRowNeeded and adds the next new row itself after this push, so a value
      // typed into the new row adds its filter here and only the row list is rebuilt.
      if( dgvIndex == Rows.Count && m_newFilter == null )
      {
        this.FilterGroup.Add( CreateNewFieldFilter(), Operand.And );
        Rows.Clear();
        RecurseFilters( m_filterGroup, 0 );
      }
      if( dgvIndex < 0 || dgvIndex >= Rows.Count ) // We can't reach + 1 here
        return;

      FilterGridControlRow row = Rows[dgvIndex];
      // A combo column may push its item itself (Mono pushes the Operand of the And/Or column), so
      // every value is read as its text.
      string val = Convert.ToString( e.Value );

      switch( e.ColumnIndex )
      {
        case 0: // Column
          if( val == AllColumns )
            row.Filter.Column = null;
          else
            row.Filter.Column = Program.Gumplication.Columns.GetColumnByName( val );
          break;

        case 1: // Operation factory
          // The pushed text is the key into FilterOperationFactoryCollection.
          FilterOperationFactory factory = 
            Program.Gumplication.FilterOperationFactoryCollection[val];
          row.Filter.SetOperationFromFactory( factory );
          break;

        case 2: // Filter text
          row.Filter.FilterText = val;
          row.Filter.SetOperationFromFactory();
          break;

        case 3: // Operand
          // Parsing ignores case, so "and", "And" and an Operand item pushed as-is all give the
          // same value.
          row.Operand = (Operand)Enum.Parse( typeof( Operand ), val, true );
          break;
      }
    }

    /// <summary>
    /// An empty handler is subscribed so the grid does not show its default error dialog, for
    /// example when a cell value is missing from a combo's items.
    /// </summary>
    private void grid_DataError( object sender, DataGridViewDataErrorEventArgs e )
    {
    }

    /// <summary>
    /// Fills the three combo lists when the control loads; the Field texts and operand items are
    /// what CellValuePushed later parses back.
    /// </summary>
    private void FilterGridControl_Load( object sender, EventArgs e )
    {
      fieldColumn.Items.Add( AllColumns );
      foreach( Column.UlsColumn col in Program.Gumplication.Columns )
        fieldColumn.Items.Add( col.Name );

      foreach( FilterOperationFactory factory in Program.Gumplication.FilterOperationFactoryCollection )
        operationColumn.Items.Add( factory );

      operandColumn.Items.AddRange( new object[] { Operand.And, Operand.Or } );
    }

    /// <summary>
    /// Reports whether filter is the first and/or last item of its parent group; with no parent
    /// group both are true. Example: the only item of a group gives both true.
    /// </summary>
    static void OnEdgeOfParent( FilterBase filter, out bool edgeTop, out bool edgeBottom )
    {
      edgeTop = true;
      edgeBottom = true;

      FilterGroup group = filter.Parent as FilterGroup;
      if( group == null )
        return;

      int index = group.IndexOf( filter );

      edgeTop = index == 0;
      edgeBottom = index == group.Count - 1;
    }

    /// <summary>
    /// Draws tree lines in the row header (column -1) of filter rows, moving from the row's filter
    /// up one parent per level. Level i puts its trunk (Depth - i) * 16 pixels from the header's
    /// left: Depth 2 gives trunks at 32 and then 16.
    /// </summary>
    private void grid_CellPainting( object sender, DataGridViewCellPaintingEventArgs e )
    {
      if( this.FilterGroup == null )
        return;

      if( e.RowIndex >= 0 && e.RowIndex < Rows.Count && e.ColumnIndex == -1 )
      {
        // Handled suppresses the default header painting, so the background is painted here,
        // selected or not.
        e.Handled = true;
        e.PaintBackground( e.CellBounds, grid.Rows[e.RowIndex].Selected );

        FilterGridControlRow row = Rows[e.RowIndex];

        // Top-level rows get no lines.
        if( row.Depth == 0 )
          return;

        FilterBase filter = row.Filter;
        bool childBottom = true; // True if considering the bottom branch
        bool childTop = true; // True if considering the top branch

        for( int i = 0; i < row.Depth; i++ )
        {
          // On the edge of the filter's parent
          bool edgeTop, edgeBottom;
          OnEdgeOfParent( filter, out edgeTop, out edgeBottom );

          // Each flag stays true only while every level walked so far sits on the matching edge of
          // its parent: childTop on the bottom edge, childBottom on the top. A horizontal branch
          // is drawn at a level only while one of them holds.
          childTop &= edgeBottom; // If we're on the edge of the child and on the edge of the bottom row,
          // then we need to draw until bottom of cell.
          childBottom &= edgeTop;

          int cellExtendTop = e.CellBounds.Top;
          int cellExtendBottom = e.CellBounds.Bottom;
          int cellExtendLeft = e.CellBounds.Left + ( row.Depth - i ) * TreeNodeWidth;

          if( childBottom || childTop )
          {
            // Draw extender
            int pos = cellExtendTop + e.CellBounds.Height / 2;

            // The branch runs from the trunk to the header's right edge at mid height. A top-edge
            // item's trunk then starts at mid-cell and runs down; any other item's trunk runs from
            // the top down to mid-cell.
            e.Graphics.DrawLine( Pens.Black, cellExtendLeft, pos, e.CellBounds.Right, pos );

            // Make sure we don't draw the corner when we want to extend it further up/down
            if( edgeTop )
              cellExtendTop = pos;
            else
              cellExtendBottom = pos;
          }

          // Draw trunk
          e.Graphics.DrawLine( Pens.Black, cellExtendLeft, cellExtendTop, cellExtendLeft, cellExtendBottom );
          // Moves up one level for the next trunk, which is further left.
          filter = filter.Parent;
        }
      }
    }

    /// <summary>
    /// Acts only when the selection folds to exactly one filter. That filter, taken as a group, is
    /// removed from its parent, and its items are inserted at its old index in order, each keeping
    /// its own operand pair.
    /// </summary>
    private void ungroupToolStripMenuItem_Click( object sender, EventArgs e )
    {
      if( grid.SelectedRows.Count < 2 )
        return;

      FilterBase[] filter = GetSelectedFilterArray();
      FilterBase[] folded = this.FilterGroup.Fold( filter );

      if( folded.Length != 1 )
        return; // Not supported at the moment

      SortFilterArray( folded );

      FilterGroup grp = folded[0].Parent as FilterGroup;

      FilterGroup childGroup = folded[0] as FilterGroup;
      int index = grp.IndexOf( childGroup );
      grp.Remove( childGroup );

      foreach( FilterOperandPair filt in childGroup )
      {
        grp.Insert( index, filt );
        // The index advances so the items keep their original order.
        index++;
      }

      UpdateRows();
    }

    /// <summary>
    /// Yields the row objects of the selected grid rows in SelectedRows order, skipping the new-row
    /// line.
    /// </summary>
    IEnumerable<FilterGridControlRow> GetSelectedRows()
    {
      foreach( DataGridViewRow r in grid.SelectedRows )
      {
        int dgvIndex = r.Index;

        if( dgvIndex >= 0 && dgvIndex < Rows.Count ) // New row is also selected
        {
          yield return Rows[r.Index];
        }
      }
    }

    /// <summary>
    /// Returns null for the new-row line, and callers check for that.
    /// </summary>
    FilterGridControlRow GetSelectedRow( int index )
    {
      DataGridViewRow row = grid.SelectedRows[index];

      int dgvIndex = row.Index;

      if( dgvIndex < 0 || dgvIndex >= Rows.Count ) // New row is also selected
        return null; // Not supported at the moment

      return Rows[dgvIndex];
    }

    /// <summary>
    /// Sets each menu item's Enabled state from the current selection just before the menu shows.
    /// Group and Ungroup exclude each other. Group needs more than one selected row, folding to at
    /// least two filters that share one parent group. Insert needs exactly one selected filter row.
    /// </summary>
    private void contextMenu_Opening( object sender, CancelEventArgs e )
    {
      ungroupToolStripMenuItem.Enabled = UngroupEnabled();

      bool groupEnabled = !ungroupToolStripMenuItem.Enabled && grid.SelectedRows.Count > 1;

      if( groupEnabled )
      {
        // Compare parents
        FilterBase[] filter = GetSelectedFilterArray();
        FilterBase[] folded = this.FilterGroup.Fold( filter );

        FilterGroup p = null;
        if( folded.Length > 1 )
        {
          FilterBase parent = null;
          foreach( FilterBase f in folded )
          {
            if( parent == null )
              parent = f.Parent;
            else if( parent != f.Parent )
            {
              // Differing parents disable Group, because the new group is built inside a single
              // parent.
              parent = null;
              break;
            }
          }

          p = parent as FilterGroup;
        }

        groupEnabled = p != null;
      }

      groupToolStripMenuItem.Enabled = groupEnabled;
      deleteRowsToolStripMenuItem.Enabled = grid.SelectedRows.Count > 0;
      insertRowToolStripMenuItem.Enabled = grid.SelectedRows.Count == 1 && GetSelectedRow( 0 ) != null;
    }

    /// <summary>
    /// One slot per selected grid row; the new-row line leaves its slot null, so Fold can receive
    /// nulls.
    /// </summary>
    FilterBase[] GetSelectedFilterArray()
    {
      FilterBase[] filter = new FilterBase[grid.SelectedRows.Count];
      for( int i = 0; i < filter.Length; i++ )
      {
        if( GetSelectedRow( i ) != null )
          filter[i] = GetSelectedRow( i ).Filter;
      }
      return filter;
    }

    /// <summary>
    /// Ungroup is offered only when the selection folds to one filter that is not the root group
    /// itself.
    /// </summary>
    bool UngroupEnabled()
    {
      bool enabled = false;
      if( grid.SelectedRows.Count > 0 )
      {
        // Check if the filters all belong in a group
        FilterBase[] filter = GetSelectedFilterArray();
        FilterBase[] folded = this.FilterGroup.Fold( filter );
        if( folded.Length == 1 && folded[0] != this.FilterGroup )
          enabled = true;
      }
      return enabled;
    }

    /// <summary>
    /// Orders filters by their index in their shared parent group; the comparison throws
    /// InvalidOperationException for filters with different parents or with a parent that is not a
    /// FilterGroup.
    /// </summary>
    void SortFilterArray( FilterBase[] filter )
    {
      Comparison<FilterBase> sorter = new Comparison<FilterBase>(
        delegate( FilterBase x, FilterBase y )
        {
          if( x.Parent != y.Parent )
            throw new InvalidOperationException( "Cannot compare FilterBases of two different groups." );

          FilterGroup group = x.Parent as FilterGroup;

          if( group == null )
            throw new InvalidOperationException( "Compared filterBases need to belong to a group." );

          return group.IndexOf( x ).CompareTo( group.IndexOf( y ) );
        } );

      Array.Sort( filter, sorter );
    }

    /// <summary>
    /// Moves the folded filters, in parent order, into a new group placed at the first one's old
    /// index; each keeps its operand inside the new group, and the new group joins with And.
    /// Example: selecting b and c in [a, b, c, d] gives [a, (b, c), d].
    /// </summary>
    private void groupToolStripMenuItem_Click( object sender, EventArgs e )
    {
      if( grid.SelectedRows.Count < 2 )
        return;

      FilterBase[] filter = GetSelectedFilterArray();
      FilterBase[] folded = this.FilterGroup.Fold( filter );

      if( folded.Length < 2 )
        return; // Not supported at the moment

      // Sorting first makes index the earliest item's position, and removing that item and later
      // ones does not shift it.
      SortFilterArray( folded );

      FilterGroup grp = new FilterGroup();

      FilterGroup parent = folded[0].Parent as FilterGroup;
      int index = parent.IndexOf( folded[0] );

      foreach( FilterBase filt in folded )
      {
        // The operand is read before Remove, while the filter is still in the parent.
        Operand operand = parent.OperandForFilter( filt );
        parent.Remove( filt );
        grp.Add( filt, operand );
      }

      parent.Insert( index, grp, Operand.And );

      UpdateRows();
    }

    /// <summary>
    /// When the Field cell of a filter row is edited to the Time column and the text is empty, the
    /// Value cell gets today's date at midnight in month/day/year form. In virtual mode that
    /// assignment is pushed back through CellValuePushed into the filter text.
    /// </summary>
    private void grid_CellEndEdit( object sender, DataGridViewCellEventArgs e )
    {
      if( e.ColumnIndex == 0 )
      {
        // Selected a column

        if( Rows.Count > 0 && Rows.Count > e.RowIndex )
        {
          FilterGridControlRow gridRow = Rows[e.RowIndex];

          // Make the filter 'today' if time
          if( gridRow.Filter.Column != null &&
            "Time" == gridRow.Filter.Column.Name && String.IsNullOrEmpty( gridRow.Filter.FilterText ) )
          {
            grid.Rows[e.RowIndex].Cells[2].Value = DateTime.Today.ToString( "MM/dd/yyyy HH:mm:ss.ff" );
          }
        }
      }
    }

    private void grid_NewRowNeeded( object sender, DataGridViewRowEventArgs e )
    {
      // The filter waits in m_newFilter until RowsAdded adds it to the root group.
      m_newFilter = CreateNewFieldFilter();
    }

    /// <summary>
    /// A blank filter: no column, empty text, and an operation built with empty text from the
    /// default factory for no column.
    /// </summary>
    static FieldFilter CreateNewFieldFilter()
    {
      return new FieldFilter()
      {
        FilterOperation = Program.Gumplication.FilterOperationFactoryCollection
            .GetDefaultForColumn( null ).CreateFilterOperation( "" ),
        Column = null,
        FilterText = "",
      };
    }

    private void grid_RowsAdded( object sender, DataGridViewRowsAddedEventArgs e )
    {
      if( m_newFilter != null ) // The only way the new row could have been added
      {
        // m_newFilter is cleared before UpdateRows, because setting RowCount there raises
        // RowsAdded again and would otherwise add the filter twice.
        this.FilterGroup.Add( m_newFilter, Operand.And );
        m_newFilter = null;
        UpdateRows();
      }
    }

    private void deleteRowsToolStripMenuItem_Click( object sender, EventArgs e )
    {
      // Removal is by filter reference, so the stale Rows snapshot cannot point a later removal at
      // the wrong filter.
      foreach( FilterGridControlRow row in GetSelectedRows() )
      {
        FilterGroup group = row.Filter.Parent as FilterGroup;
        
        if (group != null)
          group.Remove( row.Filter );
      }

      this.FilterGroup.CollapseIfNeeded( false );
      UpdateRows();
    }

    private void insertRowToolStripMenuItem_Click( object sender, EventArgs e )
    {
      FilterGroup group = null;
      
      // Grid row 0 always targets the root group; any other row targets the selected filter's own
      // parent.
      int rowIndex = grid.SelectedRows[0].Index;
      if( rowIndex == 0 )
        group = this.FilterGroup;
      else
        group = ( GetSelectedRow( 0 ).Filter.Parent as FilterGroup );

      if( group == null )
        return;

      // The new filter is inserted before the selected filter, inside that filter's group; on the
      // first row whose filter lies in a subgroup, before the root's first item.
      rowIndex = Math.Max( 0, group.IndexOf( GetSelectedRow( 0 ).Filter ) );
      group.Insert( rowIndex, CreateNewFieldFilter(), Operand.And );
      UpdateRows();
    }

    // Drops down a combobox-cell of a filter row once the user enters it. Mono enters the first
    // cell before the lists are filled and the grid has the focus, selects no item of a list that
    // does not hold strings, and pushes the editing value on leaving, so the row's own value is
    // selected and the new row is left alone.
    private void grid_CellEnter( object sender, DataGridViewCellEventArgs e )
    {
      DataGridView dgv = sender as DataGridView;
      // BeginEdit is part of the condition, so the editing control is only cast and used after an
      // edit has actually started.
      if( dgv != null && dgv.Focused && !dgv.Rows[e.RowIndex].IsNewRow &&
        dgv.Columns[e.ColumnIndex] is DataGridViewComboBoxColumn && dgv.BeginEdit( false ) )
      {
        ComboBox combo = (ComboBox)dgv.EditingControl;
        combo.SelectedItem = dgv.CurrentCell.Value;
        combo.DroppedDown = true;
      }
    }

    #endregion

    #endregion

    #region Disposable pattern

    /// <summary>
    /// Disposes the designer container, which owns the context menu, and then the base control.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing && (components != null) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #endregion

    #region Designer code

    /// <summary>
    /// The column order added here sets the indexes 0 to 3 that the cell handlers switch on;
    /// VirtualMode and every grid, menu and Load handler are wired here.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.grid = new System.Windows.Forms.DataGridView();
      this.fieldColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this.operationColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this.valueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.operandColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this.contextMenu = new System.Windows.Forms.ContextMenuStrip( this.components );
      this.deleteRowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.ungroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.groupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.insertRowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      ( (System.ComponentModel.ISupportInitialize)( this.grid ) ).BeginInit();
      this.contextMenu.SuspendLayout();
      this.SuspendLayout();
      // 
      // grid
      // 
      this.grid.AllowUserToResizeRows = false;
      this.grid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
      this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.grid.Columns.AddRange( new System.Windows.Forms.DataGridViewColumn[] {
            this.fieldColumn,
            this.operationColumn,
            this.valueColumn,
            this.operandColumn} );
      this.grid.ContextMenuStrip = this.contextMenu;
      this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.grid.Location = new System.Drawing.Point( 0, 0 );
      this.grid.Name = "grid";
      this.grid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
      this.grid.Size = new System.Drawing.Size( 500, 253 );
      this.grid.TabIndex = 0;
      this.grid.VirtualMode = true;
      this.grid.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler( this.grid_CellValueNeeded );
      this.grid.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler( this.grid_CellPainting );
      this.grid.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler( this.grid_RowsAdded );
      this.grid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler( this.grid_CellEndEdit );
      this.grid.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler( this.grid_DataError );
      this.grid.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler( this.grid_CellValuePushed );
      this.grid.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler( this.grid_CellEnter );
      this.grid.NewRowNeeded += new System.Windows.Forms.DataGridViewRowEventHandler( this.grid_NewRowNeeded );
      // 
      // fieldColumn
      // 
      this.fieldColumn.HeaderText = "Field";
      this.fieldColumn.Name = "fieldColumn";
      // 
      // operationColumn
      // 
      this.operationColumn.HeaderText = "Operation";
      this.operationColumn.Name = "operationColumn";
      // 
      // valueColumn
      // 
      this.valueColumn.HeaderText = "Value";
      this.valueColumn.Name = "valueColumn";
      // 
      // operandColumn
      // 
      this.operandColumn.HeaderText = "And/Or";
      this.operandColumn.Name = "operandColumn";
      // 
      // contextMenu
      // 
      this.contextMenu.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.deleteRowsToolStripMenuItem,
            this.insertRowToolStripMenuItem,
            this.toolStripSeparator1,
            this.ungroupToolStripMenuItem,
            this.groupToolStripMenuItem} );
      this.contextMenu.Name = "contextMenu";
      this.contextMenu.Size = new System.Drawing.Size( 153, 120 );
      this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler( this.contextMenu_Opening );
      // 
      // deleteRowsToolStripMenuItem
      // 
      this.deleteRowsToolStripMenuItem.Name = "deleteRowsToolStripMenuItem";
      this.deleteRowsToolStripMenuItem.Size = new System.Drawing.Size( 152, 22 );
      this.deleteRowsToolStripMenuItem.Text = "&Delete Rows";
      this.deleteRowsToolStripMenuItem.Click += new System.EventHandler( this.deleteRowsToolStripMenuItem_Click );
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size( 149, 6 );
      // 
      // ungroupToolStripMenuItem
      // 
      this.ungroupToolStripMenuItem.Name = "ungroupToolStripMenuItem";
      this.ungroupToolStripMenuItem.Size = new System.Drawing.Size( 152, 22 );
      this.ungroupToolStripMenuItem.Text = "&Ungroup";
      this.ungroupToolStripMenuItem.Click += new System.EventHandler( this.ungroupToolStripMenuItem_Click );
      // 
      // groupToolStripMenuItem
      // 
      this.groupToolStripMenuItem.Name = "groupToolStripMenuItem";
      this.groupToolStripMenuItem.Size = new System.Drawing.Size( 152, 22 );
      this.groupToolStripMenuItem.Text = "&Group";
      this.groupToolStripMenuItem.Click += new System.EventHandler( this.groupToolStripMenuItem_Click );
      // 
      // insertRowToolStripMenuItem
      // 
      this.insertRowToolStripMenuItem.Name = "insertRowToolStripMenuItem";
      this.insertRowToolStripMenuItem.Size = new System.Drawing.Size( 152, 22 );
      this.insertRowToolStripMenuItem.Text = "&Insert Row";
      this.insertRowToolStripMenuItem.Click += new System.EventHandler( this.insertRowToolStripMenuItem_Click );
      // 
      // FilterGridControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add( this.grid );
      this.Name = "FilterGridControl";
      this.Size = new System.Drawing.Size( 500, 253 );
      this.Load += new System.EventHandler( this.FilterGridControl_Load );
      ( (System.ComponentModel.ISupportInitialize)( this.grid ) ).EndInit();
      this.contextMenu.ResumeLayout( false );
      this.ResumeLayout( false );

    }

    #endregion

    private DataGridView grid;
    private DataGridViewComboBoxColumn fieldColumn;
    private DataGridViewComboBoxColumn operationColumn;
    private DataGridViewTextBoxColumn valueColumn;
    private DataGridViewComboBoxColumn operandColumn;
    private ContextMenuStrip contextMenu;
    private ToolStripMenuItem ungroupToolStripMenuItem;
    private ToolStripMenuItem groupToolStripMenuItem;
    private ToolStripMenuItem deleteRowsToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripMenuItem insertRowToolStripMenuItem;

    IContainer components;
  }

  /// <summary>
  /// Snapshot of one field filter's place in the tree: its depth for painting and the group and
  /// index holding its operand pair; UpdateRows creates these rows anew each time.
  /// </summary>
  class FilterGridControlRow
  {
    FieldFilter m_filter;
    int m_depth;
    FilterGroup m_operandGroup;
    int m_operandIndex;

    int m_index; // This is not just a list index. The internal order is the same as the DataGridView.

    public int Index
    {
      get { return m_index; }
      set { m_index = value; }
    }

    /// <summary>
    /// The setter reads the pair, changes its operand and assigns it back to the same group slot;
    /// after a tree change, a stale OperandIndex would hit another filter's operand.
    /// </summary>
    public Operand Operand
    {
      get { return OperandGroup[OperandIndex].Operand; }

      set
      {
        FilterOperandPair pair = OperandGroup[OperandIndex];

        pair.Operand = value;
        OperandGroup[OperandIndex] = pair;
      }
    }

    public int OperandIndex
    {
      get { return m_operandIndex; }
      set { m_operandIndex = value; }
    }

    public FilterGroup OperandGroup
    {
      get { return m_operandGroup; }
      set { m_operandGroup = value; }
    }


    public int Depth
    {
      get { return m_depth; }
      set { m_depth = value; }
    }

    public FieldFilter Filter
    {
      get { return m_filter; }
      set { m_filter = value; }
    }
  }
}
