// Stand-in for the VCL.NET unit Borland.Vcl.Classes (part): streams and component streaming (TFiler, TReader, TWriter).
// Components are streamed in Delphi's text form: "object Name: TClass", "Prop = value", "Coll = <item ... end>", "end".
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using Borland.Delphi.System;

namespace Borland.Vcl.Classes
{
    public enum TSeekOrigin { soBeginning, soCurrent, soEnd }
    public enum TValueType
    {
        vaNull, vaList, vaInt8, vaInt16, vaInt32, vaExtended, vaString, vaIdent, vaFalse, vaTrue, vaBinary, vaSet, vaLString,
        vaNil, vaCollection, vaSingle, vaCurrency, vaDate, vaWString, vaInt64, vaUTF8String, vaDouble
    }
    public delegate void TReaderProc(TReader Reader);
    public delegate void TWriterProc(TWriter Writer);

    public class EStreamError : Exception { public EStreamError(string Msg) : base(Msg) { } }

    /// <summary>Delphi's TStream: a byte stream with position and size.</summary>
    public abstract class TStream
    {
        public abstract int Read(byte[] Buffer, int Offset, int Count);
        public abstract int Write(byte[] Buffer, int Offset, int Count);
        public abstract long Seek(long Offset, TSeekOrigin Origin);
        protected virtual void SetSize(long NewSize) { }

        public long Position { get => Seek(0, TSeekOrigin.soCurrent); set => Seek(value, TSeekOrigin.soBeginning); }
        public long Size
        {
            get
            {
                long pos = Position;
                long size = Seek(0, TSeekOrigin.soEnd);
                Position = pos;
                return size;
            }
            set => SetSize(value);
        }

        public int Read(byte[] Buffer, int Count) => Read(Buffer, 0, Count);
        public int Write(byte[] Buffer, int Count) => Write(Buffer, 0, Count);
        /// <summary>Reads Count bytes (little-endian) into Buffer; returns the bytes read.</summary>
        public int Read(ref ushort Buffer, int Count)
        {
            byte[] b = new byte[8];
            int n = Read(b, 0, Math.Min(Count, 2));
            if (n > 0) Buffer = n == 1 ? (ushort)((Buffer & 0xFF00) | b[0]) : BitConverter.ToUInt16(b, 0);
            return n;
        }
        public int Read(ref int Buffer, int Count)
        {
            byte[] b = BitConverter.GetBytes(Buffer);
            int n = Read(b, 0, Math.Min(Count, 4));
            Buffer = BitConverter.ToInt32(b, 0);
            return n;
        }
        public void ReadBuffer(byte[] Buffer, int Count)
        {
            if (Read(Buffer, 0, Count) != Count) throw new EStreamError("Stream read error");
        }
        public void WriteBuffer(byte[] Buffer, int Count)
        {
            if (Write(Buffer, 0, Count) != Count) throw new EStreamError("Stream write error");
        }

        /// <summary>Reads a component (its properties and collections) written by WriteComponent; creates it when Instance is null.</summary>
        public Component ReadComponent(Component Instance)
        {
            long start = Position;
            byte[] bytes = new byte[Size - start];
            ReadBuffer(bytes, bytes.Length);
            string text = Encoding.UTF8.GetString(bytes);
            TReader reader = new TReader(text);
            Component result = reader.ReadRootComponent(Instance);
            Position = start + Encoding.UTF8.GetByteCount(text.Substring(0, reader.TextPosition));
            return result;
        }
        /// <summary>
        /// Writes the component as Delphi's text form ("object Name: TClass ... end"). VCL's
        /// TStream.WriteComponent writes the binary form instead, so a stream written here reads
        /// back only through this ReadComponent or TReader.
        /// </summary>
        public void WriteComponent(Component Instance)
        {
            TWriter writer = new TWriter(this);
            writer.WriteComponent(Instance);
            writer.FlushBuffer();
        }

        public virtual void Destroy() { }
        public void Free() => Destroy();
    }

    /// <summary>Delphi's THandleStream: here a stream over a .NET stream.</summary>
    public class THandleStream : TStream
    {
        protected Stream FStream;
        public THandleStream(Stream AStream) { FStream = AStream; }
        public override int Read(byte[] Buffer, int Offset, int Count) => FStream.Read(Buffer, Offset, Count);
        public override int Write(byte[] Buffer, int Offset, int Count) { FStream.Write(Buffer, Offset, Count); return Count; }
        public override long Seek(long Offset, TSeekOrigin Origin) => FStream.Seek(Offset, (SeekOrigin)Origin);
        protected override void SetSize(long NewSize) => FStream.SetLength(NewSize);
        /// <summary>
        /// Disposes the wrapped stream. In Delphi, THandleStream leaves its handle open, and only
        /// TFileStream closes it.
        /// </summary>
        public override void Destroy() => FStream?.Dispose();
    }

