namespace BdeRtlReg {
public class Unit {
	/// <summary>
	/// Registers three component classes, passed as their metaclass instances, under the "BDE"
	/// category through RegisterComponents.
	/// </summary>
	public static void Register() {
		Borland.Delphi.System._TClass[] componentClasses = new Borland.Delphi.System._TClass[3];
		componentClasses[0] = Borland.Vcl.DBTables.TStoredProc.MetaTStoredProc.Instance;
		componentClasses[1] = Borland.Vcl.DBTables.TUpdateSQL.MetaTUpdateSQL.Instance;
		componentClasses[2] = Borland.Vcl.DBTables.TNestedTable.MetaTNestedTable.Instance;
		Borland.Vcl.Classes.Unit.RegisterComponents("BDE", componentClasses);
	}
	/// <summary>
	/// Forces the class constructors of the three units this code depends on to run first, so they
	/// are initialized before BdeRtlReg is called.
	/// </summary>
	static Unit() {
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.System.Unit).TypeHandle);
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Classes.Unit).TypeHandle);
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.DBTables.Unit).TypeHandle);
		BdeRtlReg();
	}
	/// <summary>
	/// Called from the static constructor, after those units are initialized.
	/// </summary>
	public static void BdeRtlReg() {
	}
}
}
