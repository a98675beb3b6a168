/*
 * Contract for a state control that receives RegData through SetData.
 */
namespace Brideno.Plugins
{
    public interface IKaskad60StateControl
    {
        void SetData(RegData rd);
    }
}
