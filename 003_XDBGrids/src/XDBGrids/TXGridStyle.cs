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

  public partial class TXGridStyle : System.MarshalByRefObject, Borland.Vcl.Classes.IPersistentMethods
  {
    /// <summary>
    /// Holds four spacing values plus the preset they came from. Setting any spacing directly
    /// switches VisualStyle to vsCustom, and only then are the spacings streamed.
    /// </summary>
    internal TXCustomDBGrid FGrid;
    internal int FDataRowSpace;
    internal int FHeaderRowSpace;
    internal int FTitleColMargin;
    internal int FTitleRowSpace;
    internal TVisualStyle FVisualStyle;
    
    /// <summary>
    /// Outside vsCustom the spacings follow from the preset, so they are not written.
    /// </summary>
    internal bool IsStyleStored()
    {
      return FVisualStyle == TVisualStyle.vsCustom;
    }
    
    /// <summary>
    /// An equal value returns early, so reassigning the current value keeps the preset. Row spacing
    /// changes also invalidate the in-place editor.
    /// </summary>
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
    
    /// <summary>
    /// Unlike the row spacings, the margin does not invalidate the in-place editor.
    /// </summary>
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
    
    /// <summary>
    /// vsDefault is applied again even when it is already current, because it resolves to vsXPStyle
    /// or vsStandard depending on whether the grid is themed. FVisualStyle keeps vsDefault while
    /// the spacings come from the resolved preset. vsCustom changes only the style value and leaves
    /// the spacings as they are.
    /// </summary>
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
          // Standard preset: data row 3, header row 4, title margin 0, title row 4.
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
          // XP preset. The constructor starts from the same four values.
          FDataRowSpace = 4;
          FHeaderRowSpace = 8;
          FTitleColMargin = 1;
          FTitleRowSpace = 8;
          Grid.LayoutChanged();
          Grid.InvalidateEditor();
        }
      }
    }
    
    /// <summary>
    /// Starts at the vsXPStyle preset by setting fields directly, so the grid gets no layout call
    /// during construction.
    /// </summary>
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
              
    /// <summary>
    /// VisualStyle is always streamed, so a loaded grid knows which preset, or vsCustom, the
    /// spacings belong to.
    /// </summary>
    public bool stored_VisualStyle()
    {
      return true;
    }

    protected internal virtual void AssignTo(System.MarshalByRefObject Dest)
    {
      Borland.Vcl.Classes.TPersistentHelper.AssignTo(this, Dest);
    }
               
    /// <summary>
    /// The explicit interface members forward to the virtual methods, so overrides in descendants
    /// are reached through the interface too.
    /// </summary>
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
      /// <summary>
      /// Instance is set before this type's class constructor is forced to run.
      /// </summary>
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

    /// <summary>
    /// Forces the Unit class constructor to run before this type's members are used.
    /// </summary>
    static TXGridStyle()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Unit).TypeHandle);
    }
     
    #endregion    
  }
}
