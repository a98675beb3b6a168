namespace Brideno.Dialogs
{
    partial class IntervalViewerDlg
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IntervalViewerDlg));
            Brideno.Registration.PlanshColorSettings planshColorSettings1 = new Brideno.Registration.PlanshColorSettings();
            Brideno.Registration.UnitConvert unitConvert1 = new Brideno.Registration.UnitConvert();
            this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.Cursor_toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.recalculateCurvesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.replacePlanshetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.replaceToCurrentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updatePlanshetParamsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.exportPlanshetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.planshetSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mMDepthCorrectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.intervalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lASToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clipboardGDTToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearImportedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lISToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveCurvesToLASToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gDTToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.excelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bMPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.spectrsToTXTToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.видToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.масштабToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Scale10_StripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Scale20_StripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Scale50_StripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Scale100_StripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Scale200_StripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Scale500_StripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Scale1000_StripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Scale2000_StripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Scale5000_StripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.обновитьToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewIntervalInfoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statisticToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.сравнитьПоказанияToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.оценкаКачестваToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewRegistratorEventsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.verticalRulerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.horizontalRuleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.выборДорожекToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.acousticWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.spectrumsWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveCursorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.move_upToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.move_downToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.move_stopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.shiftCurvesDepthToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.расчетДопускаПерфоратораToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MoveCursor_timer = new System.Windows.Forms.Timer(this.components);
            this.graphPane = new Brideno.Registration.GraphPaneControl();
            this.toolStripContainer.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer
            // 
            // 
            // toolStripContainer.BottomToolStripPanel
            // 
            this.toolStripContainer.BottomToolStripPanel.Controls.Add(this.statusStrip);
            // 
            // toolStripContainer.ContentPanel
            // 
            this.toolStripContainer.ContentPanel.Controls.Add(this.graphPane);
            resources.ApplyResources(this.toolStripContainer.ContentPanel, "toolStripContainer.ContentPanel");
            resources.ApplyResources(this.toolStripContainer, "toolStripContainer");
            this.toolStripContainer.Name = "toolStripContainer";
            // 
            // toolStripContainer.TopToolStripPanel
            // 
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.menuStrip1);
            // 
            // statusStrip
            // 
            resources.ApplyResources(this.statusStrip, "statusStrip");
            this.statusStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Cursor_toolStripStatusLabel});
            this.statusStrip.Name = "statusStrip";
            // 
            // Cursor_toolStripStatusLabel
            // 
            this.Cursor_toolStripStatusLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.Cursor_toolStripStatusLabel.Name = "Cursor_toolStripStatusLabel";
            resources.ApplyResources(this.Cursor_toolStripStatusLabel, "Cursor_toolStripStatusLabel");
            // 
            // menuStrip1
            // 
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.видToolStripMenuItem});
            this.menuStrip1.Name = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.recalculateCurvesToolStripMenuItem,
            this.toolStripSeparator9,
            this.replacePlanshetToolStripMenuItem,
            this.replaceToCurrentToolStripMenuItem,
            this.updatePlanshetParamsToolStripMenuItem,
            this.toolStripSeparator10,
            this.exportPlanshetToolStripMenuItem,
            this.planshetSettingsToolStripMenuItem,
            this.mMDepthCorrectionToolStripMenuItem,
            this.toolStripSeparator5,
            this.openToolStripMenuItem,
            this.printToolStripMenuItem,
            this.toolStripSeparator3,
            this.importToolStripMenuItem,
            this.exportDataToolStripMenuItem,
            this.toolStripSeparator1,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.toolStripSeparator4,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // recalculateCurvesToolStripMenuItem
            // 
            this.recalculateCurvesToolStripMenuItem.Name = "recalculateCurvesToolStripMenuItem";
            resources.ApplyResources(this.recalculateCurvesToolStripMenuItem, "recalculateCurvesToolStripMenuItem");
            this.recalculateCurvesToolStripMenuItem.Click += new System.EventHandler(this.recalculateCurvesToolStripMenuItem_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            // 
            // replacePlanshetToolStripMenuItem
            // 
            this.replacePlanshetToolStripMenuItem.Name = "replacePlanshetToolStripMenuItem";
            resources.ApplyResources(this.replacePlanshetToolStripMenuItem, "replacePlanshetToolStripMenuItem");
            this.replacePlanshetToolStripMenuItem.Click += new System.EventHandler(this.replacePlanshetToolStripMenuItem_Click);
            // 
            // replaceToCurrentToolStripMenuItem
            // 
            this.replaceToCurrentToolStripMenuItem.Name = "replaceToCurrentToolStripMenuItem";
            resources.ApplyResources(this.replaceToCurrentToolStripMenuItem, "replaceToCurrentToolStripMenuItem");
            this.replaceToCurrentToolStripMenuItem.Click += new System.EventHandler(this.replaceToCurrentToolStripMenuItem_Click);
            // 
            // updatePlanshetParamsToolStripMenuItem
            // 
            this.updatePlanshetParamsToolStripMenuItem.Name = "updatePlanshetParamsToolStripMenuItem";
            resources.ApplyResources(this.updatePlanshetParamsToolStripMenuItem, "updatePlanshetParamsToolStripMenuItem");
            this.updatePlanshetParamsToolStripMenuItem.Click += new System.EventHandler(this.updatePlanshetParamsToolStripMenuItem_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
            // 
            // exportPlanshetToolStripMenuItem
            // 
            this.exportPlanshetToolStripMenuItem.Name = "exportPlanshetToolStripMenuItem";
            resources.ApplyResources(this.exportPlanshetToolStripMenuItem, "exportPlanshetToolStripMenuItem");
            this.exportPlanshetToolStripMenuItem.Click += new System.EventHandler(this.exportPlanshetToolStripMenuItem_Click);
            // 
            // planshetSettingsToolStripMenuItem
            // 
            this.planshetSettingsToolStripMenuItem.Name = "planshetSettingsToolStripMenuItem";
            resources.ApplyResources(this.planshetSettingsToolStripMenuItem, "planshetSettingsToolStripMenuItem");
            this.planshetSettingsToolStripMenuItem.Click += new System.EventHandler(this.planshetSettingsToolStripMenuItem_Click);
            // 
            // mMDepthCorrectionToolStripMenuItem
            // 
            this.mMDepthCorrectionToolStripMenuItem.Name = "mMDepthCorrectionToolStripMenuItem";
            resources.ApplyResources(this.mMDepthCorrectionToolStripMenuItem, "mMDepthCorrectionToolStripMenuItem");
            this.mMDepthCorrectionToolStripMenuItem.Click += new System.EventHandler(this.mMDepthCorrectionToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            resources.ApplyResources(this.openToolStripMenuItem, "openToolStripMenuItem");
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // printToolStripMenuItem
            // 
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            resources.ApplyResources(this.printToolStripMenuItem, "printToolStripMenuItem");
            this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // importToolStripMenuItem
            // 
            this.importToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.intervalToolStripMenuItem,
            this.lASToolStripMenuItem,
            this.clipboardGDTToolStripMenuItem,
            this.clearImportedToolStripMenuItem});
            this.importToolStripMenuItem.Name = "importToolStripMenuItem";
            resources.ApplyResources(this.importToolStripMenuItem, "importToolStripMenuItem");
            // 
            // intervalToolStripMenuItem
            // 
            this.intervalToolStripMenuItem.Name = "intervalToolStripMenuItem";
            resources.ApplyResources(this.intervalToolStripMenuItem, "intervalToolStripMenuItem");
            this.intervalToolStripMenuItem.Click += new System.EventHandler(this.intervalToolStripMenuItem_Click);
            // 
            // lASToolStripMenuItem
            // 
            this.lASToolStripMenuItem.Name = "lASToolStripMenuItem";
            resources.ApplyResources(this.lASToolStripMenuItem, "lASToolStripMenuItem");
            this.lASToolStripMenuItem.Click += new System.EventHandler(this.lASToolStripMenuItem_Click);
            // 
            // clipboardGDTToolStripMenuItem
            // 
            this.clipboardGDTToolStripMenuItem.Name = "clipboardGDTToolStripMenuItem";
            resources.ApplyResources(this.clipboardGDTToolStripMenuItem, "clipboardGDTToolStripMenuItem");
            this.clipboardGDTToolStripMenuItem.Click += new System.EventHandler(this.clipboardGDTToolStripMenuItem_Click);
            // 
            // clearImportedToolStripMenuItem
            // 
            this.clearImportedToolStripMenuItem.Name = "clearImportedToolStripMenuItem";
            resources.ApplyResources(this.clearImportedToolStripMenuItem, "clearImportedToolStripMenuItem");
            this.clearImportedToolStripMenuItem.Click += new System.EventHandler(this.clearImportedToolStripMenuItem_Click);
            // 
            // exportDataToolStripMenuItem
            // 
            this.exportDataToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lISToolStripMenuItem,
            this.saveCurvesToLASToolStripMenuItem,
            this.gDTToolStripMenuItem,
            this.excelToolStripMenuItem,
            this.bMPToolStripMenuItem,
            this.spectrsToTXTToolStripMenuItem});
            this.exportDataToolStripMenuItem.Name = "exportDataToolStripMenuItem";
            resources.ApplyResources(this.exportDataToolStripMenuItem, "exportDataToolStripMenuItem");
            // 
            // lISToolStripMenuItem
            // 
            this.lISToolStripMenuItem.Name = "lISToolStripMenuItem";
            resources.ApplyResources(this.lISToolStripMenuItem, "lISToolStripMenuItem");
            this.lISToolStripMenuItem.Click += new System.EventHandler(this.lISToolStripMenuItem_Click);
            // 
            // saveCurvesToLASToolStripMenuItem
            // 
            this.saveCurvesToLASToolStripMenuItem.Name = "saveCurvesToLASToolStripMenuItem";
            resources.ApplyResources(this.saveCurvesToLASToolStripMenuItem, "saveCurvesToLASToolStripMenuItem");
            this.saveCurvesToLASToolStripMenuItem.Click += new System.EventHandler(this.saveCurvesToLASToolStripMenuItem_Click);
            // 
            // gDTToolStripMenuItem
            // 
            this.gDTToolStripMenuItem.Name = "gDTToolStripMenuItem";
            resources.ApplyResources(this.gDTToolStripMenuItem, "gDTToolStripMenuItem");
            this.gDTToolStripMenuItem.Click += new System.EventHandler(this.gDTToolStripMenuItem_Click);
            // 
            // excelToolStripMenuItem
            // 
            this.excelToolStripMenuItem.Name = "excelToolStripMenuItem";
            resources.ApplyResources(this.excelToolStripMenuItem, "excelToolStripMenuItem");
            this.excelToolStripMenuItem.Click += new System.EventHandler(this.excelToolStripMenuItem_Click);
            // 
            // bMPToolStripMenuItem
            // 
            this.bMPToolStripMenuItem.Name = "bMPToolStripMenuItem";
            resources.ApplyResources(this.bMPToolStripMenuItem, "bMPToolStripMenuItem");
            this.bMPToolStripMenuItem.Click += new System.EventHandler(this.bMPToolStripMenuItem_Click);
            // 
            // spectrsToTXTToolStripMenuItem
            // 
            this.spectrsToTXTToolStripMenuItem.Name = "spectrsToTXTToolStripMenuItem";
            resources.ApplyResources(this.spectrsToTXTToolStripMenuItem, "spectrsToTXTToolStripMenuItem");
            this.spectrsToTXTToolStripMenuItem.Click += new System.EventHandler(this.spectrsToTXTToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            resources.ApplyResources(this.saveAsToolStripMenuItem, "saveAsToolStripMenuItem");
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // видToolStripMenuItem
            // 
            this.видToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.масштабToolStripMenuItem,
            this.обновитьToolStripMenuItem,
            this.viewIntervalInfoToolStripMenuItem,
            this.statisticToolStripMenuItem,
            this.сравнитьПоказанияToolStripMenuItem,
            this.оценкаКачестваToolStripMenuItem,
            this.viewRegistratorEventsToolStripMenuItem,
            this.toolStripSeparator2,
            this.verticalRulerToolStripMenuItem,
            this.horizontalRuleToolStripMenuItem,
            this.tableToolStripMenuItem,
            this.выборДорожекToolStripMenuItem,
            this.toolStripSeparator6,
            this.acousticWindowToolStripMenuItem,
            this.spectrumsWindowToolStripMenuItem,
            this.moveCursorToolStripMenuItem,
            this.toolStripSeparator8,
            this.shiftCurvesDepthToolStripMenuItem,
            this.расчетДопускаПерфоратораToolStripMenuItem});
            this.видToolStripMenuItem.Name = "видToolStripMenuItem";
            resources.ApplyResources(this.видToolStripMenuItem, "видToolStripMenuItem");
            // 
            // масштабToolStripMenuItem
            // 
            this.масштабToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Scale10_StripMenuItem,
            this.Scale20_StripMenuItem,
            this.Scale50_StripMenuItem,
            this.Scale100_StripMenuItem,
            this.Scale200_StripMenuItem,
            this.Scale500_StripMenuItem,
            this.Scale1000_StripMenuItem,
            this.Scale2000_StripMenuItem,
            this.Scale5000_StripMenuItem});
            this.масштабToolStripMenuItem.Name = "масштабToolStripMenuItem";
            resources.ApplyResources(this.масштабToolStripMenuItem, "масштабToolStripMenuItem");
            // 
            // Scale10_StripMenuItem
            // 
            this.Scale10_StripMenuItem.CheckOnClick = true;
            this.Scale10_StripMenuItem.Name = "Scale10_StripMenuItem";
            resources.ApplyResources(this.Scale10_StripMenuItem, "Scale10_StripMenuItem");
            this.Scale10_StripMenuItem.Tag = "10";
            this.Scale10_StripMenuItem.Click += new System.EventHandler(this.масштабToolStripMenuItem_Click);
            // 
            // Scale20_StripMenuItem
            // 
            this.Scale20_StripMenuItem.CheckOnClick = true;
            this.Scale20_StripMenuItem.Name = "Scale20_StripMenuItem";
            resources.ApplyResources(this.Scale20_StripMenuItem, "Scale20_StripMenuItem");
            this.Scale20_StripMenuItem.Tag = "20";
            this.Scale20_StripMenuItem.Click += new System.EventHandler(this.масштабToolStripMenuItem_Click);
            // 
            // Scale50_StripMenuItem
            // 
            this.Scale50_StripMenuItem.CheckOnClick = true;
            this.Scale50_StripMenuItem.Name = "Scale50_StripMenuItem";
            resources.ApplyResources(this.Scale50_StripMenuItem, "Scale50_StripMenuItem");
            this.Scale50_StripMenuItem.Tag = "50";
            this.Scale50_StripMenuItem.Click += new System.EventHandler(this.масштабToolStripMenuItem_Click);
            // 
            // Scale100_StripMenuItem
            // 
            this.Scale100_StripMenuItem.CheckOnClick = true;
            this.Scale100_StripMenuItem.Name = "Scale100_StripMenuItem";
            resources.ApplyResources(this.Scale100_StripMenuItem, "Scale100_StripMenuItem");
            this.Scale100_StripMenuItem.Tag = "100";
            this.Scale100_StripMenuItem.Click += new System.EventHandler(this.масштабToolStripMenuItem_Click);
            // 
            // Scale200_StripMenuItem
            // 
            this.Scale200_StripMenuItem.CheckOnClick = true;
            this.Scale200_StripMenuItem.Name = "Scale200_StripMenuItem";
            resources.ApplyResources(this.Scale200_StripMenuItem, "Scale200_StripMenuItem");
            this.Scale200_StripMenuItem.Tag = "200";
            this.Scale200_StripMenuItem.Click += new System.EventHandler(this.масштабToolStripMenuItem_Click);
            // 
            // Scale500_StripMenuItem
            // 
            this.Scale500_StripMenuItem.CheckOnClick = true;
            this.Scale500_StripMenuItem.Name = "Scale500_StripMenuItem";
            resources.ApplyResources(this.Scale500_StripMenuItem, "Scale500_StripMenuItem");
            this.Scale500_StripMenuItem.Tag = "500";
            this.Scale500_StripMenuItem.Click += new System.EventHandler(this.масштабToolStripMenuItem_Click);
            // 
            // Scale1000_StripMenuItem
            // 
            this.Scale1000_StripMenuItem.CheckOnClick = true;
            this.Scale1000_StripMenuItem.Name = "Scale1000_StripMenuItem";
            resources.ApplyResources(this.Scale1000_StripMenuItem, "Scale1000_StripMenuItem");
            this.Scale1000_StripMenuItem.Tag = "1000";
            this.Scale1000_StripMenuItem.Click += new System.EventHandler(this.масштабToolStripMenuItem_Click);
            // 
            // Scale2000_StripMenuItem
            // 
            this.Scale2000_StripMenuItem.CheckOnClick = true;
            this.Scale2000_StripMenuItem.Name = "Scale2000_StripMenuItem";
            resources.ApplyResources(this.Scale2000_StripMenuItem, "Scale2000_StripMenuItem");
            this.Scale2000_StripMenuItem.Tag = "2000";
            this.Scale2000_StripMenuItem.Click += new System.EventHandler(this.масштабToolStripMenuItem_Click);
            // 
            // Scale5000_StripMenuItem
            // 
            this.Scale5000_StripMenuItem.CheckOnClick = true;
            this.Scale5000_StripMenuItem.Name = "Scale5000_StripMenuItem";
            resources.ApplyResources(this.Scale5000_StripMenuItem, "Scale5000_StripMenuItem");
            this.Scale5000_StripMenuItem.Tag = "5000";
            this.Scale5000_StripMenuItem.Click += new System.EventHandler(this.масштабToolStripMenuItem_Click);
            // 
            // обновитьToolStripMenuItem
            // 
            this.обновитьToolStripMenuItem.Name = "обновитьToolStripMenuItem";
            resources.ApplyResources(this.обновитьToolStripMenuItem, "обновитьToolStripMenuItem");
            this.обновитьToolStripMenuItem.Click += new System.EventHandler(this.обновитьToolStripMenuItem_Click);
            // 
            // viewIntervalInfoToolStripMenuItem
            // 
            this.viewIntervalInfoToolStripMenuItem.Name = "viewIntervalInfoToolStripMenuItem";
            resources.ApplyResources(this.viewIntervalInfoToolStripMenuItem, "viewIntervalInfoToolStripMenuItem");
            this.viewIntervalInfoToolStripMenuItem.Click += new System.EventHandler(this.viewIntervalInfoToolStripMenuItem_Click);
            // 
            // statisticToolStripMenuItem
            // 
            this.statisticToolStripMenuItem.Name = "statisticToolStripMenuItem";
            resources.ApplyResources(this.statisticToolStripMenuItem, "statisticToolStripMenuItem");
            this.statisticToolStripMenuItem.Click += new System.EventHandler(this.statisticToolStripMenuItem_Click);
            // 
            // сравнитьПоказанияToolStripMenuItem
            // 
            this.сравнитьПоказанияToolStripMenuItem.Name = "сравнитьПоказанияToolStripMenuItem";
            resources.ApplyResources(this.сравнитьПоказанияToolStripMenuItem, "сравнитьПоказанияToolStripMenuItem");
            this.сравнитьПоказанияToolStripMenuItem.Click += new System.EventHandler(this.сравнитьПоказанияToolStripMenuItem_Click);
            // 
            // оценкаКачестваToolStripMenuItem
            // 
            this.оценкаКачестваToolStripMenuItem.Name = "оценкаКачестваToolStripMenuItem";
            resources.ApplyResources(this.оценкаКачестваToolStripMenuItem, "оценкаКачестваToolStripMenuItem");
            this.оценкаКачестваToolStripMenuItem.Click += new System.EventHandler(this.оценкаКачестваToolStripMenuItem_Click);
            // 
            // viewRegistratorEventsToolStripMenuItem
            // 
            this.viewRegistratorEventsToolStripMenuItem.Name = "viewRegistratorEventsToolStripMenuItem";
            resources.ApplyResources(this.viewRegistratorEventsToolStripMenuItem, "viewRegistratorEventsToolStripMenuItem");
            this.viewRegistratorEventsToolStripMenuItem.Click += new System.EventHandler(this.viewRegistratorEventsToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // verticalRulerToolStripMenuItem
            // 
            this.verticalRulerToolStripMenuItem.Checked = true;
            this.verticalRulerToolStripMenuItem.CheckOnClick = true;
            this.verticalRulerToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.verticalRulerToolStripMenuItem.Name = "verticalRulerToolStripMenuItem";
            resources.ApplyResources(this.verticalRulerToolStripMenuItem, "verticalRulerToolStripMenuItem");
            this.verticalRulerToolStripMenuItem.Click += new System.EventHandler(this.verticalRulerToolStripMenuItem_Click);
            // 
            // horizontalRuleToolStripMenuItem
            // 
            this.horizontalRuleToolStripMenuItem.Checked = true;
            this.horizontalRuleToolStripMenuItem.CheckOnClick = true;
            this.horizontalRuleToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.horizontalRuleToolStripMenuItem.Name = "horizontalRuleToolStripMenuItem";
            resources.ApplyResources(this.horizontalRuleToolStripMenuItem, "horizontalRuleToolStripMenuItem");
            this.horizontalRuleToolStripMenuItem.Click += new System.EventHandler(this.horizontalRuleToolStripMenuItem_Click);
            // 
            // tableToolStripMenuItem
            // 
            this.tableToolStripMenuItem.Checked = true;
            this.tableToolStripMenuItem.CheckOnClick = true;
            this.tableToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tableToolStripMenuItem.Name = "tableToolStripMenuItem";
            resources.ApplyResources(this.tableToolStripMenuItem, "tableToolStripMenuItem");
            this.tableToolStripMenuItem.Click += new System.EventHandler(this.tableToolStripMenuItem_Click);
            // 
            // выборДорожекToolStripMenuItem
            // 
            this.выборДорожекToolStripMenuItem.Name = "выборДорожекToolStripMenuItem";
            resources.ApplyResources(this.выборДорожекToolStripMenuItem, "выборДорожекToolStripMenuItem");
            this.выборДорожекToolStripMenuItem.Click += new System.EventHandler(this.выборДорожекToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // acousticWindowToolStripMenuItem
            // 
            this.acousticWindowToolStripMenuItem.Name = "acousticWindowToolStripMenuItem";
            resources.ApplyResources(this.acousticWindowToolStripMenuItem, "acousticWindowToolStripMenuItem");
            this.acousticWindowToolStripMenuItem.Click += new System.EventHandler(this.acousticWindowToolStripMenuItem_Click);
            // 
            // spectrumsWindowToolStripMenuItem
            // 
            this.spectrumsWindowToolStripMenuItem.Name = "spectrumsWindowToolStripMenuItem";
            resources.ApplyResources(this.spectrumsWindowToolStripMenuItem, "spectrumsWindowToolStripMenuItem");
            this.spectrumsWindowToolStripMenuItem.Click += new System.EventHandler(this.spectrumsWindowToolStripMenuItem_Click);
            // 
            // moveCursorToolStripMenuItem
            // 
            this.moveCursorToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.move_upToolStripMenuItem,
            this.move_downToolStripMenuItem,
            this.toolStripSeparator7,
            this.move_stopToolStripMenuItem});
            this.moveCursorToolStripMenuItem.Name = "moveCursorToolStripMenuItem";
            resources.ApplyResources(this.moveCursorToolStripMenuItem, "moveCursorToolStripMenuItem");
            // 
            // move_upToolStripMenuItem
            // 
            this.move_upToolStripMenuItem.Name = "move_upToolStripMenuItem";
            resources.ApplyResources(this.move_upToolStripMenuItem, "move_upToolStripMenuItem");
            this.move_upToolStripMenuItem.Click += new System.EventHandler(this.move_upToolStripMenuItem_Click);
            // 
            // move_downToolStripMenuItem
            // 
            this.move_downToolStripMenuItem.Name = "move_downToolStripMenuItem";
            resources.ApplyResources(this.move_downToolStripMenuItem, "move_downToolStripMenuItem");
            this.move_downToolStripMenuItem.Click += new System.EventHandler(this.move_downToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // move_stopToolStripMenuItem
            // 
            this.move_stopToolStripMenuItem.Name = "move_stopToolStripMenuItem";
            resources.ApplyResources(this.move_stopToolStripMenuItem, "move_stopToolStripMenuItem");
            this.move_stopToolStripMenuItem.Click += new System.EventHandler(this.move_stopToolStripMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // shiftCurvesDepthToolStripMenuItem
            // 
            this.shiftCurvesDepthToolStripMenuItem.Name = "shiftCurvesDepthToolStripMenuItem";
            resources.ApplyResources(this.shiftCurvesDepthToolStripMenuItem, "shiftCurvesDepthToolStripMenuItem");
            this.shiftCurvesDepthToolStripMenuItem.Click += new System.EventHandler(this.shiftCurvesDepthToolStripMenuItem_Click);
            // 
            // расчетДопускаПерфоратораToolStripMenuItem
            // 
            this.расчетДопускаПерфоратораToolStripMenuItem.Name = "расчетДопускаПерфоратораToolStripMenuItem";
            resources.ApplyResources(this.расчетДопускаПерфоратораToolStripMenuItem, "расчетДопускаПерфоратораToolStripMenuItem");
            this.расчетДопускаПерфоратораToolStripMenuItem.Click += new System.EventHandler(this.расчетДопускаПерфоратораToolStripMenuItem_Click);
            // 
            // MoveCursor_timer
            // 
            this.MoveCursor_timer.Interval = 250;
            this.MoveCursor_timer.Tick += new System.EventHandler(this.MoveCursor_timer_Tick);
            // 
            // graphPane
            // 
            planshColorSettings1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            planshColorSettings1.BackColorArgb = -1;
            planshColorSettings1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(1)))), ((int)(((byte)(1)))));
            planshColorSettings1.BorderColorArgb = -16711423;
            planshColorSettings1.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(129)))), ((int)(((byte)(127)))), ((int)(((byte)(129)))));
            planshColorSettings1.GridColorArgb = -8290431;
            planshColorSettings1.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(1)))), ((int)(((byte)(1)))));
            planshColorSettings1.TextColorArgb = -16711423;
            this.graphPane.ColorSettings = planshColorSettings1;
            this.graphPane.DepthPosition = 0;
            this.graphPane.DepthScrollBarEnabled = true;
            resources.ApplyResources(this.graphPane, "graphPane");
            this.graphPane.HRulerVisible = true;
            this.graphPane.Name = "graphPane";
            this.graphPane.Planshet = null;
            this.graphPane.RecordSession = null;
            this.graphPane.Registring = false;
            this.graphPane.Scrollig = 50;
            this.graphPane.TableVisible = true;
            unitConvert1.Resolution = 32;
            unitConvert1.Scale = 100;
            this.graphPane.UnitConvert = unitConvert1;
            this.graphPane.VRulerVisible = true;
            // 
            // IntervalViewerDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "IntervalViewerDlg";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.IntervalViewerDlg_FormClosing);
            this.toolStripContainer.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.BottomToolStripPanel.PerformLayout();
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Brideno.Registration.GraphPaneControl graphPane;
        private System.Windows.Forms.ToolStripContainer toolStripContainer;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem видToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem масштабToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem Scale10_StripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem Scale20_StripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem Scale50_StripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem Scale100_StripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem Scale200_StripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem Scale500_StripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem Scale1000_StripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem Scale2000_StripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem Scale5000_StripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem обновитьToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem verticalRulerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem horizontalRuleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tableToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lISToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveCurvesToLASToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem gDTToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem excelToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem recalculateCurvesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem viewIntervalInfoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem replacePlanshetToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem statisticToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem replaceToCurrentToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportPlanshetToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem importToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem intervalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lASToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clipboardGDTToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearImportedToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem оценкаКачестваToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem acousticWindowToolStripMenuItem;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel Cursor_toolStripStatusLabel;
        private System.Windows.Forms.ToolStripMenuItem moveCursorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem move_upToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem move_downToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem move_stopToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.Timer MoveCursor_timer;
        private System.Windows.Forms.ToolStripMenuItem viewRegistratorEventsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem spectrumsWindowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem сравнитьПоказанияToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bMPToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem shiftCurvesDepthToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem расчетДопускаПерфоратораToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem выборДорожекToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem planshetSettingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mMDepthCorrectionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem spectrsToTXTToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem updatePlanshetParamsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
    }
}