    /// <summary>Delphi's TFileStream; Mode 0xFFFF (fmCreate) creates, the low bits choose read, write or both.</summary>
    public class TFileStream : THandleStream
    {
        public const ushort fmCreate = 0xFFFF, fmOpenRead = 0, fmOpenWrite = 1, fmOpenReadWrite = 2;
        /// <summary>
        /// Only the low two bits of Mode are used, apart from fmCreate. Share-mode flags are
        /// ignored: a created file is always shared for reading, and an opened one for reading and
        /// writing. Delphi's TFileStream passes those flags on to the system.
        /// </summary>
        public TFileStream(string FileName, ushort Mode) : base(Open(FileName, Mode)) { }
        static Stream Open(string FileName, ushort Mode)
        {
            try
            {
                if (Mode == fmCreate) return new FileStream(FileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                FileAccess access = (Mode & 3) == fmOpenWrite ? FileAccess.Write : (Mode & 3) == fmOpenReadWrite ? FileAccess.ReadWrite : FileAccess.Read;
                return new FileStream(FileName, FileMode.Open, access, FileShare.ReadWrite);
            }
            catch (IOException e) { throw new EFOpenError("Cannot open file \"" + FileName + "\". " + e.Message); }
            catch (UnauthorizedAccessException e) { throw new EFOpenError("Cannot open file \"" + FileName + "\". " + e.Message); }
        }
    }
    public class EFOpenError : EStreamError { public EFOpenError(string Msg) : base(Msg) { } }

    /// <summary>Delphi's TMemoryStream: bytes in memory.</summary>
    public class TMemoryStream : TStream
    {
        private byte[] FMemory = new byte[0];
        private long FSize, FPosition;

        public byte[] Memory => FMemory;
        public override int Read(byte[] Buffer, int Offset, int Count)
        {
            int n = (int)Math.Max(0, Math.Min(Count, FSize - FPosition));
            Array.Copy(FMemory, FPosition, Buffer, Offset, n);
            FPosition += n;
            return n;
        }
        public override int Write(byte[] Buffer, int Offset, int Count)
        {
            if (FPosition + Count > FSize) SetSize(FPosition + Count);
            Array.Copy(Buffer, Offset, FMemory, FPosition, Count);
            FPosition += Count;
            return Count;
        }
        public override long Seek(long Offset, TSeekOrigin Origin)
        {
            FPosition = Origin == TSeekOrigin.soBeginning ? Offset : Origin == TSeekOrigin.soCurrent ? FPosition + Offset : FSize + Offset;
            return FPosition;
        }
        protected override void SetSize(long NewSize)
        {
            if (NewSize > FMemory.Length) Array.Resize(ref FMemory, (int)Math.Max(NewSize, FMemory.Length * 2));
            FSize = NewSize;
            if (FPosition > NewSize) FPosition = NewSize;
        }
        public void Clear() { FMemory = new byte[0]; FSize = 0; FPosition = 0; }
        public void LoadFromStream(TStream Stream)
        {
            Stream.Position = 0;
            SetSize(Stream.Size);
            Stream.ReadBuffer(FMemory, (int)FSize);
            FPosition = 0;
        }
        public void SaveToStream(TStream Stream) { if (FSize > 0) Stream.WriteBuffer(FMemory, (int)FSize); }
        public void LoadFromFile(string FileName) { byte[] b = File.ReadAllBytes(FileName); Clear(); Write(b, 0, b.Length); FPosition = 0; }
        public void SaveToFile(string FileName) { byte[] b = new byte[FSize]; Array.Copy(FMemory, b, FSize); File.WriteAllBytes(FileName, b); }
    }

    /// <summary>Delphi's TFiler: the common part of TReader and TWriter.</summary>
    public partial class TFiler
    {
        public MarshalByRefObject Ancestor { get; set; }
        public Component Root { get; set; }
        /// <summary>Defines a property that the object streams itself (called from DefineProperties).</summary>
        public virtual void DefineProperty(string Name, TReaderProc ReadData, TWriterProc WriteData, bool HasData) { }

