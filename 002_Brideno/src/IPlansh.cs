/*
 * COM-visible access to a planshet. It gives the device number and name, counts of roads, spectra,
 * acoustics and curves together with getters by number, file load and save, editing, device and
 * planshet text, and writes of calibration data.
 */
using System.Runtime.InteropServices;

namespace Brideno
{
  [ComVisible(true)]
  public interface IPlansh
  {
    string PriborNum { get; }

    string PriborName { get; }

    int CurvesCount { get; }

    int RoadsCount { get; }

    int AcousticCount { get; }

    int SpectrCount { get; }

    void LoadFromFile(string fileName);

    void Save(string fileName);

    IRoad GetRoad(int num);

    ISpectr GetSpectr(int num);

    IAcoustic GetAcoustic(int num);

    ILineCurve GetCurve(int num);

    bool Edit();

    string GetDevices();

    string GetCurrentPlanshet();

    /// <summary>
    /// SetConstData and SetClbPoints both name their target by file, device number and curve name,
    /// and both take the date as a double.
    /// </summary>
    void SetConstData(
      string fileName,
      string devNum,
      string curveName,
      double recPointM,
      double clbDate,
      string consts,
      double devLengthM);

    void SetClbPoints(
      string fileName,
      string devNum,
      string curveName,
      bool enabled,
      string points,
      double clbDate);
  }
}
