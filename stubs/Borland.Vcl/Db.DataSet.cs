// Stand-in for the VCL.NET unit Borland.Vcl.Db (part): TDataSet, an in-memory dataset with VCL semantics.
// Records live in a list; the cursor (FCur) and the active buffer (FActive, switched by TDataLink.ActiveRecord) are indexes into it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using Borland.Vcl.Classes;

namespace Borland.Vcl.Db
{
    public class TDataSet : TComponent
    {
        internal sealed class TRec { public int Id; public object[] Values; }

        internal readonly List<TRec> FRows = new List<TRec>();
        internal readonly List<TDataSource> FDataSources = new List<TDataSource>();
        internal int FCur = -1;               // the current record
        internal int FActive = -1;            // the record the fields read (the active buffer)
        private int FNextId = 1, FSlotCount, FDisableCount;
        private bool FBof = true, FEof = true, FModified, FPendingChange, FPendingState, FUpdatingRecord;
        private TDataSetState FState;
        private TRec FEditRec;
        private object[] FEditValues;

        public TDataSet(Component AOwner) : base(AOwner)
        {
            Fields = new TFields(this);
        }

        public TFields Fields { get; }
        public TFieldList FieldList { get; } = new TFieldList();
        public TFieldDefs FieldDefs { get; } = new TFieldDefs();
        public int FieldCount => Fields.Count;
        public bool DefaultFields { get; private set; }
        public TDataSetState State => FState;
        public bool Active { get => FState != TDataSetState.dsInactive; set { if (value) Open(); else Close(); } }
        public bool Bof => FBof;
        public bool Eof => FEof;
        public bool Modified => FModified;
        public virtual bool CanModify => true;
        public bool IsUniDirectional { get; protected set; }
        public virtual bool IsSequenced() => true;
        public bool IsEmpty() => FRows.Count == 0;
        public TDataSetNotifyEvent AfterScroll { get; set; }
        public TDataSetNotifyEvent OnNewRecord { get; set; }

        public TField FindField(string FieldName) => Fields.FindField(FieldName) ?? FieldList.Find(FieldName);
        public TField FieldByName(string FieldName)
        {
            TField f = FindField(FieldName);
            if (f == null) Unit.DatabaseError(SysUtils.Unit.Format(DBConsts.Unit.SFieldNotFound, new object[] { FieldName }), this);
            return f;
        }
        /// <summary>The fields named in a ';'-separated list.</summary>
        public List<TField> GetFieldList(string FieldNames)
        {
            List<TField> r = new List<TField>();
            foreach (string n in (FieldNames ?? "").Split(';'))
                if (n.Trim().Length > 0) r.Add(FieldByName(n.Trim()));
            return r;
        }
        internal object GetFieldValues(string FieldNames)
        {
            List<TField> fs = GetFieldList(FieldNames);
            if (fs.Count == 1) return fs[0].GetData();
            object[] r = new object[fs.Count];
            for (int i = 0; i < r.Length; i++) r[i] = fs[i].Value;
            return r;
        }
        internal void SetFieldValues(string FieldNames, object Values)
        {
            List<TField> fs = GetFieldList(FieldNames);
            object[] a = Values as object[];
            for (int i = 0; i < fs.Count; i++) fs[i].Value = fs.Count == 1 ? Values : a?[i];
        }

        internal void FieldListChanged()
        {
            FieldList.Rebuild(Fields);
            if (Active) { AssignSlots(); DataEvent(TDataEvent.deLayoutChange, null); }
        }
        private void AssignSlots()
        {
            foreach (TField f in FieldList.FList)
                if (f.FSlot < 0 && !(f is TObjectField) && f.FieldKind != TFieldKind.fkLookup) f.FSlot = FSlotCount++;
        }

        // Record storage
        private TRec ActiveRec => FActive >= 0 && FActive < FRows.Count ? FRows[FActive] : null;
        private bool Editing => FState == TDataSetState.dsEdit || FState == TDataSetState.dsInsert;
        internal object GetFieldData(TField Field)
        {
            TRec rec = ActiveRec;
            if (rec == null || Field.FSlot < 0) return null;
            object[] vals = Editing && rec == FEditRec ? FEditValues : rec.Values;
            return Field.FSlot < vals.Length ? vals[Field.FSlot] : null;
        }
        internal void SetFieldData(TField Field, object Value)
        {
            if (!Editing) Unit.DatabaseError("Dataset not in edit or insert mode", this);
            if (Field.FSlot < 0) return;
            if (Field.FSlot >= FEditValues.Length) Array.Resize(ref FEditValues, FSlotCount);
            FEditValues[Field.FSlot] = Value;
            FModified = true;
            DataEvent(TDataEvent.deFieldChange, Field);
        }
        private int IndexOfRec(TRec Rec) => FRows.IndexOf(Rec);
        private int PendingIndex => FState == TDataSetState.dsInsert ? IndexOfRec(FEditRec) : -1;

