// Stand-in for the VCL.NET unit Borland.Vcl.Registry: an in-memory registry for this process, holding only what the program
// itself wrote (no key exists until written, so opening a key nobody wrote fails).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Borland.Vcl.Registry
{
    public class ERegistryException : Exception { public ERegistryException(string Msg) : base(Msg) { } }

    /// <summary>Delphi's TRegistry over the in-memory store.</summary>
    public class TRegistry
    {
        public const uint HKEY_CURRENT_USER = 0x80000001;

        static readonly Dictionary<string, Dictionary<string, object>> Store =
            new Dictionary<string, Dictionary<string, object>>(StringComparer.OrdinalIgnoreCase);

        private string FCurrentPath = "";
        private bool FOpen;

        public uint RootKey { get; set; } = HKEY_CURRENT_USER;

        string FullKey(string Key)
        {
            Key = (Key ?? "").Replace('/', '\\');
            string path = Key.StartsWith("\\") || !FOpen ? Key.Trim('\\') : (FCurrentPath + "\\" + Key).Trim('\\');
            return path;
        }
        static string StoreKey(uint Root, string Path) => Root.ToString("X8", CultureInfo.InvariantCulture) + "\\" + Path;

        public bool OpenKey(string Key, bool CanCreate)
        {
            string path = FullKey(Key);
            lock (Store)
            {
                string sk = StoreKey(RootKey, path);
                if (!Store.ContainsKey(sk))
                {
                    if (!CanCreate) return false;
                    string partial = "";
                    foreach (string part in path.Split('\\'))
                    {
                        partial = partial.Length == 0 ? part : partial + "\\" + part;
                        string k = StoreKey(RootKey, partial);
                        if (!Store.ContainsKey(k)) Store[k] = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    }
                }
            }
            FCurrentPath = path;
            FOpen = true;
            return true;
        }
        public bool OpenKeyReadOnly(string Key) => OpenKey(Key, false);
        public void CloseKey() { FCurrentPath = ""; FOpen = false; }
        public bool DeleteKey(string Key)
        {
            string sk = StoreKey(RootKey, FullKey(Key));
            lock (Store)
            {
                bool found = false;
                foreach (string k in new List<string>(Store.Keys))
                    if (k.Equals(sk, StringComparison.OrdinalIgnoreCase) || k.StartsWith(sk + "\\", StringComparison.OrdinalIgnoreCase)) { Store.Remove(k); found = true; }
                return found;
            }
        }

        Dictionary<string, object> Values
        {
            get
            {
                lock (Store)
                    return FOpen && Store.TryGetValue(StoreKey(RootKey, FCurrentPath), out var v) ? v : null;
            }
        }
        public bool ValueExists(string Name) { var v = Values; lock (Store) return v != null && v.ContainsKey(Name ?? ""); }

        object ReadValue(string Name)
        {
            var v = Values;
            lock (Store) return v != null && v.TryGetValue(Name ?? "", out object o) ? o : null;
        }
        void WriteValue(string Name, object Value)
        {
            var v = Values ?? throw new ERegistryException("Failed to set data for '" + Name + "'");
            lock (Store) v[Name ?? ""] = Value;
        }

        /// <summary>The string value, or "" when there is none.</summary>
        public string ReadString(string Name)
        {
            object o = ReadValue(Name);
            if (o == null) return "";
            if (o is string s) return s;
            throw new ERegistryException("Invalid data type for '" + Name + "'");
        }
        public int ReadInteger(string Name)
        {
            if (ReadValue(Name) is int i) return i;
            throw new ERegistryException("Invalid data type for '" + Name + "'");
        }
        public bool ReadBool(string Name) => ReadInteger(Name) != 0;
        public void WriteString(string Name, string Value) => WriteValue(Name, Value ?? "");
        public void WriteInteger(string Name, int Value) => WriteValue(Name, Value);
        public void WriteBool(string Name, bool Value) => WriteValue(Name, Value ? 1 : 0);

        public virtual void Destroy() => CloseKey();
        public void Free() => Destroy();
    }

    /// <summary>Delphi's TRegIniFile: a key (FileName) whose subkeys are sections, read and written like an INI file.</summary>
    public class TRegIniFile : TRegistry
    {
        private readonly string FFileName;
        public TRegIniFile(string FileName)
        {
            FFileName = FileName ?? "";
            OpenKey(FFileName, true);
        }
        public string FileName => FFileName;

        bool OpenSection(string Section, bool CanCreate)
        {
            // The section key stays open after each call, and no key is open when the section is
            // missing. Delphi's TRegIniFile goes back to the FileName key after each section call.
            CloseKey();
            return OpenKey(FFileName + (string.IsNullOrEmpty(Section) ? "" : "\\" + Section), CanCreate);
        }
        public string ReadString(string Section, string Ident, string Default)
        {
            if (!OpenSection(Section, false) || !ValueExists(Ident)) return Default;
            return ReadString(Ident);
        }
        public int ReadInteger(string Section, string Ident, int Default)
        {
            if (!OpenSection(Section, false) || !ValueExists(Ident)) return Default;
            try { return ReadInteger(Ident); } catch (ERegistryException) { return Default; }
        }
        public bool ReadBool(string Section, string Ident, bool Default) => ReadInteger(Section, Ident, Default ? 1 : 0) != 0;
        public void WriteString(string Section, string Ident, string Value) { OpenSection(Section, true); WriteString(Ident, Value); }
        public void WriteInteger(string Section, string Ident, int Value) { OpenSection(Section, true); WriteInteger(Ident, Value); }
        public void WriteBool(string Section, string Ident, bool Value) { OpenSection(Section, true); WriteBool(Ident, Value); }
    }

    public static class Unit
    {
        static Unit() { }
    }
}
