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
    internal Borland.Vcl.Classes.TList FOrder;
    internal bool Disposed_;

    internal TXColumn GetColumn(int Index)
    {
      return base[Index] as TXColumn;
    }
    
    internal TXColumn InternalAdd()
    {
      TXColumn result;
      result = Add();
      result.IsStored = false;
      return result;
    }
    
    internal void SetColumn(int Index, TXColumn Value)
    {
      this[Index].Assign(Value);
    }
    
    internal void SetState(TDBGridColumnsState NewState)
    {
      if (NewState != State)
        if (NewState == TDBGridColumnsState.csDefault)
          Clear();
        else
          RebuildColumns();
    }
    
    internal TDBGridColumnsState GetState()
    {
      TDBGridColumnsState result;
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
        int Raw = FGrid.DataToRawColumn(Item.Index);
        if (Raw < FGrid.ColCount)
        {
          FGrid.InvalidateCol(Raw);
          FGrid.set_ColWidths(Raw, (Item as TXColumn).Width);
        }
      }
    }

    public TXDBGridColumns(TXCustomDBGrid Grid, [TAliasType(typeof(TXColumnClass))] TXColumn.MetaTXColumn ColumnClass) : base((Borland.Vcl.Classes.TCollectionItem.MetaTCollectionItem)ColumnClass)
    {
      FGrid = Grid;
      FOrder = new Borland.Vcl.Classes.TList();
    }
    
    public override void Destroy()
    {
      if (!Disposed_)
      {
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
      TXColumnsWrapper Wrapper = new TXColumnsWrapper(null);
      try
      {
        Wrapper.Columns = FGrid.CreateColumns();
        FGrid.BeginOrderUpdate();
        try
        {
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
        Wrapper.Columns.Free();
        Wrapper.Free();
      }
    }
    
    public void RestoreDefaults()
    {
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
          Descend = !((FGrid.Options & TXDBGridOptions.dgMarkerAscendOnly) != (TXDBGridOptions)0);
          if (((FGrid.Options & TXDBGridOptions.dgMarkerAutoSwitch) != (TXDBGridOptions)0) && Order.Count > 0)
          {
            Title = (Order[0] as TXColumn).Title;
            Descend = Title.Marker == TMarker.tmDescend && Descend;
            RemoveMarkers();
            Title.MarkerIndex = (sbyte)(Descend ? 1 : 0);
          }
          else
            if ((FGrid.Options & TXDBGridOptions.dgMarkerAutoToggle) != (TXDBGridOptions)0)
          {
            for (i = 0; i < Order.Count; i++)
            {
              Title = (Order[i] as TXColumn).Title;
              Title.MarkerIndex = (sbyte)(2 + 2 * i + (Title.Marker == TMarker.tmDescend && Descend ? 1 : 0));
            }
          }
          else
            if ((FGrid.Options & TXDBGridOptions.dgMarkerAscendOnly) != (TXDBGridOptions)0)
          {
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

  public partial class TXScrollProp : System.MarshalByRefObject, Borland.Vcl.Classes.IPersistentMethods
  {
    private const int clBtnHighlight = -16777196;
    internal TXCustomDBGrid FGrid;
    internal Borland.Vcl.StdCtrls.TScrollStyle FAutoHidden;
    internal Borland.Vcl.Graphics.TColor FColor;
    internal bool FParentColor;
    internal bool FParentStyle;
    internal Borland.Vcl.Forms.TScrollBarStyle FStyle;
    internal Borland.Vcl.StdCtrls.TScrollStyle FThumbBar;
    internal bool FWinXPMode;

    internal bool IsStyleStored()
    {
      return !FParentStyle;
    }
    
    internal void SetAutoHidden(Borland.Vcl.StdCtrls.TScrollStyle Value)
    {
      if (Value != FAutoHidden)
      {
        FAutoHidden = Value;
        Grid.UpdateScrollBar();
        Grid.UpdateHorzFlatSB();
      }
    }
    
    internal void SetColor(Borland.Vcl.Graphics.TColor Value)
    {
      if (Value != FColor)
      {
        FColor = Value;
        FParentColor = false;
        UpdateFlatSB();
      }
    }
    
    internal void SetParentColor(bool Value)
    {
      if (Value != FParentColor)
      {
        FParentColor = Value;
        if (Value && FColor != (Borland.Vcl.Graphics.TColor)clBtnHighlight)
        {
          FColor = (Borland.Vcl.Graphics.TColor)clBtnHighlight;
          UpdateFlatSB();
        }
      }
    }
    
    internal void SetParentStyle(bool Value)
    {
      if (Value != FParentStyle)
      {
        FParentStyle = Value;
        if (Value)
          AdjustStyle();
      }
    }
    
    internal void SetStyle(Borland.Vcl.Forms.TScrollBarStyle Value)
    {
      if (Value != FStyle)
      {
        FStyle = Value;
        FParentStyle = false;
        UpdateFlatSB();
      }
    }
    
    internal void SetThumbBar(Borland.Vcl.StdCtrls.TScrollStyle Value)
    {
      if (Value != FThumbBar)
      {
        FThumbBar = Value;
        Grid.UpdateScrollBar();
        Grid.UpdateHorzFlatSB();
      }
    }
    
    internal void SetWinXPMode(bool Value)
    {
      if (Value != FWinXPMode)
      {
        FWinXPMode = Value;
        if (!Grid.UseRightToLeftScrollBar())
          Grid.RecreateWnd();
      }
    }

    protected internal void AdjustStyle()
    {
      Borland.Vcl.Forms.TScrollBarStyle AStyle;
      AStyle = b.DefaultStyle[(int)Grid.FFixedStyle];
      if (AStyle != FStyle)
      {
        FStyle = AStyle;
        UpdateFlatSB();
      }
    }
    
    protected internal void ChangeFlatSB(Borland.Vcl.Controls.TWinControl Control)
    {
      if (Control != null && Control.HandleAllocated() && Grid.FlatSBMode)
      {
        Borland.Vcl.FlatSB.Unit.FlatSB_SetScrollProp(Control.Handle, 128, Borland.Vcl.Graphics.Unit.ColorToRGB(Color), true);
        Borland.Vcl.FlatSB.Unit.FlatSB_SetScrollProp(Control.Handle, 64, Borland.Vcl.Graphics.Unit.ColorToRGB(Color), true);
        Borland.Vcl.FlatSB.Unit.FlatSB_SetScrollProp(Control.Handle, 512, c.Styles[(int)Style], true);
        Borland.Vcl.FlatSB.Unit.FlatSB_SetScrollProp(Control.Handle, 256, c.Styles[(int)Style], true);
      }
    }
    
    protected internal virtual void UpdateFlatSB()
    {
      ChangeFlatSB(Grid);
      if (Grid.InplaceEditor != null)
        (Grid.InplaceEditor as TXDBGridInplaceEdit).UpdateFlatSB();
    }
    
    public TXScrollProp(TXCustomDBGrid AGrid)
    {
      Borland.Vcl.Classes.TPersistentHelper.Create(this);
      FGrid = AGrid;
      FAutoHidden = Borland.Vcl.StdCtrls.TScrollStyle.ssHorizontal;
      FColor = (Borland.Vcl.Graphics.TColor)clBtnHighlight;
      FParentColor = true;
      FParentStyle = true;
      FStyle = Borland.Vcl.Forms.TScrollBarStyle.ssRegular;
      FThumbBar = Borland.Vcl.StdCtrls.TScrollStyle.ssBoth;
      FWinXPMode = false;
    }

    [Browsable(false)]
    public TXCustomDBGrid Grid
    {
      get
      {
        return FGrid;
      }
    }

    [DefaultValue(Borland.Vcl.StdCtrls.TScrollStyle.ssHorizontal)]
    [Browsable(true)]
    public Borland.Vcl.StdCtrls.TScrollStyle AutoHidden
    {
      get
      {
        return FAutoHidden;
      }
      set
      {
        SetAutoHidden(value);
      }
    }

    [DefaultValue(clBtnHighlight)]
    [Browsable(true)]
    public Borland.Vcl.Graphics.TColor Color
    {
      get
      {
        return FColor;
      }
      set
      {
        SetColor(value);
      }
    }

    [Browsable(true)]
    [DefaultValue(true)]
    public bool ParentColor
    {
      get
      {
        return FParentColor;
      }
      set
      {
        SetParentColor(value);
      }
    }

    [Browsable(true)]
    [DefaultValue(true)]
    public bool ParentStyle
    {
      get
      {
        return FParentStyle;
      }
      set
      {
        SetParentStyle(value);
      }
    }

    public Borland.Vcl.Forms.TScrollBarStyle Style
    {
      get
      {
        return FStyle;
      }
      set
      {
        SetStyle(value);
      }
    }
              
    public bool stored_Style()
    {
      return IsStyleStored();
    }

    [Browsable(true)]
    [DefaultValue(Borland.Vcl.StdCtrls.TScrollStyle.ssBoth)]
    public Borland.Vcl.StdCtrls.TScrollStyle ThumbBar
    {
      get
      {
        return FThumbBar;
      }
      set
      {
        SetThumbBar(value);
      }
    }

    [DefaultValue(false)]
    [Browsable(true)]
    public bool WinXPMode
    {
      get
      {
        return FWinXPMode;
      }
      set
      {
        SetWinXPMode(value);
      }
    }

    protected internal virtual void AssignTo(System.MarshalByRefObject Dest)
    {
      Borland.Vcl.Classes.TPersistentHelper.AssignTo(this, Dest);
    }
               
    void Borland.Vcl.Classes.IPersistentMethods.AssignTo(System.MarshalByRefObject Dest)
    {
      this.AssignTo(Dest);
    }
    
    protected internal virtual void DefineProperties(Borland.Vcl.Classes.TFiler Filer)
    {
      Borland.Vcl.Classes.TPersistentHelper.DefineProperties(this, Filer);
    }
               
    void Borland.Vcl.Classes.IPersistentMethods.DefineProperties(Borland.Vcl.Classes.TFiler Filer)
    {
      this.DefineProperties(Filer);
    }
    
    protected internal virtual System.MarshalByRefObject GetOwner()
    {
      return Borland.Vcl.Classes.TPersistentHelper.GetOwner(this);
    }
               
    System.MarshalByRefObject Borland.Vcl.Classes.IPersistentMethods.GetOwner()
    {
      return this.GetOwner();
    }

    public virtual void Assign(System.MarshalByRefObject Source)
    {
      Borland.Vcl.Classes.TPersistentHelper.Assign(this, Source);
    }
              
    public virtual string GetNamePath()
    {
      return Borland.Vcl.Classes.TPersistentHelper.GetNamePath(this);
    }
              
    public virtual Borland.Vcl.Classes.IDesignerNotify GetRootDesigner()
    {
      return Borland.Vcl.Classes.TPersistentHelper.GetRootDesigner(this);
    }

    public void Free()
    {
      TObjectHelper.Free(this);
    }

    [ComVisible(false)]
    [CLSCompliant(false)]
    public partial class MetaTXScrollProp : Borland.Delphi.System._TClass
    {
      public static new MetaTXScrollProp Instance;
      public MetaTXScrollProp() : base()
      {
        FInstanceTypeHandle = typeof(TXScrollProp).TypeHandle;
      }
      static MetaTXScrollProp()
      {
        Instance = new TXScrollProp.MetaTXScrollProp();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TXScrollProp).TypeHandle);
      }
      public virtual object Create(TXCustomDBGrid AGrid)
      {
        return new TXScrollProp(AGrid);
      }
    }

    [return:TAliasType(typeof(Borland.Delphi.System.TClass))]
    public _TClass ClassType()
    {
      return TObjectHelper.ClassType(this);
    }
     
    public static string ClassName(TXScrollProp.MetaTXScrollProp Self)
    {
      return TObjectHelper.ClassName(Self);
    }
     
    public static bool ClassNameIs(TXScrollProp.MetaTXScrollProp Self, [In] string Name)
    {
      return TObjectHelper.ClassNameIs(Self, Name);
    }
     
    [return:TAliasType(typeof(Borland.Delphi.System.TClass))]
    public static _TClass ClassParent(TXScrollProp.MetaTXScrollProp Self)
    {
      return TObjectHelper.ClassParent(Self);
    }
     
    public static System.Type ClassInfo(TXScrollProp.MetaTXScrollProp Self)
    {
      return TObjectHelper.ClassInfo(Self);
    }
     
    public static bool InheritsFrom(TXScrollProp.MetaTXScrollProp Self, Borland.Delphi.System._TClass AClass)
    {
      return TObjectHelper.InheritsFrom(Self, AClass);
    }
     
    public static MemberInfo MethodAddress(TXScrollProp.MetaTXScrollProp Self, [In] string AName)
    {
      return TObjectHelper.MethodAddress(Self, AName);
    }
     
    public static string MethodName(TXScrollProp.MetaTXScrollProp Self, MemberInfo ACode)
    {
      return TObjectHelper.MethodName(Self, ACode);
    }

    public object FieldAddress([In] string AName)
    {
      return TObjectHelper.FieldAddress(this, AName);
    }

    public void Dispatch(ref object Message)
    {
      TObjectHelper.Dispatch(this, ref Message);
    }

    #region STATIC CONSTRUCTOR

    static TXScrollProp()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Unit).TypeHandle);
    }
     
    #endregion    
  }

  public partial class TXGridStyle : System.MarshalByRefObject, Borland.Vcl.Classes.IPersistentMethods
  {
    internal TXCustomDBGrid FGrid;
    internal int FDataRowSpace;
    internal int FHeaderRowSpace;
    internal int FTitleColMargin;
    internal int FTitleRowSpace;
    internal TVisualStyle FVisualStyle;
    
    internal bool IsStyleStored()
    {
      return FVisualStyle == TVisualStyle.vsCustom;
    }
    
    internal void SetDataRowSpace(int Value)
    {
      if (Value != FDataRowSpace)
      {
        FDataRowSpace = Value;
        FVisualStyle = TVisualStyle.vsCustom;
        Grid.LayoutChanged();
        Grid.InvalidateEditor();
      }
    }
    
    internal void SetHeaderRowSpace(int Value)
    {
      if (Value != FHeaderRowSpace)
      {
        FHeaderRowSpace = Value;
        FVisualStyle = TVisualStyle.vsCustom;
        Grid.LayoutChanged();
        Grid.InvalidateEditor();
      }
    }
    
    internal void SetTitleColMargin(int Value)
    {
      if (Value != FTitleColMargin)
      {
        FTitleColMargin = Value;
        FVisualStyle = TVisualStyle.vsCustom;
        Grid.LayoutChanged();
      }
    }
    
    internal void SetTitleRowSpace(int Value)
    {
      if (Value != FTitleRowSpace)
      {
        FTitleRowSpace = Value;
        FVisualStyle = TVisualStyle.vsCustom;
        Grid.LayoutChanged();
        Grid.InvalidateEditor();
      }
    }
    
    internal void SetVisualStyle(TVisualStyle Value)
    {
      if (Value == TVisualStyle.vsDefault || Value != FVisualStyle)
      {
        FVisualStyle = Value;
        if (Value == TVisualStyle.vsDefault)
        {
          if (Grid.IsGridThemed())
            Value = TVisualStyle.vsXPStyle;
          else
            Value = TVisualStyle.vsStandard;
        }
        if (Value == TVisualStyle.vsStandard)
        {
          FDataRowSpace = 3;
          FHeaderRowSpace = 4;
          FTitleColMargin = 0;
          FTitleRowSpace = 4;
          Grid.LayoutChanged();
          Grid.InvalidateEditor();
        }
        else
          if (Value == TVisualStyle.vsXPStyle)
        {
          FDataRowSpace = 4;
          FHeaderRowSpace = 8;
          FTitleColMargin = 1;
          FTitleRowSpace = 8;
          Grid.LayoutChanged();
          Grid.InvalidateEditor();
        }
      }
    }
    
    public TXGridStyle(TXCustomDBGrid AGrid)
    {
      Borland.Vcl.Classes.TPersistentHelper.Create(this);
      FGrid = AGrid;
      FDataRowSpace = 4;
      FHeaderRowSpace = 8;
      FTitleColMargin = 1;
      FTitleRowSpace = 8;
      FVisualStyle = TVisualStyle.vsXPStyle;
    }

    [Browsable(false)]
    public TXCustomDBGrid Grid
    {
      get
      {
        return FGrid;
      }
    }

    public int DataRowSpace
    {
      get
      {
        return FDataRowSpace;
      }
      set
      {
        SetDataRowSpace(value);
      }
    }
              
    public bool stored_DataRowSpace()
    {
      return IsStyleStored();
    }

    public int HeaderRowSpace
    {
      get
      {
        return FHeaderRowSpace;
      }
      set
      {
        SetHeaderRowSpace(value);
      }
    }
              
    public bool stored_HeaderRowSpace()
    {
      return IsStyleStored();
    }

    public int TitleColMargin
    {
      get
      {
        return FTitleColMargin;
      }
      set
      {
        SetTitleColMargin(value);
      }
    }
              
    public bool stored_TitleColMargin()
    {
      return IsStyleStored();
    }

    public int TitleRowSpace
    {
      get
      {
        return FTitleRowSpace;
      }
      set
      {
        SetTitleRowSpace(value);
      }
    }
              
    public bool stored_TitleRowSpace()
    {
      return IsStyleStored();
    }

    public TVisualStyle VisualStyle
    {
      get
      {
        return FVisualStyle;
      }
      set
      {
        SetVisualStyle(value);
      }
    }
              
    public bool stored_VisualStyle()
    {
      return true;
    }

    protected internal virtual void AssignTo(System.MarshalByRefObject Dest)
    {
      Borland.Vcl.Classes.TPersistentHelper.AssignTo(this, Dest);
    }
               
    void Borland.Vcl.Classes.IPersistentMethods.AssignTo(System.MarshalByRefObject Dest)
    {
      this.AssignTo(Dest);
    }
    
    protected internal virtual void DefineProperties(Borland.Vcl.Classes.TFiler Filer)
    {
      Borland.Vcl.Classes.TPersistentHelper.DefineProperties(this, Filer);
    }
               
    void Borland.Vcl.Classes.IPersistentMethods.DefineProperties(Borland.Vcl.Classes.TFiler Filer)
    {
      this.DefineProperties(Filer);
    }
    
    protected internal virtual System.MarshalByRefObject GetOwner()
    {
      return Borland.Vcl.Classes.TPersistentHelper.GetOwner(this);
    }
               
    System.MarshalByRefObject Borland.Vcl.Classes.IPersistentMethods.GetOwner()
    {
      return this.GetOwner();
    }

    public virtual void Assign(System.MarshalByRefObject Source)
    {
      Borland.Vcl.Classes.TPersistentHelper.Assign(this, Source);
    }
              
    public virtual string GetNamePath()
    {
      return Borland.Vcl.Classes.TPersistentHelper.GetNamePath(this);
    }
              
    public virtual Borland.Vcl.Classes.IDesignerNotify GetRootDesigner()
    {
      return Borland.Vcl.Classes.TPersistentHelper.GetRootDesigner(this);
    }

    public void Free()
    {
      TObjectHelper.Free(this);
    }

    [CLSCompliant(false)]
    [ComVisible(false)]
    public partial class MetaTXGridStyle : Borland.Delphi.System._TClass
    {
      public static new MetaTXGridStyle Instance;
      public MetaTXGridStyle() : base()
      {
        FInstanceTypeHandle = typeof(TXGridStyle).TypeHandle;
      }
      static MetaTXGridStyle()
      {
        Instance = new TXGridStyle.MetaTXGridStyle();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TXGridStyle).TypeHandle);
      }
      public virtual object Create(TXCustomDBGrid AGrid)
      {
        return new TXGridStyle(AGrid);
      }
    }

    [return:TAliasType(typeof(Borland.Delphi.System.TClass))]
    public _TClass ClassType()
    {
      return TObjectHelper.ClassType(this);
    }
     
    public static string ClassName(TXGridStyle.MetaTXGridStyle Self)
    {
      return TObjectHelper.ClassName(Self);
    }
     
    public static bool ClassNameIs(TXGridStyle.MetaTXGridStyle Self, [In] string Name)
    {
      return TObjectHelper.ClassNameIs(Self, Name);
    }
     
    [return:TAliasType(typeof(Borland.Delphi.System.TClass))]
    public static _TClass ClassParent(TXGridStyle.MetaTXGridStyle Self)
    {
      return TObjectHelper.ClassParent(Self);
    }
     
    public static System.Type ClassInfo(TXGridStyle.MetaTXGridStyle Self)
    {
      return TObjectHelper.ClassInfo(Self);
    }
     
    public static bool InheritsFrom(TXGridStyle.MetaTXGridStyle Self, Borland.Delphi.System._TClass AClass)
    {
      return TObjectHelper.InheritsFrom(Self, AClass);
    }
     
    public static MemberInfo MethodAddress(TXGridStyle.MetaTXGridStyle Self, [In] string AName)
    {
      return TObjectHelper.MethodAddress(Self, AName);
    }
     
    public static string MethodName(TXGridStyle.MetaTXGridStyle Self, MemberInfo ACode)
    {
      return TObjectHelper.MethodName(Self, ACode);
    }

    public object FieldAddress([In] string AName)
    {
      return TObjectHelper.FieldAddress(this, AName);
    }

    public void Dispatch(ref object Message)
    {
      TObjectHelper.Dispatch(this, ref Message);
    }

    #region STATIC CONSTRUCTOR

    static TXGridStyle()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Unit).TypeHandle);
    }
     
    #endregion    
  }
}
