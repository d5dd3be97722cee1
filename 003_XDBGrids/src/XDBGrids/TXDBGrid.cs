/*
 * Republishes the features of TXCustomDBGrid as a component type you can place directly, through
 * properties, accessor-method pairs and events that pass straight to the base class. The class
 * declares no fields and adds no checks, so every value, validation rule and side effect lives in
 * TXCustomDBGrid. Browsable and DefaultValue attributes control how a designer lists each property
 * and which value it treats as unchanged. The stored_ methods give the base's answer, except that
 * Columns always reports false. Handler getters and setters and every event add/remove accessor
 * are marked Synchronized, so each one locks this grid instance for the length of the call.
 */
namespace XDBGrids
{
	public partial class TXDBGrid : TXCustomDBGrid
	{
		/// <summary>
		/// Browsable(false) keeps this member out of a designer's property list even though it is
		/// public. It has only a getter, so code can read the base canvas through this wrapper but
		/// cannot replace it.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public Borland.Vcl.Graphics.TCanvas Canvas { get { return base.Canvas; } }

		/// <summary>
		/// Read-only and hidden from the property list, like Canvas. The value is whatever the base
		/// ManageGrid property returns at the moment of the call. Nothing is cached here, so two
		/// reads can differ if the base changes it between them.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public TXCustomDBGrid ManageGrid { get { return base.ManageGrid; } }

		/// <summary>
		/// Returns the list object the base property yields. This wrapper makes no copy of its own,
		/// so whether a held reference reflects later selection changes depends on the base
		/// implementation.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public TXBookmarkList SelectedRows { get { return base.SelectedRows; } }

		/// <summary>
		/// A designer compares the current value with the DefaultValue argument. A value equal to
		/// it is treated as unchanged, and any other value is treated as set. Browsable(true) lists
		/// the property in the property grid.
		/// </summary>
		[System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue((short)0)]
		public Borland.Vcl.Controls.TAlign Align { get { return base.Align; } set { base.Align = value; } }

		/// <summary>
		/// This property has no DefaultValue attribute. The stored_Anchors method that follows
		/// carries the decision instead, and the same holds for each property here that has a
		/// stored_ partner, because none of those carries an attribute.
		/// </summary>
		public Borland.Vcl.Controls.TAnchors Anchors { get { return base.Anchors; } set { base.Anchors = value; } }
		/// <summary>
		/// Returns the base's own stored_Anchors result unchanged, so any rule that decides the
		/// answer is in TXCustomDBGrid, not in this class.
		/// </summary>
		public bool stored_Anchors()
		{
			return base.stored_Anchors();
		}

		[System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue((short)0)]
		public Borland.Vcl.Classes.TBiDiMode BiDiMode { get { return base.BiDiMode; } set { base.BiDiMode = value; } }

		/// <summary>
		/// The order of the two attributes makes no difference. A designer treats BorderStyle as
		/// unchanged only while it equals the DefaultValue argument.
		/// </summary>
		[System.ComponentModel.DefaultValue((short)1), System.ComponentModel.Browsable(true)]
		public Borland.Vcl.Forms.TBorderStyle BorderStyle { get { return base.BorderStyle; } set { base.BorderStyle = value; } }

		public Borland.Vcl.Graphics.TColor Color { get { return base.Color; } set { base.Color = value; } }
		/// <summary>
		/// Gives the base's answer for Color. Combined with the missing DefaultValue, this is the
		/// only hook a designer has for this property.
		/// </summary>
		public bool stored_Color()
		{
			return base.stored_Color();
		}

		/// <summary>
		/// The setter hands the entire collection to the base setter in one assignment. Whether the
		/// base adopts the given object or copies its items is decided there, not here.
		/// </summary>
		public TXDBGridColumns Columns { get { return base.Columns; } set { base.Columns = value; } }
		/// <summary>
		/// Unlike the neighbouring stored_ methods, which defer to the base, this one returns false
		/// on every call, whatever the column collection holds. Code calling it on a TXDBGrid never
		/// receives the base class's own answer for Columns.
		/// </summary>
		public bool stored_Columns()
		{
			return false;
		}

		/// <summary>
		/// The In attribute on the setter's value parameter is interop marshalling metadata. For an
		/// ordinary managed call the setter just assigns the given constraints object to the base
		/// property, like the other setters.
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		public Borland.Vcl.Controls.TSizeConstraints Constraints { get { return base.Constraints; } [param:System.Runtime.InteropServices.In] set { base.Constraints = value; } }

		public bool Ctl3D { get { return base.Ctl3D; } set { base.Ctl3D = value; } }
		/// <summary>
		/// Forwards to the base. Ctl3D is paired with ParentCtl3D further down, and both keep their
		/// stored_ decision in the base.
		/// </summary>
		public bool stored_Ctl3D()
		{
			return base.stored_Ctl3D();
		}

		/// <summary>
		/// Boolean property whose DefaultValue argument is a short, as with several other bool
		/// properties here. A designer uses that argument only for its default comparison, and it
		/// never assigns the property.
		/// </summary>
		[System.ComponentModel.DefaultValue((short)(-1)), System.ComponentModel.Browsable(true)]
		public bool Ctl3DAuto { get { return base.Ctl3DAuto; } set { base.Ctl3DAuto = value; } }

