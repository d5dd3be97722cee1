namespace XDBGrids
{
    using System;

    using Borland.Delphi;
    using Borland.Delphi.Arrays;
    using Borland.Delphi.Classes;
    using Borland.Delphi.Consts;
    using Borland.Delphi.Dbconsts;
    using Borland.Delphi.Imports;
    using Borland.Delphi.Strings;
    using Borland.Delphi.Sysconst;
    using Borland.Delphi.System;

    using Borland.Vcl;
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public partial class TXGridDataLink : Borland.Vcl.Db.TDataLink
    {
        [System.CLSCompliantAttribute(false)]
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        public partial class MetaTXGridDataLink : Borland.Vcl.Db.TDataLink.MetaTDataLink
        {
            public static new MetaTXGridDataLink Instance;
            /// <summary>
            /// Keeps the shared instance in Instance and runs TXGridDataLink's static constructor before
            /// any use.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            static MetaTXGridDataLink() { Instance = new MetaTXGridDataLink(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBGrids.TXGridDataLink).TypeHandle); }
            /// <summary>
            /// Records the TXGridDataLink type and links it to the TDataLink entry above it.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            public MetaTXGridDataLink() { FInstanceTypeHandle = typeof(XDBGrids.TXGridDataLink).TypeHandle; FClassParent = Borland.Vcl.Db.TDataLink.MetaTDataLink.Instance; }
            /// <summary>
            /// Takes the grid the link serves, rather than an owner component. Virtual rather than
            /// override, because no base entry declares a grid-based factory.
            /// </summary>
            public virtual object Create(XDBGrids.TXCustomDBGrid AGrid) => new TXGridDataLink(AGrid);
        }

        internal TXCustomDBGrid FGrid;
        internal int[] FFieldMap = new int[0];
        internal int FFieldCount;
        internal bool FSparseMap;
        internal bool FModified;
        internal bool FInUpdateData;

        public TXGridDataLink(TXCustomDBGrid AGrid)
        {
            FGrid = AGrid;
        }

        /// <summary>
        /// Maps the next grid column to a dataset field by name: the field's index in FieldList,
        /// or -1 when the name is empty or, in a sparse map, not found.
        /// </summary>
        public void AddMapping(string FieldName)
        {
            Borland.Vcl.Db.TField Field = null;
            int Index = -1;
            if (!string.IsNullOrEmpty(FieldName))
            {
                Field = DataSet.FindField(FieldName);
                if (Field == null && !FSparseMap)
                    Borland.Vcl.Db.Unit.DatabaseError(Borland.Vcl.SysUtils.Unit.Format(Borland.Vcl.DBConsts.Unit.SFieldNotFound, new object[] { FieldName }), DataSet);
            }
            if (Field != null)
                for (int I = 0; I < DataSet.FieldList.Count; I++)
                    if (Object.Equals(DataSet.FieldList.get_Fields(I), Field))
                        Index = I;
            if (FFieldCount == FFieldMap.Length)
                Array.Resize(ref FFieldMap, FFieldCount + 16);
            FFieldMap[FFieldCount] = Index;
            FFieldCount++;
        }

        public void ClearMapping()
        {
            FFieldCount = 0;
        }

        public int GetMappedIndex(int ColIndex)
        {
            return ColIndex >= 0 && ColIndex < FFieldCount ? FFieldMap[ColIndex] : -1;
        }

        /// <summary>
        /// The field mapped to a grid column, or null for an unmapped column or an inactive link.
        /// </summary>
        public Borland.Vcl.Db.TField get_Fields(int I)
        {
            int Index = GetMappedIndex(I);
            return Active && Index >= 0 ? DataSet.FieldList.get_Fields(Index) : null;
        }

        public bool DefaultFields
        {
            get { return DataSet != null && DataSet.DefaultFields; }
        }

        public int FieldCount
        {
            get { return FFieldCount; }
        }

        public bool SparseMap
        {
            get { return FSparseMap; }
            set { FSparseMap = value; }
        }

        /// <summary>
        /// Marks the current record as edited in the grid, so UpdateData posts the editor's text.
        /// </summary>
        public new void Modified()
        {
            FModified = true;
        }

        /// <summary>
        /// Esc: an edit made in the grid is thrown away by reloading the record; otherwise the
        /// dataset's own edit or insert is cancelled.
        /// </summary>
        public void Reset()
        {
            if (FModified)
                RecordChanged(null);
            else
                DataSet.Cancel();
        }

        /// <summary>
        /// Writes the grid editor's text to the field, once and only when it was modified.
        /// </summary>
        protected internal override void UpdateData()
        {
            if (!FInUpdateData)
            {
                FInUpdateData = true;
                try
                {
                    if (FModified)
                        FGrid.UpdateData();
                    FModified = false;
                }
                finally
                {
                    FInUpdateData = false;
                }
            }
        }

        protected internal override void ActiveChanged()
        {
            FGrid.LinkActive(Active);
            FModified = false;
        }

        protected internal override void DataSetChanged()
        {
            // A forced sequence is recounted after a change in browse state (insert, append, delete),
            // but not while the grid itself moves the dataset under its scroll lock.
            if (FGrid.ForcedSequence() && DataSet.State == Borland.Vcl.Db.TDataSetState.dsBrowse && FGrid.FScrollLock == 0)
                FGrid.UpdateSequence();
            FGrid.DataChanged();
            FModified = false;
        }

        protected internal override void DataSetScrolled(int Distance)
        {
            FGrid.Scroll(Distance);
        }

        protected internal override void EditingChanged()
        {
            FGrid.EditingChanged();
        }

        protected internal override void LayoutChanged()
        {
            FGrid.LayoutChanged();
            base.LayoutChanged();
        }

        protected internal override void RecordChanged(Borland.Vcl.Db.TField Field)
        {
            FGrid.RecordChanged(Field);
            FModified = false;
        }

        /// <summary>
        /// Moves the grid to the field's column and opens the editor there; the field is cleared
        /// when the grid took the focus.
        /// </summary>
        protected internal override void FocusControl(ref Borland.Vcl.Db.TField Field)
        {
            if (Field != null)
            {
                FGrid.SelectedField = Field;
                if (Object.Equals(FGrid.SelectedField, Field) && FGrid.AcquireFocus())
                {
                    Field = null;
                    FGrid.EditorMode = true;
                }
            }
        }
    }
}
