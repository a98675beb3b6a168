using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Registration3
{
    public partial class Main_Form
    {
        /// <summary>
        /// The main window helper: the part of the WPF window's MainWindowHelper (BrineNor, which needs
        /// an instance Registration) that this form calls, through the static Registration.
        /// </summary>
        private static class MainForm
        {
            public static readonly FormWindowHelper MainWindowHelper = new FormWindowHelper();
        }

        internal class FormWindowHelper
        {
            public Brideno.IMainRegWindow MainRegWindow { get; set; }

            public void Init1()
            {
                // Raises process priority for data acquisition, then registers paths and creates the
                // working folders.
                System.Diagnostics.Process.GetCurrentProcess().PriorityClass = System.Diagnostics.ProcessPriorityClass.High;
                Brideno.Utils.SetExePathToRegistry();
                Brideno.RegPaths.CreateRegistrationPaths();

                Registration.NewDataAtDepth += Brideno.GeoCloudClient.CloudClient.Instance.OnData;
                Registration.DataCalcByTimer += Brideno.GeoCloudClient.CloudClient.Instance.OnData;
            }

            public async Task OnClosing()
            {
                await Brideno.Progress.ShowAsync(Brideno.StringExtentions.Loc("Stopping", "Остановка программы"), true, false);
                try
                {
                    // Closes the recorder first, then clears backup intervals; failures closing
                    // Talrezo are ignored so shutdown continues.
                    if (Brideno.Registrator.CurrentConnected)
                        await Brideno.Registrator.Current.Close(null);
                    Brideno.Utils.ClearBackUpIntervals();
                    try
                    {
                        if (Brideno.Registrators.Talrezo.TalrezoConnected)
                            Brideno.Registrators.Talrezo.CurrentTalrezo.Close();
                    }
                    catch
                    {
                    }
                }
                finally
                {
                    Brideno.Progress.Close();
                }
            }
        }

        /// <summary>
        /// The state machine of the async Load and Closing handlers (OnLoadAsync, OnClosingAsync):
        /// it awaits the handler's work once and ends.
        /// </summary>
        private partial struct AsyncHandlerState
        {
            public Main_Form Form;
            public Func<Task> Run;

            public void MoveNext()
            {
                try
                {
                    if (State != 0)
                    {
                        Awaiter = Run().GetAwaiter();
                        if (!Awaiter.IsCompleted)
                        {
                            State = 0;
                            MethodBuilder.AwaitUnsafeOnCompleted(ref Awaiter, ref this);
                            return;
                        }
                    }
                    Awaiter.GetResult();
                }
                catch (Exception ex)
                {
                    State = -2;
                    MethodBuilder.SetException(ex);
                    return;
                }
                State = -2;
                MethodBuilder.SetResult();
            }

            public void SetStateMachine(IAsyncStateMachine stateMachine) => MethodBuilder.SetStateMachine(stateMachine);
        }
    }
}
