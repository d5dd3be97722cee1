namespace BdeRtlReg {
public class Unit {
	public static void Register() {
		string page;
		Borland.Delphi.System.__na21253d601aa31a4612b438b[] componentClasses;
		page = "BDE";
		// The array length must match the three classes assigned below.
		componentClasses = new Borland.Delphi.System.__na21253d601aa31a4612b438b[3];
		componentClasses[0] = Borland.Vcl.DBTables.TStoredProc.__n59ec6be978b25e295acb94f8.__nb235c1e93c71e7796b98d39c;
		componentClasses[1] = Borland.Vcl.DBTables.TUpdateSQL.__n3e5a54935edb753e4cd31d72.__nb235c1e93c71e7796b98d39c;
		componentClasses[2] = Borland.Vcl.DBTables.TNestedTable.__n7a76d80f4b58f794da18ae69.__nb235c1e93c71e7796b98d39c;
		// All three classes land on the same palette page.
		Borland.Vcl.Classes.Unit.RegisterComponents(page, componentClasses);
	}
	static Unit() {
		// Each unit's class constructor is run explicitly, in dependency order, so the system,
		// Classes and DBTables units are initialized before this unit's own initialization runs.
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.System.Unit).TypeHandle);
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Classes.Unit).TypeHandle);
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.DBTables.Unit).TypeHandle);
		BdeRtlReg();
	}
	public static void BdeRtlReg() {
	}
}
}
