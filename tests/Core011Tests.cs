using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Brideno;
using Brideno.Dialogs.Registration;
using Xunit;

namespace Tests
{
    public class Core011Tests
    {
        // Reg3AppHelper.DoStartActions sets WcfService.Service to a WcfDataProviderService; curves
        // set through it reach both the WCF clients and the Remoting "RegData" object.
        [Fact]
        public void DataProviderServiceHandsCurvesToWcfAndRemotingClients()
        {
            IWcfDataProviderService service = new WcfDataProviderService();
            RemotingRegData.CurrentData = null;
            service.SetCurvesData(new Dictionary<string, double> { { "GK", 12.5 } });

            Assert.Equal(12.5, new WcfDataProvider().GetCurrentCurves()["GK"]);
            Assert.Contains(new RemotingRegData().CurveInfo, c => c.Name == "GK" && c.Value == 12.5);
        }

        // Plug-ins step or split a sample through RegData.Clone (LAS_1mm, MIG36K, ShipK, ...): the
        // copy keeps the sample's depth mark.
        [Fact]
        public void RegDataCloneKeepsTheMark()
        {
            var rd = new RegData(new ushort[1], new ushort[4]) { Mark = new MMark { MMPresent = true } };
            Assert.True(rd.Clone().Mark.MMPresent);
        }

        // UIPropertiesUtil sets ScanViewPalettEditor on ScanView.ScanViewPalett: the grid's form
        // edits a copy, which OK hands back and Cancel drops.
        [Fact]
        public void ScanViewPalettEditorReturnsTheEditedCopyOnOkAndTheOriginalOnCancel()
        {
            var palett = new ScanViewPalett { Points = new List<ScanViewPalettPoint> { new ScanViewPalettPoint { Value = 1, Color = Color.Red } } };
            var context = new GridContext();

            var edited = (ScanViewPalett)new ScanViewPalettEditor().EditValue(context, new EditorService(DialogResult.OK), palett);
            Assert.NotSame(palett, edited);
            Assert.Equal(99, edited.Points[0].Value);
            Assert.Equal(1, palett.Points[0].Value);

            Assert.Same(palett, new ScanViewPalettEditor().EditValue(context, new EditorService(DialogResult.Cancel), palett));
            Assert.Equal(1, palett.Points[0].Value);
        }

        // The user's edit: the first point's value set to 99, then the form closed with the result.
        class EditorService : IWindowsFormsEditorService, IServiceProvider
        {
            readonly DialogResult result;
            public EditorService(DialogResult result) { this.result = result; }
            public object GetService(Type t) => t == typeof(IWindowsFormsEditorService) ? this : null;
            public DialogResult ShowDialog(Form dialog)
            {
                ((ScanViewPalettEditorForm)dialog).Palett.Points[0].Value = 99;
                return result;
            }
            public void CloseDropDown() { }
            public void DropDownControl(Control control) { }
        }

        class GridContext : ITypeDescriptorContext
        {
            public PropertyDescriptor PropertyDescriptor => TypeDescriptor.GetProperties(typeof(Brideno.Registration.ScanView))["ScanViewPalett"];
            public IContainer Container => null;
            public object Instance => null;
            public void OnComponentChanged() { }
            public bool OnComponentChanging() => true;
            public object GetService(Type serviceType) => null;
        }
    }
}
