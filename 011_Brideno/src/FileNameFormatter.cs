/*
 * Builds two lookup tables keyed by ${...} placeholder tokens, once per process in the static
 * constructor. names maps each token to a field name, and dsc maps tokens to descriptive text.
 * Several entries depend on SystemConfig.LastUsed at the moment the class is first touched, so a
 * later configuration change does not alter either table.
 */
using System.Collections.Generic;
using System.Windows;
using Brideno;
using Brideno.PriborData;
using Brideno.Registration;
using Brideno.MetroShurf;

namespace Brideno
{
	public static partial class FileNameFormatter
	{
		/// <summary>
		/// Token to field-name map, filled once by the static constructor and kept for the lifetime
		/// of the process.
		/// </summary>
		static Dictionary<string, string> names; 
        /// <summary>
        /// Token to description map; it stays empty unless UsesCodePage(1252) is true when the
        /// constructor runs.
        /// </summary>
        static Dictionary<string, string> dsc;
        
		
		
		/// <summary>
		/// Dictionary.Add throws on a repeated key. An exception escaping a static constructor
		/// makes every later access to the type fail with TypeInitializationException, so each
		/// token must be added at most once per table.
		/// </summary>
		static FileNameFormatter() 
        {
			names = new Dictionary<string, string>();
			 names.Add("${rad}", "radName");
                names.Add("${destname}", "destName");
                // ${sigma} is registered only when the last-used configuration has that channel;
                // otherwise lookups for it find no entry.
                if(SystemConfig.LastUsed.HasChannel("${sigma}")) { names.Add("${sigma}", "sigma"); }
                names.Add("${meteosostname}", "meteoSystem");
                names.Add("${dir}", "direction");
                names.Add("${speed}", "speed");
                names.Add("${datestamp}", "date");
                names.Add("${timestamp}", "time");
                names.Add("${pathstamp}", "path");
                names.Add("${length}", "length");
                names.Add("${defaultname}", "standard");
                names.Add("${adtest}", "autoTest");
                names.Add("${radtest}", "radarTest");
                names.Add("${country}", "country");
                names.Add("${serial}", "serial");
                names.Add("${groundobject}", "groundObject");
                
                // The if/else adds exactly one ${testrecordtime} key either way: hcscatter when
                // the device has the scatter hour counter feature, hcpure otherwise.
                if (SystemConfig.LastUsed.Has(DeviceFeatures.ScatterHourCounter)) names.Add("${testrecordtime}", "hcscatter");
                else names.Add("${testrecordtime}", "hcpure");
                names.Add("${groundid}", "groundID");
                names.Add("${objectid}", "objID");
                names.Add("${transmissionClosingId}", "transmissionClosingId");
                names.Add("${kktaId}", "kktaId");
                names.Add("${siteId}", "siteId");
                names.Add("${deviceId}", "deviceId");
                names.Add("${deviceName}", "deviceName");

                dsc = new Dictionary<string,string>();
			
			if (UsesCodePage(1252)) 
        {
            dsc.Add("${rad}", "radName: "+"Радар");
            // ${snr} appears only in dsc, and only when HasSnrChannel() returns true.
            if (HasSnrChannel()) { dsc.Add("${snr}", "snr: Отношение сигнал/шум"); }
            dsc.Add("${destname}", "destName: Планшет");
            if (SystemConfig.LastUsed.HasChannel("${sigma}")) dsc.Add("${sigma}", "sigma: Эф. отражающая поверхность");
            dsc.Add("${meteosostname}", "meteoSystem: МетеоСостояние");
			
            dsc.Add("${dir}", "direction: Направление");
            dsc.Add("${speed}", "speed: Скорость");
            dsc.Add("${datestamp}", "date: Дата __.__.____");
            dsc.Add("${timestamp}", "time: Время __-__-__");
            dsc.Add("${pathstamp}", "path: Путь");
            dsc.Add("${length}", "length: Длина");
            dsc.Add("${defaultname}", "Стандартное_имя_замера");
            dsc.Add("${adtest}", "АТест");
            dsc.Add("${radtest}", "РТест");
            dsc.Add("${country}", "Страна");
            dsc.Add("${serial}", "Заводской номер радара");
            dsc.Add("${groundobject}", "Наземный объект");

            // Uses the same feature test as in names, so the description of ${testrecordtime}
            // matches the field chosen there.
            if (SystemConfig.LastUsed.Has(DeviceFeatures.ScatterHourCounter)) dsc.Add("${testrecordtime}", "Время записи замера (формат: чч_мм_сс__на_борту гнц)");
            else dsc.Add("${testrecordtime}", "testrecordtime: Время записи замера (формат: чч_мм_сс)");
            dsc.Add("${groundid}", "Идентификатор наземного объекта");
            dsc.Add("${objectid}", "Идентификатор исследуемого объекта");
            dsc.Add("${transmissionClosingId}", "Идентификатор закрытия передачи (SPATI)");
            dsc.Add("${kktaId}", "Идентификатор ККТА");
            dsc.Add("${siteId}", "Идентификатор площадки");
            dsc.Add("${deviceId}", "Идентификатор РЛС в СПУПО");
            dsc.Add("${deviceName}", "Имя РЛС в СПУПО");
			
        }
			
		}
	}
}
