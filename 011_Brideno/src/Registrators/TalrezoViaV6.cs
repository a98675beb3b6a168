using System;
using System.Collections.Generic;
using System.Linq;
using Brideno;

namespace Brideno.Registrators
{
    public class TalrezoViaV6 : IPSUController
    {
        private Action _dataUpdated;
        public Action DataUpdated
        {
            get { return _dataUpdated; }
            set { _dataUpdated = value; }
        }

        private decimal _currentU = 0;

        private readonly V6Registrator _v6;

        public TalrezoViaV6(V6Registrator v6)
        {
            _v6 = v6;
            // The constructor subscribes at once, so v6 must not be null or this line throws.
            V6.V6MessageReceived += OnV6MessageReceived;
        }

        private void OnV6MessageReceived(object sender, V6MessageEventArgs e)
        {
            if (V6 != null)
            {
                var TalrezoI = V6.CurrentTalrezoI;
                if (TalrezoI != null)
                {
                    var TalrezoU = V6.CurrentTalrezoU;
                    if (TalrezoU != null)
                    {
                        // Voltage and current are updated together, and only when both readings
                        // are present, so the pair always comes from one unit.
                        CurrentU = (decimal)V6.CurrentTalrezoU.Value;
                        CurrentI = (decimal)V6.CurrentTalrezoI.Value;
                    }
                }
            }

            // This block runs after the Talrezo block, so when both sets of readings qualify, the
            // Kairos values overwrite the Talrezo ones.
            if (V6 != null)
            {
                var KairosU = V6.CurrentKairosU;
                if (KairosU != null)
                {
                    var KairosI = V6.CurrentKairosI;
                    if (KairosI != null)
                    {
                        var kF = V6.CurrentKairosF;
                        // Kairos readings are taken only when the Kairos frequency reading is
                        // present and equals exactly 50.
                        if (kF != null && V6.CurrentKairosF.Value == 50)
                        {
                            CurrentU = (decimal)V6.CurrentKairosU.Value;
                            CurrentI = (decimal)V6.CurrentKairosI.Value;
                        }
                    }
                }
            }

            // The handler is copied to a local first, so clearing it between the null check and
            // the call cannot throw. It fires after every message, even when no value changed.
            var action = DataUpdated;
            if (action != null)
                action();
        }

        public decimal CurrentU
        {
            get { return _currentU; }
            private set { _currentU = value; }  // Нельзя внешне менять значение
        }

        private decimal _currentI = 0;
        public decimal CurrentI
        {
            get { return _currentI; }
            private set { _currentI = value; }  // Нельзя внешне менять значение
        }

        // Максимальные токи и напряжения
        public decimal MaxI => new decimal(2000);
        public decimal MaxU => new decimal(300);

        // Статус подключения
        public bool Connected => true; // всегда подключен, так как работаем через V6
        public bool TryConnectOnTimer => false;

        // Последние значения тока и напряжения
        public decimal? LastI => 220;
        public decimal? LastU => 1000;

        // Доступ к V6
        public V6Registrator V6 => _v6;

        // Получение поддерживаемых напряжений
        public decimal[] GetSupportedVoltages()
        {
            List<decimal> voltages = new List<decimal>();
            // The default list runs 12, 24, … 300, which is 25 values in steps of 12.
            for (int u = 12; u <= 300; u += 12)
                voltages.Add(u);

            // When Talrezo is connected and reports a voltage list, that list fully replaces the default list.
            if (Talrezo.TalrezoConnected)
                voltages = Talrezo.CurrentTalrezo.Settings.GetVoltages()?.Select(dm => (decimal)dm).ToList() ?? voltages;

            return voltages.ToArray();
        }

        // Установка напряжения и тока
        public void SetUI(int u, int i)
        {
            var s_u = string.Format("", u, i);
            V6.SendCommandToV6(s_u);
        }

        // Метод TryConnect (если потребуется)
        public void TryConnect()
        {
            // Логика TryConnect, если потребуется, для этого стендового устройства можно не использовать
        }
    }
}
