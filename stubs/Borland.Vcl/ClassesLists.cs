// Stand-in for the VCL.NET unit Borland.Vcl.Classes (part): TList, TStrings/TStringList, TCollection/TCollectionItem,
// the class table (RegisterClass/FindClass) and CollectionsEqual.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using Borland.Delphi.System;

namespace Borland.Vcl.Classes
{
    public class EListError : Exception { public EListError(string Msg) : base(Msg) { } }
    public class EStringListError : EListError { public EStringListError(string Msg) : base(Msg) { } }

    public enum TListNotification { lnAdded, lnExtracted, lnDeleted }

    /// <summary>Delphi's TList: a list of object references.</summary>
    public class TList
    {
        private readonly List<object> FList = new List<object>();

        public class MetaTList : _TClass
        {
            public static new MetaTList Instance = new MetaTList();
            public MetaTList()
            {
                FInstanceTypeHandle = typeof(TList).TypeHandle;
                FClassParent = _TClass.Instance;
            }
        }

        public int Count
        {
            get => FList.Count;
            set
            {
                if (value < 0) throw new EListError("List count out of bounds (" + value + ")");
                while (FList.Count > value) Delete(FList.Count - 1);
                while (FList.Count < value) FList.Add(null);
            }
        }
        public object this[int Index] { get => get_Items(Index); set => set_Items(Index, value); }
        public object get_Items(int Index) { CheckIndex(Index); return FList[Index]; }
        public void set_Items(int Index, object Item)
        {
            CheckIndex(Index);
            object old = FList[Index];
            if (old == Item) return;
            FList[Index] = Item;
            if (old != null) Notify(old, TListNotification.lnDeleted);
            if (Item != null) Notify(Item, TListNotification.lnAdded);
        }
        void CheckIndex(int Index)
        {
            if (Index < 0 || Index >= FList.Count) throw new EListError("List index out of bounds (" + Index + ")");
        }

        public int Add(object Item)
        {
            FList.Add(Item);
            if (Item != null) Notify(Item, TListNotification.lnAdded);
            return FList.Count - 1;
        }
        public void Insert(int Index, object Item)
        {
            if (Index < 0 || Index > FList.Count) throw new EListError("List index out of bounds (" + Index + ")");
            FList.Insert(Index, Item);
            if (Item != null) Notify(Item, TListNotification.lnAdded);
        }
        public void Delete(int Index)
        {
            CheckIndex(Index);
            object item = FList[Index];
            FList.RemoveAt(Index);
            if (item != null) Notify(item, TListNotification.lnDeleted);
        }
        public int Remove(object Item)
        {
            int i = IndexOf(Item);
            if (i >= 0) Delete(i);
            return i;
        }
        public int IndexOf(object Item) => FList.IndexOf(Item);
        public void Move(int CurIndex, int NewIndex)
        {
            if (CurIndex == NewIndex) return;
            CheckIndex(CurIndex); CheckIndex(NewIndex);
            object item = FList[CurIndex];
            FList.RemoveAt(CurIndex);
            FList.Insert(NewIndex, item);
        }
        public object First() => get_Items(0);
        public object Last() => get_Items(FList.Count - 1);
        public virtual void Clear()
        {
            while (FList.Count > 0) Delete(FList.Count - 1);
        }
        /// <summary>Called when an item is added to, deleted from or extracted from the list.</summary>
        protected internal virtual void Notify(object Ptr, TListNotification Action) { }
        public virtual void Destroy() => Clear();
        public void Free() => Destroy();
    }

    /// <summary>Delphi's TStrings: the abstract list of strings with attached objects.</summary>
    public abstract class TStrings : TPersistent
    {
        private int FUpdateCount;

