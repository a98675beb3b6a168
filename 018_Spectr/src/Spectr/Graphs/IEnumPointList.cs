/*
 * Contract for navigating point lists by index or step, with a name and raw data.
 */
namespace Spectr.Graphs
{
    public interface IEnumPointList
    {
        void Set(int idx);

        void Next();
        void Prev();
        void First();
        void Last();
        object GetRawData();
        string Name { get; set; }
        void Refresh();
    }
}