        internal static void CallDefineProperties(object Instance, TFiler Filer)
        {
            if (Instance is TComponent c) c.CallDefineProperties(Filer);
            else if (Instance is IPersistentMethods p) p.DefineProperties(Filer);
        }
        internal static bool IsStored(object Instance, PropertyInfo Prop)
        {
            const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            foreach (string name in new[] { "Is" + Prop.Name + "Stored", "stored_" + Prop.Name })
            {
                MethodInfo m = Instance.GetType().GetMethod(name, all, null, Type.EmptyTypes, null);
                if (m != null && m.ReturnType == typeof(bool)) return (bool)m.Invoke(Instance, null);
            }
            return true;
        }
        /// <summary>The streamed properties: public read/write properties, apart from those of the object model's own classes.</summary>
        internal static IEnumerable<PropertyInfo> StreamedProperties(Type T)
        {
            HashSet<string> seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            List<PropertyInfo> result = new List<PropertyInfo>();
            for (Type t = T; t != null; t = t.BaseType)
            {
                List<PropertyInfo> level = new List<PropertyInfo>();
                foreach (PropertyInfo p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (p.GetIndexParameters().Length > 0 || !seen.Add(p.Name)) continue;
                    if (p.GetGetMethod() == null || p.GetSetMethod() == null) continue;
                    if (p.GetCustomAttribute<BrowsableAttribute>() is BrowsableAttribute b && !b.Browsable) continue;
                    string ns = t.Namespace ?? "";
                    if (ns == "System" || ns.StartsWith("System.") || ns == "Borland.Vcl.Classes" && p.PropertyType != typeof(TStrings)) continue;
                    level.Add(p);
                }
                result.InsertRange(0, level);
            }
            return result;
        }
        /// <summary>The property of that name, the most derived one when a class hides another.</summary>
        internal static PropertyInfo FindProperty(Type T, string Name)
        {
            for (Type t = T; t != null; t = t.BaseType)
            {
                PropertyInfo p = t.GetProperty(Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.IgnoreCase);
                if (p != null && p.GetIndexParameters().Length == 0) return p;
            }
            return null;
        }
        /// <summary>True when the property carries a [DefaultValue] equal to V.</summary>
        internal static bool IsDefault(PropertyInfo P, object V)
        {
            if (!(P.GetCustomAttribute<DefaultValueAttribute>() is DefaultValueAttribute d)) return false;
            if (d.Value == null || V == null) return d.Value == V;
            if (V is bool b && (d.Value is Enum || d.Value.GetType().IsPrimitive)) return b == (Convert.ToInt64(d.Value) != 0); // True is DefaultValue((short)-1)
            if ((V is Enum || V.GetType().IsPrimitive) && (d.Value is Enum || d.Value.GetType().IsPrimitive) && !(V is bool) && !(d.Value is bool))
                return Convert.ToInt64(V) == Convert.ToInt64(d.Value);
            return Equals(V, d.Value);
        }
    }

    /// <summary>Delphi's TWriter: writes components, properties and collections as text.</summary>
    public class TWriter : TFiler
    {
        private readonly TStream FStream;
        private readonly StringBuilder FText = new StringBuilder();
        private int FIndent;

        public TWriter(TStream Stream) { FStream = Stream; }
        internal TWriter() { }

        internal void FlushBuffer()
        {
            byte[] b = Encoding.UTF8.GetBytes(FText.ToString());
            FStream?.WriteBuffer(b, b.Length);
            FText.Clear();
        }
        /// <summary>The text a collection streams to (CollectionsEqual compares it).</summary>
        internal static string CollectionText(TCollection Collection, Component Owner)
        {
            TWriter w = new TWriter { Root = Owner };
            w.WriteCollection(Collection);
            return w.FText.ToString();
        }

        /// <summary>The text an object's properties stream to, closed by "end" (what the IDE's clipboard keeps of a copied object).</summary>
        internal static string PropertiesText(object Instance, Component Root)
        {
            TWriter w = new TWriter { Root = Root };
            w.WriteProperties(Instance, "", 0);
            w.NewLine();
            return w.FText.Append("end").ToString();
        }

        void NewLine() { FText.Append("\r\n").Append(' ', FIndent * 2); }

        public void WriteComponent(Component Instance)
        {
            if (Root == null) Root = Instance;
            string name = TComponentHelper.get_Name(Instance);
            NewLineIfNeeded();
            FText.Append("object ").Append(name.Length > 0 ? name + ": " : "").Append(Instance.GetType().Name);
            FIndent++;
            TComponent tc = Instance as TComponent;
            if (tc != null) tc.FComponentState |= TComponentState.csWriting;
            try
            {
                WriteProperties(Instance, "", 0);
                // As VCL's GetChildren: a windowed control's controls that the root owns, then the root's components that are no controls.
                if (Instance is Borland.Vcl.Controls.TWinControl w)
                    for (int i = 0; i < w.ControlCount; i++) if (w.get_Controls(i).Owner == Root) WriteComponent(w.get_Controls(i));
                if (Instance == Root && tc != null)
                    for (int i = 0; i < tc.ComponentCount; i++) if (!(tc.get_Components(i) is Borland.Vcl.Controls.TControl)) WriteComponent(tc.get_Components(i));
            }
            finally { if (tc != null) tc.FComponentState &= ~TComponentState.csWriting; }
            FIndent--;
            NewLine();
            FText.Append("end");
            if (FIndent == 0) NewLine();
        }
        void NewLineIfNeeded() { if (FText.Length > 0 && FText[FText.Length - 1] != '\n' && FText[FText.Length - 1] != ' ') NewLine(); }

