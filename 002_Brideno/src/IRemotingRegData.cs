/*
 * COM-visible access to remote curve data and registrator commands. The overloads that take an
 * address also take a raiseException flag.
 */
using System.Runtime.InteropServices;

namespace Brideno
{
  [ComVisible(true)]
  public interface IRemotingRegData
  {
    RemotingCurvesData CurveInfo { get; }

    RemotingCurvesData ReadRemoteData(string adress, bool raiseException);

    void SendRegistratorCmd(RegCommand cmd, string adress, bool raiseException);

    void SendRegistratorCmd(RegCommand cmd);
  }
}