		/// <summary>
		/// There is no DefaultValue, so a designer has nothing to compare against. A null
		/// DataSource is passed to the base setter as is, with no check in this wrapper.
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		public Borland.Vcl.Db.TDataSource DataSource { get { return base.DataSource; } set { base.DataSource = value; } }

		/// <summary>
		/// DefaultDrawing and DoubleBuffered are pure pass-throughs. Their effect on painting, if
		/// any, is carried out by the base when it reads the values back.
		/// </summary>
		[System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue((short)(-1))]
		public bool DefaultDrawing { get { return base.DefaultDrawing; } set { base.DefaultDrawing = value; } }

		[System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue((short)(-1))]
		public bool DoubleBuffered { get { return base.DoubleBuffered; } set { base.DoubleBuffered = value; } }

		[System.ComponentModel.DefaultValue((short)(-12)), System.ComponentModel.Browsable(true)]
		public Borland.Vcl.Controls.TCursor DragCursor { get { return base.DragCursor; } set { base.DragCursor = value; } }

		[System.ComponentModel.DefaultValue((short)0), System.ComponentModel.Browsable(true)]
		public Borland.Vcl.Controls.TDragKind DragKind { get { return base.DragKind; } set { base.DragKind = value; } }

		[System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue((short)0)]
		public Borland.Vcl.Controls.TDragMode DragMode { get { return base.DragMode; } set { base.DragMode = value; } }

		/// <summary>
		/// DragRows sits beside the standard drag properties but is a grid-specific setting kept by
		/// the base. This wrapper neither links it to DragMode nor checks it against DragMode.
		/// </summary>
		[System.ComponentModel.DefaultValue((short)0), System.ComponentModel.Browsable(true)]
		public bool DragRows { get { return base.DragRows; } set { base.DragRows = value; } }

		/// <summary>
		/// The DefaultValue argument here is an int literal, unlike the short literals used on most
		/// enum and bool properties. A designer compares the colour against that exact int.
		/// </summary>
		[System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue(536870911)]
		public Borland.Vcl.Graphics.TColor EditorColor { get { return base.EditorColor; } set { base.EditorColor = value; } }

		public bool Enabled { get { return base.Enabled; } set { base.Enabled = value; } }
		/// <summary>
		/// Gives the base's answer for Enabled. Enabled carries no Browsable attribute, so its
		/// designer visibility is whatever the inherited declaration and the platform settle.
		/// </summary>
		public bool stored_Enabled()
		{
			return base.stored_Enabled();
		}

		/// <summary>
		/// FillerButton, FillerColor, FillerHint, FillerIndex and FillerPopupMenu each forward
		/// separately to the base. Setting one does not touch the others here, and OnFillerClick
		/// further down forwards the matching handler.
		/// </summary>
		[System.ComponentModel.DefaultValue((short)(-1)), System.ComponentModel.Browsable(true)]
		public bool FillerButton { get { return base.FillerButton; } set { base.FillerButton = value; } }

		public Borland.Vcl.Graphics.TColor FillerColor { get { return base.FillerColor; } set { base.FillerColor = value; } }
		public bool stored_FillerColor()
		{
			return base.stored_FillerColor();
		}

		[System.ComponentModel.Browsable(true)]
		public string FillerHint { get { return base.FillerHint; } set { base.FillerHint = value; } }

		/// <summary>
		/// The DefaultValue is written as an explicit int cast of a negative literal. A designer
		/// treats FillerIndex as unchanged only while it equals that number exactly.
		/// </summary>
		[System.ComponentModel.DefaultValue((int)(-7)), System.ComponentModel.Browsable(true)]
		public int FillerIndex { get { return base.FillerIndex; } set { base.FillerIndex = value; } }

		/// <summary>
		/// Object-valued references such as this popup menu get no DefaultValue. Assigning null
		/// simply forwards null to the base.
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		public Borland.Vcl.Menus.TPopupMenu FillerPopupMenu { get { return base.FillerPopupMenu; } set { base.FillerPopupMenu = value; } }

		[System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue((int)(-16777201))]
		public Borland.Vcl.Graphics.TColor FixedColor { get { return base.FixedColor; } set { base.FixedColor = value; } }

		/// <summary>
		/// DefaultValue(0) is an int here, matching the property type. For example, FixedCols = 0
		/// reads as unchanged in a designer, while FixedCols = 2 reads as set. This class does not
		/// check the count against the number of columns.
		/// </summary>
		[System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue(0)]
		public int FixedCols { get { return base.FixedCols; } set { base.FixedCols = value; } }

		[System.ComponentModel.DefaultValue((short)0), System.ComponentModel.Browsable(true)]
		public TFixedStyle FixedStyle { get { return base.FixedStyle; } set { base.FixedStyle = value; } }

		/// <summary>
		/// FixedStyle, FixedTheme and FocusRect are enum properties with short DefaultValue
		/// arguments. Their effect on drawing is entirely in the base.
		/// </summary>
		[System.ComponentModel.DefaultValue((short)1), System.ComponentModel.Browsable(true)]
		public TFixedTheme FixedTheme { get { return base.FixedTheme; } set { base.FixedTheme = value; } }

		[System.ComponentModel.DefaultValue((short)0), System.ComponentModel.Browsable(true)]
		public TFocusRect FocusRect { get { return base.FocusRect; } set { base.FocusRect = value; } }

