// Stand-in for the VCL.NET unit Borland.Vcl.Menus: menus and menu items; TPopupMenu.Popup is recorded, not shown.
using System.Collections.Generic;
using System.ComponentModel;
using Borland.Vcl.ActnList;
using Borland.Vcl.Classes;
using Borland.Vcl.Controls;
using Borland.Vcl.Types;

namespace Borland.Vcl.Menus
{
    public class TMenuItem : TComponent
    {
        private readonly List<TMenuItem> FItems = new List<TMenuItem>();
        private string FCaption = "";
        private bool FChecked, FEnabled = true, FVisible = true;
        private int FImageIndex = -1;
        public TMenuItem(Component AOwner) : base(AOwner) { }

        private TMenuItem FParent;
        public TMenuItem Parent => FParent;
        public TBasicAction Action { get; set; }
        TCustomAction Act => Action as TCustomAction;
        /// <summary>
        /// These setters also change the linked action. In VCL the link only carries action changes
        /// to the item.
        /// </summary>
        public string Caption { get => Act?.Caption ?? FCaption; set { FCaption = value; if (Act != null) Act.Caption = value; } }
        public bool Checked { get => Act?.Checked ?? FChecked; set { FChecked = value; if (Act != null) Act.Checked = value; } }
        public bool Enabled { get => Act?.Enabled ?? FEnabled; set { FEnabled = value; if (Act != null) Act.Enabled = value; } }
        public bool Visible { get => Act?.Visible ?? FVisible; set { FVisible = value; if (Act != null) Act.Visible = value; } }
        public int ImageIndex { get => Act?.ImageIndex ?? FImageIndex; set { FImageIndex = value; if (Act != null) Act.ImageIndex = value; } }
        public string Hint { get; set; } = "";
        public int ShortCut { get; set; }
        public bool AutoCheck { get; set; }
        public TNotifyEvent OnClick { get; set; }
        public int Count => FItems.Count;
        public TMenuItem this[int Index] => FItems[Index];
        public TMenuItem get_Items(int Index) => FItems[Index];

        public void Add(TMenuItem Item) => Insert(FItems.Count, Item);
        /// <summary>
        /// An item that already has a parent is silently moved here. VCL's TMenuItem.Insert raises
        /// EMenuError for an item inserted twice.
        /// </summary>
        public void Insert(int Index, TMenuItem Item) { Item.FParent?.Remove(Item); FItems.Insert(Index, Item); Item.FParent = this; }
        public void Remove(TMenuItem Item) { if (FItems.Remove(Item)) Item.FParent = null; }
        public void Delete(int Index) => Remove(FItems[Index]);
        public void Clear() { foreach (TMenuItem i in FItems.ToArray()) i.Free(); FItems.Clear(); }
        public int IndexOf(TMenuItem Item) => FItems.IndexOf(Item);
        /// <summary>A nested item in a form layout goes under the menu or item around it.</summary>
        public void SetParentComponent(Component Value)
        {
            if (Value is TMenu m) m.Items.Add(this); else (Value as TMenuItem)?.Add(this);
        }
        /// <summary>Clicking runs the action if there is one, else OnClick.</summary>
        public virtual void Click()
        {
            if (!Enabled) return;
            if (AutoCheck && Action == null) Checked = !Checked;
            if (Action != null) Action.Execute(); else OnClick?.Invoke(this);
        }
        public override void Destroy() { FParent?.Remove(this); base.Destroy(); }
    }

    public class TMenu : TComponent
    {
        public TMenu(Component AOwner) : base(AOwner) { Items = new TMenuItem(null); }
        public TMenuItem Items { get; }
        public TImageList Images { get; set; }
    }

    public enum TPopupAlignment { paLeft, paRight, paCenter }

    public class TPopupMenu : TMenu
    {
        /// <summary>Every Popup call, in order: the menu, the screen point and the PopupComponent at that time.</summary>
        public static readonly List<(TPopupMenu Menu, TPoint Point, Component PopupComponent)> Shown = new List<(TPopupMenu, TPoint, Component)>();
        public TPopupMenu(Component AOwner) : base(AOwner) { }
        public bool AutoPopup { get; set; } = true;
        public Component PopupComponent { get; set; }
        public TPopupAlignment Alignment { get; set; }
        public TPoint PopupPoint { get; private set; }
        public TNotifyEvent OnPopup { get; set; }
        /// <summary>Fires OnPopup and records the call (no menu is shown).</summary>
        public virtual void Popup(int X, int Y)
        {
            PopupPoint = new TPoint(X, Y);
            OnPopup?.Invoke(this);
            Shown.Add((this, PopupPoint, PopupComponent));
        }
    }

    public static class Unit
    {
        static Unit() { }
    }
}
