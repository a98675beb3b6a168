/*
 * Simulates a Vulkan registrator with no hardware. The nested model answers the same overrides as
 * a real device, but its USB transfers do nothing and its data comes from fixed, generated or
 * injected arrays. Each GetDataB call sleeps, then fills channel B either with a frame supplied
 * through SetImmData or with a fading sine plus noise, and then advances a simulated depth. The
 * depth step turns elapsed time and configured speed into travel and raises marker events by
 * distance or on the clock. On a marker it shifts the depth correction so the position snaps to
 * the nearest marker spacing. The outer registrator creates the model in GetVulkan3Base and
 * forwards injected data to it.
 */
using System;
using System.Threading.Tasks;

namespace Brideno.Registrators
{
    public class VulcanTrainRegistrator : VulcanRegistrator
    {
        /// <summary>
        /// The data path and the depth path share state here: vgCounter is stamped into channel B,
        /// and CurrentDepth is both the output of process_depth and what the Set... overrides edit.
        /// </summary>
        public class Vulkan3TrainModel : Vulkan3Base
        {
            protected float u;
            protected float i;
            protected int rele;
            protected int vgCounter;
            protected float[] gain;
            protected float[] porog;
            protected ushort param;
            protected int numCh;
            protected ushort cData;

            protected int releCheck;

            /// <summary>
            /// Injected channel-B frame. It is null until SetImmData is called, and GetDataB uses
            /// it only when the caller's buffer has the same length.
            /// </summary>
            private ushort[] ImmData;
            public override void SetImmSpeed(int speed)
            {

            }

            public override void GetUI_ADC(ref short u, ref short i)
            {
                throw new NotImplementedException();
            }

            public override void Init_ui()
            {
                VER = 112;
                PowerSuplyType = VulkanPowerSuplyType.V7;
            }

            public override short[] GetCalVal()
            {
                // Calibration is fixed at four zeros.
                return new short[] { 0, 0, 0, 0 };
            }
            #region Connection
            /// <summary>
            /// No hardware is involved: writes are discarded and reads return a zero-filled buffer
            /// of the requested length.
            /// </summary>
            protected override void Bulk_out(int pipe, byte[] buf)
            {

            }
            protected override byte[] Bulk_in(int pipe, int len)
            {
                return new byte[len];
            }

            /// <summary>
            /// smInSk becomes CurrentDepth.cm_in_sk, the factor the depth code uses to turn step
            /// counts into centimetres. The marker window and spacing are fixed at 50 and 1000, and
            /// the other counters start at zero.
            /// </summary>
            public Vulkan3TrainModel(float smInSk)
            {
                Connected = false;
                CurrentDepth = default(DepthStruct);
                CurrentDepth.cm_in_sk = smInSk;
                CurrentDepth.mm_win = 50;      //Ширина бленкера ММ   0.5 м.
                CurrentDepth.cm_between_mm = 1000; //Интервал расположения ММ 10 м
                CurrentMode = VulkanMode.Standard;
                // NumChA is 16 to match the fixed frame that GetDataA copies. NumChB 2040 is the
                // channel-B length until SetImmData replaces it.
                NumChA = 16;
                NumChB = 2040;

                u = 0;
                i = 0;
                rele = 0;
                vgCounter = 0;
                porog = new float[6];
                gain = new float[4];

                param = 0;
                numCh = 0;
                // cData starts at 5, and GetDataA counts it down to zero and holds it there.
                cData = 5;

                releCheck = 0;

                CurrentDepth.mode = 1;
                VER = 112;
                PowerSuplyType = VulkanPowerSuplyType.V7;

            }

            /// <summary>
            /// Setting NumChB to the frame length lets callers size channel-B buffers to match,
            /// which is the condition GetDataB checks. The array reference is stored, so later
            /// changes the caller makes to it show up in the output.
            /// </summary>
            public void SetImmData(ushort[] data)
            {
                NumChB = data.Length;
                ImmData = data;
            }
            public override void CloseV3()
            {
                Connected = false;
            }