		public Borland.Vcl.Graphics.TFont Font { get { return base.Font; } set { base.Font = value; } }
		/// <summary>
		/// Gives the base's answer for Font. Font, HeaderFont and TitleFont are three independent
		/// properties here, and none is linked to another by this wrapper.
		/// </summary>
		public bool stored_Font()
		{
			return base.stored_Font();
		}

		/// <summary>
		/// GridStyle is object-valued and has no DefaultValue. The setter hands over the reference,
		/// and whatever the base does with it decides later behaviour.
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		public TXGridStyle GridStyle { get { return base.GridStyle; } set { base.GridStyle = value; } }

		public Borland.Vcl.Graphics.TColor HeaderColor { get { return base.HeaderColor; } set { base.HeaderColor = value; } }
		/// <summary>
		/// Gives the base's answer for HeaderColor. Like Color, HeaderColor relies on this method
		/// rather than on a DefaultValue attribute.
		/// </summary>
		public bool stored_HeaderColor()
		{
			return base.stored_HeaderColor();
		}

		[System.ComponentModel.Browsable(true)]
		public Borland.Vcl.Graphics.TFont HeaderFont { get { return base.HeaderFont; } set { base.HeaderFont = value; } }

		/// <summary>
		/// DefaultValue(1) marks a single header line as the unchanged state, so setting 3 makes a
		/// designer treat it as set. The wrapper accepts zero or negative counts without a check,
		/// and the base decides what happens to them.
		/// </summary>
		[System.ComponentModel.DefaultValue(1), System.ComponentModel.Browsable(true)]
		public int HeaderLinesCount { get { return base.HeaderLinesCount; } set { base.HeaderLinesCount = value; } }

		public string Hint { get { return base.Hint; } set { base.Hint = value; } }
		/// <summary>
		/// Gives the base's answer for Hint. FillerHint and IndicatorHint are separate strings with
		/// no stored_ partner of their own.
		/// </summary>
		public bool stored_Hint()
		{
			return base.stored_Hint();
		}

		/// <summary>
		/// HintOptions is a set-like type whose DefaultValue is a short literal. A designer
		/// compares the whole value with it, not individual members.
		/// </summary>
		[System.ComponentModel.DefaultValue((short)23), System.ComponentModel.Browsable(true)]
		public TXHintOptions HintOptions { get { return base.HintOptions; } set { base.HintOptions = value; } }

		[System.ComponentModel.DefaultValue((short)0), System.ComponentModel.Browsable(true)]
		public THotButtons HotButtons { get { return base.HotButtons; } set { base.HotButtons = value; } }

		[System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue((short)3)]
		public Borland.Vcl.Controls.TImeMode ImeMode { get { return base.ImeMode; } set { base.ImeMode = value; } }

		/// <summary>
		/// The TImeName attribute is applied three times: to the property, to the getter's return
		/// value and to the setter's parameter. What it does is defined by that attribute type, and
		/// the accessors only forward the string.
		/// </summary>
		[Borland.Vcl.Controls.TImeName, System.ComponentModel.Browsable(true)]
		public string ImeName { [return: Borland.Vcl.Controls.TImeName] get { return base.ImeName; } [param:Borland.Vcl.Controls.TImeName] set { base.ImeName = value; } }

		[System.ComponentModel.Browsable(true)]
		public string IndicatorHint { get { return base.IndicatorHint; } set { base.IndicatorHint = value; } }

		/// <summary>
		/// IndicatorImages, TitleImages and TitleMarkers are three separate image-list references,
		/// each forwarded on its own. Swapping one does not affect the others here.
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		public Borland.Vcl.Controls.TImageList IndicatorImages { get { return base.IndicatorImages; } set { base.IndicatorImages = value; } }

		[System.ComponentModel.Browsable(true)]
		public Borland.Vcl.Menus.TPopupMenu IndicatorPopupMenu { get { return base.IndicatorPopupMenu; } set { base.IndicatorPopupMenu = value; } }

		/// <summary>
		/// DefaultValue(20) is an int matching the property type. For example, IndicatorWidth = 20
		/// reads as unchanged and IndicatorWidth = 24 reads as set. The wrapper applies no lower or
		/// upper bound.
		/// </summary>
		[System.ComponentModel.DefaultValue(20), System.ComponentModel.Browsable(true)]
		public int IndicatorWidth { get { return base.IndicatorWidth; } set { base.IndicatorWidth = value; } }

		/// <summary>
		/// LinesCount, LinesCountMax and LinesCountMin are forwarded independently. This class does
		/// not check that Min ≤ LinesCount ≤ Max, so any ordering between them is enforced, or not,
		/// by the base setters.
		/// </summary>
		[System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue(1)]
		public int LinesCount { get { return base.LinesCount; } set { base.LinesCount = value; } }

		/// <summary>
		/// DefaultValue(-1) is the value a designer compares LinesCountMax against. It is only a
		/// comparison value and is never assigned by the attribute.
		/// </summary>
		[System.ComponentModel.DefaultValue(-1), System.ComponentModel.Browsable(true)]
		public int LinesCountMax { get { return base.LinesCountMax; } set { base.LinesCountMax = value; } }

		[System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue(1)]
		public int LinesCountMin { get { return base.LinesCountMin; } set { base.LinesCountMin = value; } }

		[System.ComponentModel.DefaultValue((short)0), System.ComponentModel.Browsable(true)]
		public TListBorder ListBorder { get { return base.ListBorder; } set { base.ListBorder = value; } }

