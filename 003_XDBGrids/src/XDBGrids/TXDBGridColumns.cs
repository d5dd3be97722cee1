/*
 * Keeps the columns of a grid together with the grid that owns them and a list of columns in sort
 * order. The collection is in default state when it is empty or its first column is not stored. In
 * default state the columns come from the dataset's fields; otherwise they are customized. Setting
 * State switches between the two by clearing the columns or rebuilding them. Saving and loading go
 * through a wrapper component that carries the columns and the grid's order fields to and from a
 * stream. The marker methods change title sort markers between BeginOrderUpdate and EndOrderUpdate
 * calls on the grid.
 */
namespace XDBGrids
{
  using System;
  using System.Runtime.InteropServices;
  using System.Runtime.CompilerServices;
  using System.ComponentModel;
  using Borland.Delphi;
  using Borland.Delphi.System;
  using Borland.Vcl;
  using System.Reflection;

  public partial class TXDBGridColumns : Borland.Vcl.Classes.TCollection
  {
    private const ushort fmOpenRead = 0;
    private const ushort fmCreate = 65535;
    internal TXCustomDBGrid FGrid;
    /// <summary>
    /// Holds columns in sort order; UpdateMarkers casts each entry to TXColumn and treats entry 0
    /// as the first sort column. Created in the constructor and freed in Destroy.
    /// </summary>
    internal Borland.Vcl.Classes.TList FOrder;
    /// <summary>
    /// Set at the end of Destroy so that a second call frees nothing twice.
    /// </summary>
    internal bool Disposed_;

    internal TXColumn GetColumn(int Index)
    {
      return base[Index] as TXColumn;
    }
    
    internal TXColumn InternalAdd()
    {
      // Columns added here have IsStored false, so if one is first in the collection GetState
      // reports csDefault.
      TXColumn result;
      result = Add();
      result.IsStored = false;
      return result;
    }
    
    internal void SetColumn(int Index, TXColumn Value)
    {
      // Copies Value's settings into the existing column through Assign; the stored object itself
      // is not replaced.
      this[Index].Assign(Value);
    }
    
    internal void SetState(TDBGridColumnsState NewState)
    {
      // Setting the current state again does nothing. csDefault only clears; any other state
      // rebuilds the columns from the dataset, and that rebuild clears them first.
      if (NewState != State)
        if (NewState == TDBGridColumnsState.csDefault)
          Clear();
        else
          RebuildColumns();
    }
    
    internal TDBGridColumnsState GetState()
    {
      TDBGridColumnsState result;
      // Only the first column decides the state, and an empty collection counts as csDefault.
      if (Count > 0 && this[0].IsStored)
        result = TDBGridColumnsState.csCustomized;
      else
        result = TDBGridColumnsState.csDefault;
      return result;
    }

    internal Borland.Vcl.Classes.TList Order
    {
      get
      {
        return FOrder;
      }
    }

    /// <summary>
    /// Lets the persistence machinery see the grid as the owner of this collection.
    /// </summary>
    protected override System.MarshalByRefObject GetOwner()
    {
      return FGrid;
    }

    /// <summary>
    /// A change of the whole collection (Item null) lays the grid out again; a change of one column
    /// repaints its grid column and passes its width on. Nothing happens while the grid loads.
    /// </summary>
    protected override void Update(Borland.Vcl.Classes.TCollectionItem Item)
    {
      if (FGrid == null || (Borland.Vcl.Classes.TComponentHelper.get_ComponentState(FGrid) & Borland.Vcl.Classes.TComponentState.csLoading) != 0)
        return;
      if (Item == null)
        FGrid.LayoutChanged();
      else
      {
        // Item.Index counts data columns; the grid's own column index can differ, so it is mapped
        // first. A column that maps past ColCount is not shown yet and is skipped.
        int Raw = FGrid.DataToRawColumn(Item.Index);
        if (Raw < FGrid.ColCount)
        {
          FGrid.InvalidateCol(Raw);
          FGrid.set_ColWidths(Raw, (Item as TXColumn).Width);
        }
      }
    }

    /// <summary>
    /// ColumnClass is the item type that base Add creates; Add casts what it makes to TXColumn.
    /// </summary>
    public TXDBGridColumns(TXCustomDBGrid Grid, [TAliasType(typeof(TXColumnClass))] TXColumn.MetaTXColumn ColumnClass) : base(ColumnClass)
    {
      FGrid = Grid;
      FOrder = new Borland.Vcl.Classes.TList();
    }
    