            public override int GetAccVgCounter()
            {

                throw new NotImplementedException("GetAccVgCounter");

            }

            //Полное чтение DPS

            public override void GetDataA(ushort[] data)
            {
                // Copies a fixed ramp of 16 values from 1000 to 15000, plus a last value between
                // 16000 and 16999. data must hold at least NumChA (16) entries.
                Array.Copy(new ushort[] { 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 11000, 12000, 13000, 14000, 15000, (ushort)(16000 +  rand.Next(1000)) }, data, NumChA);
                if (cData > 0)
                    cData--;

            }
            private Random rand = new Random();
            /// <summary>
            /// Нужная форма исходящего сигнала
            /// </summary>
            private ushort[] Pattern = new ushort[] { 10, 0, 50 };

            private int DataInterval = 500;

            //Полное чтение DPS
            public override void GetDataB(ushort[] data, ref bool newData)
            {
                // Blocks the calling thread for DataInterval (500 ms) on every call, which paces
                // the simulated data rate.
                System.Threading.Thread.Sleep(DataInterval);
                // An injected frame takes priority. In this branch vgCounter runs 0..10 and then
                // wraps to 0, and no depth processing happens.
                if (ImmData != null && data.Length == ImmData.Length)
                {
                    ImmData.CopyTo(data, 0);
                    newData = true;
                    vgCounter++;
                    if (vgCounter > 10)
                        vgCounter = 0;
                    return;
                }


                for (int i = 0; i < data.Length; i++)
                {
                    // The sine advances 6 degrees per sample (2π/180·3 rad), so one period spans
                    // 60 samples, and its amplitude is 1000·(gain[1]+1). With gain[1]=0, sample 15
                    // gives sin 90° · 1000 = 1000.
                    double val = Math.Sin(2 * Math.PI / 180 * i * 3) * 10000 * (gain[1] + 1) * 10000 / 100000;

                    // The divisor grows from 1 at the first sample to almost 3 at the last, so the
                    // wave fades along the frame. For 2040 samples, sample 1020 is divided by
                    // exactly 2.
                    double depth = (double)(i * 2 + data.Length) / data.Length;
                    // Values at or above 8191 are set to 8192, and values below -8191 are set to
                    // -8191.
                    if (val >= 8191)
                    {
                        val = 8192;

                    }
                    if (val < -8191)
                    {
                        val = -8191;
                    }
                    data[i] = (ushort)(val / depth);
                }
                vgCounter++;

                // The imitator receives the frame before the noise and header values below are
                // written into it.
                KaskadIdImitatorTrain.SetIdData(data);
                newData = true;




                Int32 cm = (int)(this.CurrentSk);
                Int32 curNabegCM = (int)this.CurrentNabegSK;

                // Adds 0 to 99 counts of random noise to every sample.
                for (int i = 0; i < data.Length; i++)
                    data[i] = (ushort)(data[i] + (ushort)rand.Next(100));

                //Vulkan 4
                data[0] = (ushort)(vgCounter / 10);
                // Together with data[0] = vgCounter/10 above, slots 1, 2 and 9 get fixed values,
                // so data needs at least 10 entries.
                data[9] = 0;
                data[1] = 100;
                data[2] = 100;

                // Depth advances once per generated frame, so it moves only as often as GetDataB
                // is called.
                ProcDepthImitator();
            }
            #endregion

            #region Depth
            /// <summary>
            /// CurrentSk is the simulated travel. CurrentNabegSK adds the accumulated Nabeg drift
            /// to it and is the value fed to process_depth.
            /// </summary>
            private decimal CurrentSk = 0;
            private decimal CurrentNabegSK = 0;
            private decimal Nabeg = 0M;

            private ushort in_win = 0; //Икок интервала бленкера ММ (то есть мы сейчас над ММ)
            private ushort wait_mm = 0; //Икок ожидания ММ внутри блинкера, чтобы глюки записались, когда мы вошли внутрь бленкера

            /// <summary>
            /// A depth requested through SetNewDepth with now=false waits here until the next
            /// marker event.
            /// </summary>
            private bool f_set_new_depth = false;
            private int f_new_depth = 0;

