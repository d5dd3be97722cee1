// Stand-in for the Delphi IDE (the host that loads design packages): its component palette.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using Borland.Delphi.System;
using Borland.Vcl.Classes;

namespace Borland.Vcl.Design
{
    /// <summary>The IDE's part: loads design packages and keeps the palette they fill.</summary>
    public static class Ide
    {
        /// <summary>Palette pages in the order they were first used; each keeps its classes in registration order.</summary>
        public static readonly List<KeyValuePair<string, List<__na21253d601aa31a4612b438b>>> Palette =
            new List<KeyValuePair<string, List<__na21253d601aa31a4612b438b>>>();

        static Ide()
        {
            Borland.Vcl.Classes.Unit.RegisterComponentsProc = AddToPalette;
        }

        static void AddToPalette(string Page, __na21253d601aa31a4612b438b[] Classes)
        {
            List<__na21253d601aa31a4612b438b> list = PalettePage(Page);
            if (list == null)
            {
                list = new List<__na21253d601aa31a4612b438b>();
                Palette.Add(new KeyValuePair<string, List<__na21253d601aa31a4612b438b>>(Page, list));
            }
            foreach (__na21253d601aa31a4612b438b c in Classes)
                if (!list.Contains(c)) list.Add(c);
        }

        /// <summary>The classes on a palette page, or null.</summary>
        public static List<__na21253d601aa31a4612b438b> PalettePage(string Page)
        {
            foreach (var p in Palette)
                if (string.Equals(p.Key, Page, StringComparison.OrdinalIgnoreCase)) return p.Value;
            return null;
        }

        /// <summary>Loads a design package's unit: runs its class constructor, then its Register procedure.</summary>
        public static void LoadPackage(Type UnitType)
        {
            RuntimeHelpers.RunClassConstructor(typeof(Ide).TypeHandle);
            RuntimeHelpers.RunClassConstructor(UnitType.TypeHandle);
            MethodInfo register = UnitType.GetMethod("Register", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
            register?.Invoke(null, null);
        }

        /// <summary>Creates a component from its class on the palette, through the meta class's factory.</summary>
        public static Component CreateComponent(__na21253d601aa31a4612b438b ComponentClass, Component AOwner) =>
            (Component)((TComponentClass)ComponentClass).__n44d8890f883820620ec58307(AOwner);
    }
}
