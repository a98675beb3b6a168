using GarteDex.DeviceDrivers;
using GarteDex.DeviceDrivers.Data;
using GarteDex.DeviceDrivers.Engine.Json;
using Brideno.Registration;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Panel with command, period and value selection lists. All handlers and
    /// InitializeComponent have empty bodies, so the fields are never created and stay null.
    /// </summary>
    public class VAK2011Control : UserControl
    {
        #region Fields

        private IContainer components;
        private GroupBox cmdGroupBox;
        private GroupBox periodGroupBox;
        private GroupBox valueGroupBox;

        private ComboBox cmdComboBox;
        private ComboBox periodComboBox;
        private ComboBox valueComboBox;

        private FlowLayoutPanel buttonPanel;

        #endregion

        /// <summary>
        /// Конструктор
        /// </summary>
        public VAK2011Control()
        {
            // Nothing else runs here, so the control has no content beyond what
            // InitializeComponent builds.
            InitializeComponent();
        }

        #region Обработка событий

        /// <summary>
        /// Генерация таблицы окончена
        /// </summary>
        /// <param name="sender">Компонент, вызвавший событие</param>
        /// <param name="args">Аргументы события</param>
        private void ButtonPanel_OnTableReady(object sender, RegCmdEventArgs args)
        {
        }

        /// <summary>
        /// Обработка нажатия на кнопку
        /// </summary>
        /// <param name="sender">Компонент, вызвавший событие</param>
        /// <param name="args">Аргументы события</param>
        private void Button_Click(object sender, EventArgs args)
        {
        }
        #endregion

        #region Dispose

        /// <summary>
        /// The override disposes components when present and then calls base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Its body is empty, so nothing is created or added to the control. Any code that reaches
        /// a group box, combo box or the button panel will get null.
        /// </summary>
        private void InitializeComponent()
        {
        }
        #endregion
    }
}