		[System.ComponentModel.DefaultValue((short)0), System.ComponentModel.Browsable(true)]
		public TMarkerStyle MarkerStyle { get { return base.MarkerStyle; } set { base.MarkerStyle = value; } }

		[System.ComponentModel.DefaultValue((short)0), System.ComponentModel.Browsable(true)]
		public TMarkerTransparent MarkerTransparent { get { return base.MarkerTransparent; } set { base.MarkerTransparent = value; } }

		/// <summary>
		/// Typed as TXCustomDBGrid, so any grid derived from that base, including another TXDBGrid,
		/// can be assigned. The wrapper forwards the reference without checks.
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		public TXCustomDBGrid MasterGrid { get { return base.MasterGrid; } set { base.MasterGrid = value; } }

		/// <summary>
		/// Options is a set-valued property, and its default is a single int literal. A designer
		/// compares the entire set with it, so changing one flag marks the whole property as set.
		/// </summary>
		[System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue(169864445)]
		public TXDBGridOptions Options { get { return base.Options; } set { base.Options = value; } }

		public string OrderFields { get { return base.OrderFields; } set { base.OrderFields = value; } }
		/// <summary>
		/// Gives the base's answer for OrderFields. The string is forwarded unparsed, and
		/// OnOrderChanged further down forwards the handler that the base may call when the order
		/// changes.
		/// </summary>
		public bool stored_OrderFields()
		{
			return base.stored_OrderFields();
		}

		/// <summary>
		/// Declared with new, so it hides the inherited ParentBiDiMode. Code holding the grid
		/// through a TXCustomDBGrid reference binds to the base member instead. Both routes reach
		/// the same base value, because this one only forwards.
		/// </summary>
		[System.ComponentModel.DefaultValue((short)(-1)), System.ComponentModel.Browsable(true)]
		public new bool ParentBiDiMode { get { return base.ParentBiDiMode; } set { base.ParentBiDiMode = value; } }

		[System.ComponentModel.DefaultValue((short)0), System.ComponentModel.Browsable(true)]
		public bool ParentColor { get { return base.ParentColor; } set { base.ParentColor = value; } }

		public bool ParentCtl3D { get { return base.ParentCtl3D; } set { base.ParentCtl3D = value; } }
		/// <summary>
		/// Gives the base's answer for ParentCtl3D. It is kept next to the Ctl3D pair because the
		/// two properties are read together by the base when it paints.
		/// </summary>
		public bool stored_ParentCtl3D()
		{
			return base.stored_ParentCtl3D();
		}

		[System.ComponentModel.DefaultValue((short)(-1)), System.ComponentModel.Browsable(true)]
		public bool ParentFont { get { return base.ParentFont; } set { base.ParentFont = value; } }

		[System.ComponentModel.DefaultValue((short)(-1)), System.ComponentModel.Browsable(true)]
		public bool ParentShowHint { get { return base.ParentShowHint; } set { base.ParentShowHint = value; } }

		[System.ComponentModel.Browsable(true)]
		public Borland.Vcl.Menus.TPopupMenu PopupMenu { get { return base.PopupMenu; } set { base.PopupMenu = value; } }

		/// <summary>
		/// Also declared with new, hiding the inherited ReadOnly. A base-typed reference reaches
		/// the base member directly, with the same result, since this one only forwards.
		/// </summary>
		[System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue((short)0)]
		public new bool ReadOnly { get { return base.ReadOnly; } set { base.ReadOnly = value; } }

		[System.ComponentModel.DefaultValue((short)15), System.ComponentModel.Browsable(true)]
		public TXResizeOptions ResizeOptions { get { return base.ResizeOptions; } set { base.ResizeOptions = value; } }

		/// <summary>
		/// ScrollBars has a DefaultValue, while ScrollProp below is object-valued and has none.
		/// Both are read back by the base to decide scrolling, and neither is checked here.
		/// </summary>
		[System.ComponentModel.DefaultValue((short)3), System.ComponentModel.Browsable(true)]
		public Borland.Vcl.StdCtrls.TScrollStyle ScrollBars { get { return base.ScrollBars; } set { base.ScrollBars = value; } }

		[System.ComponentModel.Browsable(true)]
		public TXScrollProp ScrollProp { get { return base.ScrollProp; } set { base.ScrollProp = value; } }

		/// <summary>
		/// SelectCellColor, SelectionColor and SelectRowColor share one DefaultValue literal. Each
		/// is still forwarded on its own, so setting one does not change the others.
		/// </summary>
		[System.ComponentModel.DefaultValue(536870912), System.ComponentModel.Browsable(true)]
		public Borland.Vcl.Graphics.TColor SelectCellColor { get { return base.SelectCellColor; } set { base.SelectCellColor = value; } }

		[System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue(536870912)]
		public Borland.Vcl.Graphics.TColor SelectionColor { get { return base.SelectionColor; } set { base.SelectionColor = value; } }

		[System.ComponentModel.DefaultValue(536870912), System.ComponentModel.Browsable(true)]
		public Borland.Vcl.Graphics.TColor SelectRowColor { get { return base.SelectRowColor; } set { base.SelectRowColor = value; } }

		/// <summary>
		/// ShowHint is exposed as a get_/set_ method pair rather than a property. Callers of this
		/// class read and write it by calling these methods directly.
		/// </summary>
		public bool get_ShowHint()
		{
			return base.ShowHint;
		}

