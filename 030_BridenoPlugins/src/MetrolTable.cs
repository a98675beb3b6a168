/*
 * Adds a Measure menu item that, while a registrator is connected, lets the user pick line curves
 * and opens a modeless window over a model of those curves. Connect and disconnect events refresh
 * the item's enabled state and close the window. Calculated channels with new data are forwarded
 * to the model. Model and ClbWindow are static, so all instances share them.
 */
using Brideno.Registration;
using BrineNor;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Brideno.Plugins
{
    public class MetrolTable : BasePlugin
    {
        PluginMenu Menu;

        static MetrolTableLorronoModel Model;
        static MetrolTableLorronoWindow ClbWindow;

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
        }

        public override PluginMenu[] GetPluginMenus()
        {
            var mnu = new PluginMenu { Caption = "Получение метрологической таблицы", Category = PluginMenuCategory.Measure };
            // The command evaluates CanOpenMetrolTable. RaiseCanExecuteChanged in the connection
            // handlers makes the menu recheck it.
            mnu.Command = new PluginCommand(async () => await OpenMetrolTableWindow(), CanOpenMetrolTable);
            Menu = mnu;
            return new[] { mnu };
        }

        // эта возможность работает только тогда, когда подключен каротажник
        bool CanOpenMetrolTable() => Registrator.CurrentConnected;

        public override void RegistratorDisconnected()
        {
            Menu?.Command?.RaiseCanExecuteChanged();
            ClbWindow?.Close();
        }

        public override void RegistratorConnected()
        {
            Menu?.Command?.RaiseCanExecuteChanged();
            ClbWindow?.Close();
        }

        async Task OpenMetrolTableWindow()
        {
            // Keeps a single window: a loaded one is brought forward, and a closed one reports
            // IsLoaded false, so a new window is created.
            if (ClbWindow?.IsLoaded == true)
            {
                ClbWindow.Activate();
                return;
            }

            var names = Planshet.LineCurves.Select((LineCurve ch) => ch.Name).ToList();
            // Cancelling or choosing nothing leaves the previous Model in place, and it keeps
            // receiving data.
            var items = await GlobalUI.UI.ItemsSelectionAsync(names, false, "Выберите кривые");
            if (items != null && items.Length > 0)
            {
                Model = new MetrolTableLorronoModel
                {
                    Planshet = this.Planshet,
                    PriborConfig = this.PriborConfig,
                    Curves = items.Select(c => c.ToString()).ToList()
                };
                ClbWindow = new MetrolTableLorronoWindow(Model);
                // Lets this WPF window receive keyboard input when hosted in a Windows Forms
                // application.
                System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(ClbWindow);
                ClbWindow.Show();
            }
        }

        /// <summary>
        /// Only frames with new raw data reach the model.
        /// </summary>
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (raw.HasNewData)
                Model?.ChannelsCalculated(data, raw);
        }
    }
}
