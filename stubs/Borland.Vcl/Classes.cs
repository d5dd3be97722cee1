// Stand-in for the VCL.NET unit Borland.Vcl.Classes: TPersistent and TComponent (the object model),
// their meta classes and the component registration that the IDE hooks into.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Borland.Delphi.System;

namespace Borland.Vcl.Classes
{
    /// <summary>TPersistent's virtual methods, as Delphi for .NET exposes them on MarshalByRefObject.</summary>
    public interface IPersistentMethods
    {
        void AssignTo(MarshalByRefObject Dest);
        void DefineProperties(TFiler Filer);
        MarshalByRefObject GetOwner();
    }

    /// <summary>What a form tells the designer that designs it.</summary>
    public interface IDesignerNotify { void Modified(); }

    [Flags]
    public enum TComponentState
    {
        csLoading = 1 << 0, csReading = 1 << 1, csWriting = 1 << 2, csDestroying = 1 << 3, csDesigning = 1 << 4,
        csAncestor = 1 << 5, csUpdating = 1 << 6, csFixups = 1 << 7, csFreeNotification = 1 << 8, csInline = 1 << 9,
        csDesignInstance = 1 << 10
    }

    public enum TOperation { opInsert, opRemove }

    public delegate void TNotifyEvent(object Sender);
    public delegate void TGetStrProc(string S);

    [Flags]
    public enum TShiftState { ssShift = 1 << 0, ssAlt = 1 << 1, ssCtrl = 1 << 2, ssLeft = 1 << 3, ssRight = 1 << 4, ssMiddle = 1 << 5, ssDouble = 1 << 6 }
    public enum TAlignment { taLeftJustify, taRightJustify, taCenter }
    public enum TBiDiMode { bdLeftToRight, bdRightToLeft, bdRightToLeftNoAlign, bdRightToLeftReadingOnly }
    /// <summary>Delphi's THelpContext (an integer range): values are plain ints cast to it.</summary>
    public enum THelpContext { }

    /// <summary>Delphi's TBasicAction: the base of actions handed to ExecuteAction/UpdateAction.</summary>
    public class TBasicAction : TComponent
    {
        public TBasicAction(Component AOwner) : base(AOwner) { }
        public TNotifyEvent OnExecute { get; set; }
        public TNotifyEvent OnUpdate { get; set; }
        public virtual bool Execute() { if (OnExecute == null) return false; OnExecute(this); return true; }
        public virtual bool Update() { if (OnUpdate == null) return false; OnUpdate(this); return true; }
        /// <summary>Target handling: a control's ExecuteAction/UpdateAction hand the action its target (e.g. a data link's data source).</summary>
        public virtual bool HandlesTarget(object Target) => false;
        public virtual void ExecuteTarget(object Target) { }
        public virtual void UpdateTarget(object Target) { }
    }

    /// <summary>Delphi's TPersistent (not named by the code: it is MarshalByRefObject plus the interface above).</summary>
    public partial class TPersistent : MarshalByRefObject, IPersistentMethods
    {
        public virtual void Assign(MarshalByRefObject Source)
        {
            if (Source is TPersistent p) { p.AssignTo(this); return; }
            if (Source is IPersistentMethods i) { i.AssignTo(this); return; }
            AssignError(Source);
        }
        protected internal virtual void AssignTo(MarshalByRefObject Dest)
        {
            if (Dest is TPersistent p && p.GetType() != GetType() || Dest == null) { }
            AssignError(this, Dest);
        }
        internal void AssignError(MarshalByRefObject Source, MarshalByRefObject Dest = null)
        {
            string from = Source == null ? "nil" : Source.GetType().Name;
            throw new EConvertError(string.Format("Cannot assign a {0} to a {1}", from, (Dest ?? this).GetType().Name));
        }
        protected internal virtual void DefineProperties(TFiler Filer) { }
        protected virtual MarshalByRefObject GetOwner() => null;
        /// <summary>
        /// This stub always returns the type name. Delphi's TPersistent.GetNamePath puts the
        /// owner's name path and a dot in front of the class name whenever GetOwner returns an
        /// owner.
        /// </summary>
        public virtual string GetNamePath() => GetType().Name;
        public virtual void Destroy() { }

