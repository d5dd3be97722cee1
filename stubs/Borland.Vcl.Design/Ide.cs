// Stand-in for the Delphi IDE (the host that loads design packages): its component palette.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using Borland.Delphi.System;
using Borland.Vcl.Classes;

namespace Borland.Vcl.Design
{
    // The IDE's part: loads design packages and keeps the palette they fill.
    public static class Ide
    {
        // Palette pages in the order they were first used; each keeps its classes in registration order.
        public static readonly List<KeyValuePair<string, List<_TClass>>> Palette =
            new List<KeyValuePair<string, List<_TClass>>>();

        static Ide()
        {
            Borland.Vcl.Classes.Unit.RegisterComponentsProc = AddToPalette;
        }

        static void AddToPalette(string Page, _TClass[] Classes)
        {
            List<_TClass> list = PalettePage(Page);
            if (list == null)
            {
                list = new List<_TClass>();
                Palette.Add(new KeyValuePair<string, List<_TClass>>(Page, list));
            }
            foreach (_TClass c in Classes)
            {
                if (!list.Contains(c)) list.Add(c);
                Borland.Vcl.Classes.Unit.RegisterClass(c); // the IDE registers what it puts on the palette, so forms' texts find it
            }
        }

        // The classes on a palette page, or null.
        public static List<_TClass> PalettePage(string Page)
        {
            foreach (var p in Palette)
                if (string.Equals(p.Key, Page, StringComparison.OrdinalIgnoreCase)) return p.Value;
            return null;
        }

        static readonly HashSet<Type> Loaded = new HashSet<Type>();

        // Loads a design package's unit once: runs its class constructor, then its Register procedure.
        public static void LoadPackage(Type UnitType)
        {
            lock (Loaded) if (!Loaded.Add(UnitType)) return;
            RuntimeHelpers.RunClassConstructor(typeof(Ide).TypeHandle);
            RuntimeHelpers.RunClassConstructor(UnitType.TypeHandle);
            MethodInfo register = UnitType.GetMethod("Register", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
            register?.Invoke(null, null);
        }

        // Creates a component from its class on the palette, through the meta class's factory.
        public static Component CreateComponent(_TClass ComponentClass, Component AOwner) =>
            (Component)((TComponentClass)ComponentClass).Create(AOwner);
    }
}

namespace Borland.Vcl.Design
{
    using Borland.Vcl.Design.DesignIntf;
    using Borland.Vcl.Design.DesignEditors;
    using Borland.Vcl.Design.DesignWindows;

    // The IDE's form designer over a root component: its components, the selection and a modified count.
    public class TFormDesigner : IDesigner, IDesigner60, IDesignerComponents, IDesignerNotify
    {
        public static readonly List<MarshalByRefObject> Clipboard = new List<MarshalByRefObject>();
        // Each copied object's properties as streamed when it was copied: Paste creates it again from them.
        static readonly Dictionary<MarshalByRefObject, string> ClipboardText = new Dictionary<MarshalByRefObject, string>();
        public readonly TComponent Root;
        public readonly List<MarshalByRefObject> Selection = new List<MarshalByRefObject>();
        public int ModifiedCount;

        public TFormDesigner(TComponent ARoot)
        {
            Root = ARoot;
            Root.SetDesigning(true);
            if (Root is Borland.Vcl.Forms.TCustomForm form) form.Designer = this;
        }

        IEnumerable<TDesignWindow> Windows() => TDesignWindow.Windows.ToArray();

        public IEnumerable<Component> GetComponents()
        {
            for (int i = 0; i < Root.ComponentCount; i++) yield return Root.get_Components(i);
        }

        // Creates a component from its class on the design form, with a unique name.
        public Component CreateComponent(_TClass ComponentClass)
        {
            Component c = Ide.CreateComponent(ComponentClass, Root);
            if (c is TComponent tc) tc.Name = UniqueName(ComponentClass.InstanceType.Name);
            Modified();
            return c;
        }

