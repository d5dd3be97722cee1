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
    public partial class TXBookmarkList : IDisposable
    {
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        [System.CLSCompliantAttribute(false)]
        public partial class MetaTXBookmarkList : Borland.Delphi.System._TClass
        {
            public static new MetaTXBookmarkList Instance;
            /// <summary>
            /// Stores the shared instance in Instance and forces TXBookmarkList's static initialisation
            /// to run.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            static MetaTXBookmarkList() { Instance = new MetaTXBookmarkList(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(XDBGrids.TXBookmarkList).TypeHandle); }
            /// <summary>
            /// No parent link is set here, unlike the other entries, since TXBookmarkList derives
            /// only from IDisposable.
            /// </summary>
            [System.Diagnostics.DebuggerHidden()]
            public MetaTXBookmarkList() => FInstanceTypeHandle = typeof(XDBGrids.TXBookmarkList).TypeHandle;
            /// <summary>
            /// Virtual rather than override, because no base entry declares a grid-based factory.
            /// </summary>
            public virtual object Create(XDBGrids.TXCustomDBGrid AGrid) => new TXBookmarkList(AGrid);
        }

        internal TXCustomDBGrid FGrid;
        /// <summary>
        /// The selected rows' bookmarks, kept in the dataset's bookmark order: callers insert at
        /// the position Find returns.
        /// </summary>
        internal Borland.Vcl.Classes.TStringList FList;

        public TXBookmarkList(TXCustomDBGrid AGrid)
        {
            FGrid = AGrid;
            FList = new Borland.Vcl.Classes.TStringList();
        }

        public void Dispose()
        {
            FList.Free();
        }

        public int Count
        {
            get { return FList.Count; }
        }

        public string this[int Index]
        {
            get { return FList[Index]; }
        }

        public void Clear()
        {
            if (FList.Count > 0)
            {
                FList.Clear();
                FGrid.SelectionChanged(TSelectAction.saClear);
                FGrid.Invalidate();
            }
        }

        /// <summary>
        /// Orders two bookmarks as the dataset does: negative, zero or positive.
        /// </summary>
        public int Compare(string Item1, string Item2)
        {
            return Math.Sign(FGrid.DataLink.DataSet.CompareBookmarks(Item1, Item2));
        }

        public string CurrentRow()
        {
            return FGrid.DataLink.Active ? FGrid.DataLink.DataSet.Bookmark : "";
        }

        public bool CurrentRowSelected
        {
            get
            {
                int Index = 0;
                string Row = CurrentRow();
                return !string.IsNullOrEmpty(Row) && Find(Row, ref Index);
            }
            set
            {
                int Index = 0;
                string Row = CurrentRow();
                if (string.IsNullOrEmpty(Row) || Find(Row, ref Index) == value)
                    return;
                if (value)
                    FList.Insert(Index, Row);
                else
                    FList.Delete(Index);
                FGrid.SelectionChanged(value ? TSelectAction.saSelect : TSelectAction.saUnselect);
                FGrid.InvalidateRow(FGrid.Row);
            }
        }

        /// <summary>
        /// Deletes every selected record still in the dataset, last first, then empties the list.
        /// </summary>
        public void Delete()
        {
            Borland.Vcl.Db.TDataSet DataSet = FGrid.DataLink.DataSet;
            DataSet.DisableControls();
            try
            {
                for (int I = FList.Count - 1; I >= 0; I--)
                {
                    if (DataSet.BookmarkValid(FList[I]))
                    {
                        DataSet.Bookmark = FList[I];
                        DataSet.Delete();
                    }
                    FList.Delete(I);
                }
            }
            finally
            {
                DataSet.EnableControls();
            }
            FGrid.SelectionChanged(TSelectAction.saDelete);
            Clear();
        }

        /// <summary>
        /// Binary search: true with the item's index when found, otherwise false with the index
        /// where it would be inserted.
        /// </summary>
        public bool Find(string Item, ref int Index)
        {
            int L = 0, H = FList.Count - 1;
            while (L <= H)
            {
                int I = (L + H) / 2;
                int C = Compare(FList[I], Item);
                if (C == 0)
                {
                    Index = I;
                    return true;
                }
                if (C < 0)
                    L = I + 1;
                else
                    H = I - 1;
            }
            Index = L;
            return false;
        }

        /// <summary>
        /// Bookmarks do not survive closing or opening the dataset, so the selection is dropped.
        /// </summary>
        public void LinkActive(bool Value)
        {
            Clear();
        }
    }
}
