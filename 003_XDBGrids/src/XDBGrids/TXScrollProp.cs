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

  public partial class TXScrollProp : System.MarshalByRefObject, Borland.Vcl.Classes.IPersistentMethods
  {
    /// <summary>
    /// Scroll bar settings for the grid. Color and Style follow the grid while ParentColor or
    /// ParentStyle is true, and setting either one explicitly turns its Parent flag off.
    /// </summary>
    internal TXCustomDBGrid FGrid;
    internal Borland.Vcl.StdCtrls.TScrollStyle FAutoHidden;
    internal Borland.Vcl.Graphics.TColor FColor;
    internal bool FParentColor;
    internal bool FParentStyle;
    internal Borland.Vcl.Forms.TScrollBarStyle FStyle;
    internal Borland.Vcl.StdCtrls.TScrollStyle FThumbBar;
    internal bool FWinXPMode;

    /// <summary>
    /// Style is streamed only while it does not follow the grid. The other properties rely on their
    /// DefaultValue attributes.
    /// </summary>
    internal bool IsStyleStored()
    {
      return !FParentStyle;
    }
    
    /// <summary>
    /// Both the grid's scroll bar and its horizontal flat scroll bar are refreshed, as in
    /// SetThumbBar.
    /// </summary>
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
    
    /// <summary>
    /// Turning ParentColor on resets Color to clBtnHighlight, updating the scroll bars only if the
    /// color differed. Turning it off keeps the current color.
    /// </summary>
    internal void SetParentColor(bool Value)
    {
      if (Value != FParentColor)
      {
        FParentColor = Value;
        if (Value && FColor != Borland.Vcl.Graphics.TColor.clBtnHighlight)
        {
          FColor = Borland.Vcl.Graphics.TColor.clBtnHighlight;
          UpdateFlatSB();
        }
      }
    }
    
    /// <summary>
    /// Turning ParentStyle on takes the style from the grid at once. Turning it off keeps the
    /// current style.
    /// </summary>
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
    
    /// <summary>
    /// The window is recreated only when the grid does not use a right-to-left scroll bar.
    /// </summary>
    internal void SetWinXPMode(bool Value)
    {
      if (Value != FWinXPMode)
      {
        FWinXPMode = Value;
        if (!Grid.UseRightToLeftScrollBar())
          Grid.RecreateWnd();
      }
    }

    /// <summary>
    /// Looks up the grid's FFixedStyle in ScrollBarStyles.DefaultStyle by its ordinal. FStyle is
    /// set directly rather than through SetStyle, so ParentStyle stays true.
    /// </summary>
    protected internal void AdjustStyle()
    {
      Borland.Vcl.Forms.TScrollBarStyle AStyle;
      AStyle = ScrollBarStyles.DefaultStyle[(int)Grid.FFixedStyle];
      if (AStyle != FStyle)
      {
        FStyle = AStyle;
        UpdateFlatSB();
      }
    }
    
    /// <summary>
    /// Does nothing without a control, before its handle exists, or when the grid is not in
    /// FlatSBMode.
    /// </summary>
    protected internal void ChangeFlatSB(Borland.Vcl.Controls.TWinControl Control)
    {
      if (Control != null && Control.HandleAllocated() && Grid.FlatSBMode)
      {
        // ColorToRGB turns system colors such as clBtnHighlight into RGB values before they are
        // passed on. Style is mapped through FlatSBModes.Styles by its ordinal.
        Borland.Vcl.FlatSB.Unit.FlatSB_SetScrollProp(Control.Handle, 128, Borland.Vcl.Graphics.Unit.ColorToRGB(Color), true);
        Borland.Vcl.FlatSB.Unit.FlatSB_SetScrollProp(Control.Handle, 64, Borland.Vcl.Graphics.Unit.ColorToRGB(Color), true);
        Borland.Vcl.FlatSB.Unit.FlatSB_SetScrollProp(Control.Handle, 512, FlatSBModes.Styles[(int)Style], true);
        Borland.Vcl.FlatSB.Unit.FlatSB_SetScrollProp(Control.Handle, 256, FlatSBModes.Styles[(int)Style], true);
      }
    }
    
    /// <summary>
    /// The in-place editor gets the same settings, so its scroll bars match the grid's.
    /// </summary>
    protected internal virtual void UpdateFlatSB()
    {
      ChangeFlatSB(Grid);
      if (Grid.InplaceEditor != null)
        (Grid.InplaceEditor as TXDBGridInplaceEdit).UpdateFlatSB();
    }
    
    /// <summary>
    /// These defaults match the DefaultValue attributes, so a grid left at them writes none of
    /// these properties. Style has no such attribute; stored_Style covers it instead.
    /// </summary>
    public TXScrollProp(TXCustomDBGrid AGrid)
    {
      Borland.Vcl.Classes.TPersistentHelper.Create(this);
      FGrid = AGrid;
      FAutoHidden = Borland.Vcl.StdCtrls.TScrollStyle.ssHorizontal;
      FColor = Borland.Vcl.Graphics.TColor.clBtnHighlight;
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

    [DefaultValue(Borland.Vcl.Graphics.TColor.clBtnHighlight)]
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
      /// <summary>
      /// Instance is set before this type's class constructor is forced to run.
      /// </summary>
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

    /// <summary>
    /// Forces the Unit class constructor to run before this type's members are used.
    /// </summary>
    static TXScrollProp()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Unit).TypeHandle);
    }
     
    #endregion    
  }
}
