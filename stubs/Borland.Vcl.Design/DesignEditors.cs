// Stand-in for the Delphi IDE's design-time unit Borland.Vcl.Design.DesignEditors: component editors
// and property editors, with the meta classes the IDE creates them through.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Borland.Delphi.System;
using Borland.Vcl.Classes;
using Borland.Vcl.Design.DesignIntf;

namespace Borland.Vcl.Design.DesignEditors
{
    // "class of TComponentEditor": the IDE creates component editors through it.
    public class TComponentEditorClass : _TClass
    {
        public virtual object CreateEditor(Component AComponent, IDesigner ADesigner) =>
            Activator.CreateInstance(InstanceType, new object[] { AComponent, ADesigner });
    }

    // "class of TPropertyEditor": the IDE creates property editors through it.
    public class TPropertyEditorClass : _TClass
    {
        public virtual object CreateEditor(IDesigner ADesigner, int APropCount) =>
            Activator.CreateInstance(InstanceType, new object[] { ADesigner, APropCount });
    }

    public class TComponentEditor
    {
        private readonly Component FComponent;
        private readonly IDesigner FDesigner;
        public TComponentEditor(Component AComponent, IDesigner ADesigner) { FComponent = AComponent; FDesigner = ADesigner; }
        public Component Component => FComponent;
        public IDesigner Designer => FDesigner;
        public virtual void Edit() { if (GetVerbCount() > 0) ExecuteVerb(0); }
        public virtual void ExecuteVerb(int Index) { }
        public virtual string GetVerb(int Index) => "";
        public virtual int GetVerbCount() => 0;
    }

    // The default component editor: Edit walks the component's properties until EditProperty says stop.
    public class TDefaultEditor : TComponentEditor
    {
        public TDefaultEditor(Component AComponent, IDesigner ADesigner) : base(AComponent, ADesigner) { }

        /// <summary>
        /// This Edit only walks the public instance properties and hands each to EditProperty,
        /// which is empty in this stub, so nothing gets edited. In Delphi, TDefaultEditor.Edit
        /// walks the published properties, and its EditProperty picks an event such as OnCreate,
        /// OnChange or OnClick as the best one. After the walk, Delphi edits that chosen property,
        /// which opens its handler.
        /// </summary>
        public override void Edit()
        {
            bool Continue = true;
            foreach (PropertyInfo p in Component.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (p.GetIndexParameters().Length > 0 || !p.CanRead || p.DeclaringType == typeof(Component)) continue;
                TPropertyEditor editor = TPropertyEditor.Create(Designer, Component, p);
                EditProperty(editor, ref Continue);
                if (!Continue) break;
            }
        }
        protected internal virtual void EditProperty(IProperty Prop, ref bool Continue) { }
    }

    // A property editor over one property of one or more components.
    public class TPropertyEditor : IProperty
    {
        private readonly IDesigner FDesigner;
        private readonly MarshalByRefObject[] FComponents;
        private PropertyInfo FPropInfo;

        public TPropertyEditor(IDesigner ADesigner, int APropCount)
        {
            FDesigner = ADesigner;
            FComponents = new MarshalByRefObject[Math.Max(APropCount, 1)];
        }

        // Creates the editor the IDE uses for a property: the registered one, else a plain one.
        public static TPropertyEditor Create(IDesigner ADesigner, MarshalByRefObject Instance, PropertyInfo Prop)
        {
            _TClass cls = DesignIntf.Unit.FindPropertyEditor(Prop.PropertyType, Instance.GetType(), Prop.Name);
            TPropertyEditor editor = cls is TPropertyEditorClass ec ? (TPropertyEditor)ec.CreateEditor(ADesigner, 1) : new TPropertyEditor(ADesigner, 1);
            editor.SetPropEntry(0, Instance, Prop);
            return editor;
        }

        public void SetPropEntry(int Index, MarshalByRefObject Instance, PropertyInfo Prop) { FComponents[Index] = Instance; FPropInfo = Prop; }

