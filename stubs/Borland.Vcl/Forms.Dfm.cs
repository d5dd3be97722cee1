// Stand-in for the VCL.NET form streaming (Borland.Vcl.Forms/Classes): reads a form's text .dfm embedded in its assembly as
// "<ClassName>.dfm", creates the components by class name, sets properties, binds fields, component references and event handlers by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using Borland.Delphi.System;
using Borland.Vcl.Classes;
using Borland.Vcl.Controls;

namespace Borland.Vcl.Forms
{
    internal static class DfmReader
    {
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase;
        static readonly Dictionary<string, Type> Classes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Loads the .dfm of each class from TForm down to the form's own class, base first.</summary>
        internal static void LoadForm(TCustomForm Form)
        {
            var chain = new List<Type>();
            for (Type t = Form.GetType(); t != null && t != typeof(TCustomForm); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
            {
                using Stream s = t.Assembly.GetManifestResourceStream(t.Name + ".dfm");
                if (s != null) Load(Form, new StreamReader(s).ReadToEnd());
            }
        }

        /// <summary>Reads a text .dfm into Root (the root object's own properties go to Root).</summary>
        internal static void Load(TComponent Root, string Text)
        {
            var r = new Reader { Root = Root, Tokens = Tokenize(Text) };
            Root.SetLoading(true);
            r.Loaded.Add(Root);
            r.ReadObject(null, true);
            foreach (Action fix in r.Fixups) fix();
            foreach (TComponent c in r.Loaded) { c.SetLoading(false); c.Loaded(); }
        }

        class Reader
        {
            public TComponent Root;
            public List<string> Tokens;
            public int Pos;
            public readonly List<Action> Fixups = new List<Action>();
            public readonly List<TComponent> Loaded = new List<TComponent>();

            string Peek => Pos < Tokens.Count ? Tokens[Pos] : "";
            string Next() => Tokens[Pos++];
            void Expect(string s) { if (!string.Equals(Next(), s, StringComparison.OrdinalIgnoreCase)) throw new EReadError("'" + s + "' expected in .dfm"); }
            bool IsKeyword(string s, string k) => string.Equals(s, k, StringComparison.OrdinalIgnoreCase);

            /// <summary>object|inherited|inline Name: TClass ... end</summary>
            public void ReadObject(object Container, bool IsRoot)
            {
                Next();
                string name = Next(), cls = name;
                if (Peek == ":") { Next(); cls = Next(); } else name = "";
                if (Peek == "[") { while (Next() != "]") { } }
                object obj = IsRoot ? Root : CreateComponent(name, cls, Container);
                if (IsRoot && name.Length > 0) Root.Name = name;
                while (!IsKeyword(Peek, "end"))
                {
                    if (IsKeyword(Peek, "object") || IsKeyword(Peek, "inherited") || IsKeyword(Peek, "inline")) ReadObject(obj, false);
                    else ReadProperty(obj);
                }
                Next();
            }

            object CreateComponent(string Name, string ClassName, object Container)
            {
                Type t = FindClass(ClassName) ?? throw new EReadError("Class " + ClassName + " not found");
                TComponent existing = Name.Length > 0 ? FindComponent(Name) : null;
                if (existing != null && t.IsInstanceOfType(existing)) return existing;
                var meta = __na21253d601aa31a4612b438b.Of(t) as TComponentClass;
                object obj = meta != null && meta.InstanceType == t ? meta.__n44d8890f883820620ec58307(Root) : Activator.CreateInstance(t, new object[] { Root });
                if (obj is TComponent c)
                {
                    c.SetLoading(true);
                    Loaded.Add(c);
                    if (Name.Length > 0) c.Name = Name;
                }
                Attach(Container, obj);
                if (Name.Length > 0)
                {
                    FieldInfo f = FindField(Root.GetType(), Name);
                    PropertyInfo p = f == null ? FindProperty(Root.GetType(), Name) : null;
                    if (f != null && f.FieldType.IsInstanceOfType(obj)) f.SetValue(Root, obj);
                    else if (p != null && p.CanWrite && p.PropertyType.IsInstanceOfType(obj)) p.SetValue(Root, obj);
                }
                return obj;
            }

            TComponent FindComponent(string Name)
            {
                if (string.Equals(Root.Name, Name, StringComparison.OrdinalIgnoreCase)) return Root;
                for (int i = 0; i < Root.ComponentCount; i++)
                    if (Root.get_Components(i) is TComponent c && string.Equals(c.Name, Name, StringComparison.OrdinalIgnoreCase)) return c;
                return null;
            }

            /// <summary>Puts a child into its container: controls get the Parent; others are added to the container's Items or linked back.</summary>
            static void Attach(object Container, object Child)
            {
                if (Container == null) return;
                if (Child is TControl ctl && Container is TWinControl wc) { ctl.Parent = wc; return; }
                foreach (PropertyInfo p in Child.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
                    if (p.CanWrite && p.GetIndexParameters().Length == 0 && p.PropertyType != typeof(object) && p.PropertyType.IsInstanceOfType(Container)
                        && (p.Name.EndsWith("List") || p.Name == "Parent")) { p.SetValue(Child, Container); return; }
                object items = FindProperty(Container.GetType(), "Items")?.GetValue(Container);
                foreach (object o in new[] { Container, items })
                {
                    MethodInfo add = o?.GetType().GetMethod("Add", new[] { Child.GetType() });
                    if (add != null) { add.Invoke(o, new[] { Child }); return; }
                }
            }

            void ReadProperty(object Obj)
            {
                string path = Next();
                Expect("=");
                object value = ReadValue();
                string[] parts = path.Split('.');
                object target = Obj;
                for (int i = 0; i < parts.Length - 1 && target != null; i++)
                {
                    if (i == parts.Length - 2 && parts[i + 1] == "Strings" && value is List<object>) break;
                    target = GetProp(target, parts[i]);
                }
                if (target == null) return;
                string last = parts[parts.Length - 1];
                if (value is List<object> list && last == "Strings") { SetStrings(GetProp(target, parts[parts.Length - 2]) ?? target, list); return; }
                Assign(target, last, value);
            }

            static void SetStrings(object Strings, List<object> Items)
            {
                Strings.GetType().GetMethod("Clear", Type.EmptyTypes)?.Invoke(Strings, null);
                MethodInfo add = Strings.GetType().GetMethod("Add", new[] { typeof(string) });
                foreach (object o in Items) add?.Invoke(Strings, new object[] { System.Convert.ToString(o, CultureInfo.InvariantCulture) });
            }

            void Assign(object Target, string Name, object Value)
            {
                PropertyInfo p = FindProperty(Target.GetType(), Name);
                MethodInfo setter = p == null ? Target.GetType().GetMethod("set_" + Name, Inst) : null;
                Type type = p?.PropertyType ?? (setter?.GetParameters().Length == 1 ? setter.GetParameters()[0].ParameterType : null);
                if (type == null) return;
                Action<object> set = v => { if (p != null && p.CanWrite) p.SetValue(Target, v); else setter?.Invoke(Target, new[] { v }); };
                if (Value is Collection coll)
                {
                    object c = p?.GetValue(Target) ?? Target.GetType().GetMethod("get_" + Name, Inst)?.Invoke(Target, null);
                    if (c != null) ReadCollection(c, coll);
                    return;
                }
                if (Value is Ident id && typeof(Delegate).IsAssignableFrom(type))
                {
                    MethodInfo m = Root.GetType().GetMethod(id.Name, Inst);
                    if (m != null) set(Delegate.CreateDelegate(type, Root, m));
                    return;
                }
                if (Value is Ident rf && !type.IsEnum && type != typeof(bool) && !type.IsPrimitive && type != typeof(string))
                {
                    Fixups.Add(() => { object c = FindComponent(rf.Name); if (c != null && type.IsInstanceOfType(c)) set(c); });
                    return;
                }
                object v = Value is Binary ? null : Convert(Value, type);
                if (v != null) set(v);
            }

            void ReadCollection(object Coll, Collection Items)
            {
                Coll.GetType().GetMethod("Clear", Type.EmptyTypes)?.Invoke(Coll, null);
                MethodInfo add = Coll.GetType().GetMethod("Add", Type.EmptyTypes);
                if (add == null) return;
                foreach (var item in Items.Items)
                {
                    object o = add.Invoke(Coll, null);
                    foreach (var (name, value) in item)
                    {
                        string[] parts = name.Split('.');
                        object t = o;
                        for (int i = 0; i < parts.Length - 1 && t != null; i++) t = GetProp(t, parts[i]);
                        if (t != null) Assign(t, parts[parts.Length - 1], value);
                    }
                }
            }

            static object Convert(object Value, Type T)
            {
                if (T == typeof(object)) return Value is Ident i0 ? i0.Name : Value;
                if (T == typeof(string)) return Value is Ident i1 ? i1.Name : System.Convert.ToString(Value, CultureInfo.InvariantCulture);
                if (T == typeof(bool)) return Value is Ident b && string.Equals(b.Name, "True", StringComparison.OrdinalIgnoreCase);
                if (T.IsEnum)
                {
                    if (Value is Ident e) return EnumValue(T, e.Name);
                    if (Value is List<Ident> set)
                    {
                        long bits = 0L;
                        foreach (Ident s in set) bits |= System.Convert.ToInt64(EnumValue(T, s.Name));
                        return Enum.ToObject(T, bits);
                    }
                    return Enum.ToObject(T, System.Convert.ToInt64(Value, CultureInfo.InvariantCulture));
                }
                if (Value is Ident || Value is List<Ident> || Value is List<object>) return null;
                if (T.IsPrimitive || T == typeof(decimal)) return System.Convert.ChangeType(Value, T, CultureInfo.InvariantCulture);
                return null;
            }

            /// <summary>An enum member by name, else a constant of that name in the unit of the enum's namespace (clWindow, crDrag).</summary>
            static object EnumValue(Type T, string Name)
            {
                foreach (string n in Enum.GetNames(T)) if (string.Equals(n, Name, StringComparison.OrdinalIgnoreCase)) return Enum.Parse(T, n);
                Type unit = T.Assembly.GetType(T.Namespace + ".Unit");
                FieldInfo f = unit?.GetField(Name, BindingFlags.Static | BindingFlags.Public | BindingFlags.IgnoreCase);
                object v = f?.GetValue(null);
                return v != null ? Enum.ToObject(T, System.Convert.ToInt64(v)) : Enum.ToObject(T, 0);
            }

            // ---- values ----
            object ReadValue()
            {
                string t = Next();
                if (t == "(")
                {
                    var list = new List<object>();
                    while (Peek != ")") list.Add(ReadValue());
                    Next();
                    return list;
                }
                if (t == "[")
                {
                    var set = new List<Ident>();
                    while (Peek != "]") { string s = Next(); if (s != ",") set.Add(new Ident(s)); }
                    Next();
                    return set;
                }
                if (t == "<")
                {
                    var coll = new Collection();
                    while (Peek != ">")
                    {
                        Expect("item");
                        var props = new List<(string, object)>();
                        while (!IsKeyword(Peek, "end")) { string n = Next(); Expect("="); props.Add((n, ReadValue())); }
                        Next();
                        coll.Items.Add(props);
                    }
                    Next();
                    return coll;
                }
                if (t == "{") { while (Next() != "}") { } return new Binary(); }
                if (t.Length > 0 && t[0] == (char)1)
                {
                    string s = t.Substring(1);
                    while (Peek == "+") { Next(); s += Next().Substring(1); }
                    return s;
                }
                if (t == "-") t = "-" + Next();
                if (long.TryParse(t, NumberStyles.Integer, CultureInfo.InvariantCulture, out long l)) return l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : (object)l;
                if (t.Length > 1 && t[0] == (char)36) return (int)long.Parse(t.Substring(1), NumberStyles.HexNumber);
                if (double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return d;
                return new Ident(t);
            }
        }

        class Ident { public string Name; public Ident(string N) { Name = N; } }
        class Collection { public List<List<(string, object)>> Items = new List<List<(string, object)>>(); }
        class Binary { }
        public class EReadError : Exception { public EReadError(string Msg) : base(Msg) { } }

        /// <summary>Splits .dfm text into tokens; strings ('..'#13'..') come as one token marked with \u0001.</summary>
        static List<string> Tokenize(string Text)
        {
            var tokens = new List<string>();
            int i = 0, n = Text.Length;
            while (i < n)
            {
                char c = Text[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '\'' || c == '#')
                {
                    var sb = new StringBuilder();
                    while (i < n && (Text[i] == '\'' || Text[i] == '#'))
                    {
                        if (Text[i] == '#')
                        {
                            int j = ++i;
                            while (i < n && char.IsDigit(Text[i])) i++;
                            sb.Append((char)int.Parse(Text.Substring(j, i - j)));
                        }
                        else
                        {
                            i++;
                            while (i < n) { if (Text[i] == '\'') { if (i + 1 < n && Text[i + 1] == '\'') { sb.Append('\''); i += 2; } else { i++; break; } } else sb.Append(Text[i++]); }
                        }
                    }
                    tokens.Add("\u0001" + sb);
                    continue;
                }
                if (c == '{') { int j = Text.IndexOf('}', i); tokens.Add("{"); tokens.Add("}"); i = j < 0 ? n : j + 1; continue; }
                if ("=:()[]<>,+-".IndexOf(c) >= 0) { tokens.Add(c.ToString()); i++; continue; }
                int k = i;
                while (i < n && !char.IsWhiteSpace(Text[i]) && "=:()[]<>,+'#{".IndexOf(Text[i]) < 0) i++;
                if (i == k) i++;
                tokens.Add(Text.Substring(k, i - k));
            }
            return tokens;
        }

        static object GetProp(object Obj, string Name)
        {
            PropertyInfo p = FindProperty(Obj.GetType(), Name);
            if (p != null && p.GetIndexParameters().Length == 0) return p.GetValue(Obj);
            return Obj.GetType().GetMethod("get_" + Name, Inst, null, Type.EmptyTypes, null)?.Invoke(Obj, null);
        }
        static PropertyInfo FindProperty(Type T, string Name)
        {
            for (Type t = T; t != null; t = t.BaseType)
            {
                PropertyInfo p = t.GetProperty(Name, Inst | BindingFlags.DeclaredOnly);
                if (p != null && p.GetIndexParameters().Length == 0) return p;
            }
            return null;
        }
        static FieldInfo FindField(Type T, string Name)
        {
            for (Type t = T; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(Name, Inst | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            return null;
        }

        /// <summary>Finds a component class by name in the loaded assemblies (the stand-in's first).</summary>
        internal static Type FindClass(string Name)
        {
            lock (Classes)
            {
                if (Classes.TryGetValue(Name, out Type t)) return t;
                var asms = new List<Assembly> { typeof(DfmReader).Assembly };
                asms.AddRange(AppDomain.CurrentDomain.GetAssemblies());
                foreach (Assembly a in asms)
                {
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (Type x in types)
                        if (x != null && x.Name.Equals(Name, StringComparison.OrdinalIgnoreCase) && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract)
                        { Classes[Name] = x; return x; }
                }
                return null;
            }
        }
    }
}
