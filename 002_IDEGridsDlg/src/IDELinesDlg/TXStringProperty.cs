using Borland.Vcl.Design.DesignEditors;
using Borland.Vcl.Design.DesignIntf;

namespace IDELinesDlg {
/// <summary>
/// Editor of multi-line string properties (hints, captions); its lines dialog is still to be
/// written.
/// </summary>
public class TXStringProperty : TStringProperty {
public TXStringProperty (IDesigner ADesigner, int APropCount) : base(ADesigner, APropCount) { }
public class d : TPropertyEditorClass {
public static d q = new d();
public d () { FInstanceTypeHandle = typeof(TXStringProperty).TypeHandle; FClassParent = Of(typeof(TStringProperty)); }
public override object CreateEditor (IDesigner ADesigner, int APropCount) => new TXStringProperty(ADesigner, APropCount);
}
}

/// <summary>
/// Editor of title header strings, whose levels are separated by "|"; its lines dialog is still to
/// be written.
/// </summary>
public class TXHeaderProperty : TStringProperty {
public TXHeaderProperty (IDesigner ADesigner, int APropCount) : base(ADesigner, APropCount) { }
public class f : TPropertyEditorClass {
public static f s = new f();
public f () { FInstanceTypeHandle = typeof(TXHeaderProperty).TypeHandle; FClassParent = Of(typeof(TStringProperty)); }
public override object CreateEditor (IDesigner ADesigner, int APropCount) => new TXHeaderProperty(ADesigner, APropCount);
}
}
}
