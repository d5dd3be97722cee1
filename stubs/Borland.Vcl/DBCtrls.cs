// Stand-in for the VCL.NET unit Borland.Vcl.DBCtrls: the lookup list (TDBLookupControl, TDBLookupListBox, TPopupDataList).
// The list shows RowCount records of ListSource's dataset; the selected record is the one whose KeyField holds KeyValue.
using System;
using System.ComponentModel;
using Borland.Vcl.Classes;
using Borland.Vcl.Controls;
using Borland.Vcl.Db;
using Borland.Vcl.Graphics;
using Borland.Vcl.Types;

namespace Borland.Vcl.DBCtrls
{
    public class TDBLookupControl : TCustomControl
    {
        private sealed class TListLink : TDataLink
        {
            internal TDBLookupControl FControl;
            protected internal override void ActiveChanged() => FControl.ListLinkChanged();
            protected internal override void DataSetChanged() => FControl.Invalidate();
            protected internal override void DataSetScrolled(int Distance) => FControl.Invalidate();
        }

        private readonly TListLink FListLink;
        private string FKeyField = "", FListField = "";
        private object FKeyValue = DBNull.Value;

        public TDBLookupControl(Component AOwner) : base(AOwner) { FListLink = new TListLink { FControl = this }; }

        protected TDataLink ListLink => FListLink;
        protected TDataSet ListDataSet => FListLink.Active ? FListLink.DataSet : null;
        public TDataSource ListSource { get => FListLink.DataSource; set { FListLink.DataSource = value; value?.FreeNotification(this); } }
        public string KeyField { get => FKeyField; set { FKeyField = value ?? ""; ListLinkChanged(); } }
        public string ListField { get => FListField; set { FListField = value ?? ""; Invalidate(); } }
        public bool ListActive => ListDataSet != null && ListDataSet.FindField(FKeyField) != null;
        /// <summary>The key of the selected record (Null when none); setting it selects the record holding it.</summary>
        public object KeyValue
        {
            get => FKeyValue;
            set { FKeyValue = value ?? DBNull.Value; LocateKey(); Invalidate(); }
        }

        private void ListLinkChanged() { LocateKey(); Invalidate(); }
        private void LocateKey()
        {
            if (ListActive && !(FKeyValue is DBNull)) ListDataSet.Locate(FKeyField, FKeyValue, 0);
        }
        /// <summary>Whether the list dataset's active record holds KeyValue.</summary>
        protected bool KeyMatches()
        {
            object v = ListDataSet.FieldByName(FKeyField).Value;
            return !(v is DBNull) && !(FKeyValue is DBNull) && (Equals(v, FKeyValue) || string.Equals(Convert.ToString(v), Convert.ToString(FKeyValue)));
        }
        /// <summary>The text of the list dataset's active record: its ListField values (KeyField when none given).</summary>
        protected string RowText()
        {
            var parts = ListDataSet.GetFieldList(FListField.Length > 0 ? FListField : FKeyField).ConvertAll(f => f.DisplayText);
            return string.Join(" ", parts);
        }
        /// <summary>Selects the list dataset's current record.</summary>
        protected void SelectCurrent()
        {
            if (!ListActive || ListDataSet.IsEmpty()) return;
            FKeyValue = ListDataSet.FieldByName(FKeyField).Value;
            Invalidate();
            Click();
        }

        protected internal override void Notification(Component AComponent, TOperation Operation)
        {
            base.Notification(AComponent, Operation);
            if (Operation == TOperation.opRemove && AComponent == ListSource) ListSource = null;
        }
        public override void Destroy()
        {
            FListLink.DataSource = null;
            base.Destroy();
        }
    }

    public class TDBLookupListBox : TDBLookupControl
    {
        private int FRowCount = 7;

        public TDBLookupListBox(Component AOwner) : base(AOwner) { Width = 121; UpdateHeight(); }

        public int ItemHeight => Canvas.TextHeight("Wg") + 2;
        public int RowCount { get => FRowCount; set { FRowCount = Math.Max(1, value); UpdateHeight(); } }
        private void UpdateHeight() { Height = FRowCount * ItemHeight + 4; ListLink.BufferCount = FRowCount; }

        protected internal override void Paint()
        {
            Canvas.Font = Font;
            Canvas.Brush.Color = Color;
            Canvas.FillRect(new TRect(0, 0, ClientWidth, ClientHeight));
            if (!ListActive) return;
            int old = ListLink.ActiveRecord, h = ItemHeight;
            try
            {
                for (int i = 0; i < ListLink.RecordCount; i++)
                {
                    ListLink.ActiveRecord = i;
                    TRect r = new TRect(2, 2 + i * h, ClientWidth - 2, 2 + (i + 1) * h);
                    bool selected = KeyMatches();
                    Canvas.Brush.Color = selected ? TColor.clHighlight : Color;
                    Canvas.Font.Color = selected ? TColor.clHighlightText : Font.Color;
                    Canvas.FillRect(r);
                    Canvas.TextRect(r, r.Left + 2, r.Top + 1, RowText());
                }
            }
            finally { ListLink.ActiveRecord = old; }
        }

        protected internal override void MouseDown(TMouseButton Button, TShiftState Shift, int X, int Y)
        {
            if (Button == TMouseButton.mbLeft && ListActive)
            {
                int row = (Y - 2) / ItemHeight;
                if (Y >= 2 && row < ListLink.RecordCount)
                {
                    ListLink.MoveBy(row - ListLink.ActiveRecord);
                    SelectCurrent();
                }
            }
            base.MouseDown(Button, Shift, X, Y);
        }

        protected internal override void KeyDown(ref ushort Key, TShiftState Shift)
        {
            base.KeyDown(ref Key, Shift);
            if (!ListActive || Key == 0) return;
            TDataSet ds = ListDataSet;
            bool selected = KeyMatches();
            switch (Key)
            {
                case 38: if (selected) ds.Prior(); break;                       // VK_UP
                case 40: if (selected) ds.Next(); break;                        // VK_DOWN
                case 33: ds.MoveBy(-(FRowCount - 1)); break;                    // VK_PRIOR
                case 34: ds.MoveBy(FRowCount - 1); break;                       // VK_NEXT
                case 36: ds.First(); break;                                     // VK_HOME
                case 35: ds.Last(); break;                                      // VK_END
                default: return;
            }
            SelectCurrent();
        }
    }

    /// <summary>The lookup list that drops down from an editor.</summary>
    public class TPopupDataList : TDBLookupListBox
    {
        public TPopupDataList(Component AOwner) : base(AOwner) { }
        /// <summary>A popup window with a border: placed in screen coordinates.</summary>
        protected override void CreateParams(ref TCreateParams Params)
        {
            base.CreateParams(ref Params);
            Params.Style = Borland.Vcl.Windows.Unit.WS_POPUP | Borland.Vcl.Windows.Unit.WS_BORDER;
        }

        public class MetaTPopupDataList : TComponentClass
        {
            public static new MetaTPopupDataList Instance = new MetaTPopupDataList();
            public MetaTPopupDataList()
            {
                FInstanceTypeHandle = typeof(TPopupDataList).TypeHandle;
                FClassParent = TComponentClass.Instance;
            }
        }
    }

    public static class Unit
    {
        static Unit() { }
        /// <summary>Whether a right-to-left control may mirror a field's alignment: not for numbers, whose alignment stays.</summary>
        public static bool OkToChangeFieldAlignment(TField AField, TAlignment Alignment) =>
            AField == null || !(AField is TNumericField) || Alignment != TAlignment.taRightJustify;
    }
}