        /// <summary>Writes the streamed properties of Instance, then those it defines itself.</summary>
        public void WriteProperties(object Instance, string Prefix, int Depth)
        {
            NameCollector defined = new NameCollector();
            CallDefineProperties(Instance, defined);
            foreach (PropertyInfo p in StreamedProperties(Instance.GetType()))
            {
                if (defined.Names.Contains(p.Name)) continue;
                object v;
                try { if (!IsStored(Instance, p)) continue; v = p.GetValue(Instance); if (IsDefault(p, v)) continue; }
                catch (Exception) { continue; }
                WriteProperty(Prefix + p.Name, p.PropertyType, v, Depth);
            }
            string savedPrefix = FPrefix;
            FPrefix = Prefix;
            try { CallDefineProperties(Instance, this); }
            finally { FPrefix = savedPrefix; }
        }
        private string FPrefix = "";
        class NameCollector : TFiler
        {
            public readonly HashSet<string> Names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            public override void DefineProperty(string Name, TReaderProc ReadData, TWriterProc WriteData, bool HasData) => Names.Add(Name);
        }

        void WriteProperty(string Name, Type T, object V, int Depth)
        {
            if (V == null) return;
            if (V is TCollection coll) { WritePropName(Name); WriteCollection(coll); return; }
            if (V is TStrings strings)
            {
                if (strings.Count == 0) return;
                WritePropName(Name + ".Strings");
                FText.Append('(');
                FIndent++;
                for (int i = 0; i < strings.Count; i++) { NewLine(); WriteStringValue(strings[i]); }
                FIndent--;
                FText.Append(')');
                return;
            }
            if (V is Component comp)
            {
                string n = TComponentHelper.get_Name(comp);
                if (n.Length > 0 && comp != Root) { WritePropName(Name); FText.Append(n); }
                return;
            }
            if (V is Delegate d)
            {
                if (d.Target != null && d.Target == Root && Name.IndexOf('.') < 0) { WritePropName(Name); FText.Append(d.Method.Name); }
                return;
            }
            if (V is MarshalByRefObject && Depth < 4) { WriteProperties(V, Name + ".", Depth + 1); return; }
            string text = ValueText(V);
            if (text != null) { WritePropName(Name); FText.Append(text); }
        }

        internal static string ValueText(object V)
        {
            switch (V)
            {
                case string s: return Quote(s);
                case bool b: return b ? "True" : "False";
                case char c: return Quote(c.ToString());
                case Enum e:
                    Type t = e.GetType();
                    long bits = Convert.ToInt64(e);
                    if (t.IsDefined(typeof(FlagsAttribute), false))
                    {
                        List<string> names = new List<string>();
                        foreach (object m in Enum.GetValues(t))
                        {
                            long mv = Convert.ToInt64(m);
                            if (mv != 0 && (mv & (mv - 1)) == 0 && (bits & mv) == mv) names.Add(Enum.GetName(t, m));
                        }
                        return "[" + string.Join(", ", names) + "]";
                    }
                    return Enum.IsDefined(t, e) ? e.ToString() : bits.ToString(CultureInfo.InvariantCulture);
                case float _: case double _: case decimal _:
                    return Convert.ToDouble(V).ToString("R", CultureInfo.InvariantCulture);
                case IConvertible ic when V.GetType().IsPrimitive:
                    return ic.ToString(CultureInfo.InvariantCulture);
            }
            return null;
        }
        static string Quote(string S) => "'" + (S ?? "").Replace("'", "''").Replace("\r", "'#13'").Replace("\n", "'#10'") + "'";

        void WritePropName(string Name) { NewLine(); FText.Append(Name).Append(" = "); }

        public override void DefineProperty(string Name, TReaderProc ReadData, TWriterProc WriteData, bool HasData)
        {
            if (!HasData || WriteData == null) return;
            WritePropName(FPrefix + Name);
            WriteData(this);
        }