            /// <summary>
            /// Holds CurrentSk at the last distance-based marker. It is also reset whenever a depth
            /// is set, so markers count from the new position.
            /// </summary>
            decimal LastDepthSetMM = 0M;

            private void ProcDepthImitator()
            {
                //Обработка по таймеру


                bool mmNow = false;
                // Speed is read from shared configuration on each call, so a change applies from
                // the next frame.
                decimal VT = Reg3Config.Instance.V3TrainImmSpeed;

                // DepthMinus reverses the direction of travel and Off stops it.
                switch (this.CurrentDepth.Mode)
                {
                    case (int)ImmMode.DepthPlus:
                        break;
                    case (int)ImmMode.DepthMinus:
                        VT = -VT;
                        break;
                    case (int)ImmMode.Off:
                        VT = 0;
                        break;

                }
                //1об/с 1 об - 6 зубов - 6000 см. 6000 см / с = 216 км/ч Vt дают точки в СН 
                decimal deltaTime = (decimal)pk.Finish();
                // deltaTime is the PerfCounter reading since the last pk.Start below. With VT=36
                // and deltaTime=1, moveSpeed is 1, so CurrentSk grows by cm_in_sk and Nabeg by
                // V3TrainNabeg/1000.
                if (deltaTime > 0)
                {
                    decimal moveSpeed = VT / 36 * deltaTime;
                    this.CurrentSk = CurrentSk + (decimal)CurrentDepth.cm_in_sk * moveSpeed;
                    decimal deltaNabeg = Reg3Config.Instance.V3TrainNabeg * moveSpeed / 1000;
                    Nabeg += deltaNabeg;
                    CurrentNabegSK = CurrentSk + Nabeg;
                }
                // Restarting here makes the next deltaTime measure from this call onward.
                pk.Start();

                // A distance marker fires once CurrentSk has moved more than 1000 from the last
                // one, in either direction.
                if (Reg3Config.Instance.V3TrainEnableMM && (Math.Abs(CurrentSk - LastDepthSetMM) > 1000))
                {
                    mmNow = true;
                    LastDepthSetMM = CurrentSk;
                }
                if (Reg3Config.Instance.V3TrainEnableMM)
                {
                    // Extra markers: Second % 53 is zero at seconds 0 and 53 of each minute. The
                    // 10-second gap keeps this from firing more than once within that second.
                    if (DateTime.Now.Second % 53 == 0)
                    {
                        if ((DateTime.Now - LastFalseMMTime).TotalSeconds > 10)
                        {
                            mmNow = true;
                            LastFalseMMTime = DateTime.Now;
                        }
                    }
                }

                // process_depth gets the truncated, drift-adjusted count rather than CurrentSk.
                process_depth(ref this.CurrentDepth, (int)CurrentNabegSK, mmNow);
            }
            private DateTime LastFalseMMTime = DateTime.Now;
            private PerfCounter pk = new PerfCounter();
            /// <summary>
            /// Converts a step count into centimetres and tracks whether that position lies within
            /// mm_win of a marker position spaced cm_between_mm apart. On a marker event it shifts
            /// ddiff so the position snaps to that marker.
            /// </summary>
            private void process_depth(ref DepthStruct depth, int sk, bool mmNow)
            {
                //Интервал ММ+-0.25м=50 см


                int d_dist = 0;
                int mm_f = 0;
                int sign = 0;

                // depth.cm is sk times cm_in_sk, truncated to int.
                depth.cm = (int)(sk * depth.cm_in_sk);


                // The % operator keeps the sign of the dividend, so d_dist lies strictly between
                // -cm_between_mm and cm_between_mm. That is why the checks below test both d_dist
                // and d_dist shifted by one spacing.
                d_dist = (depth.cm + depth.ddiff - depth.depth0) % depth.cm_between_mm;

                // Just past a marker position. With spacing 1000 and window 50, d_dist 20, or -980
                // which becomes 20, gives sign -1, so the correction subtracts 20.
                if ((d_dist >= 0 && d_dist <= depth.mm_win) || (((d_dist + depth.cm_between_mm) >= 0) && ((d_dist + depth.cm_between_mm) <= depth.mm_win)))
                {
                    if (in_win == 0)//Входим в блинкер
                    {
                        // wait_mm is armed only on entry to the window, so at most one marker
                        // correction is made per pass through it.
                        wait_mm = 16384;
                    }
                    in_win = 32768;

                    if ((d_dist + depth.cm_between_mm) >= 0 && (d_dist + depth.cm_between_mm) <= depth.mm_win)
                    {
                        d_dist = depth.cm_between_mm + d_dist;
                    }
                    sign = -1;
                }
                else
                {
                    // Just before a marker position. d_dist -30 keeps sign -1 and the correction
                    // adds 30; d_dist 970 becomes 1000 - 970 = 30 with sign 1, so the correction
                    // also adds 30.
                    if (((d_dist <= 0) && (d_dist >= -depth.mm_win)) || ((d_dist - depth.cm_between_mm) <= 0 && ((d_dist - depth.cm_between_mm) >= -depth.mm_win)))
                    {
                        if (in_win == 0)//Входим в блинкер
                        {
                            wait_mm = 16384;
                        }
                        in_win = 32768;
                        if (d_dist <= 0 && d_dist >= -depth.mm_win)
                        {
                            sign = -1;
                        }

                        if ((d_dist - depth.cm_between_mm) <= 0 && (d_dist - depth.cm_between_mm) >= -depth.mm_win)
                        {
                            d_dist = depth.cm_between_mm - d_dist;
                            sign = 1;
                        }
                    }
                    else
                    {
                        // Leaving the window clears in_win but leaves wait_mm as it was.
                        in_win = 0;
                    }
                }


                if (mmNow)
                {
                    // The correction needs both flags, and afterwards wait_mm is 0, so further
                    // markers in the same window only set the 1 flag. Example: cm 970 with ddiff 0
                    // gives ddiff 30, so cm + ddiff - depth0 is 1000, a whole spacing.
                    if ((in_win != 0) && (wait_mm != 0))
                    {
                        depth.ddiff = depth.ddiff + (sign * d_dist);
                        wait_mm = 0;
                        mm_f = 8192;
                    }
                    //Запрошена уставка глубины
                    if (f_set_new_depth)
                    {
                        // Applies a deferred depth: with f_new_depth 5000 and cm_in_sk 10, both
                        // counters become 500. depth0 moves to the new depth, and ddiff and the
                        // window state are cleared, discarding any correction just made above.
                        // Nabeg is not reset, so drift keeps accumulating on top of the new count.
                        this.CurrentSk = this.CurrentNabegSK = f_new_depth / (decimal)CurrentDepth.cm_in_sk;

                        depth.depth0 = f_new_depth;
                        wait_mm = 0;
                        in_win = 0;
                        depth.ddiff = 0;
                        f_set_new_depth = false;
                        LastDepthSetMM = CurrentSk;
                    }
                }
                // depth.mm packs flags: 1 for a marker event this call, 32768 inside the window,
                // 16384 waiting for a marker, and 8192 for a correction applied this call.
                depth.mm = (mmNow ? 1 : 0) | in_win | wait_mm | mm_f;
            }
            #endregion

