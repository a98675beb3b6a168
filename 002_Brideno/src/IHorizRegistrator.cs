/*
 * Byte and string exchange with a Horiz registrator, plus logging of each action, the module state
 * and ID reading.
 */
namespace Brideno
{
  public interface IHorizRegistrator
  {
    byte[] ReadDataFromReg();

    byte[] ReadDataFromReg(int size);

    string ReadStringFromReg();

    void SendDataToReg(byte[] buf);

    void SendStringToReg(string str);

    /// <summary>
    /// The three AddLogData forms log an action with bytes, with a string or with no data, each
    /// tagged by a HorizLogEventType.
    /// </summary>
    void AddLogData(string actionName, byte[] data, HorizLogEventType et);

    void AddLogData(string actionName, HorizLogEventType et);

    void AddLogData(string actionName, string data, HorizLogEventType et);

    HorizModuleState CurrentModuleState { get; }

    void GetIDs();
  }
}
