// Stand-in for the VCL.NET unit Borland.Delphi.System: the meta-class root ("class of TObject"),
// the TObject helper, LongBool and the RTL routines the project calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Borland.Delphi.System
{
    /// <summary>The root meta class: one instance per class ("class of X"); FClassParent links to the ancestor's meta.</summary>
    public class __na21253d601aa31a4612b438b
    {
        protected internal RuntimeTypeHandle FInstanceTypeHandle;
        protected internal __na21253d601aa31a4612b438b FClassParent;

        public static __na21253d601aa31a4612b438b __nb235c1e93c71e7796b98d39c = new __na21253d601aa31a4612b438b(typeof(object));

        public __na21253d601aa31a4612b438b() { }
        internal __na21253d601aa31a4612b438b(Type t) { FInstanceTypeHandle = t.TypeHandle; }

        /// <summary>The class this meta instance stands for.</summary>
        public Type InstanceType => Type.GetTypeFromHandle(FInstanceTypeHandle);

        static readonly Dictionary<Type, __na21253d601aa31a4612b438b> Metas = new Dictionary<Type, __na21253d601aa31a4612b438b>();

        /// <summary>The meta instance of a class: the static singleton of the meta class nested in it (found lazily).</summary>
        public static __na21253d601aa31a4612b438b Of(Type t)
        {
            lock (Metas)
            {
                if (Metas.TryGetValue(t, out var found)) return found;
            }
            __na21253d601aa31a4612b438b meta = null;
            foreach (Type nested in t.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!typeof(__na21253d601aa31a4612b438b).IsAssignableFrom(nested)) continue;
                foreach (FieldInfo f in nested.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly))
                {
                    if (f.FieldType == nested && f.GetValue(null) is __na21253d601aa31a4612b438b m && m.InstanceType == t) { meta = m; break; }
                }
                if (meta != null) break;
            }
            if (meta == null)
                meta = t.BaseType == null ? __nb235c1e93c71e7796b98d39c : new __na21253d601aa31a4612b438b(t) { FClassParent = Of(t.BaseType) };
            lock (Metas) { Metas[t] = meta; }
            return meta;
        }

        public override string ToString() => InstanceType.Name;
    }

    /// <summary>Delphi's TClass ("class of TObject").</summary>
    public class TClass : __na21253d601aa31a4612b438b { }

    /// <summary>TObject's methods, reached statically (TObject is System.Object).</summary>
    public static class TObjectHelper
    {
        public static void Free(object Self)
        {
            if (Self == null) return;
            MethodInfo destroy = Self.GetType().GetMethod("Free", BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
            if (destroy != null) destroy.Invoke(Self, null);
            else if (Self is IDisposable d) d.Dispose();
        }
        public static __na21253d601aa31a4612b438b ClassType(object Self) => __na21253d601aa31a4612b438b.Of(Self.GetType());
        public static string ClassName(__na21253d601aa31a4612b438b Self) => Self.InstanceType.Name;
        public static bool ClassNameIs(__na21253d601aa31a4612b438b Self, string Name) =>
            string.Equals(ClassName(Self), Name, StringComparison.OrdinalIgnoreCase);
        public static __na21253d601aa31a4612b438b ClassParent(__na21253d601aa31a4612b438b Self) => Self.FClassParent;
        public static Type ClassInfo(__na21253d601aa31a4612b438b Self) => Self.InstanceType;
        public static bool InheritsFrom(__na21253d601aa31a4612b438b Self, __na21253d601aa31a4612b438b AClass) =>
            AClass != null && AClass.InstanceType.IsAssignableFrom(Self.InstanceType);
        public static MemberInfo MethodAddress(__na21253d601aa31a4612b438b Self, string Name) =>
            Self.InstanceType.GetMethod(Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.IgnoreCase);
        public static string MethodName(__na21253d601aa31a4612b438b Self, MemberInfo Address) => Address?.Name ?? "";
        public static object FieldAddress(object Self, string Name) =>
            Self.GetType().GetField(Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.IgnoreCase)?.GetValue(Self);
    }

    /// <summary>Marks a method as the handler of a window message.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MessageMethodAttribute : Attribute
    {
        public int Message;
        public MessageMethodAttribute(int AMessage) { Message = AMessage; }
    }

    /// <summary>Marks a type as a Delphi alias of another type.</summary>
    public class TAliasTypeAttribute : Attribute
    {
        public Type AliasType;
        public TAliasTypeAttribute(Type AType) { AliasType = AType; }
    }

    /// <summary>Marks a [Flags] enum as a Delphi set over the given element enum.</summary>
    public class TSetElementTypeAttribute : Attribute
    {
        public Type ElementType;
        public TSetElementTypeAttribute(Type AType) { ElementType = AType; }
    }

    /// <summary>A Windows BOOL.</summary>
    public struct LongBool
    {
        private int FValue;
        public static explicit operator LongBool(int v) => new LongBool { FValue = v };
        public static explicit operator int(LongBool v) => v.FValue;
        public static implicit operator LongBool(bool v) => new LongBool { FValue = v ? -1 : 0 };
        public static implicit operator bool(LongBool v) => v.FValue != 0;
        public static bool operator ==(LongBool a, LongBool b) => (a.FValue != 0) == (b.FValue != 0);
        public static bool operator !=(LongBool a, LongBool b) => !(a == b);
        public override bool Equals(object o) => o is LongBool b && b == this;
        public override int GetHashCode() => FValue != 0 ? 1 : 0;
    }

    /// <summary>An exit procedure (AddExitProc).</summary>
    public delegate void _FinalizeHandler();

    public static partial class Unit
    {
        static readonly List<_FinalizeHandler> ExitProcs = new List<_FinalizeHandler>();

        static Unit()
        {
            AppDomain.CurrentDomain.ProcessExit += (s, e) => RunExitProcs();
        }

        /// <summary>Adds a procedure that runs when the program ends.</summary>
        public static void AddExitProc(_FinalizeHandler Proc) { lock (ExitProcs) ExitProcs.Add(Proc); }

        /// <summary>Runs the exit procedures, last added first (as the program's end does).</summary>
        public static void RunExitProcs()
        {
            _FinalizeHandler[] procs;
            lock (ExitProcs) { procs = ExitProcs.ToArray(); ExitProcs.Clear(); }
            for (int i = procs.Length - 1; i >= 0; i--) procs[i]();
        }
    }
}
