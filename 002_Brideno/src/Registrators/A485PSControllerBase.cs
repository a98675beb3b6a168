/*
 * Controls a power supply over the shared A485 exchange: a timer polls it for measurements while
 * connected, and SetUI sends voltage and current setpoints. All bus traffic runs on pool threads
 * inside a lock on CommonA485Exchange.Mutex, which other code sharing the exchange also takes. A
 * failed read clears Connected, and TryConnect sets it again only after a frame has been read.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Brideno.Registrators
{
    public abstract class A485PSControllerBase : PSUController
    {


        protected AktorGekatControler485 A485;
        protected abstract AktorGekatControler485 CreateA485();

        public override string Description => Loc("A485", "Управление по A485");        

        public override bool TryConnectOnTimer => true;

        protected A485PSControllerBase(int freq) : base()
        {

            Freq = freq;            
            // This is a virtual call from the constructor, so overrides may use Freq, set just
            // above, but not fields that derived constructors assign later.
            A485 = CreateA485();            
            StartTimer();
        }



        /// <summary>
        /// A null frame means ReadFrame hit a timeout or another error. It marks the controller
        /// disconnected, and later ticks skip reading.
        /// </summary>
        protected override async Task OnTimerTick()
        {
            if (Connected)
            {
                var frame = await ReadFrame();

                if (frame != null)
                {
                    CurrentU = frame.CurrrentU;
                    CurrentI = frame.CurrrentI;
                    StabMode = frame.CurStabMode;
                    Stabilazing = frame.Stabilizing;
                    DataUpdated?.Invoke();

                }
                else
                {
                    Connected = false;
                }

            }

        }

        public override async Task TryConnect()
        {
            if (!CommonA485Exchange.Connected)
            {

                await CommonA485Exchange.ConnectAsync();

            }
            var frame = await ReadFrame();

            if (frame != null)
            {

                Connected = true;
            }
            else
            {

                Connected = false;
            }
        }



        private async Task<AktorGekatDataFrame> ReadFrame()
        {
            AktorGekatDataFrame frame = null;
            await Task.Run(() =>
            {
                lock (CommonA485Exchange.Mutex)
                {

                    try
                    {
                        frame = A485.ReadFrame();
                    }
                    catch (System.TimeoutException)
                    {
                    }
                    catch
                    {
                    }


                }

            });

            return frame;
        }


        /// <summary>
        /// Setpoints are truncated to int, so 219.7 V is sent as 219. The fixed 8-byte reply is
        /// read and discarded. Callers must already hold CommonA485Exchange.Mutex.
        /// </summary>
        protected virtual void SendUiTo485(decimal u, decimal i)
        {
            var cmd = A485.GetWriteCmdBytes((int)u, (int)i);
            Thread.Sleep(50);

            CommonA485Exchange.Write(cmd);
            Thread.Sleep(100);
            CommonA485Exchange.ReadBytes(8);
            Thread.Sleep(50);
        }

        public override async Task SetUI(decimal u, decimal i)
        {
            try
            {
                await Task.Run(() =>
                {
                    lock (CommonA485Exchange.Mutex)
                    {
                        SendUiTo485(u, i);
                    }
                });

                // Only nonzero voltages are saved: Freq above 50 goes to SaveAktorState, Freq 0
                // goes to SaveDCState, and Freq 50 is not saved. All exceptions are swallowed.
                if (u > 0)
                {
                    if (Freq > 50)
                    {
                        SaveAktorState((int)u, (int)i);
                    }
                    if (Freq == 0)
                    {
                        SaveDCState((int)u, (int)i);
                    }
                }
            }
            catch
            {
            }
        }
    }
}
