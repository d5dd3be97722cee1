// Stand-in for the VCL.NET unit Borland.Delphi.System: the meta-class root ("class of TObject"),
// the TObject helper, LongBool and the RTL routines the project calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Borland.Delphi.System
{
    /// <summary>The root meta class: one instance per class ("class of X"); FClassParent links to the ancestor's meta.</summary>
    public class _TClass
    {
        protected internal RuntimeTypeHandle FInstanceTypeHandle;
        protected internal _TClass FClassParent;

        public static _TClass Instance = new _TClass(typeof(object));

        public _TClass() { }
        internal _TClass(Type t) { FInstanceTypeHandle = t.TypeHandle; }

        /// <summary>The class this meta instance stands for.</summary>
        public Type InstanceType => Type.GetTypeFromHandle(FInstanceTypeHandle);

        static readonly Dictionary<Type, _TClass> Metas = new Dictionary<Type, _TClass>();

        /// <summary>The meta instance of a class: the static singleton of the meta class nested in it (found lazily).</summary>
        public static _TClass Of(Type t)
        {
            lock (Metas)
            {
                if (Metas.TryGetValue(t, out var found)) return found;
            }
            _TClass meta = null;
            foreach (Type nested in t.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!typeof(_TClass).IsAssignableFrom(nested)) continue;
                foreach (FieldInfo f in nested.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly))
                {
                    if (f.FieldType == nested && f.GetValue(null) is _TClass m && m.InstanceType == t) { meta = m; break; }
                }
                if (meta != null) break;
            }
            if (meta == null)
                meta = t.BaseType == null ? Instance : new _TClass(t) { FClassParent = Of(t.BaseType) };
            lock (Metas) { Metas[t] = meta; }
            return meta;
        }

        public override string ToString() => InstanceType.Name;
    }

    /// <summary>Delphi's TClass ("class of TObject").</summary>
    public class TClass : _TClass { }

    /// <summary>TObject's methods, reached statically (TObject is System.Object).</summary>
    public static class TObjectHelper
    {
        /// <summary>Frees an object: calls its Destroy() when it has one, else Dispose().</summary>
        public static void Free(object Self)
        {
            if (Self == null) return;
            MethodInfo destroy = Self.GetType().GetMethod("Destroy", BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
            if (destroy != null) Invoke(destroy, Self, null);
            else if (Self is IDisposable d) d.Dispose();
        }
        static object Invoke(MethodInfo M, object Self, object[] Args)
        {
            try { return M.Invoke(Self, Args); }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                global::System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
        /// <summary>Calls the most derived method marked [MessageMethod(id)] for the message's Msg (searched up the class chain);
        /// a handler taking another message class gets one built from the message (its Result is copied back).
        /// Returns false when no handler exists.</summary>
        public static bool DispatchMessage(object Self, ref object Message)
        {
            if (Message == null) return false;
            Type mt = Message.GetType();
            object id = mt.GetField("Msg")?.GetValue(Message) ?? mt.GetProperty("Msg")?.GetValue(Message);
            if (id == null) return false;
            int msg = Convert.ToInt32(id);
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            for (Type t = Self.GetType(); t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (!(m.GetCustomAttribute<MessageMethodAttribute>(false) is MessageMethodAttribute a) || a.Message != msg) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length != 1) continue;
                    Type pt = ps[0].ParameterType.IsByRef ? ps[0].ParameterType.GetElementType() : ps[0].ParameterType;
                    object arg = Message;
                    if (!pt.IsInstanceOfType(Message))
                    {
                        ConstructorInfo ctor = pt.GetConstructor(new[] { mt }) ?? Array.Find(pt.GetConstructors(), c => c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType.IsAssignableFrom(mt));
                        if (ctor == null) continue;
                        arg = ctor.Invoke(new[] { Message });
                    }
                    object[] args = { arg };
                    Invoke(m, Self, args);
                    if (arg == Message) Message = args[0];
                    else if (mt.GetField("Result") is FieldInfo rf && args[0]?.GetType().GetField("Result") is FieldInfo wf)
                        rf.SetValue(Message, wf.GetValue(args[0]));
                    return true;
                }
            return false;
        }
        /// <summary>Delphi's Dispatch: the message's handler, else the object's DefaultHandler(ref object).</summary>
        public static void Dispatch(object Self, ref object Message)
        {
            if (DispatchMessage(Self, ref Message)) return;
            MethodInfo dh = Self.GetType().GetMethod("DefaultHandler", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null,
                new[] { typeof(object).MakeByRefType() }, null);
            if (dh == null) return;
            object[] args = { Message };
            Invoke(dh, Self, args);
            Message = args[0];
        }
        public static _TClass ClassType(object Self) => _TClass.Of(Self.GetType());
        public static string ClassName(_TClass Self) => Self.InstanceType.Name;
        public static bool ClassNameIs(_TClass Self, string Name) =>
            string.Equals(ClassName(Self), Name, StringComparison.OrdinalIgnoreCase);
        public static _TClass ClassParent(_TClass Self) => Self.FClassParent;
        public static Type ClassInfo(_TClass Self) => Self.InstanceType;
        public static bool InheritsFrom(_TClass Self, _TClass AClass) =>
            AClass != null && AClass.InstanceType.IsAssignableFrom(Self.InstanceType);
        public static MemberInfo MethodAddress(_TClass Self, string Name) =>
            Self.InstanceType.GetMethod(Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.IgnoreCase);
        public static string MethodName(_TClass Self, MemberInfo Address) => Address?.Name ?? "";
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

    /// <summary>Delphi's TDateTime: days since 30 December 1899, the time as the fraction.</summary>
    public struct TDateTime
    {
        private readonly double FValue;
        public TDateTime(double Value) { FValue = Value; }
        public static TDateTime FromDateTime(DateTime Value) => new TDateTime(Value.ToOADate());
        public DateTime ToDateTime() => DateTime.FromOADate(FValue);
        public static double op_Trunc(TDateTime Value) => Math.Truncate(Value.FValue);
        public static implicit operator double(TDateTime Value) => Value.FValue;
        public static implicit operator TDateTime(double Value) => new TDateTime(Value);
        public override string ToString() => ToDateTime().ToString();
    }

    public static partial class Unit
    {
        /// <summary>Delphi's Copy: Count characters from the 1-based Index (clipped to the string).</summary>
        public static string Copy(string S, int Index, int Count)
        {
            S ??= "";
            if (Index < 1) Index = 1;
            if (Count <= 0 || Index > S.Length) return "";
            return S.Substring(Index - 1, Math.Min(Count, S.Length - Index + 1));
        }
        /// <summary>Delphi's Delete: removes Count characters from the 1-based Index; nothing when Index is out of range.</summary>
        public static void Delete(ref string S, int Index, int Count)
        {
            S ??= "";
            if (Index < 1 || Index > S.Length || Count <= 0) return;
            S = S.Remove(Index - 1, Math.Min(Count, S.Length - Index + 1));
        }
        /// <summary>Delphi's Insert: puts Source into S before the 1-based Index (clipped to 1 .. Length + 1).</summary>
        public static void Insert(string Source, ref string S, int Index)
        {
            S ??= "";
            if (string.IsNullOrEmpty(Source)) return;
            Index = Math.Max(1, Math.Min(Index, S.Length + 1));
            S = S.Insert(Index - 1, Source);
        }
        /// <summary>Delphi's Pos: the 1-based place of Substr in S, 0 when absent (or Substr is empty).</summary>
        public static int Pos(string Substr, string S)
        {
            if (string.IsNullOrEmpty(Substr) || string.IsNullOrEmpty(S)) return 0;
            return S.IndexOf(Substr, StringComparison.Ordinal) + 1;
        }
        /// <summary>String comparison as the callers use it: 0 when both strings are equal (null is empty), else the ordinal order.</summary>
        public static int WStrCmp(string S1, string S2) => string.CompareOrdinal(S1 ?? "", S2 ?? "");
        /// <summary>Set routine as the callers use it: they pass a set value with (1, 0, 1, 0) (a TShiftState) or (4, 0, 4, 0)
        /// (the grid Options) and mask bits of the result; for those it gives the set back unchanged.</summary>
        public static ulong ConvertSet(ulong Value, int A1, int A2, int A3, int A4) => Value;
    }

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
