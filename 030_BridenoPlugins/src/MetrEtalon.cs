/*
 * Acts as a calibration plugin for a reference probe on one port. Activate reads the curve name,
 * port number and averaging threshold from the argument string. Each calculated step pushes the
 * curve's value to a side-panel control and collects absolute speeds while the value is above the
 * threshold. Writing an interval stores the results, the control's variables and registrator
 * settings as port-suffixed well variables, then saves the well info. Controls sit in a static
 * dictionary keyed by port, so every instance with the same port shares one control.
 */
using Brideno;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    //Метрологическая поверка эталона
    public class MetrEtalon : BasePlugin
    {
        //Порог для усреднения
        double _Porog = 0;

        //Номер локатора
        string _portNumber = "";

        //Закэшированное значения контрола для каждого локатора
        static Dictionary<string, MetrEtalonControl> _Cache = new Dictionary<string, MetrEtalonControl>();

        //Имя кривой
        protected string CurveName = "НРМ40Б 01"; //Имя кривой

        //Список значений для усреднения
        List<double> _Values = new List<double>();

        //Графический контрол
        MetrEtalonControl MetrEtalonControl
        {
            // The lookup uses the current _portNumber, so Activate must set the port before the
            // control is stored or read, otherwise the default key is used.
            get => _Cache.ContainsKey(_portNumber) ? _Cache[_portNumber] : null;
            set => _Cache[_portNumber] = value;
        }

        //Устанавливаем значения на панели переменных
        protected virtual void SetVaribles(Brideno.Registration.VaribleCollection cv)
        {
            if (MetrEtalonControl == null)
                return;
            // Each variable the control reports for this port is written into cv, replacing any
            // entry with the same name.
            foreach (var v in MetrEtalonControl.GetaVaribles(_portNumber)) cv.Set(v.Name, v.Data); //Устанавливаем значения элементов на панели
        }

        public Dictionary<string, string> _ArgParams
        {
            get
            {
                // The parameters are rebuilt on every access. For "CurveName=A; porog=0,5" this
                // gives "curvename"→"A" and "porog"→"0,5". Pieces without exactly one '=' are
                // dropped, and the first occurrence of a repeated key wins.
                var pars = Argument.Trim().Split(';').Where(s => s.Split('=').Length == 2);
                Dictionary<string, string> lst = new Dictionary<string, string>();
                foreach (var par in pars)
                {
                    string[] pair = par.Split('=');
                    string key = pair[0].Trim().ToLower();
                    if (!lst.ContainsKey(key))
                        lst.Add(key, pair[1].Trim());
                }
                return lst;
            }
        }
        public override void Activate(string argument, Brideno.Registration.Planshet plt, Brideno.PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            // Each level is checked for null before duplicates are removed from the well's custom
            // variables.
            if (WellInfo.CurrentWellInfo != null)
            {
                if (WellInfo.CurrentWellInfo.ReferInfo != null)
                {
                    if (WellInfo.CurrentWellInfo.ReferInfo.CustomVaribles != null)
                    {
                        WellInfo.CurrentWellInfo.ReferInfo.CustomVaribles.RemoveDuplicates(); //Удаляем дубляж в переменные расшифровки                     
                    }
                }
            }
            if (_ArgParams.ContainsKey("curvename"))
                CurveName = _ArgParams["curvename"].Trim();
            if (_ArgParams.ContainsKey("portnumber"))
                _portNumber = _ArgParams["portnumber"].Trim();
            if (_ArgParams.ContainsKey("porog"))
                double.TryParse(_ArgParams["porog"].NormDecimal().Trim(), out _Porog); //Порог значения для усреднения
            return;
        }




        //Кнопка на боковую панель для метрологической поверки
        public override object GetSidePanelControl()
        {
            // Each call makes a new control and replaces the one cached for this port.
            var control = new MetrEtalonControl(CurveName, Planshet.Name, _portNumber); //Создаем компонент управления интерфейсом
            control.Tag = "Метрологическая поверка эталона " + CurveName; //Тайтл
            MetrEtalonControl = control;
            return MetrEtalonControl;
        }
        public override void StartRecord()
        {
            // Clearing here makes the average cover a single recording.
            _Values.Clear(); //Удаляем перед новой записью            
        }
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            base.ChannelsCalculated(data, raw);
            // The curves are recalculated from this step's data alone, to get the current value of
            // CurveName.
            OneStepRecord rec = new OneStepRecord(raw.DepthCM);
            rec.AddData(data);
            rec.CalculateChanels(PriborConfig, Planshet);
            rec.CalculateCurves(Planshet);
            if (!rec.CurvesData.ContainsKey(CurveName)) return;
            if (MetrEtalonControl != null && !MetrEtalonControl.IsDisposed)
            {
                double dat = rec.CurvesData[CurveName];
                MetrEtalonControl.SetValue(dat);
                // A threshold of 0 shows the value but collects nothing. With porog=5 and curve
                // values 3, 7 and 9, only the speeds from the steps with 7 and 9 are kept.
                if (_Porog == 0)
                    return;
                if (dat > _Porog)
                    _Values.Add(Math.Abs(data.Speed));
            }
        }

        //Запись интервала
        public override void WritingInterval(string fileName, Brideno.Registration.IntervalInfo info, Brideno.Registration.RecSession session)
        {
            // This runs before the base call, so the well variables are already updated when the
            // base write runs.
            SaveVaribles(info);
            base.WritingInterval(fileName, info, session);
        }

        //Сохранение переменных поверки
        void SaveVaribles(Brideno.Registration.IntervalInfo a)
        {
            // col is the interval's own well collection; it is created here if it is missing.
            if (a.Well.ReferInfo.CustomVaribles == null)
                a.Well.ReferInfo.CustomVaribles = new Brideno.Registration.VaribleCollection();
            Brideno.Registration.VaribleCollection col = a.Well.ReferInfo.CustomVaribles;
            string ZondDate = "", ZondGain = "", ZondU = "";
            Brideno.Registration.LineCurve curve = a.Planshet.Curves.GetItem(CurveName) as Brideno.Registration.LineCurve;
            if (curve != null && curve.Calibration != null)
            {
                var date = curve.Calibration.Date;
                ZondDate = date.ToShortDateString();
            }
            // Every key ends with the port number, so results for several ports can coexist. The
            // date stays empty when the curve or its calibration is missing.
            col.Set("ЭТ_Дата_" + _portNumber, ZondDate);
            // The average is written only for a positive threshold with collected speeds. For
            // example, 12.34567 becomes "12.3457".
            if (_Porog > 0 && _Values.Count > 0)
                col.Set("ЭТ_Среднее_" + _portNumber, _Values.Average().ToString("0.####"));
            col.Set("ЭТ_Код_" + _portNumber, "");
            // The control's variables are applied last and overwrite any entries with the same
            // name.
            SetVaribles(col);
            if (Registrator.Current is Brideno.VulcanRegistrator)
            {
                var vreg = Registrator.Current as Brideno.VulcanRegistrator;
                col.Set("ЭТ_Усиление_" + _portNumber, vreg.CurrentU.ToString());
                col.Set("ЭТ_Порок_" + _portNumber, vreg.CurrentU.ToString());
                // Array items are joined with ", ", and any decimal comma is replaced with a dot,
                // so 1,5 and 2 give "1.5, 2".
                ZondU = string.Join(", ", vreg.CurrentPorog.Select(p => p.ToString("0.###").Replace(',', '.')).ToArray());
                ZondGain = string.Join(", ", vreg.CurrentGain.Select(p => p.ToString("0.###").Replace(',', '.')).ToArray());
                col.Set("ЭТ_Порог_Усиление_" + _portNumber, ZondU + "; " + ZondGain);
            }
            // The results are merged into the current well info by name, or the collection is used
            // directly when none exists.
            if (WellInfo.CurrentWellInfo.ReferInfo.CustomVaribles == null)
                WellInfo.CurrentWellInfo.ReferInfo.CustomVaribles = col;
            else
                foreach (var d in col) WellInfo.CurrentWellInfo.ReferInfo.CustomVaribles.Set(d.Name, d.Data);
            WellInfo.CurrentWellInfo.Save();  //Явно указываем сохранение переменных в информации о скважине
        }
        public override void AfterWriteInterval(string fileName, Brideno.Registration.IntervalInfo info, Brideno.Registration.RecSession session)
        {
            base.AfterWriteInterval(fileName, info, session);
            // The header text is saved next to the interval file in code page 1251.
            if (info.RTFHeader != null)
                File.WriteAllText(fileName + "_nnn.txt", info.RTFHeader, Encoding.GetEncoding(1251)); //Заголовочный файл
        }

        public static void ApplyToInterval(Brideno.Registration.VaribleCollection varibles)
        {
            // ApplyToInterval does nothing unless the dialog returns OK.
            var d = new Brideno.Dialogs.Registration.OpenIntervalDlg();
            if (d.ShowDialog() != DialogResult.OK)
                return;

            var r = new Brideno.Registration.RecordInterval(d.SelectedFile, false);
            var col = r.IntervalInfo.Well.ReferInfo.CustomVaribles;
            foreach (var v in varibles)
                col.Set(v.Name, v.Data);

            // The interval is saved to a temporary file and closed before it is copied over the
            // selected file, so the original is replaced only after the save has finished.
            string tempName = Path.GetTempFileName();
            r.IntervalInfo.RTFHeader = r.IntervalInfo.GetRTFHEader();
            File.WriteAllText(d.SelectedFile + "_nnn.txt", r.IntervalInfo.RTFHeader, Encoding.GetEncoding(1251));
            r.Save(tempName);
            r.Close();
            File.Copy(tempName, d.SelectedFile, true);
            File.Delete(tempName);
        }
    }
}
