// Stand-in for the VCL.NET unit Borland.Vcl.Db (part): TField and its subclasses, TFields, TFieldList, TFieldDefs.
// A field reads and writes the value of its dataset's active record; values are kept in the field's native CLR type.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using Borland.Vcl.Classes;

namespace Borland.Vcl.Db
{
    public class TField : TComponent
    {
        internal TFields FOwnerFields;        // the list holding this field: its dataset's Fields or its parent's
        internal int FSlot = -1;              // index of the value in a record
        private string FFieldName = "", FDisplayLabel = "", FEditMask = "", FKeyFields = "", FLookupKeyFields = "", FLookupResultField = "";
        private TFieldType FDataType;
        private int FSize, FDisplayWidth;
        private bool FReadOnly, FVisible = true;
        private TFieldKind FFieldKind;
        private TAlignment FAlignment;
        private TDataSet FLookupDataSet;

        public TField(Component AOwner) : base(AOwner) { }

        protected internal void SetDataType(TFieldType Value) { FDataType = Value; }
        public TFieldType DataType => FDataType;
        public TDataSet DataSet
        {
            get => FOwnerFields?.DataSet;
            set
            {
                if (value == DataSet && FOwnerFields != null) return;
                if (value == null) FOwnerFields?.Remove(this); else value.Fields.Add(this);
            }
        }
        public TObjectField ParentField
        {
            get => FOwnerFields?.FParent;
            set { if (value == null) FOwnerFields?.Remove(this); else value.Fields.Add(this); }
        }
        public string FieldName { get => FFieldName; set { FFieldName = value ?? ""; PropertyChanged(true); } }
        public string FullName => ParentField == null ? FFieldName : ParentField.FullName + "." + FFieldName;
        public string DisplayLabel { get => FDisplayLabel.Length > 0 ? FDisplayLabel : FFieldName; set { FDisplayLabel = value ?? ""; PropertyChanged(true); } }
        public string DisplayName => DisplayLabel;
        public int Size { get => FSize; set { FSize = value; PropertyChanged(true); } }
        public bool Required { get; set; }
        public bool ReadOnly { get => FReadOnly; set { FReadOnly = value; PropertyChanged(false); } }
        public bool Visible { get => FVisible; set { if (FVisible == value) return; FVisible = value; PropertyChanged(true); } }
        public TAlignment Alignment { get => FAlignment; set { FAlignment = value; PropertyChanged(true); } }
        public int DisplayWidth
        {
            get => FDisplayWidth > 0 ? FDisplayWidth : DefaultDisplayWidth();
            set { FDisplayWidth = value; PropertyChanged(true); }
        }
        protected virtual int DefaultDisplayWidth() => 10;
        public string EditMask { get => FEditMask; set { FEditMask = value ?? ""; PropertyChanged(false); } }
        public TFieldKind FieldKind { get => FFieldKind; set { FFieldKind = value; PropertyChanged(true); } }
        public bool Lookup { get => FFieldKind == TFieldKind.fkLookup; set => FieldKind = value ? TFieldKind.fkLookup : TFieldKind.fkData; }
        public string KeyFields { get => FKeyFields; set => FKeyFields = value ?? ""; }
        public string LookupKeyFields { get => FLookupKeyFields; set => FLookupKeyFields = value ?? ""; }
        public string LookupResultField { get => FLookupResultField; set => FLookupResultField = value ?? ""; }
        public TDataSet LookupDataSet
        {
            get => FLookupDataSet;
            set { FLookupDataSet?.RemoveFreeNotification(this); FLookupDataSet = value; value?.FreeNotification(this); }
        }
        public int Index
        {
            get => FOwnerFields?.IndexOf(this) ?? -1;
            set => FOwnerFields?.SetFieldIndex(this, value);
        }

        public TFieldGetTextEvent OnGetText { get; set; }
        public TFieldSetTextEvent OnSetText { get; set; }
        public TFieldNotifyEvent OnChange { get; set; }
        public TFieldNotifyEvent OnValidate { get; set; }

        public virtual bool IsBlob() => false;
        public virtual bool CanModify
        {
            get
            {
                TDataSet ds = DataSet;
                if (FReadOnly || ds == null || !ds.CanModify) return false;
                if (FFieldKind == TFieldKind.fkLookup)
                {
                    foreach (TField f in ds.GetFieldList(FKeyFields)) if (!f.CanModify) return false;
                    return FLookupDataSet != null;
                }
                return FFieldKind == TFieldKind.fkData;
            }
        }