        protected abstract string Get(int Index);
        protected abstract int GetCount();
        protected virtual object GetObject(int Index) => null;
        protected virtual void Put(int Index, string S)
        {
            object o = GetObject(Index);
            Delete(Index);
            InsertObject(Index, S, o);
        }
        protected virtual void PutObject(int Index, object AObject) { }
        protected virtual void SetUpdateState(bool Updating) { }
        public abstract void Clear();
        public abstract void Delete(int Index);
        public abstract void Insert(int Index, string S);

        public int Count => GetCount();
        public string this[int Index] { get => Get(Index); set => Put(Index, value); }
        public string get_Strings(int Index) => Get(Index);
        public void set_Strings(int Index, string S) => Put(Index, S);
        public object get_Objects(int Index) => GetObject(Index);

        public virtual int Add(string S)
        {
            int i = GetCount();
            Insert(i, S);
            return i;
        }
        public virtual int AddObject(string S, object AObject)
        {
            int i = Add(S);
            PutObject(i, AObject);
            return i;
        }
        public virtual void InsertObject(int Index, string S, object AObject)
        {
            Insert(Index, S);
            PutObject(Index, AObject);
        }
        public virtual void AddStrings(TStrings Strings)
        {
            BeginUpdate();
            try { for (int i = 0; i < Strings.Count; i++) AddObject(Strings[i], Strings.get_Objects(i)); }
            finally { EndUpdate(); }
        }
        public virtual int IndexOf(string S)
        {
            for (int i = 0; i < GetCount(); i++)
                if (CompareStrings(Get(i), S) == 0) return i;
            return -1;
        }
        /// <summary>
        /// Ordinal and case-insensitive here; Delphi's TStrings compares with AnsiCompareText,
        /// which follows the user's locale.
        /// </summary>
        protected internal virtual int CompareStrings(string S1, string S2) => string.Compare(S1, S2, StringComparison.OrdinalIgnoreCase);
        public virtual void Move(int CurIndex, int NewIndex)
        {
            if (CurIndex == NewIndex) return;
            BeginUpdate();
            try
            {
                string s = Get(CurIndex);
                object o = GetObject(CurIndex);
                Delete(CurIndex);
                InsertObject(NewIndex, s, o);
            }
            finally { EndUpdate(); }
        }
        public void BeginUpdate()
        {
            if (FUpdateCount++ == 0) SetUpdateState(true);
        }
        public void EndUpdate()
        {
            if (--FUpdateCount == 0) SetUpdateState(false);
        }
        protected int UpdateCount => FUpdateCount;

