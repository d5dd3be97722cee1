// Stand-in for the VCL.NET unit Borland.Vcl.Db: field types, TDataSource and TDataLink with its record buffer window.
// The fields are in Db.Fields.cs, the in-memory TDataSet in Db.DataSet.cs.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Borland.Vcl.Classes;

namespace Borland.Vcl.Db
{
    public enum TFieldType
    {
        ftUnknown, ftString, ftSmallint, ftInteger, ftWord, ftBoolean, ftFloat, ftCurrency, ftBCD, ftDate, ftTime, ftDateTime,
        ftBytes, ftVarBytes, ftAutoInc, ftBlob, ftMemo, ftGraphic, ftFmtMemo, ftParadoxOle, ftDBaseOle, ftTypedBinary, ftCursor,
        ftFixedChar, ftWideString, ftLargeint, ftADT, ftArray, ftReference, ftDataSet, ftOraBlob, ftOraClob, ftVariant,
        ftInterface, ftIDispatch, ftGuid, ftTimeStamp, ftFMTBcd
    }
    public enum TFieldKind { fkData, fkCalculated, fkLookup, fkInternalCalc, fkAggregate }
    public enum TDataSetState
    {
        dsInactive, dsBrowse, dsEdit, dsInsert, dsSetKey, dsCalcFields, dsFilter, dsNewValue, dsOldValue, dsCurValue,
        dsBlockRead, dsInternalCalc, dsOpening
    }
    public enum TDataEvent
    {
        deFieldChange, deRecordChange, deDataSetChange, deDataSetScroll, deLayoutChange, deUpdateRecord, deUpdateState,
        deCheckBrowseMode, dePropertyChange, deFieldListChange, deFocusControl
    }
    public enum TBlobStreamMode { bmRead, bmWrite, bmReadWrite }
    [Flags] public enum TResyncMode { rmExact = 1, rmCenter = 2 }
    [Flags] public enum TLocateOptions { loCaseInsensitive = 1, loPartialKey = 2 }

    /// <summary>The header in front of a graphic stored in a blob (8 bytes).</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TGraphicHeader { public ushort Count; public ushort HType; public int Size; }

    public delegate void TFieldNotifyEvent(TField Sender);
    public delegate void TFieldGetTextEvent(TField Sender, ref string Text, bool DisplayText);
    public delegate void TFieldSetTextEvent(TField Sender, string Text);
    public delegate void TDataChangeEvent(object Sender, TField Field);
    public delegate void TDataSetNotifyEvent(TDataSet DataSet);

    public class EDatabaseError : Exception { public EDatabaseError(string Msg) : base(Msg) { } }

    public static class Unit
    {
        static Unit() { }
        public static void DatabaseError(string Message, Component Component = null)
        {
            string name = (Component as TComponent)?.Name;
            throw new EDatabaseError(string.IsNullOrEmpty(name) ? Message : name + ": " + Message);
        }
    }

    /// <summary>Connects data-aware controls (through their links) to a dataset.</summary>
    public class TDataSource : TComponent
    {
        private TDataSet FDataSet;
        private bool FEnabled = true;
        internal readonly List<TDataLink> FDataLinks = new List<TDataLink>();

        public TDataSource(Component AOwner) : base(AOwner) { }

        public bool AutoEdit { get; set; } = true;
        public TDataChangeEvent OnDataChange { get; set; }
        public TNotifyEvent OnStateChange { get; set; }
        public TNotifyEvent OnUpdateData { get; set; }

