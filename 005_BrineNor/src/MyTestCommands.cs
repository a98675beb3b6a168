/*
 * Defines one test command, RunTest1, created with input gestures from GetInputGesture for
 * Ctrl+Alt+T. Its class binding on MainReg3Window awaits FileUtils.PerformanceTestCalc. The static
 * constructor registers that binding the first time the class is used.
 */
using Brideno;
using Brideno.Registration;
using Brideno.WinForms;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace BrineNor
{
    public class MyTestCommands : CommandsBase
    {
        static int Counter = 0;
        public static RoutedCommand RunTest1 { get; set; } = new("RunTest1", typeof(MainReg3Window), GetInputGesture(Key.T, ModifierKeys.Control | ModifierKeys.Alt));

        static MyTestCommands()
        {
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(RunTest1, async(s,e) => { await ExecuteTest1(); }));
        }

        static async Task TestPluginProxy()
        {
            HttpClient httpClient = new HttpClient();
        }
        static async Task ExecuteTest1()
        {
            await FileUtils.PerformanceTestCalc();
        }
        private static void Registration_RawDataReceived(object sender, RawDataReceivedEventArgs e)
        {
            // Each event overwrites the stored value, so Counter holds the count from the latest
            // raw data received.
            Counter = e.RegData.Counter;
        }
    }
}