            public override DepthStruct GetDepthStruct()
            {
                return CurrentDepth;
            }

            public override int GetNumCh()
            {
                return numCh;
            }

            public override int GetRele(ref int r)
            {
                r = rele;
                return 0;
            }

            public override void GetUI(ref short u, ref short i)
            {
                u = (short)this.u;
                i = (short)this.i;
            }

            public override int GetVgCounter()
            {
                return vgCounter;
            }

            public override VulkanMode GetVgmode()
            {
                return CurrentMode;
            }

            public override async Task LoadDriver(string a_bit, string b_bit, short prm)
            {
                // Only posts a notification; no driver is loaded.
                SendTextMessage("loading " + a_bit, "VUlcan Train", NotifyIconType.Info);
                await Task.FromResult(0);
            }

            public override async Task OpenV3(string a_bit, string b_bit, short prm, float[] porog, float[] gain, int rele)
            {
                // Ignores its arguments. It shows a progress dialog advanced in 10 blocking steps
                // of 10 ms, then marks the model connected.
                Init_ui();
                await Progress.ShowAsync("Подключение к Вулкану", false, false);
                for (int i = 0; i < 10; i++)
                {
                    System.Threading.Thread.Sleep(10);
                    Progress.SetValue(i, 10);
                }
                await Progress.CloseAsync();
                Connected = true;
            }

