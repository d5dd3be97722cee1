// Stand-in for the Delphi IDE's design-time unit Borland.Vcl.Design.DesignIntf: designer interfaces,
// the registration tables the IDE looks up, and the IDE environment (ComponentDesigner).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Borland.Delphi.System;

namespace Borland.Vcl.Design.DesignIntf
{
    public interface IDesigner { }

    public interface IDesigner60
    {
        void Modified();
        string UniqueName(string BaseName);
        void CopySelection();
        void CutSelection();
        void DeleteSelection(bool ADoAll);
        void PasteSelection();
        Component GetComponent(string Name);
        void SelectComponent(MarshalByRefObject Instance);
    }

    public interface IDesignerSelections
    {
        int Add(MarshalByRefObject Item);
        int Count { get; }
        MarshalByRefObject this[int Index] { get; }
    }

    public interface IActivatable { }

    public interface IProperty
    {
        void Edit();
        string GetName();
    }

    public enum TEditAction { eaUndo, eaRedo, eaCut, eaCopy, eaPaste, eaDelete, eaSelectAll, eaPrint, eaBringToFront, eaSendToBack, eaAlignToGrid }

    [Flags]
    public enum TEditState { esCanUndo = 1, esCanRedo = 2, esCanCut = 4, esCanCopy = 8, esCanPaste = 16, esCanDelete = 32, esCanZOrder = 64, esCanAlignGrid = 128, esCanEditOle = 256, esCanTabOrder = 512, esCanCreationOrder = 1024, esCanPrint = 2048, esCanSelectAll = 4096 }

    public enum TPropertyAttribute { paValueList, paSubProperties, paDialog, paMultiSelect, paAutoUpdate, paSortList, paReadOnly, paRevertable, paFullWidthName, paVolatileSubProperties, paVCL, paNotNestable, paDisplayReadOnly, paCustomDropDown, paValueEditable }

    [Flags]
    public enum TPropertyAttributes
    {
        paValueList = 1 << 0, paSubProperties = 1 << 1, paDialog = 1 << 2, paMultiSelect = 1 << 3, paAutoUpdate = 1 << 4, paSortList = 1 << 5,
        paReadOnly = 1 << 6, paRevertable = 1 << 7, paFullWidthName = 1 << 8, paVolatileSubProperties = 1 << 9, paVCL = 1 << 10,
        paNotNestable = 1 << 11, paDisplayReadOnly = 1 << 12, paCustomDropDown = 1 << 13, paValueEditable = 1 << 14
    }

    // The IDE environment the design windows talk to.
    public interface IDesignEnvironment
    {
        void ModalEdit(char EditKey, IActivatable ReturnWindow);
        string GetBaseRegKey();
    }

    // The IDE environment (a plain stand-in: it records the modal-edit requests).
    public class TDesignEnvironment : IDesignEnvironment
    {
        public readonly List<char> ModalEdits = new List<char>();
        public void ModalEdit(char EditKey, IActivatable ReturnWindow) => ModalEdits.Add(EditKey);
        /// <summary>
        /// A fixed key here; in the IDE this returns the registry key under which the IDE keeps its
        /// own settings.
        /// </summary>
        public string GetBaseRegKey() => "Software\\IdeHost";
    }

    public static class ComponentDesigner
    {
        public static readonly TDesignEnvironment Environment = new TDesignEnvironment();
        public static IDesignEnvironment GetEnvironment() => Environment;
    }

    public class TDesignerSelections : IDesignerSelections
    {
        public readonly List<MarshalByRefObject> Items = new List<MarshalByRefObject>();
        public int Add(MarshalByRefObject Item) { Items.Add(Item); return Items.Count - 1; }
        public int Count => Items.Count;
        public MarshalByRefObject this[int Index] => Items[Index];
    }

    public class TPropertyEditorRegistration
    {
        public Type PropertyType; public _TClass ComponentClass; public string PropertyName; public _TClass EditorClass;
    }

    public static class Unit
    {
        public static readonly Dictionary<_TClass, _TClass> ComponentEditors =
            new Dictionary<_TClass, _TClass>();
        public static readonly List<TPropertyEditorRegistration> PropertyEditors = new List<TPropertyEditorRegistration>();
        // Property categories: (category, component class) -> property names.
        public static readonly List<KeyValuePair<string, KeyValuePair<_TClass, string[]>>> PropertyCategories =
            new List<KeyValuePair<string, KeyValuePair<_TClass, string[]>>>();

        static Unit() { }

        public static void RegisterComponentEditor(_TClass ComponentClass, _TClass ComponentEditor) =>
            ComponentEditors[ComponentClass] = ComponentEditor;

        public static void RegisterPropertyEditor(Type PropertyType, _TClass ComponentClass, string PropertyName, _TClass EditorClass) =>
            PropertyEditors.Add(new TPropertyEditorRegistration { PropertyType = PropertyType, ComponentClass = ComponentClass, PropertyName = PropertyName, EditorClass = EditorClass });

        public static void RegisterPropertiesInCategory(string Category, _TClass ComponentClass, string[] Filters) =>
            PropertyCategories.Add(new KeyValuePair<string, KeyValuePair<_TClass, string[]>>(Category,
                new KeyValuePair<_TClass, string[]>(ComponentClass, Filters)));

        public static IDesignerSelections CreateSelectionList() => new TDesignerSelections();

        // The editor class registered for a component's class (walking up its ancestors), or null.
        public static _TClass FindComponentEditor(Type ComponentType)
        {
            for (Type t = ComponentType; t != null; t = t.BaseType)
                foreach (var e in ComponentEditors)
                    if (e.Key.InstanceType == t) return e.Value;
            return null;
        }

        // The property editor class registered for a property of a component class, or null (last registration wins).
        public static _TClass FindPropertyEditor(Type PropertyType, Type ComponentType, string PropertyName)
        {
            for (int i = PropertyEditors.Count - 1; i >= 0; i--)
            {
                TPropertyEditorRegistration r = PropertyEditors[i];
                if (!r.PropertyType.IsAssignableFrom(PropertyType) && r.PropertyType != PropertyType) continue;
                if (r.ComponentClass != null && !r.ComponentClass.InstanceType.IsAssignableFrom(ComponentType)) continue;
                if (!string.IsNullOrEmpty(r.PropertyName) && !string.Equals(r.PropertyName, PropertyName, StringComparison.OrdinalIgnoreCase)) continue;
                return r.EditorClass;
            }
            return null;
        }
    }
}