        // Values: null inside, Null (DBNull) outside.
        internal object GetData()
        {
            if (FFieldKind == TFieldKind.fkLookup) return LookupValue();
            return DataSet?.GetFieldData(this);
        }
        internal void SetData(object Value)
        {
            TDataSet ds = DataSet;
            if (ds == null) Unit.DatabaseError("Field '" + FFieldName + "' has no dataset", this);
            if (FFieldKind == TFieldKind.fkLookup)
            {
                if (FLookupDataSet == null) return;
                object key = Value == null ? null : FLookupDataSet.Lookup(FLookupResultField, Value, FLookupKeyFields);
                ds.SetFieldValues(FKeyFields, key is DBNull ? null : key);
                return;
            }
            OnValidate?.Invoke(this);
            ds.SetFieldData(this, Value);
            OnChange?.Invoke(this);
        }
        private object LookupValue()
        {
            TDataSet ds = DataSet;
            if (ds == null || FLookupDataSet == null || !FLookupDataSet.Active) return null;
            object key = ds.GetFieldValues(FKeyFields);
            if (key == null) return null;
            object r = FLookupDataSet.Lookup(FLookupKeyFields, key, FLookupResultField);
            return r is DBNull ? null : r;
        }
        internal static bool IsNullValue(object v) => v == null || v is DBNull;

        /// <summary>Turns a value (or its text) into the field's native type; throws EDatabaseError when it does not fit.</summary>
        protected internal virtual object ConvertValue(object Value) => Value;
        /// <summary>The text of a non-null native value, as AsString (Display false) or DisplayText (Display true) show it.</summary>
        protected internal virtual string FormatValue(object Value, bool Display) => Convert.ToString(Value, CultureInfo.CurrentCulture);
        protected void ConvertError(object Value, string TypeName) =>
            Unit.DatabaseError(string.Format("'{0}' is not a valid {1} value for field '{2}'", Value, TypeName, FFieldName));

        public virtual object Value
        {
            get => GetData() ?? DBNull.Value;
            set => SetData(IsNullValue(value) ? null : ConvertValue(value));
        }
        public bool IsNull => GetData() == null;
        public void Clear() => SetData(null);
        public string AsString
        {
            get { object v = GetData(); return v == null ? "" : FormatValue(v, false); }
            set => SetData(string.IsNullOrEmpty(value) ? null : ConvertValue(value));
        }
        public int AsInteger
        {
            get { object v = GetData(); return v == null ? 0 : Convert.ToInt32(v is string ? ConvertValue(v) : v, CultureInfo.CurrentCulture); }
            set => SetData(ConvertValue(value));
        }
        public double AsFloat
        {
            get { object v = GetData(); return v == null ? 0 : Convert.ToDouble(v is string ? ConvertValue(v) : v, CultureInfo.CurrentCulture); }
            set => SetData(ConvertValue(value));
        }
        public bool AsBoolean
        {
            get
            {
                object v = GetData();
                if (v == null) return false;
                if (v is bool b) return b;
                if (v is string s) return TBooleanField.ParseBool(s, null) ?? false;
                return Convert.ToBoolean(v, CultureInfo.CurrentCulture);
            }
            set => SetData(ConvertValue(value));
        }
        public DateTime AsDateTime
        {
            // A null date reads as DateTime.MinValue in this stub. The VCL returns a zero
            // TDateTime, which is a different point in time.
            get { object v = GetData(); return v == null ? DateTime.MinValue : v is DateTime d ? d : Convert.ToDateTime(v, CultureInfo.CurrentCulture); }
            set => SetData(ConvertValue(value));
        }

        /// <summary>The editing text (OnGetText with DisplayText false, else AsString).</summary>
        public string Text
        {
            get => GetText(false);
            set { if (OnSetText != null) OnSetText(this, value); else SetText(value); }
        }
        public string DisplayText => GetText(true);
        protected virtual string GetText(bool Display)
        {
            if (OnGetText != null) { string s = ""; OnGetText(this, ref s, Display); return s; }
            object v = GetData();
            return v == null ? "" : FormatValue(v, Display);
        }
        protected internal virtual void SetText(string Value) { AsString = Value; }