        public IDesigner Designer => FDesigner;
        public MarshalByRefObject GetComponent(int Index) => FComponents[Index];
        public PropertyInfo GetPropInfo() => FPropInfo;
        public string GetName() => FPropInfo.Name;
        /// <summary>
        /// The base attributes here are paRevertable alone, unlike Delphi's TPropertyEditor, whose
        /// GetAttributes also includes paMultiSelect.
        /// </summary>
        public virtual TPropertyAttributes GetAttributes() => TPropertyAttributes.paRevertable;
        public virtual string GetValue() => Convert.ToString(FPropInfo.GetValue(FComponents[0])) ?? "";
        public virtual void SetValue(string Value)
        {
            object v = FPropInfo.PropertyType == typeof(string) ? Value : Convert.ChangeType(Value, FPropInfo.PropertyType);
            foreach (MarshalByRefObject c in FComponents) if (c != null) FPropInfo.SetValue(c, v);
            Modified();
        }
        public string GetVisualValue() => GetValue();
        public virtual void GetValues(TGetStrProc Proc) { }
        public virtual void Edit() { }
        public void Modified() => (FDesigner as IDesigner60)?.Modified();
        public object GetOrdValue() => FPropInfo.GetValue(FComponents[0]);
        public void SetOrdValue(object Value) { foreach (MarshalByRefObject c in FComponents) if (c != null) FPropInfo.SetValue(c, Value); Modified(); }
    }

    public class TOrdinalProperty : TPropertyEditor
    {
        public TOrdinalProperty(IDesigner ADesigner, int APropCount) : base(ADesigner, APropCount) { }
    }

    public class TIntegerProperty : TOrdinalProperty
    {
        public TIntegerProperty(IDesigner ADesigner, int APropCount) : base(ADesigner, APropCount) { }
    }

    public class TStringProperty : TPropertyEditor
    {
        public TStringProperty(IDesigner ADesigner, int APropCount) : base(ADesigner, APropCount) { }
        public override TPropertyAttributes GetAttributes() => TPropertyAttributes.paMultiSelect | TPropertyAttributes.paRevertable;
    }

    // A property holding an object (e.g. a collection): edited as a whole.
    public class TClassProperty : TPropertyEditor
    {
        public TClassProperty(IDesigner ADesigner, int APropCount) : base(ADesigner, APropCount) { }
        public override TPropertyAttributes GetAttributes() => TPropertyAttributes.paMultiSelect | TPropertyAttributes.paSubProperties | TPropertyAttributes.paReadOnly;
        public override string GetValue() => "(" + GetPropInfo().PropertyType.Name + ")";
    }

    // A property referring to a component: its values are the designer's components of the property's type.
    public class TComponentProperty : TPropertyEditor
    {
        public TComponentProperty(IDesigner ADesigner, int APropCount) : base(ADesigner, APropCount) { }
        public override TPropertyAttributes GetAttributes() => TPropertyAttributes.paMultiSelect | TPropertyAttributes.paValueList | TPropertyAttributes.paSortList | TPropertyAttributes.paRevertable;
        public override string GetValue() => (GetOrdValue() as TComponent)?.Name ?? "";
        // A name that is no component of the property's type raises "Invalid property value"; the value stays.
        public override void SetValue(string Value)
        {
            Component c = Value == "" ? null : (Designer as IDesigner60)?.GetComponent(Value);
            if (Value != "" && !GetPropInfo().PropertyType.IsInstanceOfType(c)) throw new EPropertyError("Invalid property value");
            SetOrdValue(c);
        }
        public override void GetValues(TGetStrProc Proc)
        {
            if (Designer is IDesignerComponents d)
                foreach (Component c in d.GetComponents())
                    if (GetPropInfo().PropertyType.IsInstanceOfType(c) && c is TComponent tc && tc.Name != "") Proc(tc.Name);
        }
    }

    // What a designer offers its property editors: its components.
    public interface IDesignerComponents
    {
        IEnumerable<Component> GetComponents();
    }

    public static class Unit
    {
        static Unit() { }
    }
}