		/// <summary>
		/// Assigns the flag to the base property in one step, with no check and no synchronisation,
		/// unlike the handler accessors further down.
		/// </summary>
		public void set_ShowHint(bool Value)
		{
			base.ShowHint = Value;
		}

		/// <summary>
		/// Gives the base's answer for ShowHint. It is paired with the methods above in the same
		/// way as the property-based stored_ methods.
		/// </summary>
		public bool stored_ShowHint()
		{
			return base.stored_ShowHint();
		}

		/// <summary>
		/// StretchMode switches the stretch behaviour, and StretchWidthMax and StretchWidthMin
		/// bound it. The wrapper forwards all three separately and does not check that Min is at
		/// most Max.
		/// </summary>
		[System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue((short)0)]
		public bool StretchMode { get { return base.StretchMode; } set { base.StretchMode = value; } }

		[System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue(-1)]
		public int StretchWidthMax { get { return base.StretchWidthMax; } set { base.StretchWidthMax = value; } }

		[System.ComponentModel.DefaultValue(-1), System.ComponentModel.Browsable(true)]
		public int StretchWidthMin { get { return base.StretchWidthMin; } set { base.StretchWidthMin = value; } }

		/// <summary>
		/// Another colour with an int DefaultValue. StripeColor is forwarded separately from Color
		/// and FixedColor.
		/// </summary>
		[System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue(536870911)]
		public Borland.Vcl.Graphics.TColor StripeColor { get { return base.StripeColor; } set { base.StripeColor = value; } }

		/// <summary>
		/// TabOrder and TabStop carry negative short DefaultValue arguments. A designer uses these
		/// only for its comparison, and the actual values come from the base.
		/// </summary>
		[System.ComponentModel.DefaultValue((short)(-1)), System.ComponentModel.Browsable(true)]
		public Borland.Vcl.Controls.TTabOrder TabOrder { get { return base.TabOrder; } set { base.TabOrder = value; } }

		[System.ComponentModel.DefaultValue((short)(-1)), System.ComponentModel.Browsable(true)]
		public bool TabStop { get { return base.TabStop; } set { base.TabStop = value; } }

		[System.ComponentModel.Browsable(true)]
		public Borland.Vcl.Graphics.TFont TitleFont { get { return base.TitleFont; } set { base.TitleFont = value; } }

		[System.ComponentModel.Browsable(true)]
		public Borland.Vcl.Controls.TImageList TitleImages { get { return base.TitleImages; } set { base.TitleImages = value; } }

		/// <summary>
		/// DefaultValue(1) marks one title line as the unchanged state. For example,
		/// TitleLinesCount = 2 reads as set. It is independent of HeaderLinesCount and LinesCount.
		/// </summary>
		[System.ComponentModel.DefaultValue(1), System.ComponentModel.Browsable(true)]
		public int TitleLinesCount { get { return base.TitleLinesCount; } set { base.TitleLinesCount = value; } }

		[System.ComponentModel.Browsable(true)]
		public Borland.Vcl.Controls.TImageList TitleMarkers { get { return base.TitleMarkers; } set { base.TitleMarkers = value; } }

		/// <summary>
		/// Visible follows the same get_/set_/stored_ method pattern as ShowHint, so code that
		/// reads it through this class makes a method call.
		/// </summary>
		public bool get_Visible()
		{
			return base.Visible;
		}

		/// <summary>
		/// Assigns the flag to the base property in one step. Any repaint or layout that follows is
		/// carried out by the base.
		/// </summary>
		public void set_Visible(bool Value)
		{
			base.Visible = Value;
		}

		/// <summary>
		/// Gives the base's answer for Visible.
		/// </summary>
		public bool stored_Visible()
		{
			return base.stored_Visible();
		}

		/// <summary>
		/// DefaultValue(0) is the unchanged state a designer compares against. How the base reads 0
		/// rows per wheel step is decided there, because this wrapper only forwards.
		/// </summary>
		[System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue(0)]
		public int WheelScrollRows { get { return base.WheelScrollRows; } set { base.WheelScrollRows = value; } }

		/// <summary>
		/// MethodImplOptions.Synchronized makes the runtime lock this grid instance for the whole
		/// call. Concurrent calls to these handler accessors and to the event add/remove accessors
		/// below therefore run one at a time on a given grid. The lock covers only calls that pass
		/// through these methods.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public TCalcBoldDaysEvent get_OnCalcBoldDays()
		{
			return base.get_OnCalcBoldDays();
		}