        public void FocusControl() => DataSet?.DataEvent(TDataEvent.deFocusControl, this);

        internal void PropertyChanged(bool LayoutAffected)
        {
            TDataSet ds = DataSet;
            if (LayoutAffected && ds != null && ds.Active) ds.DataEvent(TDataEvent.deLayoutChange, null);
        }

        protected internal override void Notification(Component AComponent, TOperation Operation)
        {
            base.Notification(AComponent, Operation);
            if (Operation == TOperation.opRemove && AComponent == FLookupDataSet) FLookupDataSet = null;
        }
        public override void Destroy()
        {
            FOwnerFields?.Remove(this);
            base.Destroy();
        }
        public override string ToString() => FullName;
    }

    public class TStringField : TField
    {
        public TStringField(Component AOwner) : base(AOwner) { SetDataType(TFieldType.ftString); Size = 20; }
        protected override int DefaultDisplayWidth() => Size > 0 ? Size : 10;
        protected internal override object ConvertValue(object Value)
        {
            string s = Value as string ?? Convert.ToString(Value, CultureInfo.CurrentCulture);
            return Size > 0 && s.Length > Size ? s.Substring(0, Size) : s;
        }
    }
    public class TWideStringField : TStringField
    {
        public TWideStringField(Component AOwner) : base(AOwner) { SetDataType(TFieldType.ftWideString); }
    }