    public override void Destroy()
    {
      if (!Disposed_)
      {
        // The order list is freed before the base collection is destroyed, and it is set to null.
        FOrder.Free();
        FOrder = null;
        base.Destroy();
        Disposed_ = true;
      }
    }
    
    public TXColumn Add()
    {
      return base.Add() as TXColumn;
    }
    
    public void LoadFromFile([In] string Filename)
    {
      Borland.Vcl.Classes.TFileStream Stream = new Borland.Vcl.Classes.TFileStream(Filename, fmOpenRead);
      try {
        LoadFromStream(Stream);
      }
      finally {
        Stream.Free();
      }
    }
    
    public void LoadFromStream(Borland.Vcl.Classes.TStream S)
    {
      // The stream is read into a separate collection made by the grid, so this collection is
      // changed only once reading has succeeded. Assign then copies the result over.
      TXColumnsWrapper Wrapper = new TXColumnsWrapper(null);
      try
      {
        Wrapper.Columns = FGrid.CreateColumns();
        FGrid.BeginOrderUpdate();
        try
        {
          // Order is emptied before the read and again just before Assign, so the assignment
          // starts from an empty Order before the stored OrderFields are set on the grid.
          Order.Clear();
          S.ReadComponent(Wrapper);
          Order.Clear();
          Assign(Wrapper.Columns);
          FGrid.OrderFields = Wrapper.OrderFields;
        }
        finally
        {
          FGrid.EndOrderUpdate();
        }
      }
      finally
      {
        // The temporary collection belongs to this method and is freed here; the wrapper only
        // refers to it.
        Wrapper.Columns.Free();
        Wrapper.Free();
      }
    }
    
    public void RestoreDefaults()
    {
      // The batch leaves the base collection to report the changes when EndUpdate runs, not after
      // each column.
      BeginUpdate();
      try
      {
        for (int Index = 0; Index < Count; Index++)
          this[Index].RestoreDefaults();
      }
      finally
      {
        EndUpdate();
      }
    }
    
    public void RebuildColumns()
    {
      // Without a grid, data source or dataset there is nothing to build from, so the columns are
      // only cleared.
      if (FGrid != null && FGrid.DataSource != null && FGrid.DataSource.DataSet != null)
      {
        FGrid.BeginLayout();
        try
        {
          Clear();
          RecurseFields(this, FGrid.DataSource.DataSet.Fields, 0);
        }
        finally
        {
          FGrid.EndLayout();
        }
      }
      else
        Clear();
    }
    
    public void RemoveMarkers()
    {
      if (FGrid != null)
      {
        FGrid.BeginOrderUpdate();
        try
        {
          for (int Index = 0; Index < Count; Index++)
            this[Index].Title.Marker = TMarker.tmNone;
        }
        finally
        {
          FGrid.EndOrderUpdate();
        }
      }
    }
    
    public void SaveToFile([In] string Filename)
    {
      // fmCreate makes a new file or overwrites an existing one.
      Borland.Vcl.Classes.TStream Stream = new Borland.Vcl.Classes.TFileStream(Filename, fmCreate);
      try
      {
        SaveToStream(Stream);
      }
      finally
      {
        Stream.Free();
      }
    }
    
    public void SaveToStream(Borland.Vcl.Classes.TStream S)
    {
      TXColumnsWrapper Wrapper = new TXColumnsWrapper(null);
      try
      {
        // The wrapper points at this live collection rather than a copy, so only the wrapper is
        // freed afterwards.
        Wrapper.Columns = this;
        Wrapper.OrderFields = FGrid.OrderFields;
        S.WriteComponent(Wrapper);
      }
      finally
      {
        Wrapper.Free();
      }
    }