        // Notifications
        private IEnumerable<TDataLink> Links()
        {
            foreach (TDataSource s in FDataSources.ToArray())
                foreach (TDataLink l in s.FDataLinks.ToArray()) yield return l;
        }
        protected internal void DataEvent(TDataEvent Event, object Info)
        {
            bool display = Event != TDataEvent.deUpdateRecord && Event != TDataEvent.deCheckBrowseMode && Event != TDataEvent.deFocusControl;
            if (display && FDisableCount > 0)
            {
                foreach (TDataLink l in Links()) if (l.Active) l.UpdateWindow();
                if (Event == TDataEvent.deUpdateState) FPendingState = true; else FPendingChange = true;
                return;
            }
            foreach (TDataSource s in FDataSources.ToArray()) s.DataEvent(Event, Info);
            if (Event == TDataEvent.deDataSetScroll) AfterScroll?.Invoke(this);
        }
        private void SetState(TDataSetState Value)
        {
            if (FState == Value) return;
            FState = Value;
            DataEvent(TDataEvent.deUpdateState, null);
        }
        public void DisableControls() => FDisableCount++;
        public void EnableControls()
        {
            if (FDisableCount == 0 || --FDisableCount > 0) return;
            if (FPendingState) { FPendingState = false; DataEvent(TDataEvent.deUpdateState, null); }
            if (FPendingChange) { FPendingChange = false; DataEvent(TDataEvent.deDataSetChange, null); }
        }
        public bool ControlsDisabled() => FDisableCount > 0;

        // Opening and closing
        public void Open()
        {
            if (Active) return;
            // Default fields are rebuilt from the definitions on each open: data fields no definition of their name and
            // type stands for any more are freed (the others keep what the program set on them).
            if (DefaultFields)
                foreach (TField f in Fields.FList.ToArray())
                    if (f.FieldKind == TFieldKind.fkData && !FieldDefs.FList.Exists(d => string.Equals(d.Name, f.FieldName, StringComparison.OrdinalIgnoreCase) && d.DataType == f.DataType)) f.Free();
            // Fields for the definitions that have none (all of them unless the program made persistent fields),
            // in definition order, then the other persistent fields (lookups, calculated).
            if (FieldDefs.FList.Exists(d => Fields.FindField(d.Name) == null))
            {
                DefaultFields = DefaultFields || Fields.Count == 0;
                List<TField> order = new List<TField>();
                foreach (TFieldDef d in FieldDefs.FList) order.Add(Fields.FindField(d.Name) ?? d.CreateField(this));
                foreach (TField f in Fields.FList) if (!order.Contains(f)) order.Add(f);
                Fields.FList.Clear();
                foreach (TField f in order) { Fields.FList.Add(f); f.FOwnerFields = Fields; }
            }
            FieldList.Rebuild(Fields);
            AssignSlots();
            FCur = FActive = FRows.Count > 0 ? 0 : -1;
            FBof = true;
            FEof = FRows.Count == 0;
            FModified = false;
            SetState(TDataSetState.dsBrowse);
        }
        public void Close()
        {
            if (!Active) return;
            if (Editing) DropEdit();
            SetState(TDataSetState.dsInactive);
        }
        protected void CheckActive()
        {
            if (!Active) Unit.DatabaseError("Cannot perform this operation on a closed dataset", this);
        }
        /// <summary>Removes all records (the fields stay).</summary>
        protected void ClearRecords()
        {
            if (Editing) DropEdit();
            FRows.Clear();
            FCur = FActive = -1;
            FBof = FEof = true;
            if (Active) DataEvent(TDataEvent.deDataSetChange, null);
        }

