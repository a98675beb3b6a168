/*
 * A Windows Forms dialog with three tab pages, each holding its own AktorGekatControl, plus a
 * refresh Timer and an AktorGekatControler. The static ShowAktorGekatForm and the instance
 * ActivateTab both take an AktorGekatControler.Mode. The constructor builds the controls through
 * InitializeComponent. Handlers cover tab selection, form closing, timer ticks and the form's
 * Refresh event.
 */
using System;
using System.Windows.Forms;
using Brideno.Controls.Registrators;
using Brideno.Registrators;

namespace Brideno.Dialogs.Registrators
{
    public class AktorGekatForm : Form
    {
        private AktorGekatControler mControler;
        /// <summary>
        /// Static, so one reference is held for the whole AktorGekatForm type rather than one per
        /// form.
        /// </summary>
        private static AktorGekatForm mInstance;
        private System.ComponentModel.IContainer components;
        private TabControl tabControl;
        private TabPage tabPageTm;
        private TabPage tabPageAsup;
        private AktorGekatControl aktorGekatControl1;
        private AktorGekatControl aktorGekatControl2;
        private TabPage tabPageBm;
        private AktorGekatControl aktorGekatControl3;
        private Timer refreshTimer;

        public static void ShowAktorGekatForm(AktorGekatControler.Mode mode)
        {
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Конструктор
        /// </summary>
        public AktorGekatForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        public void ActivateTab(AktorGekatControler.Mode mode)
        {
        }

        /// <summary>
        /// Рeагирует на смену вкладки
        /// </summary>
        /// <param name="sender">Объект</param>
        /// <param name="e">Параметры</param>
        private void TabControl_Selected(object sender, TabControlEventArgs e)
        {
        }

        /// <summary>
        /// Отвечает на закрытие
        /// </summary>
        /// <param name="sender">Объект</param>
        /// <param name="e">Параметры</param>
        private void AktorGekatForm_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void RefreshTimer_Tick(object sender, EventArgs e)
        {
        }

        private void AktorGekatForm_Refresh(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
        }

        private void InitializeComponent()
        {
        }

        #endregion
    }
}