        /// <summary>The lines joined with line breaks (each line ends with one).</summary>
        public virtual string Text
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < GetCount(); i++) sb.Append(Get(i)).Append("\r\n");
                return sb.ToString();
            }
            set
            {
                BeginUpdate();
                try
                {
                    Clear();
                    string t = value ?? "";
                    int start = 0;
                    while (start < t.Length)
                    {
                        int p = start;
                        while (p < t.Length && t[p] != '\r' && t[p] != '\n') p++;
                        Add(t.Substring(start, p - start));
                        if (p < t.Length && t[p] == '\r') p++;
                        if (p < t.Length && t[p] == '\n') p++;
                        start = p;
                    }
                }
                finally { EndUpdate(); }
            }
        }

        public override void Assign(MarshalByRefObject Source)
        {
            if (Source is TStrings src)
            {
                BeginUpdate();
                try
                {
                    Clear();
                    AddStrings(src);
                }
                finally { EndUpdate(); }
                return;
            }
            base.Assign(Source);
        }

        public virtual bool Equals(TStrings Strings)
        {
            if (Strings == null || Strings.Count != Count) return false;
            for (int i = 0; i < Count; i++) if (Get(i) != Strings.Get(i)) return false;
            return true;
        }

        public override string ToString() => Text;
    }

    /// <summary>Delphi's TStringList: strings with objects.</summary>
    public class TStringList : TStrings
    {
        private readonly List<string> FStrings = new List<string>();
        private readonly List<object> FObjects = new List<object>();
        public TNotifyEvent OnChange { get; set; }
        public TNotifyEvent OnChanging { get; set; }

        protected override string Get(int Index) { CheckIndex(Index); return FStrings[Index]; }
        protected override int GetCount() => FStrings.Count;
        protected override object GetObject(int Index) { CheckIndex(Index); return FObjects[Index]; }
        protected override void Put(int Index, string S)
        {
            CheckIndex(Index);
            Changing(); FStrings[Index] = S; Changed();
        }
        protected override void PutObject(int Index, object AObject)
        {
            CheckIndex(Index);
            Changing(); FObjects[Index] = AObject; Changed();
        }
        protected override void SetUpdateState(bool Updating)
        {
            if (Updating) Changing(); else Changed();
        }
        void CheckIndex(int Index)
        {
            if (Index < 0 || Index >= FStrings.Count) throw new EStringListError("List index out of bounds (" + Index + ")");
        }
        protected virtual void Changing() { if (UpdateCount == 0) OnChanging?.Invoke(this); }
        protected virtual void Changed() { if (UpdateCount == 0) OnChange?.Invoke(this); }

        public override int Add(string S) => AddObject(S, null);
        /// <summary>
        /// Always appends; Delphi's TStringList inserts in sort order when Sorted is set and
        /// applies Duplicates, which this stub has neither of.
        /// </summary>
        public override int AddObject(string S, object AObject)
        {
            int i = FStrings.Count;
            InsertItem(i, S, AObject);
            return i;
        }
        public override void Insert(int Index, string S) => InsertObject(Index, S, null);
        public override void InsertObject(int Index, string S, object AObject)
        {
            if (Index < 0 || Index > FStrings.Count) throw new EStringListError("List index out of bounds (" + Index + ")");
            InsertItem(Index, S, AObject);
        }
        void InsertItem(int Index, string S, object AObject)
        {
            Changing();
            FStrings.Insert(Index, S);
            FObjects.Insert(Index, AObject);
            Changed();
        }
        public override void Delete(int Index)
        {
            CheckIndex(Index);
            Changing();
            FStrings.RemoveAt(Index);
            FObjects.RemoveAt(Index);
            Changed();
        }
        public override void Clear()
        {
            if (FStrings.Count == 0) return;
            Changing();
            FStrings.Clear();
            FObjects.Clear();
            Changed();
        }
    }

    /// <summary>Delphi's TCollectionItem: an item owned by a TCollection.</summary>
    public class TCollectionItem : TPersistent
    {
        private TCollection FCollection;
        private int FID;

        public class MetaTCollectionItem : _TClass
        {
            public static new MetaTCollectionItem Instance = new MetaTCollectionItem();
            public MetaTCollectionItem()
            {
                FInstanceTypeHandle = typeof(TCollectionItem).TypeHandle;
                FClassParent = _TClass.Instance;
            }
            /// <summary>Creates an item of the class this meta stands for, in Collection.</summary>
            public virtual object Create(TCollection Collection) =>
                Activator.CreateInstance(InstanceType, new object[] { Collection });
        }

        public TCollectionItem(TCollection Collection) { this.Collection = Collection; }

        public TCollection Collection
        {
            get => FCollection;
            set
            {
                if (FCollection == value) return;
                FCollection?.RemoveItem(this);
                value?.InsertItem(this);
            }
        }
        internal void SetCollectionField(TCollection C, int ID) { FCollection = C; if (C != null) FID = ID; }
        public int ID => FID;

        public int Index
        {
            get => FCollection == null ? -1 : FCollection.IndexOfItem(this);
            set => SetIndex(value);
        }
        protected internal virtual void SetIndex(int Value)
        {
            int cur = Index;
            if (cur >= 0 && cur != Value)
            {
                FCollection.MoveItem(cur, Value);
                Changed(true);
            }
        }

        public string DisplayName { get => GetDisplayName(); set => SetDisplayName(value); }
        protected internal virtual string GetDisplayName() => GetType().Name;
        protected internal virtual void SetDisplayName(string Value) => Changed(false);

        /// <summary>Tells the collection that this item (AllItems false) or the whole collection changed.</summary>
        protected internal void Changed(bool AllItems)
        {
            if (FCollection != null && FCollection.UpdateCount == 0)
                FCollection.CallUpdate(AllItems ? null : this);
        }

        protected override MarshalByRefObject GetOwner() => FCollection;
        public override string GetNamePath() =>
            FCollection != null ? FCollection.GetNamePath() + "[" + Index + "]" : GetType().Name;

        public override void Destroy()
        {
            Collection = null;
        }
    }

    /// <summary>Delphi's TCollection: items of one item class, created through its meta class.</summary>
    public class TCollection : TPersistent
    {
        private readonly List<TCollectionItem> FItems = new List<TCollectionItem>();
        private readonly TCollectionItem.MetaTCollectionItem FItemClass;
        private int FUpdateCount;
        private int FNextID;

        public class MetaTCollection : _TClass
        {
            public static new MetaTCollection Instance = new MetaTCollection();
            public MetaTCollection()
            {
                FInstanceTypeHandle = typeof(TCollection).TypeHandle;
                FClassParent = _TClass.Instance;
            }
        }

        public TCollection(TCollectionItem.MetaTCollectionItem ItemClass) { FItemClass = ItemClass; }

        public TCollectionItem.MetaTCollectionItem ItemClass => FItemClass;
        public MarshalByRefObject Owner => GetOwner();
        public int Count => FItems.Count;
        protected internal int UpdateCount => FUpdateCount;

        public TCollectionItem this[int Index]
        {
            get => GetItem(Index);
            set => GetItem(Index).Assign(value);
        }
        public TCollectionItem get_Items(int Index) => GetItem(Index);
        public void set_Items(int Index, TCollectionItem Value) => GetItem(Index).Assign(Value);
        protected TCollectionItem GetItem(int Index)
        {
            if (Index < 0 || Index >= FItems.Count) throw new EListError("List index out of bounds (" + Index + ")");
            return FItems[Index];
        }

        public TCollectionItem Add() => (TCollectionItem)FItemClass.Create(this);
        public TCollectionItem Insert(int Index)
        {
            TCollectionItem item = Add();
            item.Index = Index;
            return item;
        }
        /// <summary>
        /// The item is freed without a cnDeleting notification here, unlike Delphi's
        /// TCollection.Delete, which sends cnDeleting first.
        /// </summary>
        public void Delete(int Index) => GetItem(Index).Free();
        public void Clear()
        {
            if (FItems.Count == 0) return;
            BeginUpdate();
            try { while (FItems.Count > 0) FItems[FItems.Count - 1].Free(); }
            finally { EndUpdate(); }
        }

        internal int IndexOfItem(TCollectionItem Item) => FItems.IndexOf(Item);
        internal void InsertItem(TCollectionItem Item)
        {
            // Any item is accepted here; Delphi's TCollection raises when the item is not of
            // ItemClass.
            FItems.Add(Item);
            Item.SetCollectionField(this, FNextID++);
            Notify(Item, TCollectionNotification.cnAdded);
            Changed();
        }
        internal void RemoveItem(TCollectionItem Item)
        {
            Notify(Item, TCollectionNotification.cnExtracting);
            FItems.Remove(Item);
            Item.SetCollectionField(null, 0);
            Changed();
        }
        internal void MoveItem(int CurIndex, int NewIndex)
        {
            // An out-of-range index is clamped here, whereas Delphi moves through TList.Move,
            // which raises EListError.
            if (NewIndex < 0) NewIndex = 0;
            if (NewIndex >= FItems.Count) NewIndex = FItems.Count - 1;
            TCollectionItem item = FItems[CurIndex];
            FItems.RemoveAt(CurIndex);
            FItems.Insert(NewIndex, item);
        }

        public virtual void BeginUpdate() { FUpdateCount++; }
        public virtual void EndUpdate()
        {
            if (FUpdateCount > 0 && --FUpdateCount == 0) Changed();
        }
        protected void Changed()
        {
            if (FUpdateCount == 0) Update(null);
        }
        internal void CallUpdate(TCollectionItem Item) => Update(Item);
        /// <summary>Called after a change: Item is the changed item, or null when the whole collection changed.</summary>
        protected virtual void Update(TCollectionItem Item) { }
        protected virtual void Notify(TCollectionItem Item, TCollectionNotification Action) { }

        protected override MarshalByRefObject GetOwner() => null;
        public override string GetNamePath()
        {
            MarshalByRefObject owner = GetOwner();
            // The property name is fixed to Items here; Delphi's TCollection looks up the owner
            // property that holds it, and gives the class name when there is no owner.
            string prop = "Items";
            if (owner is Component c && TComponentHelper.get_Name(c) != "") return TComponentHelper.get_Name(c) + "." + prop;
            return prop;
        }

        public override void Assign(MarshalByRefObject Source)
        {
            if (Source is TCollection src)
            {
                BeginUpdate();
                try
                {
                    Clear();
                    for (int i = 0; i < src.Count; i++) Add().Assign(src[i]);
                }
                finally { EndUpdate(); }
                return;
            }
            base.Assign(Source);
        }

        public override void Destroy()
        {
            FUpdateCount = 1;
            Clear();
        }
    }

    public enum TCollectionNotification { cnAdded, cnExtracting, cnDeleting }

    public static partial class Unit
    {
        static readonly List<_TClass> ClassTable = new List<_TClass>();

        /// <summary>Adds a class to the class table, so that streaming can find it by name.</summary>
        public static void RegisterClass(_TClass AClass)
        {
            lock (ClassTable)
            {
                _TClass known = GetClass(TObjectHelper.ClassName(AClass));
                if (known == AClass || known != null && known.InstanceType == AClass.InstanceType) return;
                if (known != null) throw new EFilerError("A class named " + TObjectHelper.ClassName(AClass) + " already exists");
                // Only the class itself is added; Delphi's RegisterClass also registers its
                // ancestors up to TPersistent.
                ClassTable.Add(AClass);
            }
        }
        public static void UnRegisterClass(_TClass AClass)
        {
            lock (ClassTable) ClassTable.RemoveAll(c => c == AClass || c.InstanceType == AClass.InstanceType);
        }
        /// <summary>The registered class of that name, or null.</summary>
        public static _TClass GetClass(string AClassName)
        {
            lock (ClassTable)
                return ClassTable.Find(c => string.Equals(TObjectHelper.ClassName(c), AClassName, StringComparison.OrdinalIgnoreCase));
        }
        /// <summary>The registered class of that name; raises EClassNotFound when there is none.</summary>
        public static _TClass FindClass(string ClassName) =>
            GetClass(ClassName) ?? throw new EClassNotFound("Class " + ClassName + " not found");

        /// <summary>True when both collections stream the same text (null counts as empty).</summary>
        public static bool CollectionsEqual(TCollection C1, TCollection C2, Component Owner1, Component Owner2)
        {
            if (C1 == C2) return true;
            if (C1 == null || C2 == null || C1.GetType() != C2.GetType() || C1.Count != C2.Count) return false;
            return TWriter.CollectionText(C1, Owner1) == TWriter.CollectionText(C2, Owner2);
        }
    }

    public class EFilerError : Exception { public EFilerError(string Msg) : base(Msg) { } }
    public class EReadError : EFilerError { public EReadError(string Msg) : base(Msg) { } }
    public class EClassNotFound : EFilerError { public EClassNotFound(string Msg) : base(Msg) { } }
    public class EPropertyError : Exception { public EPropertyError(string Msg) : base(Msg) { } }
}