        public TDataSet DataSet
        {
            get => FDataSet;
            set
            {
                if (value == FDataSet) return;
                if (FDataSet != null)
                {
                    FDataSet.FDataSources.Remove(this);
                    FDataSet.RemoveFreeNotification(this);
                    FDataSet = null;
                    NotifyLinks(TDataEvent.deUpdateState, null);
                }
                FDataSet = value;
                if (value == null) return;
                value.FDataSources.Add(this);
                value.FreeNotification(this);
                NotifyLinks(TDataEvent.deUpdateState, null);
            }
        }
        public bool Enabled
        {
            get => FEnabled;
            set { if (value == FEnabled) return; FEnabled = value; NotifyLinks(TDataEvent.deUpdateState, null); }
        }
        public TDataSetState State => FDataSet != null && FEnabled ? FDataSet.State : TDataSetState.dsInactive;

        public void Edit()
        {
            if (AutoEdit && State == TDataSetState.dsBrowse) FDataSet.Edit();
        }

        private void NotifyLinks(TDataEvent Event, object Info)
        {
            foreach (TDataLink link in FDataLinks.ToArray()) link.DataEvent(Event, Info);
        }

        internal void DataEvent(TDataEvent Event, object Info)
        {
            if (!FEnabled && Event != TDataEvent.deUpdateState) return;
            NotifyLinks(Event, Info);
            switch (Event)
            {
                case TDataEvent.deFieldChange: OnDataChange?.Invoke(this, (TField)Info); break;
                case TDataEvent.deRecordChange:
                case TDataEvent.deDataSetChange:
                case TDataEvent.deDataSetScroll: OnDataChange?.Invoke(this, null); break;
                case TDataEvent.deUpdateState: OnStateChange?.Invoke(this); break;
                case TDataEvent.deUpdateRecord: OnUpdateData?.Invoke(this); break;
            }
        }

        protected internal override void Notification(Component AComponent, TOperation Operation)
        {
            base.Notification(AComponent, Operation);
            if (Operation == TOperation.opRemove && AComponent == FDataSet) DataSet = null;
        }
        public override void Destroy()
        {
            foreach (TDataLink link in FDataLinks.ToArray()) link.DataSource = null;
            DataSet = null;
            base.Destroy();
        }
    }

    /// <summary>
    /// A data-aware control's view of a dataset: a window of BufferCount records around the current one.
    /// ActiveRecord is the row of the window whose record the fields read; setting it switches the dataset's active buffer.
    /// </summary>
    public class TDataLink : TPersistent
    {
        private TDataSource FDataSource;
        private bool FActive, FEditing, FReadOnly, FUpdating;
        private int FBufferCount = 1;
        internal int FFirst;                  // index in the dataset of the window's first record

        public class MetaTDataLink : Borland.Delphi.System._TClass
        {
            public static new MetaTDataLink Instance = new MetaTDataLink();
            public MetaTDataLink()
            {
                FInstanceTypeHandle = typeof(TDataLink).TypeHandle;
                FClassParent = Borland.Delphi.System._TClass.Instance;
            }
        }

        public TDataLink() { }

        public override void Destroy()
        {
            FActive = false;
            if (FDataSource != null) FDataSource.FDataLinks.Remove(this);
            FDataSource = null;
        }

        public TDataSource DataSource
        {
            get => FDataSource;
            set
            {
                if (value == FDataSource) return;
                if (FDataSource != null) { FDataSource.FDataLinks.Remove(this); FDataSource = null; UpdateState(); }
                FDataSource = value;
                if (value != null) { value.FDataLinks.Add(this); UpdateState(); }
            }
        }
        public TDataSet DataSet => FDataSource?.DataSet;
        public bool Active => FActive;
        public bool Editing => FEditing;
        public bool ReadOnly
        {
            get => FReadOnly;
            set { if (value == FReadOnly) return; FReadOnly = value; UpdateState(); }
        }
        public int BufferCount
        {
            get => FBufferCount;
            set { FBufferCount = Math.Max(1, value); if (FActive) UpdateWindow(); }
        }
        public int ActiveRecord
        {
            get => FActive && DataSet.FRows.Count > 0 ? DataSet.FActive - FFirst : 0;
            set { if (FActive) DataSet.FActive = FFirst + value; }
        }
        /// <summary>The number of records in the window.</summary>
        public int RecordCount => FActive ? Math.Max(0, Math.Min(FBufferCount, DataSet.FRows.Count - FFirst)) : 0;
        public bool Eof => FActive && DataSet.Eof;
        public bool BOF => FActive && DataSet.Bof;

