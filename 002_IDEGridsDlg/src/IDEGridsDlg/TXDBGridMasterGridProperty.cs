namespace IDEGridsDlg
{
    using System.Runtime.InteropServices;
    using Borland.Vcl.Design.DesignEditors;
    using Borland.Vcl.Design.DesignIntf;
    using XDBGrids;

    /// <summary>
    /// Property editor for MasterGrid that offers only grids whose MasterGrid chain does not lead
    /// back to the grid being edited.
    /// </summary>
    public class TXDBGridMasterGridProperty : Borland.Vcl.Design.DesignEditors.TComponentProperty
    {
        internal Borland.Vcl.Classes.TGetStrProc FSourceProc;
        internal void FilterProc([In]System.String AName)
        {
            TXDBGrid MasterGrid;
            TXDBGrid Grid = (GetComponent(0) as TXDBGrid);
            System.Collections.Generic.List<TXDBGrid> Seen = new System.Collections.Generic.List<TXDBGrid>();
            MasterGrid = ((IDesigner60)Designer).GetComponent(AName) as TXDBGrid;
            // Walks the candidate's master chain; reaching the edited grid means a cycle, so the
            // name is withheld. A chain that itself loops back without meeting the grid stops at
            // the first grid met again and is withheld too.
            while ((MasterGrid != null) && (!System.Object.Equals(MasterGrid, Grid)) && !Seen.Contains(MasterGrid))
            {
                Seen.Add(MasterGrid);
                MasterGrid = MasterGrid.MasterGrid as TXDBGrid;
            }
            if (MasterGrid == null)
                FSourceProc.Invoke(AName);
        }
        public override void GetValues(Borland.Vcl.Classes.TGetStrProc Proc)
        {
            // The caller's callback is kept only while the base lists values through FilterProc,
            // and cleared even if listing fails.
            FSourceProc = Proc;
            try
            {
                base.GetValues(new Borland.Vcl.Classes.TGetStrProc(this.FilterProc));
            }
            finally
            {
                FSourceProc = null;
            };
        }
        public TXDBGridMasterGridProperty([In]Borland.Vcl.Design.DesignIntf.IDesigner ADesigner, int APropCount)
              : base(ADesigner, APropCount)
        {
        }
        public class MetaTXDBGridMasterGridProperty : TPropertyEditorClass
        {
            public static new MetaTXDBGridMasterGridProperty Instance = new MetaTXDBGridMasterGridProperty();
            public MetaTXDBGridMasterGridProperty() { FInstanceTypeHandle = typeof(TXDBGridMasterGridProperty).TypeHandle; FClassParent = Of(typeof(TComponentProperty)); }
            public override object CreateEditor(IDesigner ADesigner, int APropCount) => new TXDBGridMasterGridProperty(ADesigner, APropCount);
        }
    }
}