        // Navigation
        /// <summary>The cursor follows the active buffer when a link left it switched.</summary>
        private void Sync()
        {
            if (FActive >= 0 && FActive < FRows.Count) FCur = FActive;
            FActive = FCur;
        }
        private void Scrolled(int Target)
        {
            int old = FCur;
            FCur = FActive = Target;
            if (Target != old) DataEvent(TDataEvent.deDataSetScroll, null);
        }
        /// <summary>Moves the cursor by Distance records and returns the distance really moved.</summary>
        public int MoveBy(int Distance)
        {
            CheckBrowseMode();
            Sync();
            int n = FRows.Count;
            if (n == 0) { FBof = FEof = true; return 0; }
            if (Distance == 0) return 0;
            long target = (long)FCur + Distance;
            FBof = FEof = false;
            if (target < 0) { target = 0; FBof = true; }
            if (target > n - 1) { target = n - 1; FEof = true; }
            int moved = (int)target - FCur;
            Scrolled((int)target);
            return moved;
        }
        /// <summary>
        /// AfterScroll does not fire here because only deDataSetChange is raised; the VCL's First
        /// also calls DoAfterScroll.
        /// </summary>
        public void First()
        {
            CheckBrowseMode();
            FCur = FActive = FRows.Count > 0 ? 0 : -1;
            FBof = true; FEof = FRows.Count == 0;
            DataEvent(TDataEvent.deDataSetChange, null);
        }
        /// <summary>
        /// AfterScroll does not fire here either, unlike the VCL's Last, which calls DoAfterScroll.
        /// </summary>
        public void Last()
        {
            CheckBrowseMode();
            FCur = FActive = FRows.Count - 1;
            FEof = true; FBof = FRows.Count == 0;
            DataEvent(TDataEvent.deDataSetChange, null);
        }
        public void Next() => MoveBy(1);
        public void Prior() => MoveBy(-1);
        public bool FindNext() => MoveBy(1) != 0;
        public bool FindPrior() => MoveBy(-1) != 0;

        /// <summary>The number of posted records.</summary>
        public int RecordCount => FRows.Count - (FState == TDataSetState.dsInsert ? 1 : 0);
        /// <summary>The 1-based number of the active buffer's record (-1 for a record being inserted, 0 for none).</summary>
        [System.ComponentModel.Browsable(false)] public int RecNo
        {
            get
            {
                if (ActiveRec == null) return 0;
                int p = PendingIndex;
                return FActive == p ? -1 : p >= 0 && p < FActive ? FActive : FActive + 1;
            }
            set
            {
                CheckBrowseMode();
                Sync();
                if (FRows.Count == 0) return;
                FBof = FEof = false;
                Scrolled(Math.Max(0, Math.Min(value - 1, FRows.Count - 1)));
            }
        }

        /// <summary>Rebuilds every link's window around the current record: at the active row (rmExact) or centred (rmCenter).</summary>
        public void Resync(TResyncMode Mode)
        {
            if (!Active) return;
            int n = FRows.Count;
            FCur = Math.Max(-1, Math.Min(FCur, n - 1));
            if (FCur < 0 && n > 0) FCur = 0;
            foreach (TDataLink l in Links())
            {
                if (!l.Active) continue;
                int b = l.BufferCount;
                int row = (Mode & TResyncMode.rmCenter) != 0 ? (b - 1) / 2 : Math.Max(0, Math.Min(FActive - l.FFirst, b - 1));
                l.FFirst = Math.Max(0, Math.Min(FCur - row, n - b));
            }
            FActive = FCur;
            DataEvent(TDataEvent.deDataSetChange, null);
        }

        // Bookmarks: the string form is the record's id; the pointer form holds that string in ANSI memory.
        [System.ComponentModel.Browsable(false)] public string Bookmark
        {
            get { TRec r = ActiveRec; return r == null ? "" : r.Id.ToString("D8", CultureInfo.InvariantCulture); }
            set => GotoBookmark(value);
        }
        private int FindBookmark(string Bookmark)
        {
            if (string.IsNullOrEmpty(Bookmark) || !int.TryParse(Bookmark, NumberStyles.None, CultureInfo.InvariantCulture, out int id)) return -1;
            return FRows.FindIndex(r => r.Id == id);
        }
        private static string BookmarkText(IntPtr Bookmark) => Bookmark == IntPtr.Zero ? "" : Marshal.PtrToStringAnsi(Bookmark);
        public virtual bool BookmarkValid(IntPtr Bookmark) => FindBookmark(BookmarkText(Bookmark)) >= 0;
        public bool BookmarkValid(string Bookmark) => FindBookmark(Bookmark) >= 0;
        /// <summary>Orders two bookmarks by the position of their records (-1, 0, 1); an empty one comes first.</summary>
        public int CompareBookmarks(string Bookmark1, string Bookmark2)
        {
            if (string.IsNullOrEmpty(Bookmark1) || string.IsNullOrEmpty(Bookmark2))
                return (string.IsNullOrEmpty(Bookmark1) ? 0 : 1) - (string.IsNullOrEmpty(Bookmark2) ? 0 : 1);
            int i1 = FindBookmark(Bookmark1), i2 = FindBookmark(Bookmark2);
            int c = i1 >= 0 && i2 >= 0 ? i1.CompareTo(i2) : string.CompareOrdinal(Bookmark1, Bookmark2);
            return Math.Sign(c);
        }
        public void GotoBookmark(string Bookmark)
        {
            CheckBrowseMode();
            int i = FindBookmark(Bookmark);
            if (i < 0) Unit.DatabaseError("Record not found", this);
            FCur = FActive = i;
            FBof = FEof = false;
            Resync(TResyncMode.rmExact | TResyncMode.rmCenter);
            AfterScroll?.Invoke(this);
        }
        /// <summary>Puts the cursor on the bookmarked record without notifying anyone (Resync follows).</summary>
        protected virtual void InternalGotoBookmark(IntPtr Bookmark)
        {
            int i = FindBookmark(BookmarkText(Bookmark));
            if (i < 0) return;
            FCur = i;
            FBof = FEof = false;
        }

