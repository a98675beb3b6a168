/*
 * Reads constant values for registered devices out of incoming raw data packets and saves them
 * into per-device XML constants files. Activate fixes the constants file path, ChannelsCalculated
 * keeps the latest data snapshot, and StartRead uses that snapshot to choose which file entries to
 * read. RegDataReceived then fills the entries packet by packet until all are read, and OnStop
 * asks the user before saving each device. The reading flag links these steps, and
 * GetSidePanelControl or Cancel clear it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class AgatConsts : BasePlugin
    {
        /// <summary>
        /// Set by Activate from RegPaths.ConstPath plus the trimmed plugin argument; stays empty
        /// until then.
        /// </summary>
        private string _constsFile = "";
        /// <summary>
        /// Only while this is true does RegDataReceived feed packets to the items.
        /// </summary>
        private bool _startRead = false;
        private AgatConstsControl _control = null;
        private List<AgatConstItem> _agatConstItems;
        /// <summary>
        /// Maps device names to decoded device numbers; "?" marks a device whose number is
        /// unusable.
        /// </summary>
        private Dictionary<string, string> _numbers;
        private RegistredData _sessionData = null;
        private RegData _regData = null;

        /// <summary>
        /// Builds one item per text line read in code page 1251 and keeps only the items that
        /// report Valid. An empty file yields an empty list.
        /// </summary>
        private List<AgatConstItem> ReadConstsFile(string fileName)
        {
            var items = new List<AgatConstItem>();
            using (var reader = new StreamReader(fileName, Encoding.GetEncoding(1251)))
            {
                while(true)
                {
                    string line = reader.ReadLine();
                    if (line == null)
                        break;
                    items.Add(new AgatConstItem(line));
                }
            }
            return items.Where(i => i.Valid).ToList();
        }

        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            // No separator is inserted, so ConstPath must already end with one for the path to
            // resolve.
            _constsFile = RegPaths.ConstPath + Argument.Trim();
        }

        public bool StartRead()
        {
            if (!File.Exists(_constsFile))
            {
                MessageBox.Show("Не определён файл констант " + _constsFile , "AgatConsts", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // Both are filled only by ChannelsCalculated, so reading cannot start before at least
            // one packet with new data has been processed.
            if (_regData == null || _sessionData == null)
            {
                MessageBox.Show("Отсутствуют регистрируемые даные" , "AgatConsts", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            UpdateNumbers();
            // Keys are upper-cased and trimmed here, while item names below are only upper-cased,
            // so an item name with surrounding spaces will not match.
            var registredData = new
            {
                DevicesNames = _numbers.Where(number => number.Value != "?").Select(d => d.Key.ToUpper().Trim()).ToList()
            };
            if (registredData.DevicesNames.Count <= 0)
            {
                MessageBox.Show("Отсутствует описание данных класса конситант. Проверьте наличие устройств с одинаковыми номерами", "AgatConsts", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // The file is re-read on every start, so edits to it take effect without reactivating
            // the plugin.
            _agatConstItems = ReadConstsFile(_constsFile).Where(c => registredData.DevicesNames.Contains(c.DeviceName.ToUpper())).ToList();
            if(_agatConstItems.Count <= 0)
            {
                MessageBox.Show("Не загружены данные констант, возможно в файле нет констант с совпадающими именами с именами регистрируемых приборов", "AgatConsts", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            _startRead = true;
            return true;
        }

        public void Cancel()
        {
            _startRead = false;
        }

        private void OnStop()
        {
            // Cleared first so packets arriving during the dialogs below do not reach the items
            // again or trigger a second save.
            _startRead = false;
            if (_control != null)
                _control.Stop();

            // Collects the distinct device names in file order, so dialogs appear in that order.
            var deviceNames = new List<string>();
            foreach (var data in _agatConstItems)
            {
                if (deviceNames.Contains(data.DeviceName))
                    continue;
                deviceNames.Add(data.DeviceName);
            }

            foreach (var deviceName in deviceNames)
            {
                // Picks the first usable number whose trimmed, upper-cased name equals this device
                // name.
                var curveIds = new
                {
                    DeviceName = deviceName,
                    DeviceNumStr = _numbers.First(n => n.Value != "?" && n.Key.ToUpper().Trim() == deviceName.ToUpper()).Value
                };
                // Distinct curve names for this device, again in file order.
                var curveNames = new List<string>();
                foreach (var item in _agatConstItems.Where(i => i.DeviceName == curveIds.DeviceName))
                {
                    if (curveNames.Contains(item.CurveName))
                        continue;
                    curveNames.Add(item.CurveName);
                }
                var curves = new List<CurveConstants>();
                foreach (var curveName in curveNames)
                {
                    var curveConstants = _agatConstItems.Where(i => i.DeviceName == curveIds.DeviceName && i.CurveName == curveName)
                        .Select(e => new Constant(e.ConstName, e.ReadedValue)).ToList();

                    var curve = new CurveConstants(curveName)
                    {
                        Collection = curveConstants
                    };
                    curves.Add(curve);
                }
                var questionStr = "На выходе получим классы констант приборов: \n" + curveIds.DeviceName + " - " + curveIds.DeviceNumStr + "\n";
                foreach (var curve in curves)
                {
                    questionStr += "\n" + curve.Name + "\n";
                    foreach (var c in curve.Collection)
                    {
                        // Values are shown rounded to six decimals only; the saved constants keep
                        // the full value.
                        questionStr += c.Name + " : " + Math.Round(c.Value, 6) + "\n";
                    }
                }
                questionStr += "Сохраняем??";

                // Answering No skips only this device; the loop still asks about the rest.
                if (MessageBox.Show(questionStr, "AgatConsts", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    continue;
                var fileName = RegPaths.ConstPath + curveIds.DeviceName + "Constants.xml";
                var constantsCollection = new ConstantsCollection();
                if (File.Exists(fileName))
                    constantsCollection = ConstantsCollection.FromFile(fileName);

                // Any existing entry for this device number is removed before the new curves are
                // written, so the save replaces stale curves instead of merging with them.
                var mycurve = constantsCollection.Collection.FirstOrDefault(d => d.Number == curveIds.DeviceNumStr);
                if(mycurve != null)
                    constantsCollection.Collection.Remove(mycurve);

                foreach (var curve in curves)
                {
                    constantsCollection.SetCurveConstants(curveIds.DeviceNumStr, curve);
                }
                constantsCollection.Save(fileName);
            }
        }

        private void UpdateNumbers()
        {
            _numbers = PriborConfig.NumberDecoderCollection.GetNumbers(new RawDataReceivedEventArgs(_regData, _sessionData));
        }

        /// <summary>
        /// Snapshots without new data are ignored, so the stored pair always comes from the last
        /// packet that had new data.
        /// </summary>
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if(!raw.HasNewData)
                return;
            _sessionData = data;
            _regData = raw;
        }


        public override void RegDataReceived(RegData raw)
        {
            if(_startRead)
            {
                if (raw.HasNewData)
                {
                    // Each item reads its value from the packet's DataB bytes; items that are
                    // already read are passed in again too.
                    foreach (var item in _agatConstItems)
                    {
                        item.ReadVaue(raw.DataB);
                    }
                    // For example, with three items of which two are read, the status shows 2 of
                    // 3; once the third is read, the counts match and OnStop runs.
                    int count = _agatConstItems.Count(i => i.Readed);
                    if(_control!=null)
                    {
                        _control.SetStatus(count, _agatConstItems.Count);
                    }
                    if (count == _agatConstItems.Count)
                        OnStop();
                }
            }

        }

        public override object GetSidePanelControl()
        {
            // Creating a new panel resets any read in progress, so the user must start again from
            // the new control.
            var cntrl = new AgatConstsControl(this) { Tag = "AgatConsts" };
            _control = cntrl;
            Cancel();
            return _control;
        }

        public AgatConsts()
        {
            _numbers = new Dictionary<string, string>();
        }
    }
}
