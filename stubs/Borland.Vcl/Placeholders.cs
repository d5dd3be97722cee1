// Stand-in for the VCL.NET units the project only imports (using-only namespaces): one placeholder type each.
namespace Borland.Delphi.Arrays { internal static class Placeholder { } }
namespace Borland.Delphi.Classes { internal static class Placeholder { } }
namespace Borland.Delphi.Consts { internal static class Placeholder { } }
namespace Borland.Delphi.Dbconsts { internal static class Placeholder { } }
namespace Borland.Delphi.Imports { internal static class Placeholder { } }
namespace Borland.Delphi.Strings { internal static class Placeholder { } }
namespace Borland.Delphi.Sysconst { internal static class Placeholder { } }
namespace Borland.Vcl.Buttons { internal static class Placeholder { } }
namespace Borland.Vcl.Consts { internal static class Placeholder { } }
namespace Borland.Vcl.DB { internal static class Placeholder { } }
namespace Borland.Vcl.DBGrids { internal static class Placeholder { } }
namespace Borland.Vcl.Data { internal static class Placeholder { } }
namespace Borland.Vcl.DbCtrls { internal static class Placeholder { } }
namespace Borland.Vcl.Imm { internal static class Placeholder { } }
namespace Borland.Vcl.Range { internal static class Placeholder { } }
namespace Borland.Vcl.Resources { internal static class Placeholder { } }
namespace Borland.Vcl.VDBConsts { internal static class Placeholder { } }