		/// <summary>
		/// Hands a single delegate to the base setter, while the OnCalcBoldDays event below uses +=
		/// and -=. Both routes reach the base, and the base alone decides how a set handler and
		/// added handlers combine.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnCalcBoldDays(TCalcBoldDaysEvent Value)
		{
			base.set_OnCalcBoldDays(Value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public TCalcImageIndexEvent get_OnCalcImageIndex()
		{
			return base.get_OnCalcImageIndex();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnCalcImageIndex(TCalcImageIndexEvent Value)
		{
			base.set_OnCalcImageIndex(Value);
		}

		/// <summary>
		/// The grid-specific getters call base.get_X() explicitly. The standard control handlers
		/// further down read base properties instead, and both forms only forward.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public TDBGridClickEvent get_OnCellClick()
		{
			return base.get_OnCellClick();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnCellClick(TDBGridClickEvent Value)
		{
			base.set_OnCellClick(Value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public TCellHintEvent get_OnCellHint()
		{
			return base.get_OnCellHint();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnCellHint(TCellHintEvent Value)
		{
			base.set_OnCellHint(Value);
		}

		/// <summary>
		/// Column enter and exit use the plain TNotifyEvent signature, so their handlers receive no
		/// column argument from this wrapper's declaration.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public Borland.Vcl.Classes.TNotifyEvent get_OnColEnter()
		{
			return base.get_OnColEnter();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnColEnter(Borland.Vcl.Classes.TNotifyEvent Value)
		{
			base.set_OnColEnter(Value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public Borland.Vcl.Classes.TNotifyEvent get_OnColExit()
		{
			return base.get_OnColExit();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnColExit(Borland.Vcl.Classes.TNotifyEvent Value)
		{
			base.set_OnColExit(Value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public TDBGridClickEvent get_OnColExpand()
		{
			return base.get_OnColExpand();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnColExpand(TDBGridClickEvent Value)
		{
			base.set_OnColExpand(Value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public TColGetTextEvent get_OnColGetText()
		{
			return base.get_OnColGetText();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnColGetText(TColGetTextEvent Value)
		{
			base.set_OnColGetText(Value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public TColSetTextEvent get_OnColSetText()
		{
			return base.get_OnColSetText();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnColSetText(TColSetTextEvent Value)
		{
			base.set_OnColSetText(Value);
		}

		/// <summary>
		/// OnColumnMoved uses TMovedEvent from the standard grids namespace, while OnColumnMoving
		/// uses this library's own TColumnMovingEvent. Their signatures therefore differ.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public Borland.Vcl.Grids.TMovedEvent get_OnColumnMoved()
		{
			return base.get_OnColumnMoved();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnColumnMoved(Borland.Vcl.Grids.TMovedEvent Value)
		{
			base.set_OnColumnMoved(Value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public TColumnMovingEvent get_OnColumnMoving()
		{
			return base.get_OnColumnMoving();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnColumnMoving(TColumnMovingEvent Value)
		{
			base.set_OnColumnMoving(Value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public Borland.Vcl.Classes.TNotifyEvent get_OnColumnResize()
		{
			return base.get_OnColumnResize();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnColumnResize(Borland.Vcl.Classes.TNotifyEvent Value)
		{
			base.set_OnColumnResize(Value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public TColumnScrollEvent get_OnColumnScroll()
		{
			return base.get_OnColumnScroll();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnColumnScroll(TColumnScrollEvent Value)
		{
			base.set_OnColumnScroll(Value);
		}

		/// <summary>
		/// Declared new, hiding an inherited get_OnDblClick. A base-typed reference calls the base
		/// method. This one reads base.OnDblClick through property syntax under the instance lock.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public new Borland.Vcl.Classes.TNotifyEvent get_OnDblClick()
		{
			return base.OnDblClick;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public new void set_OnDblClick(Borland.Vcl.Classes.TNotifyEvent Value)
		{
			base.OnDblClick = Value;
		}

		/// <summary>
		/// The drag, dock, focus, key and mouse handlers are reached through base properties. This
		/// class declares get_/set_ pairs for them but no matching event, unlike the grid-specific
		/// handlers.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public Borland.Vcl.Controls.TDragDropEvent get_OnDragDrop()
		{
			return base.OnDragDrop;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnDragDrop(Borland.Vcl.Controls.TDragDropEvent Value)
		{
			base.OnDragDrop = Value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public Borland.Vcl.Controls.TDragOverEvent get_OnDragOver()
		{
			return base.OnDragOver;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnDragOver(Borland.Vcl.Controls.TDragOverEvent Value)
		{
			base.OnDragOver = Value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public TDrawColumnCellEvent get_OnDrawColumnCell()
		{
			return base.get_OnDrawColumnCell();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnDrawColumnCell(TDrawColumnCellEvent Value)
		{
			base.set_OnDrawColumnCell(Value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public TDrawDataCellEvent get_OnDrawDataCell()
		{
			return base.get_OnDrawDataCell();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnDrawDataCell(TDrawDataCellEvent Value)
		{
			base.set_OnDrawDataCell(Value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public Borland.Vcl.Classes.TNotifyEvent get_OnEditButtonClick()
		{
			return base.get_OnEditButtonClick();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnEditButtonClick(Borland.Vcl.Classes.TNotifyEvent Value)
		{
			base.set_OnEditButtonClick(Value);
		}

		/// <summary>
		/// OnEndDock is typed TEndDragEvent, the same delegate type as OnEndDrag, so one handler
		/// method can serve both.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public Borland.Vcl.Controls.TEndDragEvent get_OnEndDock()
		{
			return base.OnEndDock;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnEndDock(Borland.Vcl.Controls.TEndDragEvent Value)
		{
			base.OnEndDock = Value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public Borland.Vcl.Controls.TEndDragEvent get_OnEndDrag()
		{
			return base.OnEndDrag;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnEndDrag(Borland.Vcl.Controls.TEndDragEvent Value)
		{
			base.OnEndDrag = Value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public Borland.Vcl.Classes.TNotifyEvent get_OnEnter()
		{
			return base.OnEnter;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnEnter(Borland.Vcl.Classes.TNotifyEvent Value)
		{
			base.OnEnter = Value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public Borland.Vcl.Classes.TNotifyEvent get_OnExit()
		{
			return base.OnExit;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnExit(Borland.Vcl.Classes.TNotifyEvent Value)
		{
			base.OnExit = Value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public TDBGridClickEvent get_OnExpandClick()
		{
			return base.get_OnExpandClick();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnExpandClick(TDBGridClickEvent Value)
		{
			base.set_OnExpandClick(Value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public Borland.Vcl.Classes.TNotifyEvent get_OnFillerClick()
		{
			return base.get_OnFillerClick();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnFillerClick(Borland.Vcl.Classes.TNotifyEvent Value)
		{
			base.set_OnFillerClick(Value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public THeaderClickEvent get_OnHeaderClick()
		{
			return base.get_OnHeaderClick();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnHeaderClick(THeaderClickEvent Value)
		{
			base.set_OnHeaderClick(Value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public Borland.Vcl.Classes.TNotifyEvent get_OnIndicatorClick()
		{
			return base.get_OnIndicatorClick();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnIndicatorClick(Borland.Vcl.Classes.TNotifyEvent Value)
		{
			base.set_OnIndicatorClick(Value);
		}

		/// <summary>
		/// Key handler accessors forward to the base under the instance lock. Assigning null clears
		/// whatever the base stores for that handler.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public Borland.Vcl.Controls.TKeyEvent get_OnKeyDown()
		{
			return base.OnKeyDown;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnKeyDown(Borland.Vcl.Controls.TKeyEvent Value)
		{
			base.OnKeyDown = Value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public Borland.Vcl.Controls.TKeyPressEvent get_OnKeyPress()
		{
			return base.OnKeyPress;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnKeyPress(Borland.Vcl.Controls.TKeyPressEvent Value)
		{
			base.OnKeyPress = Value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public Borland.Vcl.Controls.TKeyEvent get_OnKeyUp()
		{
			return base.OnKeyUp;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnKeyUp(Borland.Vcl.Controls.TKeyEvent Value)
		{
			base.OnKeyUp = Value;
		}

		/// <summary>
		/// The mouse down, up, move and wheel handlers each have their own pair. Setting one does
		/// not affect the others.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public Borland.Vcl.Controls.TMouseEvent get_OnMouseDown()
		{
			return base.OnMouseDown;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnMouseDown(Borland.Vcl.Controls.TMouseEvent Value)
		{
			base.OnMouseDown = Value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public Borland.Vcl.Controls.TMouseMoveEvent get_OnMouseMove()
		{
			return base.OnMouseMove;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnMouseMove(Borland.Vcl.Controls.TMouseMoveEvent Value)
		{
			base.OnMouseMove = Value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public Borland.Vcl.Controls.TMouseEvent get_OnMouseUp()
		{
			return base.OnMouseUp;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnMouseUp(Borland.Vcl.Controls.TMouseEvent Value)
		{
			base.OnMouseUp = Value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public Borland.Vcl.Controls.TMouseWheelEvent get_OnMouseWheel()
		{
			return base.OnMouseWheel;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnMouseWheel(Borland.Vcl.Controls.TMouseWheelEvent Value)
		{
			base.OnMouseWheel = Value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public Borland.Vcl.Controls.TMouseWheelUpDownEvent get_OnMouseWheelDown()
		{
			return base.OnMouseWheelDown;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnMouseWheelDown(Borland.Vcl.Controls.TMouseWheelUpDownEvent Value)
		{
			base.OnMouseWheelDown = Value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public Borland.Vcl.Controls.TMouseWheelUpDownEvent get_OnMouseWheelUp()
		{
			return base.OnMouseWheelUp;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnMouseWheelUp(Borland.Vcl.Controls.TMouseWheelUpDownEvent Value)
		{
			base.OnMouseWheelUp = Value;
		}

		/// <summary>
		/// Forwards the OrderChanged handler. It pairs with the OrderFields property above only
		/// through the base, because nothing here connects them.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public Borland.Vcl.Classes.TNotifyEvent get_OnOrderChanged()
		{
			return base.get_OnOrderChanged();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnOrderChanged(Borland.Vcl.Classes.TNotifyEvent Value)
		{
			base.set_OnOrderChanged(Value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public TPaintColumnCellEvent get_OnPaintColumnCell()
		{
			return base.get_OnPaintColumnCell();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnPaintColumnCell(TPaintColumnCellEvent Value)
		{
			base.set_OnPaintColumnCell(Value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public Borland.Vcl.Classes.TNotifyEvent get_OnRowResize()
		{
			return base.get_OnRowResize();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnRowResize(Borland.Vcl.Classes.TNotifyEvent Value)
		{
			base.set_OnRowResize(Value);
		}

		/// <summary>
		/// TRowSelectEvent is a library-specific delegate type. Its signature is defined with that
		/// type, and this accessor only forwards it.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public TRowSelectEvent get_OnRowSelect()
		{
			return base.get_OnRowSelect();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnRowSelect(TRowSelectEvent Value)
		{
			base.set_OnRowSelect(Value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public Borland.Vcl.Controls.TStartDockEvent get_OnStartDock()
		{
			return base.OnStartDock;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnStartDock(Borland.Vcl.Controls.TStartDockEvent Value)
		{
			base.OnStartDock = Value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public Borland.Vcl.Controls.TStartDragEvent get_OnStartDrag()
		{
			return base.OnStartDrag;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnStartDrag(Borland.Vcl.Controls.TStartDragEvent Value)
		{
			base.OnStartDrag = Value;
		}

		/// <summary>
		/// This is the last of the get_/set_ pairs. The OnTitleClick event at the end of the class
		/// offers the same handler through +=.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public TDBGridClickEvent get_OnTitleClick()
		{
			return base.get_OnTitleClick();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnTitleClick(TDBGridClickEvent Value)
		{
			base.set_OnTitleClick(Value);
		}

		/// <summary>
		/// The add accessor forwards with +=, so a subscriber here is added to the base's
		/// OnCalcBoldDays. Both accessors hold the instance lock like the methods above.
		/// </summary>
		public event TCalcBoldDaysEvent OnCalcBoldDays
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				base.OnCalcBoldDays += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				// Removal is forwarded with -=. What happens when the delegate was never added is
				// up to the base event's remove accessor.
				base.OnCalcBoldDays -= value;
			}
		}

		public event TCalcImageIndexEvent OnCalcImageIndex
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				base.OnCalcImageIndex += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				base.OnCalcImageIndex -= value;
			}
		}

		/// <summary>
		/// OnCellClick shares TDBGridClickEvent with OnColExpand, OnExpandClick and OnTitleClick,
		/// so one handler method can be subscribed to several of them.
		/// </summary>
		public event TDBGridClickEvent OnCellClick
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				base.OnCellClick += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				base.OnCellClick -= value;
			}
		}

		public event TCellHintEvent OnCellHint
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				base.OnCellHint += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				base.OnCellHint -= value;
			}
		}

		public event Borland.Vcl.Classes.TNotifyEvent OnColEnter
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				base.OnColEnter += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				base.OnColEnter -= value;
			}
		}

		public event Borland.Vcl.Classes.TNotifyEvent OnColExit
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				base.OnColExit += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				base.OnColExit -= value;
			}
		}

		public event TDBGridClickEvent OnColExpand
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				base.OnColExpand += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				base.OnColExpand -= value;
			}
		}

		public event TColGetTextEvent OnColGetText
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				base.OnColGetText += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				base.OnColGetText -= value;
			}
		}

		public event TColSetTextEvent OnColSetText
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				base.OnColSetText += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				base.OnColSetText -= value;
			}
		}

		public event Borland.Vcl.Grids.TMovedEvent OnColumnMoved
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				base.OnColumnMoved += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				base.OnColumnMoved -= value;
			}
		}

		public event TColumnMovingEvent OnColumnMoving
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				base.OnColumnMoving += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				base.OnColumnMoving -= value;
			}
		}

		public event Borland.Vcl.Classes.TNotifyEvent OnColumnResize
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				base.OnColumnResize += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				base.OnColumnResize -= value;
			}
		}

		public event TColumnScrollEvent OnColumnScroll
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				base.OnColumnScroll += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				base.OnColumnScroll -= value;
			}
		}

		/// <summary>
		/// OnDrawColumnCell, OnDrawDataCell and OnPaintColumnCell are three separate paint events.
		/// Subscribing to one does not subscribe to the others.
		/// </summary>
		public event TDrawColumnCellEvent OnDrawColumnCell
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				base.OnDrawColumnCell += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				base.OnDrawColumnCell -= value;
			}
		}

		public event TDrawDataCellEvent OnDrawDataCell
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				base.OnDrawDataCell += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				base.OnDrawDataCell -= value;
			}
		}

		public event Borland.Vcl.Classes.TNotifyEvent OnEditButtonClick
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				base.OnEditButtonClick += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				base.OnEditButtonClick -= value;
			}
		}

		public event TDBGridClickEvent OnExpandClick
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				base.OnExpandClick += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				base.OnExpandClick -= value;
			}
		}

		public event Borland.Vcl.Classes.TNotifyEvent OnFillerClick
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				base.OnFillerClick += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				base.OnFillerClick -= value;
			}
		}

		public event THeaderClickEvent OnHeaderClick
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				base.OnHeaderClick += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				base.OnHeaderClick -= value;
			}
		}

		public event Borland.Vcl.Classes.TNotifyEvent OnIndicatorClick
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				base.OnIndicatorClick += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				base.OnIndicatorClick -= value;
			}
		}

		/// <summary>
		/// Subscribing here and assigning through set_OnOrderChanged both reach the base. Mixing
		/// them on one grid behaves as the base defines.
		/// </summary>
		public event Borland.Vcl.Classes.TNotifyEvent OnOrderChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				base.OnOrderChanged += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				base.OnOrderChanged -= value;
			}
		}

		public event TPaintColumnCellEvent OnPaintColumnCell
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				base.OnPaintColumnCell += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				base.OnPaintColumnCell -= value;
			}
		}

		public event Borland.Vcl.Classes.TNotifyEvent OnRowResize
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				base.OnRowResize += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				base.OnRowResize -= value;
			}
		}

		public event TRowSelectEvent OnRowSelect
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				base.OnRowSelect += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				base.OnRowSelect -= value;
			}
		}

		/// <summary>
		/// The last event, forwarding add and remove to the base OnTitleClick under the instance
		/// lock.
		/// </summary>
		public event TDBGridClickEvent OnTitleClick
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				base.OnTitleClick += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				base.OnTitleClick -= value;
			}
		}

		/// <summary>
		/// Passes the owner to the base constructor and sets nothing else. A DefaultValue attribute
		/// never assigns a property, so every initial value must come from TXCustomDBGrid.
		/// </summary>
		public TXDBGrid(System.ComponentModel.Component AOwner) : base(AOwner) { }

	}
}
