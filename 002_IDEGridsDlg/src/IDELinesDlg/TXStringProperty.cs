using Borland.Vcl.Design.DesignEditors;
using Borland.Vcl.Design.DesignIntf;

namespace IDELinesDlg {
/// <summary>
/// Editor of multi-line string properties (hints, captions): the lines dialog shows one line per
/// line break ("\r", as the grid reads them) and writes them back on OK.
/// </summary>
public class TXStringProperty : TStringProperty {
public override TPropertyAttributes GetAttributes () => base.GetAttributes() | TPropertyAttributes.paDialog;
public override void Edit () { string S = GetValue(); if (TXLinesForm.Execute(GetName(), ref S, Separator)) SetValue(S); }
protected virtual string Separator => "\r";
public TXStringProperty (IDesigner ADesigner, int APropCount) : base(ADesigner, APropCount) { }
public class MetaTXStringProperty : TPropertyEditorClass {
public static new MetaTXStringProperty Instance = new MetaTXStringProperty();
public MetaTXStringProperty () { FInstanceTypeHandle = typeof(TXStringProperty).TypeHandle; FClassParent = Of(typeof(TStringProperty)); }
public override object CreateEditor (IDesigner ADesigner, int APropCount) => new TXStringProperty(ADesigner, APropCount);
}
}

/// <summary>
/// Editor of title header strings, whose levels are separated by "|": the lines dialog shows one
/// level per line and joins them with "|" again on OK.
/// </summary>
public class TXHeaderProperty : TXStringProperty {
protected override string Separator => "|";
public TXHeaderProperty (IDesigner ADesigner, int APropCount) : base(ADesigner, APropCount) { }
public class MetaTXHeaderProperty : TPropertyEditorClass {
public static new MetaTXHeaderProperty Instance = new MetaTXHeaderProperty();
public MetaTXHeaderProperty () { FInstanceTypeHandle = typeof(TXHeaderProperty).TypeHandle; FClassParent = Of(typeof(TXStringProperty)); }
public override object CreateEditor (IDesigner ADesigner, int APropCount) => new TXHeaderProperty(ADesigner, APropCount);
}
}
}
