// Stand-in for the VCL.NET unit Borland.Vcl.ShellAPI: only its unit class (the project runs its class constructor).
namespace Borland.Vcl.ShellAPI
{
    public static class Unit
    {
        static Unit() { }
    }
}