    public class TNumericField : TField
    {
        public TNumericField(Component AOwner) : base(AOwner) { Alignment = TAlignment.taRightJustify; }
        public string DisplayFormat { get; set; } = "";
        public string EditFormat { get; set; } = "";
        protected internal override string FormatValue(object Value, bool Display)
        {
            string fmt = Display ? DisplayFormat : EditFormat;
            return fmt.Length > 0 && Value is IFormattable f ? f.ToString(fmt, CultureInfo.CurrentCulture) : base.FormatValue(Value, Display);
        }
        protected object Parse<T>(object Value, Func<string, T> Parser, Func<object, T> Converter, string TypeName)
        {
            try { return Value is string s ? Parser(s.Trim()) : Converter(Value); }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException) { ConvertError(Value, TypeName); return null; }
        }
    }
    public class TIntegerField : TNumericField
    {
        public TIntegerField(Component AOwner) : base(AOwner) { SetDataType(TFieldType.ftInteger); }
        protected internal override object ConvertValue(object Value) =>
            Parse(Value, s => int.Parse(s, NumberStyles.Integer, CultureInfo.CurrentCulture), v => Convert.ToInt32(v, CultureInfo.CurrentCulture), "integer");
    }
    public class TSmallintField : TIntegerField
    {
        public TSmallintField(Component AOwner) : base(AOwner) { SetDataType(TFieldType.ftSmallint); }
    }
    public class TWordField : TIntegerField
    {
        public TWordField(Component AOwner) : base(AOwner) { SetDataType(TFieldType.ftWord); }
    }
    public class TAutoIncField : TIntegerField
    {
        public TAutoIncField(Component AOwner) : base(AOwner) { SetDataType(TFieldType.ftAutoInc); }
    }
    public class TLargeintField : TNumericField
    {
        public TLargeintField(Component AOwner) : base(AOwner) { SetDataType(TFieldType.ftLargeint); }
        protected internal override object ConvertValue(object Value) =>
            Parse(Value, s => long.Parse(s, NumberStyles.Integer, CultureInfo.CurrentCulture), v => Convert.ToInt64(v, CultureInfo.CurrentCulture), "integer");
    }
    public class TFloatField : TNumericField
    {
        public TFloatField(Component AOwner) : base(AOwner) { SetDataType(TFieldType.ftFloat); }
        public bool Currency { get; set; }
        protected internal override object ConvertValue(object Value) =>
            Parse(Value, s => double.Parse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture), v => Convert.ToDouble(v, CultureInfo.CurrentCulture), "floating point");
        /// <summary>
        /// Currency display here gives two fixed decimals with no currency symbol. The VCL formats
        /// a currency float field with the locale's currency format instead.
        /// </summary>
        protected internal override string FormatValue(object Value, bool Display) =>
            Display && Currency && DisplayFormat.Length == 0 ? ((double)Value).ToString("F2", CultureInfo.CurrentCulture)
            : Value is double d && (Display ? DisplayFormat : EditFormat).Length == 0 ? d.ToString("G15", CultureInfo.CurrentCulture) : base.FormatValue(Value, Display);
    }
    public class TCurrencyField : TFloatField
    {
        public TCurrencyField(Component AOwner) : base(AOwner) { SetDataType(TFieldType.ftCurrency); Currency = true; }
    }
    public class TBCDField : TNumericField
    {
        public TBCDField(Component AOwner) : base(AOwner) { SetDataType(TFieldType.ftBCD); }
        public bool Currency { get; set; }
        protected internal override object ConvertValue(object Value) =>
            Parse(Value, s => decimal.Parse(s, NumberStyles.Number, CultureInfo.CurrentCulture), v => Convert.ToDecimal(v, CultureInfo.CurrentCulture), "BCD");
        /// <summary>
        /// The BCD currency display is likewise a plain two-decimal number here, not the locale's
        /// currency format the VCL uses.
        /// </summary>
        protected internal override string FormatValue(object Value, bool Display) =>
            Display && Currency && DisplayFormat.Length == 0 ? ((decimal)Value).ToString("F2", CultureInfo.CurrentCulture) : base.FormatValue(Value, Display);
    }

    public class TBooleanField : TField
    {
        public TBooleanField(Component AOwner) : base(AOwner) { SetDataType(TFieldType.ftBoolean); }
        protected override int DefaultDisplayWidth() => 5;
        /// <summary>
        /// The true and false texts always come from the resource strings here. The VCL
        /// TBooleanField takes them from its DisplayValues property, which this stub does not have.
        /// </summary>
        private static string[] Texts() => new[] { DBConsts.Unit.STextTrue, DBConsts.Unit.STextFalse };
        internal static bool? ParseBool(string s, string[] Texts)
        {
            s = s.Trim();
            if (Texts != null && Texts[0].Length > 0 && string.Equals(s, Texts[0], StringComparison.CurrentCultureIgnoreCase)) return true;
            if (Texts != null && Texts[1].Length > 0 && string.Equals(s, Texts[1], StringComparison.CurrentCultureIgnoreCase)) return false;
            switch (s.ToUpperInvariant())
            {
                case "TRUE": case "T": case "YES": case "Y": case "1": return true;
                case "FALSE": case "F": case "NO": case "N": case "0": return false;
            }
            return null;
        }
        protected internal override object ConvertValue(object Value)
        {
            if (Value is bool) return Value;
            if (Value is string s)
            {
                bool? b = ParseBool(s, Texts());
                if (b == null) ConvertError(Value, "boolean");
                return b.Value;
            }
            return Convert.ToBoolean(Value, CultureInfo.CurrentCulture);
        }
        protected internal override string FormatValue(object Value, bool Display) => (bool)Value ? Texts()[0] : Texts()[1];
    }

    public class TDateTimeField : TField
    {
        public TDateTimeField(Component AOwner) : base(AOwner) { SetDataType(TFieldType.ftDateTime); }
        public string DisplayFormat { get; set; } = "";
        protected override int DefaultDisplayWidth() => DataType == TFieldType.ftDateTime ? 18 : 10;
        protected internal override object ConvertValue(object Value)
        {
            DateTime d;
            if (Value is DateTime dt) d = dt;
            else if (Value is double od) d = DateTime.FromOADate(od);
            else if (Value is string s)
            {
                if (!DateTime.TryParse(s.Trim(), CultureInfo.CurrentCulture, DateTimeStyles.None, out d)) ConvertError(Value, "date and time");
            }
            else d = Convert.ToDateTime(Value, CultureInfo.CurrentCulture);
            return DataType == TFieldType.ftDate ? d.Date : DataType == TFieldType.ftTime ? DateTime.MinValue.Add(d.TimeOfDay) : d;
        }
        protected internal override string FormatValue(object Value, bool Display)
        {
            DateTime d = (DateTime)Value;
            string fmt = Display && DisplayFormat.Length > 0 ? DisplayFormat
                : DataType == TFieldType.ftDate ? "d" : DataType == TFieldType.ftTime ? "T" : d.TimeOfDay == TimeSpan.Zero ? "d" : "G";
            return d.ToString(fmt, CultureInfo.CurrentCulture);
        }
    }
    public class TDateField : TDateTimeField
    {
        public TDateField(Component AOwner) : base(AOwner) { SetDataType(TFieldType.ftDate); }
    }
    public class TTimeField : TDateTimeField
    {
        public TTimeField(Component AOwner) : base(AOwner) { SetDataType(TFieldType.ftTime); }
    }

    /// <summary>A blob: the value is a byte[] (a string for memos).</summary>
    public class TBlobField : TField
    {
        public class MetaTBlobField : TComponentClass
        {
            public static new MetaTBlobField Instance = new MetaTBlobField();
            public MetaTBlobField()
            {
                FInstanceTypeHandle = typeof(TBlobField).TypeHandle;
                FClassParent = TComponentClass.Instance;
            }
        }

        public TBlobField(Component AOwner) : base(AOwner) { SetDataType(TFieldType.ftBlob); }
        public override bool IsBlob() => true;
        internal byte[] GetBytes()
        {
            object v = GetData();
            return v == null ? new byte[0] : v as byte[] ?? Encoding.Latin1.GetBytes(Convert.ToString(v, CultureInfo.CurrentCulture));
        }
        internal void SetBytes(byte[] Data) =>
            SetData(Data == null || Data.Length == 0 ? null : DataType == TFieldType.ftMemo || DataType == TFieldType.ftFmtMemo || DataType == TFieldType.ftOraClob
                ? Encoding.Latin1.GetString(Data) : (object)Data);
        protected internal override object ConvertValue(object Value) =>
            Value is byte[] ? Value : Encoding.Latin1.GetBytes(Convert.ToString(Value, CultureInfo.CurrentCulture));
        protected internal override string FormatValue(object Value, bool Display) =>
            Display ? "(" + BlobKind() + ")" : Value as string ?? Encoding.Latin1.GetString((byte[])Value);
        protected override string GetText(bool Display) =>
            Display && OnGetText == null && IsNull ? "(" + BlobKind().ToLowerInvariant() + ")" : base.GetText(Display);
        protected virtual string BlobKind() => "BLOB";
    }
    public class TMemoField : TBlobField
    {
        public TMemoField(Component AOwner) : base(AOwner) { SetDataType(TFieldType.ftMemo); }
        protected internal override object ConvertValue(object Value) =>
            Value is byte[] b ? Encoding.Latin1.GetString(b) : Convert.ToString(Value, CultureInfo.CurrentCulture);
        protected override string BlobKind() => "MEMO";
    }
    public class TGraphicField : TBlobField
    {
        public TGraphicField(Component AOwner) : base(AOwner) { SetDataType(TFieldType.ftGraphic); }
        protected override string BlobKind() => "GRAPHIC";
    }

    /// <summary>A field made of nested fields (ADT, array): its value is the array of theirs.</summary>
    public class TObjectField : TField
    {
        public TObjectField(Component AOwner) : base(AOwner) { Fields = new TFields(null) { FParent = this }; }
        public TFields Fields { get; }
        public int FieldCount => Fields.Count;
        public override object Value
        {
            get
            {
                object[] r = new object[Fields.Count];
                bool allNull = true;
                for (int i = 0; i < r.Length; i++) { r[i] = Fields[i].Value; allNull &= r[i] is DBNull; }
                return allNull ? DBNull.Value : r;
            }
            set
            {
                object[] a = value as object[];
                for (int i = 0; i < Fields.Count; i++) Fields[i].Value = a != null && i < a.Length ? a[i] : null;
            }
        }
        protected override string GetText(bool Display)
        {
            if (OnGetText != null) return base.GetText(Display);
            string[] parts = new string[Fields.Count];
            for (int i = 0; i < parts.Length; i++) parts[i] = Fields[i].DisplayText;
            return "(" + string.Join(", ", parts) + ")";
        }
    }
    public class TADTField : TObjectField
    {
        public TADTField(Component AOwner) : base(AOwner) { SetDataType(TFieldType.ftADT); }
    }
    public class TArrayField : TObjectField
    {
        public TArrayField(Component AOwner) : base(AOwner) { SetDataType(TFieldType.ftArray); }
    }

    /// <summary>
    /// A nested dataset: NestedDataSet (fields from the def's ChildDefs) holds the nested records of the master's current record;
    /// each master record keeps its own, and a link on the master swaps them in as it scrolls (posting pending nested edits first).
    /// </summary>
    public class TDataSetField : TObjectField
    {
        internal TFieldDefs FNestedDefs = new TFieldDefs();
        private TDataSet FNestedDataSet;
        private object FMasterRec;
        private readonly Dictionary<object, List<TDataSet.TRec>> FRecords = new Dictionary<object, List<TDataSet.TRec>>();

        public TDataSetField(Component AOwner) : base(AOwner) { SetDataType(TFieldType.ftDataSet); }

        public TDataSet NestedDataSet
        {
            get
            {
                if (FNestedDataSet == null && DataSet != null)
                {
                    FNestedDataSet = new TDataSet(this);
                    FNestedDataSet.FieldDefs.FList.AddRange(FNestedDefs.FList);
                    new TMasterLink(this).DataSource = new TDataSource(this) { DataSet = DataSet };
                }
                return FNestedDataSet;
            }
        }

        private void MasterChanged()
        {
            TDataSet m = DataSet, n = FNestedDataSet;
            object rec = m.FCur >= 0 && m.FCur < m.FRows.Count ? m.FRows[m.FCur] : null;
            if (rec == FMasterRec || !n.Active) return;
            n.CheckBrowseMode();
            if (FMasterRec != null) FRecords[FMasterRec] = new List<TDataSet.TRec>(n.FRows);
            n.FRows.Clear();
            if (rec != null && FRecords.TryGetValue(rec, out List<TDataSet.TRec> rows)) n.FRows.AddRange(rows);
            FMasterRec = rec;
            n.First();
        }

        private sealed class TMasterLink : TDataLink
        {
            private readonly TDataSetField FField;
            public TMasterLink(TDataSetField Field) { FField = Field; }
            protected internal override void ActiveChanged()
            {
                if (!Active) { FField.FNestedDataSet.Close(); return; }
                FField.FNestedDataSet.Open();
                FField.MasterChanged();
            }
            protected internal override void CheckBrowseMode() { if (FField.FNestedDataSet.Active) FField.FNestedDataSet.CheckBrowseMode(); }
            protected internal override void RecordChanged(TField Field) => FField.MasterChanged();
        }
    }

    /// <summary>The fields of a dataset, or the nested fields of an object field.</summary>
    public class TFields
    {
        internal readonly List<TField> FList = new List<TField>();
        internal readonly TDataSet FDataSet;
        internal TObjectField FParent;

        public TFields(TDataSet ADataSet) { FDataSet = ADataSet; }

        public TDataSet DataSet => FParent != null ? FParent.DataSet : FDataSet;
        public int Count => FList.Count;
        public TField this[int Index] { get => FList[Index]; set { FList[Index] = value; Changed(); } }
        public TField get_Fields(int Index) => FList[Index];
        public int IndexOf(TField Field) => FList.IndexOf(Field);
        public TField FindField(string FieldName) =>
            FList.Find(f => string.Equals(f.FieldName, FieldName, StringComparison.OrdinalIgnoreCase));
        public TField FieldByName(string FieldName)
        {
            TField f = FindField(FieldName);
            if (f == null) Unit.DatabaseError(SysUtils.Unit.Format(DBConsts.Unit.SFieldNotFound, new object[] { FieldName }), DataSet);
            return f;
        }
        public void Add(TField Field)
        {
            if (Field.FOwnerFields == this) return;
            Field.FOwnerFields?.Remove(Field);
            FList.Add(Field);
            Field.FOwnerFields = this;
            Changed();
        }
        public void Remove(TField Field)
        {
            if (!FList.Remove(Field)) return;
            Field.FOwnerFields = null;
            Changed();
        }
        public void Clear()
        {
            foreach (TField f in FList.ToArray()) Remove(f);
        }
        internal void SetFieldIndex(TField Field, int Value)
        {
            int cur = FList.IndexOf(Field);
            Value = Math.Max(0, Math.Min(Value, FList.Count - 1));
            if (cur < 0 || cur == Value) return;
            FList.RemoveAt(cur);
            FList.Insert(Value, Field);
            Changed();
        }
        private void Changed() => DataSet?.FieldListChanged();
    }

    /// <summary>All fields of a dataset, nested ones included, in order.</summary>
    public class TFieldList
    {
        internal readonly List<TField> FList = new List<TField>();
        public int Count => FList.Count;
        public TField this[int Index] => FList[Index];
        public TField get_Fields(int Index) => FList[Index];
        public int IndexOf(TField Field) => FList.IndexOf(Field);
        public TField Find(string FullName) =>
            FList.Find(f => string.Equals(f.FullName, FullName, StringComparison.OrdinalIgnoreCase));
        internal void Rebuild(TFields Fields)
        {
            FList.Clear();
            Add(Fields);
        }
        private void Add(TFields Fields)
        {
            foreach (TField f in Fields.FList)
            {
                FList.Add(f);
                if (f is TObjectField o) Add(o.Fields);
            }
        }
    }

    public class TFieldDef
    {
        public TFieldDef(string Name, TFieldType DataType, int Size, bool Required)
        {
            this.Name = Name; this.DataType = DataType; this.Size = Size; this.Required = Required;
        }
        public string Name { get; set; }
        public TFieldType DataType { get; set; }
        public int Size { get; set; }
        public bool Required { get; set; }
        public TFieldDefs ChildDefs { get; } = new TFieldDefs();

        /// <summary>Creates the field for this definition (and its nested fields), owned by Owner.</summary>
        public TField CreateField(Component Owner)
        {
            TField f;
            switch (DataType)
            {
                case TFieldType.ftString: case TFieldType.ftFixedChar: case TFieldType.ftGuid: f = new TStringField(Owner); break;
                case TFieldType.ftWideString: f = new TWideStringField(Owner); break;
                case TFieldType.ftSmallint: f = new TSmallintField(Owner); break;
                case TFieldType.ftInteger: f = new TIntegerField(Owner); break;
                case TFieldType.ftWord: f = new TWordField(Owner); break;
                case TFieldType.ftAutoInc: f = new TAutoIncField(Owner); break;
                case TFieldType.ftLargeint: f = new TLargeintField(Owner); break;
                case TFieldType.ftFloat: f = new TFloatField(Owner); break;
                case TFieldType.ftCurrency: f = new TCurrencyField(Owner); break;
                case TFieldType.ftBCD: case TFieldType.ftFMTBcd: f = new TBCDField(Owner); break;
                case TFieldType.ftBoolean: f = new TBooleanField(Owner); break;
                case TFieldType.ftDate: f = new TDateField(Owner); break;
                case TFieldType.ftTime: f = new TTimeField(Owner); break;
                case TFieldType.ftDateTime: case TFieldType.ftTimeStamp: f = new TDateTimeField(Owner); break;
                case TFieldType.ftMemo: case TFieldType.ftFmtMemo: case TFieldType.ftOraClob: f = new TMemoField(Owner); break;
                case TFieldType.ftGraphic: f = new TGraphicField(Owner); break;
                case TFieldType.ftBlob: case TFieldType.ftTypedBinary: case TFieldType.ftOraBlob: case TFieldType.ftParadoxOle:
                case TFieldType.ftDBaseOle: f = new TBlobField(Owner); break;
                case TFieldType.ftADT: f = new TADTField(Owner); break;
                case TFieldType.ftArray: f = new TArrayField(Owner); break;
                case TFieldType.ftDataSet: f = new TDataSetField(Owner); break;
                default: f = new TField(Owner); break;
            }
            f.SetDataType(DataType);
            f.FieldName = Name;
            if (Size > 0 || f is TStringField) f.Size = Size > 0 ? Size : 20;
            f.Required = Required;
            if (f is TDataSetField n) n.FNestedDefs = ChildDefs;
            else if (f is TObjectField o)
                foreach (TFieldDef child in ChildDefs.FList) o.Fields.Add(child.CreateField(Owner));
            return f;
        }
    }

    public class TFieldDefs
    {
        internal readonly List<TFieldDef> FList = new List<TFieldDef>();
        public int Count => FList.Count;
        public TFieldDef this[int Index] => FList[Index];
        public TFieldDef Add(string Name, TFieldType DataType, int Size = 0, bool Required = false)
        {
            TFieldDef d = new TFieldDef(Name, DataType, Size, Required);
            FList.Add(d);
            return d;
        }
        public void Clear() => FList.Clear();
        public int IndexOf(string Name) => FList.FindIndex(d => string.Equals(d.Name, Name, StringComparison.OrdinalIgnoreCase));
        public TFieldDef Find(string Name)
        {
            int i = IndexOf(Name);
            if (i < 0) Unit.DatabaseError(SysUtils.Unit.Format(DBConsts.Unit.SFieldNotFound, new object[] { Name }));
            return FList[i];
        }
    }
}