    public void UpdateMarkers()
    {
      if (FGrid != null)
      {
        FGrid.BeginOrderUpdate();
        try
        {
          int i;
          bool Descend;
          TXColumnTitle Title;
          // Descending markers are allowed unless dgMarkerAscendOnly is set.
          Descend = !((FGrid.Options & TXDBGridOptions.dgMarkerAscendOnly) != 0);
          if (((FGrid.Options & TXDBGridOptions.dgMarkerAutoSwitch) != 0) && Order.Count > 0)
          {
            // The title is read before RemoveMarkers clears every marker, so its old direction
            // still decides the index. For example, a descending first column with descending
            // allowed gets MarkerIndex 1; any other case gets 0.
            Title = (Order[0] as TXColumn).Title;
            Descend = Title.Marker == TMarker.tmDescend && Descend;
            RemoveMarkers();
            Title.MarkerIndex = Descend ? 1 : 0;
          }
          else
            if ((FGrid.Options & TXDBGridOptions.dgMarkerAutoToggle) != 0)
          {
            // Each sort position owns a pair of indexes from 2 upward. Position 0 ascending gives
            // 2. Position 1 descending, with descending allowed, gives 2 + 2 + 1 = 5.
            for (i = 0; i < Order.Count; i++)
            {
              Title = (Order[i] as TXColumn).Title;
              Title.MarkerIndex = 2 + 2 * i + (Title.Marker == TMarker.tmDescend && Descend ? 1 : 0);
            }
          }
          else
            if ((FGrid.Options & TXDBGridOptions.dgMarkerAscendOnly) != 0)
          {
            // Reached only when neither auto option is set: every ordered column is forced to an
            // ascending marker.
            for (i = 0; i < Order.Count; i++)
              (Order[i] as TXColumn).Title.Marker = TMarker.tmAscend;
          }
        }
        finally
        {
          FGrid.EndOrderUpdate();
        }
      }
    }

    [Browsable(false)]
    public TDBGridColumnsState State
    {
      get
      {
        return GetState();
      }
      set
      {
        SetState(value);
      }
    }

    [Browsable(false)]
    public TXCustomDBGrid Grid
    {
      get
      {
        return FGrid;
      }
    }

    [Browsable(false)]
    [IndexerName("Items")]
    public TXColumn this[int Index]
    {
      get
      {
        return GetColumn(Index);
      }
      set
      {
        SetColumn(Index, value);
      }
    }

    /// <summary>
    /// Adds one column per field, named by FullName, in field order. An ADT or array field is
    /// followed at once by the columns of its child fields, depth first, before the next sibling
    /// field.
    /// </summary>
    private static void RecurseFields([In] TXDBGridColumns Self, Borland.Vcl.Db.TFields Fields, int Depth)
    {
      Depth++;
      for (int Index = 0; Index < Fields.Count; Index++)
      {
        Self.Add().FieldName = Fields[Index].FullName;
        Borland.Vcl.Db.TFieldType DataType = Fields[Index].DataType;
        if (DataType == Borland.Vcl.Db.TFieldType.ftADT || DataType == Borland.Vcl.Db.TFieldType.ftArray)
          RecurseFields(Self, ((Borland.Vcl.Db.TObjectField)Fields[Index]).Fields, Depth);
      }
    }

    [ComVisible(false)]
    [CLSCompliant(false)]
    public partial class MetaTXDBGridColumns : Borland.Vcl.Classes.TCollection.MetaTCollection
    {
      public static new MetaTXDBGridColumns Instance;
      public MetaTXDBGridColumns() : base()
      {
        FInstanceTypeHandle = typeof(TXDBGridColumns).TypeHandle;
        FClassParent = Borland.Vcl.Classes.TCollection.MetaTCollection.Instance;
      }
      static MetaTXDBGridColumns()
      {
        // Creates the shared meta instance and then runs the collection class's own static
        // constructor.
        Instance = new TXDBGridColumns.MetaTXDBGridColumns();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TXDBGridColumns).TypeHandle);
      }
      public virtual object Create(TXCustomDBGrid Grid, [TAliasType(typeof(TXColumnClass))] TXColumn.MetaTXColumn ColumnClass)
      {
        return new TXDBGridColumns(Grid, ColumnClass);
      }
    }

    #region STATIC CONSTRUCTOR

    static TXDBGridColumns()
    {
      // Runs the unit's class constructor before this class is used.
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Unit).TypeHandle);
    }
      
    #endregion
  }
  
  /// <summary>
  /// The component that Columns.SaveToStream writes and LoadFromStream reads: the columns and the
  /// sort order, as its published properties.
  /// </summary>
  public class TXColumnsWrapper : Borland.Vcl.Classes.TComponent
  {
    /// <summary>
    /// Set to this collection by SaveToStream, and to a temporary collection that LoadFromStream
    /// frees itself.
    /// </summary>
    internal TXDBGridColumns FColumns;
    internal string FOrderFields;

    public TXColumnsWrapper(Component AOwner) : base(AOwner)
    {
    }

    public TXDBGridColumns Columns
    {
      get { return FColumns; }
      set { FColumns = value; }
    }

    public string OrderFields
    {
      get { return FOrderFields; }
      set { FOrderFields = value; }
    }
  }
}