            public override bool Send_CommandB(byte req, short val, short ind, byte[] buf)
            {
                // Reports success without sending anything.
                return true;
            }

            public override void SetDepthMode(int depth_mode)
            {
                CurrentDepth.mode = depth_mode;
            }

            public override void SetDepthReverse(int reverse)
            {
                CurrentDepth.reverse = reverse;
            }

            public override void SetDepthStruct(DepthStruct d)
            {
                CurrentDepth = d;
            }

            public override void SetGain(int n, float gain)
            {
                // n is 1-based and must be 1..4. gain[1] (n = 2) scales the sine amplitude in
                // GetDataB.
                this.gain[n - 1] = gain;
            }
            /// <summary>
            /// With now=true the counters jump at once. saveMMState=true keeps depth0 and the
            /// window flags so marker tracking continues from the old reference, while ddiff is
            /// cleared either way. With now=false the request is stored for process_depth to apply
            /// at the next marker event, and a later call overwrites an earlier one.
            /// </summary>
            public override void SetNewDepth(int new_depth, bool now, bool saveMMState)
            {

                if (now)
                {
                    this.CurrentNabegSK = this.CurrentSk = new_depth / (decimal)CurrentDepth.cm_in_sk;
                    this.LastDepthSetMM = CurrentSk;
                    if (saveMMState == false)
                    {
                        CurrentDepth.depth0 = new_depth;
                        in_win = wait_mm = 0;
                    }
                    CurrentDepth.ddiff = 0;
                }
                else
                {
                    f_set_new_depth = true;
                    f_new_depth = new_depth;
                }
            }

            public override void SetParam(ushort param)
            {
                this.param = param;
            }

            public override void SetPorog(int n, float val)
            {
                // n is 1-based and must be 1..6.
                porog[n - 1] = val;
            }

            public override void SetRele(int rele)
            {
                this.rele = rele;
            }

            public override void SetRele2(int rele)
            {

            }

            public override int SetReleCheck(int rele)
            {
                // Returns 1 whatever rele is.
                return 1;
            }

            public override void SetReleUI(int rele, short u0, short i0)
            {
            }

            /// <summary>
            /// Current is stored multiplied by 4, so SetUI(12.7f, 2.5f) makes GetUI return u 12 and
            /// i 10 after truncation to short.
            /// </summary>
            public override void SetUI(float u, float i)
            {
                SendTextMessage($"U {u} I {i}", "VUlcan Train", NotifyIconType.Info);
                this.u = u;
                this.i = i * 4;
            }

            public override void SetVgMode(VulkanMode vgMode)
            {

            }
        }
        /// <summary>
        /// Created by GetVulkan3Base; SetImmData below throws NullReferenceException if it is
        /// called before that.
        /// </summary>
        private Vulkan3TrainModel TrainModel;
        public void SetImmData(ushort[] data)
        {
            TrainModel.SetImmData(data);
        }
        public override string GetSN()
        {
            // The serial number is a fixed string.
            return "122";
        }

        protected override Vulkan3Base GetVulkan3Base(VulkanMode mode)
        {
            // Every call builds a new model, replacing the one SetImmData forwards to. 100 /
            // SkIn1M is passed as the cm_in_sk factor; for example, SkIn1M 10 gives 10.
            TrainModel = new Vulkan3TrainModel((float)(100 / SkIn1M));
            return TrainModel;
        }
    }
}
