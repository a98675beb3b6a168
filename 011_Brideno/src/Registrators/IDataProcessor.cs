/*
 * Contract for a processor that takes RegData at a set step and hands back OneStepRecord results,
 * new ones or by depth. It writes output through WtiteLIS, WriteLAS and WriteGTD.
 */
using Brideno.Plugins;
using Brideno.Registration;

namespace Brideno.Registrators {
  /// <summary>
  /// Обработчик данных регистратора
  /// </summary>
  public interface IDataProcessor {

    void Create(int step);

    void SetContext(string plt, string cfg);

    void SetStep(int step);

    void AddData(RegData r);

    bool HasNewSkData { get; }

    OneStepRecord GetNewSkData();

    OneStepRecord GetSkData(int depth);

    void WtiteLIS();

    void WriteLAS();

    void WriteGTD();

    void Close();

    void Clear();
  }

}
