/*
 * Abstract plugin base that keeps a list of curve descriptors and uses them to fill the channels
 * of the newest registered record. The constructor fills the list through InitCurves and sorts it
 * by Position. Activate creates the device panel (pvc), and ChannelsCalculated later reads and
 * updates it, so Activate has to run first. StartRegistring loads the driver library, and a failed
 * load clears IsChannlesFilled. On each data update, every channel of the last record is matched
 * to curves by Track and CurveName, then gets values from computed channels (looked up by
 * mnemonic) and from raw channels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GarteDex;
using Brideno.Registration.Curving;
using Brideno.Controls;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public abstract class DialogBase : BasePlugin
    {
        /// <summary>
        /// Builds a Curving instance and one DllLocExtender carrying four descriptors, all at
        /// position 0 and track 0, and hands the extender to AddPlugin. Two descriptors are on the
        /// "Баллы" channel and two are on the "Локатор муфт" channel.
        /// </summary>
        public static void FillPlt()
        {


            Curving c = new Curving();

            //Локатор спк
            DllLocExtender e = new DllLocExtender();
            e.Curves.Add(new DialogCurveInfo(
                0,    // Номер для кривой
                "Баллы",   // Имя канала
                "а",    // Имя кривой
                "balls",     // Ед. измерения
                "LLKStam",  // Её мнемоника
                0)); // Её трек

            e.Curves.Add(new DialogCurveInfo(
                0,    // Номер для кривой
                "Баллы",   // Имя канала
                "а1",    // Имя кривой
                "balls",     // Ед. измерения
                "LL1Stam",  // Её мнемоника
                0)); // Её трек

            e.Curves.Add(new DialogCurveInfo(
                0,    // Номер для кривой
                "Локатор муфт",   // Имя канала
                "nm",    // Имя кривой
                "c",     // Ед. измерения
                "NsqSet",  // Её мнемоника
                0)); // Её трек
            e.Curves.Add(new DialogCurveInfo(
                0,    // Номер для кривой
                "Локатор муфт",   // Имя канала
                "m",    // Имя кривой
                "c",     // Ед. измерения
                "Nsq",  // Её мнемоника
                0)); // Её трек


            c.AddPlugin(e);

        }//FillPlt 

        public DialogBase()
        {
            // The list is created before InitCurves runs, so overrides can add descriptors to it.
            this.Curves = new List<DialogCurveInfo>();

            try
            {
                this.InitCurves();
            }
            catch(Exception e)
            {
                // A failing InitCurves is only reported in a message box. Construction still
                // finishes, keeping whatever descriptors were added before the exception.
                MessageBox.Show(e.Message, "Brideno", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            //Сортируем
            this.Curves.Sort(
                delegate(DialogCurveInfo c1, DialogCurveInfo c2)
                {
                    // Sorts in ascending Position order, so positions 3 and 5 give -2 and 3 comes
                    // first. List.Sort is not stable, so descriptors with equal positions may end
                    // up in any order.
                    return c1.Position - c2.Position;
                }
                );
        }//Create

        protected abstract void InitCurves();

        public abstract string PltName { get; }
        public abstract string DevName { get; }
        public abstract string Driver { get; }

        /// <summary>
        /// Descriptors matched against channels by Track and CurveName in ChannelsCalculated.
        /// </summary>
        public List<DialogCurveInfo> Curves;

        private string dllPath;
        /// <summary>
        /// Starts false, so the first ChannelsCalculated call fills the channel headers once and
        /// then sets it to true. InitDll resets it to false when the library fails to load.
        /// </summary>
        private bool IsChannlesFilled;

        /// <summary>
        /// These virtual defaults return zero or an empty string unless a subclass overrides them.
        /// </summary>
        public virtual int KbCount { get { return 0; } }
        public virtual double Cicle { get { return 0; } }

        protected virtual string ChannlePrefix { get { return ""; } }
        protected virtual string DllPrefix { get { return ""; } }
        protected virtual string BitDriver { get { return ""; } }

        /// <summary>
        /// Hook that receives the library handle, called only when LoadLibrary returned a non-zero
        /// handle.
        /// </summary>
        protected virtual void LoadGetDataFunc(IntPtr lib) { }

        public virtual void InitDll()
        {
            // With the default empty DllPrefix, the path is just Driver.
            this.dllPath = this.DllPrefix + this.Driver;

            IntPtr lib = Kernel32.LoadLibrary(this.dllPath);

            if (lib != IntPtr.Zero)
            {
                this.LoadGetDataFunc(lib);
            }
            else
            {
                this.IsChannlesFilled = false;
            }
        }

        public override void StartRegistring()
        {
            this.InitDll();
        }

        /// <summary>
        /// The default implementation returns 1 without touching any of the pointers.
        /// </summary>
        protected virtual unsafe int GetData(ushort num, ushort tip, double* pDepthData, ushort* pDataAns, double* pResData, ushort* resCnt)
        {
            return 1;
        }

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            this.Argument = argument;

            this.plt = plt;

            this.Cfg = cfg;


            // The panel is created even without a planshet, because ChannelsCalculated sets
            // IsWorked on it regardless.
            this.pvc = (PriborInterface)new Brideno.Controls.Controls.PriborInterfaceCtrl(this.plt, this.Cfg);

            //Если в планшете
            if (this.plt != null)
            {
                this.plt.AddPrib(this.pvc);
            }


        }//Activate


       

        /// <summary>
        /// Only the last record of data and of raw is used. After the header pass, each channel's
        /// State is refreshed. Then every curve whose Track and CurveName match the channel sets
        /// its MName, and the value is copied from the computed channel with the same mnemonic (a
        /// float for point channels, a list for wave channels). Raw channels can then overwrite
        /// that value.
        /// </summary>
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            //Определяем по последней записи, идёт ли запись
            this.pvc.IsWorked = data.Last().Channels.Any(this.IsWriteInterval);

            //все каналы устройства (заимствующего Плагин) пустые

            if (!IsChannlesFilled)
            {
                foreach (ChanelInfo chInf in data.Last().Channels)
                {
                    this.FillChannel(chInf);

                    chInf.State = data.GetRegChannelState(chInf.RTName);
                };//foreach chInfo
                this.IsChannlesFilled = true;
            }//Заполнили заколовки каналов

            //Заполняет каналы данными
            foreach (ChanelInfo chInf in data.Last().Channels)
            {
                //Обновляем состояние
                chInf.State = data.GetRegChannelState(chInf.RTName);

                //Ищем каждый канал с таким номером (не пустой)
                IEnumerable<DialogCurveInfo> cgg = this.Curves.Where((DialogCurveInfo c) => { return c.Track == chInf.Track && c.CurveName == chInf.CName; });

                foreach (DialogCurveInfo cg in cgg)
                {
                    chInf.MName = cg.Mnemonic;

                    ChanelInfo cba = data.GetDefineChannelByMnemonic(cg.Mnemonic);

                    if (cba != null)
                    {
                        if (chInf is PointChannelInfo)
                        {
                            (chInf as PointChannelInfo).Value = (float)cba.Value;
                        }
                        if (chInf is WaveChannelInfo)
                        {
                            (chInf as WaveChannelInfo).Value = cba.Wave.ToList<float>();
                        }
                    }//все вычисл

                    //raw
                    ChanelInfo chanelInRawOrNull = raw.Last().Channels.GetChannelByName(cg.Mnemonic);

                    // A raw "CCL" wave is copied into a double array of length PointCount, where
                    // CopyTo throws if the raw wave is longer. calcKfDrobKts1 and calcHfDrobKts2
                    // then yield an offset vv, and each sample becomes 125*((x - vv) - 2.5). For
                    // example, x = 3 and vv = 0.5 give 0.
                    if ((chanelInRawOrNull != null) && (chanelInRawOrNull.CName == "CCL"))
                    {
                        if (chInf is WaveChannelInfo)
                        {
                            double[] dummyData2 = new double[raw.Last().PointCount];
                            (chanelInRawOrNull as WaveChannelInfo).Value.Select(x => (double)x).ToArray().CopyTo(dummyData2, 0);

                            int sKts = GarteDex.Main.calcKfDrobKts1(dummyData2, dummyData2.Length);
                            double vv = GarteDex.Main.calcHfDrobKts2(sKts);

                            for (int i = 0; i < dummyData2.Length; i++)
                                (chInf as WaveChannelInfo).Wave[i] = (float)(125 * ((dummyData2[i] - vv) - 2.5));
                        }//CCLMetric
                    }//CCLMetric canal

                    //Если исходные данные существуют
                    if ((chanelInRawOrNull != null) && (chInf is PointChannelInfo))
                    {
                        //Первое значение раздели на второе
                        switch (chanelInRawOrNull.CName)
                        {
                            // "nm" copies the raw value unchanged.
                            case "nm":
                                //nm
                                (chInf as PointChannelInfo).Value =
                                    (float)(chanelInRawOrNull as PointChannelInfo).Value;
                                break;
                            // "m" stores the reciprocal only for positive values, so 4 gives 0.25,
                            // while zero or a negative value gives 0 and avoids dividing by zero.
                            case "m":
                                //m
                                (chInf as PointChannelInfo).Value =
                                    ((float)(chanelInRawOrNull as PointChannelInfo).Value > 0) ? (1.0f/(float)(chanelInRawOrNull as PointChannelInfo).Value) : 0;
                                break;
                            default:
                                break;
                        }
                        


                    }//исходные данные 1

                }//foreach track & name
                
            }//Заполняет каналы данными
        }//ChannelsCalculated

        /// <summary>
        /// Predicate for pvc.IsWorked: a channel counts only when its IsWriteInterval is positive
        /// and both name comparisons hold.
        /// </summary>
        private bool IsWriteInterval(ChanelInfo d)
        {
            DialogBase p = this;

            String pname = p.PltName;
            String dname = p.DevName;

            return d.IsWriteInterval > 0 && pname == p.PltName && dname == p.DevName;
        }//IsWriteInterval

    }//DialogBase
}