        // Editing
        public void Edit()
        {
            if (Editing) return;
            CheckActive();
            if (FRows.Count == 0) { Insert(); return; }
            if (!CanModify) Unit.DatabaseError("Cannot modify a read-only dataset", this);
            Sync();
            FEditRec = FRows[FCur];
            FEditValues = (object[])FEditRec.Values.Clone();
            FModified = false;
            SetState(TDataSetState.dsEdit);
            DataEvent(TDataEvent.deRecordChange, null);
        }
        public void Insert() => BeginInsert(false);
        public void Append() => BeginInsert(true);
        private void BeginInsert(bool AtEnd)
        {
            CheckBrowseMode();
            if (!CanModify) Unit.DatabaseError("Cannot modify a read-only dataset", this);
            Sync();
            int i = AtEnd || FCur < 0 ? FRows.Count : FCur;
            FEditRec = new TRec { Id = FNextId++, Values = new object[FSlotCount] };
            FEditValues = new object[FSlotCount];
            FRows.Insert(i, FEditRec);
            FCur = FActive = i;
            FBof = false;
            FEof = AtEnd;
            FModified = false;
            FState = TDataSetState.dsInsert;
            OnNewRecord?.Invoke(this);
            FState = TDataSetState.dsBrowse;
            SetState(TDataSetState.dsInsert);
            DataEvent(TDataEvent.deDataSetChange, null);
        }
        /// <summary>Asks the links to write their pending values into the record.</summary>
        public void UpdateRecord()
        {
            if (!Editing) Unit.DatabaseError("Dataset not in edit or insert mode", this);
            if (FUpdatingRecord) return;
            FUpdatingRecord = true;
            try { DataEvent(TDataEvent.deUpdateRecord, null); } finally { FUpdatingRecord = false; }
        }
        public void Post()
        {
            CheckActive();
            if (!Editing) Unit.DatabaseError("Dataset not in edit or insert mode", this);
            UpdateRecord();
            foreach (TField f in FieldList.FList)
                if (f.Required && f.FieldKind == TFieldKind.fkData && !(f is TObjectField) && f.IsNull)
                    Unit.DatabaseError("Field '" + f.DisplayName + "' must have a value", this);
            FEditRec.Values = FEditValues;
            FEditRec = null;
            FEditValues = null;
            FModified = false;
            SetState(TDataSetState.dsBrowse);
            DataEvent(TDataEvent.deDataSetChange, null);
        }
        public void Cancel()
        {
            if (!Editing) return;
            DropEdit();
            SetState(TDataSetState.dsBrowse);
            DataEvent(TDataEvent.deDataSetChange, null);
        }
        private void DropEdit()
        {
            if (FState == TDataSetState.dsInsert)
            {
                int i = IndexOfRec(FEditRec);
                if (i >= 0) FRows.RemoveAt(i);
                if (FCur >= FRows.Count) FCur = FRows.Count - 1;
                FActive = FCur;
                if (FRows.Count == 0) FBof = FEof = true;
            }
            FEditRec = null;
            FEditValues = null;
            FModified = false;
            FState = TDataSetState.dsBrowse;
        }
        public void Delete()
        {
            CheckActive();
            if (FState == TDataSetState.dsInsert) { Cancel(); return; }
            if (FRows.Count == 0) Unit.DatabaseError("Cannot perform this operation on an empty dataset", this);
            if (!CanModify) Unit.DatabaseError("Cannot modify a read-only dataset", this);
            if (FState == TDataSetState.dsEdit) DropEdit();
            Sync();
            FRows.RemoveAt(FCur);
            if (FCur >= FRows.Count) { FCur = FRows.Count - 1; FEof = true; }
            FActive = FCur;
            if (FRows.Count == 0) FBof = FEof = true;
            SetState(TDataSetState.dsBrowse);
            DataEvent(TDataEvent.deDataSetChange, null);
        }
        /// <summary>Leaves edit or insert mode: posts a modified record, cancels an untouched one.</summary>
        public void CheckBrowseMode()
        {
            CheckActive();
            DataEvent(TDataEvent.deCheckBrowseMode, null);
            if (!Editing) return;
            UpdateRecord();
            if (FModified) Post(); else Cancel();
        }
        /// <summary>Appends a record with the values of the fields in order, and posts it.</summary>
        public void AppendRecord(object[] Values) { Append(); SetFields(Values); Post(); }
        public void SetFields(object[] Values)
        {
            for (int i = 0; i < Values.Length && i < Fields.Count; i++)
                if (Values[i] != null) Fields[i].Value = Values[i];
        }

