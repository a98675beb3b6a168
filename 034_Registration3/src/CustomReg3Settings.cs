using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Registration3
{

    /// <summary>
    /// Базовый класс для дополнительных настроек для регистратора
    /// Создавать настройки можно как минимум так
    /// Создаёт класс-наследник CustumSettings и переопределяет в нём методы:
    ///  IniFileName - для определения файла, в котором храняться текстовые настройки, который нужно включить в сборку (проекто Register2)
    ///  Apply - для применения считанных настроек
    /// При инициализации будет запущен метод статический конструктор ApplyCustomSettings, который пробежится по сборке(упрошено), найдёт все конструкторы класса CustumSettings, запустит Apply найденного конструктора, передав в него текст файла
    /// </summary>
    public abstract class CustomReg3Settings
    {
        /// <summary>
        /// Применение дополнительных настроек для регистратора
        /// </summary>
        public static void ApplyCustomSettings()
        {
            // Only subclasses compiled into this same assembly are found; each needs a public
            // parameterless constructor for CreateInstance to succeed.
            var asm = typeof(CustomReg3Settings).Assembly;
            var types = asm.GetTypes().Where(t => t.IsSubclassOf(typeof(CustomReg3Settings)));

            foreach (var type in types)
            {
                // An abstract subclass cannot be instantiated, so it is skipped.
                if (type.IsAbstract)
                    continue;
                var obj = asm.CreateInstance(type.FullName) as CustomReg3Settings;
                if (obj != null)
                {
                    // The file name is resolved against the application folder; a missing file
                    // means that subclass applies nothing, including its unconditional settings.
                    var ini = Path.Combine(Brideno.RegPaths.App, obj.IniFile);
                    if (File.Exists(ini))
                    {
                        try
                        {
                            // A failure in one subclass is swallowed so the remaining subclasses
                            // still get applied.
                            obj.Apply(ini);
                        }
                        catch
                        { }
                    }
                }
            }
        }

        /// <summary>
        /// Для автоопределения данного класса
        /// </summary>
        protected CustomReg3Settings()
        {
        }

        /// <summary>
        /// Имя ini файла
        /// </summary>
        public abstract string IniFile { get; }

        /// <summary>
        /// Метод для применения считанных настроек
        /// </summary>
        public abstract void Apply(string ini);

        /// <summary>
        /// Считать файл ini и получить настройки из него
        /// </summary>
        /// <param name="ini"></param>
        /// <returns></returns>
        protected Dictionary<string, string> GetIniParams(string ini)
        {
            Dictionary<string, string> iniParams = new Dictionary<string, string>();
            string[] lines = File.ReadAllLines(ini);

            foreach (var line in lines)
            {
                // Splits at the first '=' only, so values may themselves contain '='; lines
                // without '=' are ignored.
                var s = line.Split(new[] { '=' }, 2);
                if (s.Count() > 1)
                {
                    // Keys are trimmed and lowercased, so lookups must use lowercase names; the
                    // first occurrence of a key wins and later duplicates are dropped.
                    var key = s[0].Trim().ToLower();
                    if (!iniParams.ContainsKey(key))
                        iniParams.Add(key, s[1].Trim());
                }
            }
            return iniParams;
        }

    }
}