        // The component editor registered for a component, or null.
        public TComponentEditor GetComponentEditor(Component AComponent) =>
            DesignIntf.Unit.FindComponentEditor(AComponent.GetType()) is TComponentEditorClass ec
                ? (TComponentEditor)ec.CreateEditor(AComponent, this) : null;

        // The editor the IDE uses for a property of an object.
        public TPropertyEditor GetPropertyEditor(MarshalByRefObject Instance, string PropertyName) =>
            TPropertyEditor.Create(this, Instance, Instance.GetType().GetProperty(PropertyName));

        public void Modified()
        {
            ModifiedCount++;
            foreach (TDesignWindow w in Windows()) w.ItemsModified(this);
        }

        public string UniqueName(string BaseName)
        {
            if (BaseName.Length > 1 && BaseName[0] == 'T' && char.IsUpper(BaseName[1])) BaseName = BaseName.Substring(1);
            for (int i = 1; ; i++)
                if (GetComponent(BaseName + i) == null) return BaseName + i;
        }

        public Component GetComponent(string Name)
        {
            if (string.Equals(Root.Name, Name, StringComparison.OrdinalIgnoreCase) && Name != "") return Root;
            foreach (Component c in GetComponents())
                if (c is TComponent tc && string.Equals(tc.Name, Name, StringComparison.OrdinalIgnoreCase)) return c;
            return null;
        }

        public void SelectComponent(MarshalByRefObject Instance)
        {
            var list = new TDesignerSelections();
            if (Instance != null) list.Add(Instance);
            SetSelection(list);
        }

        public void SetSelection(IDesignerSelections List)
        {
            Selection.Clear();
            for (int i = 0; i < List.Count; i++) Selection.Add(List[i]);
            foreach (TDesignWindow w in Windows()) w.SelectionChanged(this, List);
        }

        public void CopySelection()
        {
            Clipboard.Clear();
            Clipboard.AddRange(Selection);
            ClipboardText.Clear();
            foreach (MarshalByRefObject o in Selection) ClipboardText[o] = TWriter.PropertiesText(o, Root);
        }

        public void CutSelection()
        {
            CopySelection();
            DeleteSelection(false);
        }

        // Paste creates components on the form, and collection items in the collection that is or holds the selection.
        TCollection PasteTarget() => Selection.Count == 0 ? null : Selection[0] as TCollection ?? (Selection[0] as TCollectionItem)?.Collection;
        static bool CanPaste(MarshalByRefObject Copied, TCollection Target) => Copied is TComponent
            ? _TClass.Of(Copied.GetType()) is TComponentClass
            : Copied is TCollectionItem && Target != null && Target.ItemClass.InstanceType.IsInstanceOfType(Copied);
        public bool CanPaste() => Clipboard.Exists(o => ClipboardText.ContainsKey(o) && CanPaste(o, PasteTarget()));

        // Creates each copied object again with its properties; the design windows hear of each.
        public void PasteSelection()
        {
            TCollection target = PasteTarget();
            bool pasted = false;
            foreach (MarshalByRefObject o in Clipboard.ToArray())
            {
                if (!ClipboardText.TryGetValue(o, out string text) || !CanPaste(o, target)) continue;
                MarshalByRefObject made = o is TComponent ? (MarshalByRefObject)CreateComponent(_TClass.Of(o.GetType())) : target.Add();
                new TReader(text) { Root = Root }.ReadProperties(made);
                if (made is Borland.Vcl.Controls.TControl control && Root is Borland.Vcl.Controls.TWinControl form) control.Parent = form;
                foreach (TDesignWindow w in Windows()) w.ItemInserted(this, made);
                pasted = true;
            }
            if (pasted) Modified();
        }

        public void DeleteSelection(bool ADoAll)
        {
            foreach (MarshalByRefObject o in Selection.ToArray())
            {
                foreach (TDesignWindow w in Windows()) w.ItemDeleted(this, o);
                if (o is TComponent c) c.Free(); else if (o is TPersistent p) p.Free();
            }
            Selection.Clear();
            Modified();
        }

        // Closes the designer: every design window hears of it.
        public void Close()
        {
            foreach (TDesignWindow w in Windows()) w.DesignerClosed(this, false);
        }
    }
}
