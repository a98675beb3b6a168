/*
 * Main-window operations that other code reaches through an interface: message boxes and
 * notifications, menu and toolbox switching, planshet loading, panel and table drawing of records,
 * the views for registration by time, and capture of the window image.
 */
namespace Brideno
{
  public interface IMainRegWindow
  {
    void SetAzerMode();

    void EnableMenues();

    string WindowCaption { get; }

    void ShowMessageBox(string msg, string caption);

    /// <summary>
    /// ShowQuestionMessageBox returns the answer as a bool. The warning flag is optional and is
    /// false unless the caller passes it.
    /// </summary>
    bool ShowQuestionMessageBox(string msg, string caption, bool warning = false);

    void ShowWarningMessageBox(string msg, string caption);

    void ShowErrorMessageBox(string msg, string caption);

    void DisableToolBox();

    void EnableToolBox();

    void LoadPlanshet(Registration.Planshet plt);

    void SetPriborNumber(string num);

    void CloseChannelsView();

    void CloseAcousticWindow();

    void UpdateBigDepth();

    void ResetSidePanel();

    void SetCaptionText(string caption);

    void SetReceiveErrorState(string text, bool blinkSate);

    void ShowNotifyMessage(string title, string msg, NotifyIconType icon, int time);

    void MainPanelRender();

    void MainPanelTablePaneRender();

    void MainPanelTablePaneDrawDataToTable(OneStepRecord osr);

    void MainPanelDrawData(OneStepRecord odr, Registration.RecSession session);

    void SetPlanshet(Registration.Planshet plt);

    void SetRegistring(bool registring);

    void CloseRegByTimeWindow();

    void SetRegByTimeStabTime(int time);

    bool IsTimeRegistring();

    void AddRegByTimeData(RegData rd, RegistredData data, bool newData);

    /// <summary>
    /// The main window as a picture, for the cloud station view.
    /// </summary>
    byte[] GetFormImageData();

    PixelImageData GetFormImagePixelData();

    /// <summary>
    /// Callers can check IsDisposed to make sure the window still exists before they call Invoke on
    /// it.
    /// </summary>
    bool IsDisposed { get; }

    /// <summary>
    /// Runs the delegate on the window's UI thread.
    /// </summary>
    object Invoke(System.Delegate method);
  }
}