        void IPersistentMethods.AssignTo(MarshalByRefObject Dest) => AssignTo(Dest);
        void IPersistentMethods.DefineProperties(TFiler Filer) => DefineProperties(Filer);
        MarshalByRefObject IPersistentMethods.GetOwner() => GetOwner();
    }

    public class EConvertError : Exception { public EConvertError(string Msg) : base(Msg) { } }
    public class EComponentError : Exception { public EComponentError(string Msg) : base(Msg) { } }
    public class EResNotFound : Exception { public EResNotFound(string Msg) : base(Msg) { } }

    /// <summary>TPersistent's methods reached statically, for classes that implement the interface themselves.</summary>
    public static class TPersistentHelper
    {
        public static void Assign(MarshalByRefObject Self, MarshalByRefObject Source)
        {
            if (Self is TPersistent p) { p.Assign(Source); return; }
            if (Source is IPersistentMethods src) { src.AssignTo(Self); return; }
            throw new EConvertError(string.Format("Cannot assign a {0} to a {1}", Source == null ? "nil" : Source.GetType().Name, Self.GetType().Name));
        }
        public static void AssignTo(MarshalByRefObject Self, MarshalByRefObject Dest) =>
            throw new EConvertError(string.Format("Cannot assign a {0} to a {1}", Self.GetType().Name, Dest == null ? "nil" : Dest.GetType().Name));
        public static void Create(MarshalByRefObject Self) { }
        public static void DefineProperties(MarshalByRefObject Self, TFiler Filer) { }
        public static string GetNamePath(MarshalByRefObject Self) => Self.GetType().Name;
        public static MarshalByRefObject GetOwner(MarshalByRefObject Self) => null;
        public static IDesignerNotify GetRootDesigner(MarshalByRefObject Self) => null;
    }

    /// <summary>"class of TComponent": the meta of every component class; its factory is the virtual constructor.</summary>
    public class TComponentClass : _TClass
    {
        public static new TComponentClass Instance = new TComponentClass();
        public TComponentClass()
        {
            FInstanceTypeHandle = typeof(TComponent).TypeHandle;
            FClassParent = _TClass.Instance;
        }
        /// <summary>Creates an instance of the class this meta stands for, owned by AOwner.</summary>
        public virtual object Create(Component AOwner) =>
            Activator.CreateInstance(InstanceType, new object[] { AOwner });
    }

    /// <summary>Delphi's TComponent (not named by the code: components are System.ComponentModel.Component).</summary>
    public partial class TComponent : Component
    {
        private string FName = "";
        private TComponent FOwner;
        private readonly List<Component> FComponents = new List<Component>();
        private List<Component> FFreeNotifies;
        internal TComponentState FComponentState;

        public TComponent(Component AOwner)
        {
            if (AOwner is TComponent owner) owner.InsertComponent(this);
        }

        public Component Owner => FOwner;
        public TComponentState ComponentState => FComponentState;
        public int ComponentCount => FComponents.Count;
        public Component get_Components(int Index) => FComponents[Index];

        public string Name
        {
            get => FName;
            set { SetName(value); }
        }
        protected internal virtual void SetName(string NewName)
        {
            NewName ??= "";
            // Only a clash with another component of the same owner is rejected here. VCL also
            // raises EComponentError when a non-empty name is not a valid identifier.
            if (NewName.Length > 0 && FOwner != null)
                foreach (Component c in FOwner.FComponents)
                    if (c != this && c is TComponent tc && string.Equals(tc.FName, NewName, StringComparison.OrdinalIgnoreCase))
                        throw new EComponentError("A component named " + NewName + " already exists");
            FName = NewName;
        }

        public void InsertComponent(TComponent AComponent)
        {
            AComponent.FOwner?.RemoveComponent(AComponent);
            // This stub does no name check on insertion, so a component whose name clashes with
            // one the owner already has is still added. VCL's InsertComponent raises
            // EComponentError in that case.
            FComponents.Add(AComponent);
            AComponent.FOwner = this;
            if ((FComponentState & TComponentState.csDesigning) != 0) AComponent.SetDesigning(true);
            Notification(AComponent, TOperation.opInsert);
        }
        public void RemoveComponent(TComponent AComponent)
        {
            Notification(AComponent, TOperation.opRemove);
            FComponents.Remove(AComponent);
            AComponent.FOwner = null;
        }