        /// <summary>Writes a collection: "&lt;", each item's properties between "item" and "end", then "&gt;" (null writes "&lt;&gt;").</summary>
        public void WriteCollection(TCollection Value)
        {
            FText.Append('<');
            if (Value != null)
            {
                FIndent++;
                for (int i = 0; i < Value.Count; i++)
                {
                    NewLine();
                    FText.Append("item");
                    FIndent++;
                    WriteProperties(Value[i], "", 1);
                    FIndent--;
                    NewLine();
                    FText.Append("end");
                }
                FIndent--;
            }
            FText.Append('>');
        }
        /// <summary>
        /// Both writers append text (a quoted string, or digits in the invariant culture) with no
        /// value-type marker. VCL's TWriter writes a value-type byte followed by the binary value.
        /// </summary>
        public void WriteString(string Value) => WriteStringValue(Value);
        void WriteStringValue(string Value) => FText.Append(Quote(Value));
        public void WriteInteger(int Value) => FText.Append(Value.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>Delphi's TReader: reads what TWriter wrote and the text .dfm of forms (children created by class name,
    /// put under their parent, bound to the root's field of their name; references and event handlers linked by name).</summary>
    public class TReader : TFiler
    {
        private readonly string FText;
        private int FPos;
        private Dictionary<string, TReaderProc> FDefined;
        private readonly List<Action> FFixups = new List<Action>();
        private readonly List<TComponent> FLoaded = new List<TComponent>();
        /// <summary>Set for form layouts: unknown properties, enum names and event handlers are skipped, not errors.</summary>
        internal bool Lenient;

        internal TReader(string Text) { FText = Text ?? ""; }
        public TReader(TStream Stream)
        {
            byte[] b = new byte[Stream.Size - Stream.Position];
            Stream.ReadBuffer(b, b.Length);
            FText = Encoding.UTF8.GetString(b);
        }
        internal int TextPosition => FPos;

        // --- tokens ---
        void SkipBlanks()
        {
            while (FPos < FText.Length)
            {
                char c = FText[FPos];
                if (c <= ' ') FPos++;
                else if (c == '/' && FPos + 1 < FText.Length && FText[FPos + 1] == '/') { while (FPos < FText.Length && FText[FPos] != '\n') FPos++; }
                else break;
            }
        }
        char PeekChar() { SkipBlanks(); return FPos < FText.Length ? FText[FPos] : '\0'; }
        bool IsIdentChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '.';
        string PeekIdent()
        {
            int save = FPos;
            string s = ReadToken();
            FPos = save;
            return s;
        }
        string ReadToken()
        {
            SkipBlanks();
            if (FPos >= FText.Length) throw new EReadError("Unexpected end of stream");
            char c = FText[FPos];
            int start = FPos;
            if (IsIdentChar(c) || c == '-' || c == '+' || c == '$')
            {
                FPos++;
                while (FPos < FText.Length && (IsIdentChar(FText[FPos]) || FText[FPos] == '+' && (FText[FPos - 1] == 'E' || FText[FPos - 1] == 'e') || FText[FPos] == '-' && (FText[FPos - 1] == 'E' || FText[FPos - 1] == 'e'))) FPos++;
                return FText.Substring(start, FPos - start);
            }
            FPos++;
            return c.ToString();
        }
        void Expect(string Token)
        {
            string t = ReadToken();
            if (!string.Equals(t, Token, StringComparison.OrdinalIgnoreCase)) throw new EReadError("'" + Token + "' expected but '" + t + "' found");
        }

        // --- values ---
        /// <summary>The type of the next value; consumes the opening bracket of a list, set or collection.</summary>
        public TValueType ReadValue()
        {
            TValueType t = NextValue();
            if (t == TValueType.vaCollection || t == TValueType.vaList || t == TValueType.vaSet) { SkipBlanks(); FPos++; }
            return t;
        }
        public TValueType NextValue()
        {
            char c = PeekChar();
            switch (c)
            {
                case '<': return TValueType.vaCollection;
                case '(': return TValueType.vaList;
                case '[': return TValueType.vaSet;
                case '\'': case '#': return TValueType.vaString;
                case '{': return TValueType.vaBinary;
            }
            if (char.IsDigit(c) || c == '-' || c == '+' || c == '$')
            {
                string t = PeekIdent();
                return t.IndexOfAny(new[] { '.', 'E', 'e' }) >= 0 && !t.StartsWith("$") ? TValueType.vaExtended : TValueType.vaInt32;
            }
            string id = PeekIdent();
            if (id.Equals("True", StringComparison.OrdinalIgnoreCase)) return TValueType.vaTrue;
            if (id.Equals("False", StringComparison.OrdinalIgnoreCase)) return TValueType.vaFalse;
            if (id.Equals("nil", StringComparison.OrdinalIgnoreCase)) return TValueType.vaNil;
            return TValueType.vaIdent;
        }
        public string ReadString()
        {
            StringBuilder sb = new StringBuilder();
            bool first = true;
            do
            {
                if (PeekChar() == '+') FPos++;
                for (bool lead = true; ; lead = false)
                {
                    char c = lead || first ? PeekChar() : FPos < FText.Length ? FText[FPos] : '\0';
                    first = false;
                    if (c == '\'')
                    {
                        FPos++;
                        while (true)
                        {
                            if (FPos >= FText.Length) throw new EReadError("Unterminated string");
                            if (FText[FPos] == '\'')
                            {
                                if (FPos + 1 < FText.Length && FText[FPos + 1] == '\'') { sb.Append('\''); FPos += 2; continue; }
                                FPos++;
                                break;
                            }
                            sb.Append(FText[FPos++]);
                        }
                    }
                    else if (c == '#')
                    {
                        FPos++;
                        int start = FPos;
                        while (FPos < FText.Length && (char.IsLetterOrDigit(FText[FPos]) || FText[FPos] == '$')) FPos++;
                        sb.Append((char)ParseInt(FText.Substring(start, FPos - start)));
                    }
                    else break;
                }
            } while (PeekChar() == '+');
            return sb.ToString();
        }
        static long ParseInt(string S) =>
            S.StartsWith("$") ? long.Parse(S.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture)
                : S.StartsWith("-$") ? -long.Parse(S.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture)
                : long.Parse(S, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
        public int ReadInteger() => (int)ParseInt(ReadToken());
        public long ReadInt64() => ParseInt(ReadToken());
        public double ReadFloat() => double.Parse(ReadToken(), NumberStyles.Float, CultureInfo.InvariantCulture);
        public bool ReadBoolean() => ReadToken().Equals("True", StringComparison.OrdinalIgnoreCase);
        public string ReadIdent() => ReadToken();
        public void ReadListBegin() => Expect("(");
        public void ReadListEnd() => Expect(")");
        public bool EndOfList()
        {
            char c = PeekChar();
            return c == ')' || c == '>' || c == ']' || c == '\0';
        }
        /// <summary>Skips one value of any kind.</summary>
        public void SkipValue()
        {
            switch (NextValue())
            {
                case TValueType.vaString: ReadString(); break;
                case TValueType.vaCollection:
                    ReadValue();
                    while (!EndOfList()) { Expect("item"); while (!PeekIdent().Equals("end", StringComparison.OrdinalIgnoreCase)) { ReadToken(); Expect("="); SkipValue(); } Expect("end"); }
                    Expect(">");
                    break;
                case TValueType.vaList: ReadValue(); while (!EndOfList()) SkipValue(); Expect(")"); break;
                case TValueType.vaSet: ReadValue(); while (!EndOfList()) { ReadToken(); if (PeekChar() == ',') FPos++; } Expect("]"); break;
                case TValueType.vaBinary: while (FPos < FText.Length && FText[FPos] != '}') FPos++; FPos++; break;
                default: ReadToken(); break;
            }
        }

        /// <summary>Reads the items of a collection (after ReadValue took its "&lt;") up to and including "&gt;".</summary>
        public void ReadCollection(TCollection Collection)
        {
            if (PeekChar() == '<') FPos++;
            Collection.BeginUpdate();
            try
            {
                Collection.Clear();
                while (!EndOfList())
                {
                    Expect("item");
                    TCollectionItem item = Collection.Add();
                    ReadPropertiesOf(item);
                }
                Expect(">");
            }
            finally { Collection.EndUpdate(); }
        }

        public override void DefineProperty(string Name, TReaderProc ReadData, TWriterProc WriteData, bool HasData)
        {
            if (ReadData != null && FDefined != null) FDefined[Name] = ReadData;
        }

        /// <summary>Reads "object Name: TClass ... end" into Instance (or a new instance of the registered class), then calls Loaded.</summary>
        // A second root of the same class under one owner gets Name_1, Name_2, ... as in VCL.
        static string UniqueRootName(TComponent Root, string Name)
        {
            string result = Name;
            for (int i = 1; Root.Owner is TComponent owner && Taken(owner, result, Root); i++) result = Name + "_" + i;
            return result;
        }

        static bool Taken(TComponent Owner, string Name, TComponent Except)
        {
            for (int i = 0; i < Owner.ComponentCount; i++)
                if (Owner.get_Components(i) is TComponent c && c != Except && string.Equals(c.Name, Name, StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }

        internal Component ReadRootComponent(Component Instance)
        {
            Component result = ReadObject(Instance, null, null);
            foreach (Action fix in FFixups) fix();
            foreach (TComponent c in FLoaded) c.Loaded();
            return result;
        }

        Component ReadObject(Component Instance, Component Owner, Component ParentObj)
        {
            string kw = ReadToken();
            if (!kw.Equals("object", StringComparison.OrdinalIgnoreCase) && !kw.Equals("inherited", StringComparison.OrdinalIgnoreCase)
                && !kw.Equals("inline", StringComparison.OrdinalIgnoreCase))
                throw new EReadError("'object' expected but '" + kw + "' found");
            string name = "", cls = ReadToken();
            if (PeekChar() == ':') { FPos++; name = cls; cls = ReadToken(); }
            if (PeekChar() == '[') { while (ReadToken() != "]") { } }
            if (Instance == null && Owner != null && name.Length > 0) Instance = FindComponent(Owner, name);
            if (Instance == null)
            {
                _TClass meta = (Root == null ? null : FindFieldClass(Root.GetType(), cls)) ?? Unit.GetClass(cls);
                if (meta == null || !typeof(Component).IsAssignableFrom(meta.InstanceType)) throw new EClassNotFound("Class " + cls + " not found");
                Instance = (Component)(meta is TComponentClass cm ? cm.Create(Owner) : Activator.CreateInstance(meta.InstanceType, new object[] { Owner }));
            }
            if (Root == null) Root = Instance;
            TComponent tc = Instance as TComponent;
            if (tc != null)
            {
                tc.SetLoading(true);
                tc.FComponentState |= TComponentState.csReading;
                if (name.Length > 0) tc.Name = Instance == Root ? UniqueRootName(tc, name) : name;
                FLoaded.Add(tc);
            }
            if (ParentObj != null)
            {
                MethodInfo spc = Instance.GetType().GetMethod("SetParentComponent", new[] { typeof(Component) });
                PropertyInfo parent = FindProperty(Instance.GetType(), "Parent");
                if (spc != null) spc.Invoke(Instance, new object[] { ParentObj });
                else if (parent != null && parent.CanWrite && parent.PropertyType.IsInstanceOfType(ParentObj)) parent.SetValue(Instance, ParentObj);
            }
            if (Instance != Root && name.Length > 0)
            {
                const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.IgnoreCase;
                FieldInfo f = null;
                for (Type t = Root.GetType(); t != null && f == null; t = t.BaseType) f = t.GetField(name, all);
                PropertyInfo rp = f == null ? FindProperty(Root.GetType(), name) : null;
                if (f != null && f.FieldType.IsInstanceOfType(Instance)) f.SetValue(Root, Instance);
                else if (rp != null && rp.CanWrite && rp.PropertyType.IsInstanceOfType(Instance)) rp.SetValue(Root, Instance);
            }
            ReadPropertiesOf(Instance);
            if (tc != null) tc.FComponentState &= ~TComponentState.csReading;
            return Instance;
        }

        /// <summary>A class by name among the types of the root class's published (public) fields, its declared components.</summary>
        static _TClass FindFieldClass(Type RootType, string Name)
        {
            for (Type t = RootType; t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    if (f.FieldType.Name.Equals(Name, StringComparison.OrdinalIgnoreCase) && typeof(Component).IsAssignableFrom(f.FieldType))
                        return _TClass.Of(f.FieldType);
            return null;
        }

        static Component FindComponent(Component Owner, string Name)
        {
            for (int i = 0; i < TComponentHelper.get_ComponentCount(Owner); i++)
            {
                Component c = TComponentHelper.get_Components(Owner, i);
                if (string.Equals(TComponentHelper.get_Name(c), Name, StringComparison.OrdinalIgnoreCase)) return c;
            }
            return null;
        }

        /// <summary>Reads what TWriter.PropertiesText wrote into Instance, then links the references it names.</summary>
        internal void ReadProperties(object Instance)
        {
            ReadPropertiesOf(Instance);
            foreach (Action fix in FFixups) fix();
        }

        /// <summary>Reads "Prop = value" lines (and child objects) up to and including "end".</summary>
        void ReadPropertiesOf(object Instance)
        {
            var savedDefined = FDefined;
            FDefined = new Dictionary<string, TReaderProc>(StringComparer.OrdinalIgnoreCase);
            try
            {
                CallDefineProperties(Instance, this);
                while (true)
                {
                    string tok = ReadToken();
                    if (tok.Equals("end", StringComparison.OrdinalIgnoreCase)) break;
                    if (tok.Equals("object", StringComparison.OrdinalIgnoreCase) || tok.Equals("inherited", StringComparison.OrdinalIgnoreCase)
                        || tok.Equals("inline", StringComparison.OrdinalIgnoreCase))
                    {
                        FPos -= tok.Length;
                        ReadObject(null, Root, Instance as Component);
                        continue;
                    }
                    Expect("=");
                    ReadProperty(Instance, tok);
                }
            }
            finally { FDefined = savedDefined; }
        }

        void ReadProperty(object Instance, string Path)
        {
            string[] parts = Path.Split('.');
            object target = Instance;
            for (int i = 0; i < parts.Length - 1; i++)
            {
                if (target is TStrings && parts[i + 1].Equals("Strings", StringComparison.OrdinalIgnoreCase)) break;
                PropertyInfo pi = FindProperty(target.GetType(), parts[i]);
                target = pi?.GetValue(target);
                if (target == null) { if (Lenient) { SkipValue(); return; } throw new EReadError("Error reading " + Path + ": property does not exist"); }
            }
            string last = parts[parts.Length - 1];
            if (target is TStrings strings && last.Equals("Strings", StringComparison.OrdinalIgnoreCase))
            {
                ReadListBegin();
                strings.BeginUpdate();
                try { strings.Clear(); while (!EndOfList()) strings.Add(ReadString()); }
                finally { strings.EndUpdate(); }
                ReadListEnd();
                return;
            }
            var defined = FDefined;
            if (target != Instance)
            {
                FDefined = new Dictionary<string, TReaderProc>(StringComparer.OrdinalIgnoreCase);
                CallDefineProperties(target, this);
                (defined, FDefined) = (FDefined, defined);
            }
            if (defined.TryGetValue(last, out TReaderProc proc)) { proc(this); return; }
            PropertyInfo p = FindProperty(target.GetType(), last);
            TValueType vt = NextValue();
            if (p == null && Lenient || vt == TValueType.vaBinary) { SkipValue(); return; }
            if (p == null) throw new EReadError("Error reading " + TObjectHelper.ClassName(TObjectHelper.ClassType(target)) + "." + Path + ": Property " + last + " does not exist");
            Type t = p.PropertyType;
            if (typeof(TCollection).IsAssignableFrom(t))
            {
                TCollection coll = (TCollection)p.GetValue(target);
                ReadValue();
                ReadCollection(coll);
                return;
            }
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (NextValue() == TValueType.vaNil) { ReadToken(); p.SetValue(target, null); return; }
                string name = ReadIdent();
                object tgt = target;
                Component root = Root;
                FFixups.Add(() =>
                {
                    Component c = string.Equals(TComponentHelper.get_Name(root), name, StringComparison.OrdinalIgnoreCase) ? root : FindComponent(root, name);
                    if (c == null && root is TComponent rc && rc.Owner != null) c = FindComponent(rc.Owner, name);
                    if (c != null && t.IsInstanceOfType(c)) p.SetValue(tgt, c);
                });
                return;
            }
            if (typeof(Delegate).IsAssignableFrom(t))
            {
                string method = ReadIdent();
                Delegate d = Root == null ? null : Delegate.CreateDelegate(t, Root, method, true, !Lenient);
                if (d != null) p.SetValue(target, d);
                return;
            }
            if (vt == TValueType.vaList || vt == TValueType.vaCollection) { SkipValue(); return; }
            object v = ReadTypedValue(t);
            if (!Lenient || v == null || t.IsInstanceOfType(v)) p.SetValue(target, v);
        }

        /// <summary>Reads a value converted to type T (string, number, bool, enum or set).</summary>
        internal object ReadTypedValue(Type T)
        {
            TValueType vt = NextValue();
            if (T == typeof(string)) return vt == TValueType.vaString ? ReadString() : ReadToken();
            if (T == typeof(bool)) return ReadBoolean();
            if (T.IsEnum)
            {
                if (vt == TValueType.vaSet)
                {
                    ReadValue();
                    long bits = 0;
                    while (!EndOfList())
                    {
                        bits |= Convert.ToInt64(EnumValue(T, ReadToken()));
                        if (PeekChar() == ',') FPos++;
                    }
                    Expect("]");
                    return Enum.ToObject(T, bits);
                }
                if (vt == TValueType.vaInt32) return Enum.ToObject(T, ReadInt64());
                return EnumValue(T, ReadToken());
            }
            if (T == typeof(char)) { string s = ReadString(); return s.Length > 0 ? s[0] : '\0'; }
            if (T == typeof(double) || T == typeof(float) || T == typeof(decimal)) return Convert.ChangeType(ReadFloat(), T, CultureInfo.InvariantCulture);
            if (T.IsPrimitive) return Convert.ChangeType(ReadInt64(), T, CultureInfo.InvariantCulture);
            switch (vt)
            {
                case TValueType.vaString: return ReadString();
                case TValueType.vaInt32: return ReadInteger();
                case TValueType.vaExtended: return ReadFloat();
                case TValueType.vaTrue: case TValueType.vaFalse: return ReadBoolean();
                case TValueType.vaNil: ReadToken(); return null;
            }
            return ReadToken();
        }
        /// <summary>An enum member by name, else a constant of that name in the unit of the enum's namespace (clWindow, crDrag).</summary>
        object EnumValue(Type T, string Name)
        {
            if (Enum.TryParse(T, Name, true, out object e)) return e;
            object c = T.Assembly.GetType(T.Namespace + ".Unit")?.GetField(Name, BindingFlags.Static | BindingFlags.Public | BindingFlags.IgnoreCase)?.GetValue(null);
            if (c == null && !Lenient) throw new EReadError("Invalid property value " + Name);
            return Enum.ToObject(T, Convert.ToInt64(c ?? 0));
        }
    }
}
