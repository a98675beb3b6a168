/*
 * Contract for a component that takes RegData records step by step, hands out OneStepRecord
 * results and writes LIS, LAS and GTD output.
 */
namespace Brideno.Registrators
{
    public interface IDataProcessor
    {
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
