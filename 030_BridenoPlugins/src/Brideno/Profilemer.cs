using System;
using System.Windows.Forms;

using Brideno.Registration;
using Brideno.Plugins;
using Brideno.Plugins.Prof;

namespace Brideno
{
    /// <summary>
    /// Профиль-измер
    /// </summary>
    public class Profilemer : BasePlugin
    {
        /// <summary>
        /// Тип прибора, по которому определяется статус
        /// </summary>
        public enum ProcessorType
        {
            None = 0,
            GF40 = 1,
            SKPU4 = 2,
            GFK73 = 3
        }

        /// <summary>
        /// The ellipse plugin gets the same activation, curve and channel calls as this plugin, so
        /// its view stays in step.
        /// </summary>
        EllipsePlugin _eliips=new EllipsePlugin();
        static ProfForm _form;


        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            _eliips.Activate(argument, plt, cfg);
            base.Activate(argument, plt, cfg);

        }
        /// <summary>
        /// Метод работает в интервале
        /// </summary>
        public override bool WorkInInterval => true;
        /// <summary>
        /// Тип прибора для определения статуса
        /// </summary>
        ProcessorType _processor;
        PrifilemerStatus _status=new PrifilemerStatus();
       
        int _count = 24;

        /// <summary>
        /// Количество каналов с данными канала, которые будут отрисованы, (начиная с Name)
        /// </summary>
        public int Count { get { return _count; } set { _count = value; } }
        /// <summary>
        /// Имя профиля, например RAD
        /// </summary>
        public string RadName { get; set; } = "RAD";


        public override void StartRegistring()
        {
            // Settings are "key=value" pairs split by ';'. Keys are case-insensitive, and pairs
            // without exactly one '=' are skipped.
            var txt = Argument.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var r in txt)
            {
                var args = r.Split(new char[] { '=' });
                if (args.Length != 2) continue;
                var left = args[0].ToLower().Trim();
                var right= args[1].Trim();
                if (left == "count")
                {
                    // A count that fails to parse sets _count to 0, so no channels are drawn.
                    int.TryParse(right, out _count);
                }
                if (left == "name")
                {
                    RadName = right;
                }
                if(left=="processor")
                {
                    try
                    {
                        // Processor names are matched ignoring case. An unknown name is swallowed
                        // and the previous type is kept.
                        _processor = (ProcessorType)Enum.Parse(typeof(ProcessorType), right, true);

                    }
                    catch
                    {

                    }
                }
               }

            // The form is static, so a window left by any instance is closed before a new one is
            // shown.
            if (_form != null)
                _form.Close();
            _form = new ProfForm();
            _form.Text=Utils.Loc("TEXT_PROFFORM", "Профиль", null) + Planshet.Name;
            
            _form.Show();

            // Type None keeps the current status object, which on first start is the base class
            // returning an empty status line.
            switch (_processor)
            {
                case ProcessorType.SKPU4:
                    _status = new SKPU4Status();
                    break;
                case ProcessorType.GF40:
                    _status = new GF40Status();
                    break;
                case ProcessorType.GFK73:
                    _status = new GFK73Status();
                    break;
            }

            base.StartRegistring();

        }
        public override void StopRegistring()
        {
            base.StopRegistring();
            if (_form != null)
            {
                if (!_form.IsDisposed)
                    _form.DoRealClose();
            }
        }
        public override void RedrawFromInterval(RecSession s, long depth)
        {

            base.RedrawFromInterval(s, depth);

            var start = 0L;
            for (int i = 0; i < Count; i++)
            {
                // Channels are named from 1, e.g. RadName "RAD" with Count 3 gives RAD1, RAD2 and
                // RAD3.
                var name = RadName + (i + 1).ToString();
                foreach(var c in Planshet.LineCurves)
                {
                    if (c.Name.ToLower() == name.ToLower())
                    {
                        start = c.RecordPointCm;
                        break;
                    }
                }
                
                
            }
            // The lookup offset is taken from the record point of the last channel in 1..Count
            // that has a matching curve, not from each channel separately; if no curve matches,
            // the depth is used as is.
            OneStepRecord a = (OneStepRecord)s.GetData(depth-start);
            if (a == null)
            {
                return;
            }
            CurvesCalculated(a);
        }


        private void DrawData(OneStepRecord a)
        {
            _eliips.CurvesCalculated(a);
            if (_form == null || _form.IsDisposed) return;
            // Channels missing from the record stay 0 in the array passed to the form.
            var res = new double[Count];
            for (int i = 0; i < Count; i++)
            {
                var number = RadName + (i + 1).ToString();
                if(a.CurvesData.ContainsKey(number))
                {
                    res[i] = a.CurvesData[number];
                }
            }
            // This is checked again because the ellipse call above runs first and the form can be
            // closed meanwhile.
            if (_form == null || _form.IsDisposed) return;
            _form.SetData(res);
        }

        public override void CurvesCalculated(OneStepRecord data)
        {
            DrawData(data);
        }

        public override void CurvesCalcByTime(OneStepRecord data)
        {
            DrawData(data);
        }


        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            _eliips.ChannelsCalculated(data,raw);
        }


        public override void RegDataReceived(RegData raw)
        {
            if (_form != null)
            {
                // Status updates stop once the window has been disposed.
                if (_form.IsDisposed) return;
                _form.SetStatus(_status.GetStatus(raw.DataB));
            }
        }
    }

#if REPEATS // PrifilemerStatus: a repeat; built from 011_Brideno/src/PrifilemerStatus.cs (the base SKPU4Status takes)
    /// <summary>
    /// Определяет аварийный статус для обозначений профиля
    /// </summary>
    public class PrifilemerStatus
    {
        /// <summary>
        /// По умолчанию ничего не делает.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public virtual string GetStatus(ushort[] data)
        {
            return "";
        }
    }
#endif
    /// <summary>
    /// Статус для GFK73
    /// </summary>
    public class GFK73Status : GF40Status
    {

        public GFK73Status()
        {
            // GFK73 reads its status from channel 21 and turns off the check inherited from GF40.
            StatusChannel = 21;
        }
        protected override bool DoCheck => false;
    }
}