        public int MoveBy(int Distance) => FActive ? DataSet.MoveBy(Distance) : 0;
        public bool Edit()
        {
            if (!FReadOnly && FDataSource != null) FDataSource.Edit();
            return FEditing;
        }
        public void Modified() { }
        /// <summary>Has the control write its value into the record (UpdateData).</summary>
        public void UpdateRecord()
        {
            FUpdating = true;
            try { UpdateData(); } finally { FUpdating = false; }
        }
        /// <summary>An action that handles the data source is executed (or updated) on it.</summary>
        public virtual bool ExecuteAction(TBasicAction Action)
        {
            if (FDataSource == null || !Action.HandlesTarget(FDataSource)) return false;
            Action.ExecuteTarget(FDataSource);
            return true;
        }
        public virtual bool UpdateAction(TBasicAction Action)
        {
            if (FDataSource == null || !Action.HandlesTarget(FDataSource)) return false;
            Action.UpdateTarget(FDataSource);
            return true;
        }

        protected internal virtual void ActiveChanged() { }
        protected internal virtual void CheckBrowseMode() { }
        protected internal virtual void DataSetChanged() { RecordChanged(null); }
        protected internal virtual void DataSetScrolled(int Distance) { DataSetChanged(); }
        protected internal virtual void EditingChanged() { }
        protected internal virtual void FocusControl(ref TField Field) { }
        protected internal virtual void LayoutChanged() { DataSetChanged(); }
        protected internal virtual void RecordChanged(TField Field) { }
        protected internal virtual void UpdateData() { }

        /// <summary>Shifts the window as little as possible so that it holds the current record; returns the shift.</summary>
        internal int UpdateWindow()
        {
            TDataSet ds = DataSet;
            int old = FFirst, cur = ds.FCur;
            if (cur >= 0)
            {
                if (cur < FFirst) FFirst = cur;
                else if (cur >= FFirst + FBufferCount) FFirst = cur - FBufferCount + 1;
            }
            FFirst = Math.Max(0, Math.Min(FFirst, ds.FRows.Count - FBufferCount));
            return FFirst - old;
        }

        internal void UpdateState()
        {
            bool active = FDataSource != null && FDataSource.State != TDataSetState.dsInactive;
            if (active != FActive)
            {
                FActive = active;
                if (active) { FFirst = DataSet.FCur; UpdateWindow(); }
                else FEditing = false;
                ActiveChanged();
            }
            TDataSetState state = FActive ? FDataSource.State : TDataSetState.dsInactive;
            bool editing = !FReadOnly && (state == TDataSetState.dsEdit || state == TDataSetState.dsInsert);
            if (editing != FEditing) { FEditing = editing; EditingChanged(); }
        }

        internal void DataEvent(TDataEvent Event, object Info)
        {
            if (Event == TDataEvent.deUpdateState) { UpdateState(); return; }
            if (!FActive) return;
            switch (Event)
            {
                case TDataEvent.deFieldChange: if (!FUpdating) RecordChanged((TField)Info); break;
                case TDataEvent.deRecordChange: RecordChanged(null); break;
                case TDataEvent.deDataSetChange: UpdateWindow(); DataSetChanged(); break;
                case TDataEvent.deDataSetScroll: DataSetScrolled(UpdateWindow()); break;
                case TDataEvent.deLayoutChange: UpdateWindow(); LayoutChanged(); break;
                case TDataEvent.deUpdateRecord: UpdateRecord(); break;
                case TDataEvent.deCheckBrowseMode: CheckBrowseMode(); break;
                case TDataEvent.deFocusControl: TField f = (TField)Info; FocusControl(ref f); break;
            }
        }
    }
}
