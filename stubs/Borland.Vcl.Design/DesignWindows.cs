// Stand-in for the Delphi IDE's design-time unit Borland.Vcl.Design.DesignWindows: TDesignWindow,
// a form that follows a designer's notifications.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Borland.Vcl.Design.DesignIntf;

namespace Borland.Vcl.Design.DesignWindows
{
    public class TDesignWindow : Borland.Vcl.Forms.TForm, IActivatable
    {
        // The open design windows; designers notify each of them.
        public static readonly List<TDesignWindow> Windows = new List<TDesignWindow>();

        public TDesignWindow(Component AOwner) : base(AOwner) { Windows.Add(this); }

        public IDesigner Designer { get; set; }

        protected internal virtual void Activated() { }
        protected internal virtual string UniqueName(Component Component) => (Designer as IDesigner60)?.UniqueName(Component.GetType().Name) ?? "";
        public virtual void DesignerClosed(IDesigner ADesigner, bool AGoingDormant) { }
        public virtual bool EditAction(TEditAction Action) => false;
        public virtual TEditState GetEditState() => 0;
        public virtual void ItemDeleted(IDesigner ADesigner, MarshalByRefObject AItem) { }
        public virtual void ItemInserted(IDesigner ADesigner, MarshalByRefObject AItem) { }
        public virtual void ItemsModified(IDesigner ADesigner) { }
        public virtual void SelectionChanged(IDesigner ADesigner, IDesignerSelections ASelection) { }
        protected bool ClipboardComponents() => (Designer as TFormDesigner)?.CanPaste() == true;
        protected void SetSelection(IDesignerSelections Selection) => (Designer as TFormDesigner)?.SetSelection(Selection);

        protected internal override void SetVisible(bool Value) { base.SetVisible(Value); if (Value) Activated(); }

        public override void Destroy()
        {
            Windows.Remove(this);
            base.Destroy();
        }
    }

    public static class Unit
    {
        static Unit() { }
    }
}