        // Searching
        private int FindRecord(string KeyFields, object KeyValues, TLocateOptions Options)
        {
            List<TField> fs = GetFieldList(KeyFields);
            object[] keys = fs.Count == 1 ? new[] { KeyValues } : KeyValues as object[] ?? new[] { KeyValues };
            int save = FActive;
            try
            {
                for (FActive = 0; FActive < FRows.Count; FActive++)
                {
                    if (FActive == PendingIndex) continue;
                    bool match = true;
                    for (int k = 0; k < fs.Count && match; k++) match = ValueMatches(fs[k], k < keys.Length ? keys[k] : null, Options);
                    if (match) return FActive;
                }
                return -1;
            }
            finally { FActive = save; }
        }
        private static bool ValueMatches(TField Field, object Key, TLocateOptions Options)
        {
            object v = Field.GetData();
            if (TField.IsNullValue(Key)) return v == null;
            if (v == null) return false;
            if (Options == 0)
            {
                try { return Equals(v, Field.ConvertValue(Key)); } catch (Exception) { return false; }
            }
            string s = Field.FormatValue(v, false), k = Convert.ToString(Key, CultureInfo.CurrentCulture);
            StringComparison c = (Options & TLocateOptions.loCaseInsensitive) != 0 ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture;
            return (Options & TLocateOptions.loPartialKey) != 0 ? s.StartsWith(k, c) : string.Equals(s, k, c);
        }
        /// <summary>Moves to the first record whose KeyFields hold KeyValues (an array for several fields).</summary>
        public virtual bool Locate(string KeyFields, object KeyValues, TLocateOptions Options)
        {
            CheckBrowseMode();
            int i = FindRecord(KeyFields, KeyValues, Options);
            if (i < 0) return false;
            Sync();
            FBof = FEof = false;
            Scrolled(i);
            return true;
        }
        /// <summary>The ResultFields of the first record whose KeyFields hold KeyValues, without moving; Null when none.</summary>
        public virtual object Lookup(string KeyFields, object KeyValues, string ResultFields)
        {
            if (!Active) return DBNull.Value;
            int i = FindRecord(KeyFields, KeyValues, 0);
            if (i < 0) return DBNull.Value;
            int save = FActive;
            FActive = i;
            try
            {
                List<TField> rs = GetFieldList(ResultFields);
                if (rs.Count == 1) return rs[0].Value;
                object[] r = new object[rs.Count];
                for (int k = 0; k < r.Length; k++) r[k] = rs[k].Value;
                return r;
            }
            finally { FActive = save; }
        }

        /// <summary>A stream over a blob field's value; written back when freed unless opened for reading.</summary>
        public virtual TStream CreateBlobStream(TField Field, TBlobStreamMode Mode) => new TBlobStream((TBlobField)Field, Mode);

        public override void Destroy()
        {
            if ((ComponentState & TComponentState.csDestroying) != 0) return;
            Close();
            foreach (TDataSource s in FDataSources.ToArray()) s.DataSet = null;
            base.Destroy();
        }
    }

    /// <summary>The stream CreateBlobStream returns.</summary>
    public class TBlobStream : TMemoryStream
    {
        private readonly TBlobField FField;
        private readonly TBlobStreamMode FMode;
        public TBlobStream(TBlobField Field, TBlobStreamMode Mode)
        {
            FField = Field;
            FMode = Mode;
            if (Mode != TBlobStreamMode.bmWrite)
            {
                byte[] data = Field.GetBytes();
                Write(data, data.Length);
                Position = 0;
            }
        }
        public override void Destroy()
        {
            if (FMode != TBlobStreamMode.bmRead)
            {
                byte[] data = new byte[Size];
                Position = 0;
                Read(data, data.Length);
                FField.SetBytes(data);
            }
            base.Destroy();
        }
    }
}
