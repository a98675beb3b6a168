using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Registration3
{
    public partial class Main_Form
    {
        /// <summary>
        /// The main window helper the form shares with the WPF window.
        /// </summary>
        private static class MainForm
        {
            public static global::Registration3.MainWindowHelper MainWindowHelper => global::Registration3.MainWindowHelper.Instaince;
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
