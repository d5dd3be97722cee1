// Stand-in for the VCL.NET unit Borland.Vcl.ActnList: action lists and actions; Execute runs OnExecute.
using System.Collections.Generic;
using System.ComponentModel;
using Borland.Vcl.Classes;
using Borland.Vcl.Controls;

namespace Borland.Vcl.ActnList
{
    public class TContainedAction : TBasicAction
    {
        private TCustomActionList FActionList;
        public TContainedAction(Component AOwner) : base(AOwner) { }
        public string Category { get; set; } = "";
        public TCustomActionList ActionList
        {
            get => FActionList;
            set { if (FActionList != value) { FActionList?.FActions.Remove(this); FActionList = value; value?.FActions.Add(this); } }
        }
        public int Index => FActionList?.FActions.IndexOf(this) ?? -1;
        /// <summary>A nested action in a form layout belongs to the action list around it.</summary>
        public void SetParentComponent(Component Value) => ActionList = Value as TCustomActionList;
        public override void Destroy() { ActionList = null; base.Destroy(); }
    }

    public class TCustomAction : TContainedAction
    {
        public TCustomAction(Component AOwner) : base(AOwner) { }
        public string Caption { get; set; } = "";
        public string Hint { get; set; } = "";
        public bool Checked { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public bool AutoCheck { get; set; }
        public int ImageIndex { get; set; } = -1;
        public int HelpContext { get; set; }
        public int ShortCut { get; set; }
        /// <summary>A disabled action does nothing; the list's OnExecute may handle it first.</summary>
        public override bool Execute()
        {
            Update();
            if (!Enabled) return false;
            if (AutoCheck) Checked = !Checked;
            bool handled = false;
            ActionList?.OnExecute?.Invoke(this, ref handled);
            return handled || base.Execute();
        }
    }

    public class TAction : TCustomAction
    {
        public TAction(Component AOwner) : base(AOwner) { }
    }

    public delegate void TActionEvent(TBasicAction Action, ref bool Handled);

    public class TCustomActionList : TComponent
    {
        internal readonly List<TContainedAction> FActions = new List<TContainedAction>();
        public TCustomActionList(Component AOwner) : base(AOwner) { }
        public TImageList Images { get; set; }
        public TActionEvent OnExecute { get; set; }
        public TActionEvent OnUpdate { get; set; }
        public TContainedAction this[int Index] => FActions[Index];
    }

    public class TActionList : TCustomActionList
    {
        public TActionList(Component AOwner) : base(AOwner) { }
    }

    public static class Unit
    {
        static Unit() { }
    }
}