        public void SetDesigning(bool Value)
        {
            if (Value) FComponentState |= TComponentState.csDesigning; else FComponentState &= ~TComponentState.csDesigning;
            foreach (Component c in FComponents.ToArray()) (c as TComponent)?.SetDesigning(Value);
        }
        public void SetLoading(bool Value)
        {
            if (Value) FComponentState |= TComponentState.csLoading; else FComponentState &= ~TComponentState.csLoading;
        }

        public void FreeNotification(Component AComponent)
        {
            if (AComponent == null || AComponent == this) return;
            // Components of one owner are told by the owner itself (RemoveComponent), so VCL registers no pair for them.
            if (FOwner != null && AComponent is TComponent sibling && sibling.FOwner == FOwner) return;
            // This stub never sets the csFreeNotification state flag, whereas VCL's
            // FreeNotification includes it in ComponentState.
            FFreeNotifies ??= new List<Component>();
            if (!FFreeNotifies.Contains(AComponent)) FFreeNotifies.Add(AComponent);
            if (AComponent is TComponent other)
            {
                other.FFreeNotifies ??= new List<Component>();
                if (!other.FFreeNotifies.Contains(this)) other.FFreeNotifies.Add(this);
            }
        }
        public void RemoveFreeNotification(Component AComponent)
        {
            FFreeNotifies?.Remove(AComponent);
            if (AComponent is TComponent other) other.FFreeNotifies?.Remove(this);
        }

        protected internal virtual void Notification(Component AComponent, TOperation Operation)
        {
            if (Operation == TOperation.opRemove && AComponent != null) RemoveFreeNotification(AComponent);
            foreach (Component c in FComponents.ToArray()) (c as TComponent)?.Notification(AComponent, Operation);
        }

        protected internal virtual void Loaded() { FComponentState &= ~TComponentState.csLoading; }
        /// <summary>
        /// Empty in this stub. VCL's TComponent.DefineProperties defines the Left and Top
        /// pseudo-properties that store a non-visual component's position on the design form.
        /// </summary>
        protected virtual void DefineProperties(TFiler Filer) { }
        internal void CallDefineProperties(TFiler Filer) => DefineProperties(Filer);

        /// <summary>Frees the component: owned components first, then free notifications to the others.</summary>
        public virtual void Destroy()
        {
            if ((FComponentState & TComponentState.csDestroying) != 0) return;
            FComponentState |= TComponentState.csDestroying;
            foreach (Component c in FComponents.ToArray()) (c as TComponent)?.Free();
            if (FFreeNotifies != null)
                foreach (Component c in FFreeNotifies.ToArray())
                    (c as TComponent)?.Notification(this, TOperation.opRemove);
            FFreeNotifies = null;
            FOwner?.RemoveComponent(this);
        }

        public override string ToString() => FName.Length > 0 ? FName : GetType().Name;
    }

    /// <summary>TComponent's members reached statically on a System.ComponentModel.Component.</summary>
    public static class TComponentHelper
    {
        public static TComponentState get_ComponentState(Component Self) => (Self as TComponent)?.ComponentState ?? 0;
        public static int get_ComponentCount(Component Self) => (Self as TComponent)?.ComponentCount ?? 0;
        public static Component get_Components(Component Self, int Index) => ((TComponent)Self).get_Components(Index);
        public static string get_Name(Component Self) => (Self as TComponent)?.Name ?? "";
    }

    public static partial class Unit
    {
        /// <summary>The IDE's hook for RegisterComponents (set by the host that loads design packages).</summary>
        public static Action<string, _TClass[]> RegisterComponentsProc;

        public static void RegisterComponents(string Page, _TClass[] ComponentClasses)
        {
            if (RegisterComponentsProc == null) throw new EComponentError("Invalid component registration");
            RegisterComponentsProc(Page, ComponentClasses);
        }
    }
}

namespace Borland.Vcl.Classes
{
    /// <summary>Base of TReader and TWriter (members in the streaming part of the stand-in).</summary>
    public partial class TFiler { }
}

/// <summary>Free as Delphi has it (freeing nil does nothing), in scope everywhere like TObject's own Free.</summary>
public static class TFreeHelper
{
    public static void Free(this Borland.Vcl.Classes.TPersistent Self) => Self?.Destroy();
    public static void Free(this Borland.Vcl.Classes.TComponent Self) => Self?.Destroy();
}
