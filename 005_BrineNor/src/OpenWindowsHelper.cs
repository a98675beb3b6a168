/*
 * Static helpers that set up WPF parts used by the host program and open its cloud and calibration
 * windows. Registration calls hook custom editors into the Xceed property grid and route the
 * shared Progress calls to the WPF progress window. CheckConnection checks the settings flag,
 * server reachability and login in that order, and cloud windows rely on it before doing any work.
 * Windows opened with a native owner handle are attached through WindowInteropHelper, so they stay
 * above that window. The pressure calibration window is held in a static field so only one is open
 * at a time.
 */
using Brideno;
using Brideno.GeoCloudClient;
using Brideno.Registration;
using RalnoRia;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using Xceed.Wpf.Toolkit.PropertyGrid;

namespace BrineNor
{
    public static class OpenWindowsHelper
    {
        private static PressureClbWindow PressureClbWindow;
        public static void LimitWindowHeight(Window w)
        {
            // Keeps a 20-pixel margin inside the desktop work area. With a 1040-pixel work area, a
            // 1100-pixel window is cut to 1020, and a shorter window is left alone.
            var workingAreaHeight = SystemParameters.WorkArea.Height;
            if (w.Height > (workingAreaHeight - 20))
                w.Height = workingAreaHeight - 20;
        }

        public static void RegisterPropertyGridEditrors()
        {
            // Each entry maps a property type, an implemented interface or an editor name to the
            // editor class the grid should use. The last four entries give only an EditorName and
            // no type.
            Xceed.Wpf.Toolkit.PropertyGrid.PropertyGrid.RegisterCustomEditor(new global::CustumEditorDefenition
            {
                PropertyType = typeof(CurveConstants),
                EditorType = typeof(ConstantsPropertyGridEditor),
            });

            Xceed.Wpf.Toolkit.PropertyGrid.PropertyGrid.RegisterCustomEditor(new global::CustumEditorDefenition
            {
                PropertyType = typeof(QualityMask),
                EditorType = typeof(QualityMaskPropertyGridEditror),
            });
            Xceed.Wpf.Toolkit.PropertyGrid.PropertyGrid.RegisterCustomEditor(new global::CustumEditorDefenition
            {
                PropertyType = typeof(CurveClb),
                EditorType = typeof(CalibrationTablePropertyGridEditor),
            });
            Xceed.Wpf.Toolkit.PropertyGrid.PropertyGrid.RegisterCustomEditor(new global::CustumEditorDefenition
            {
                PropertyType = typeof(ScanViewPalett),
                EditorType = typeof(ScanViewPalletEditorWpf),
            });

            Xceed.Wpf.Toolkit.PropertyGrid.PropertyGrid.RegisterCustomEditor(new global::CustumEditorDefenition
            {
                PropertyTypeInterface = typeof(IItemsCollection),
                EditorType = typeof(IItemsCollectionPropertyGridEditor),
            });

            Xceed.Wpf.Toolkit.PropertyGrid.PropertyGrid.RegisterCustomEditor(new global::CustumEditorDefenition
            {
                EditorName = "LongStringEditor",
                EditorType = typeof(Xceed.Wpf.Toolkit.PropertyGrid.Implementation.Editors.LongStringEditor),
            });

            Xceed.Wpf.Toolkit.PropertyGrid.PropertyGrid.RegisterCustomEditor(new CustumEditorDefenition
            {
                EditorName = "CSharpCodeEditor",
                EditorType = typeof(CSharpCodeEditor),
            });

            Xceed.Wpf.Toolkit.PropertyGrid.PropertyGrid.RegisterCustomEditor(new CustumEditorDefenition
            {
                EditorName = "GisGolasRefersListPropertyGridEditor",
                EditorType = typeof(GisGolasRefersListPropertyGridEditor),
            });

            Xceed.Wpf.Toolkit.PropertyGrid.PropertyGrid.RegisterCustomEditor(new CustumEditorDefenition
            {
                EditorName = "CurveRefersEditor",
                EditorType = typeof(CurveRefersEditor),
            });
        }


        public static void RegisterWpfProgress()
        {
            // After this call, Progress.Show, SetValue, Close and the other shared progress calls
            // are carried out by the matching ProgressWPF functions.
            Progress.RegisterExternalProgressControl(ProgressWPF.Show, ProgressWPF.Close, ProgressWPF.SetValue, ProgressWPF.SetInfoText, ProgressWPF.SetCaption, ProgressWPF.IsCanceling, ProgressWPF.SetMode, ProgressWPF.SetGlobalValue, ProgressWPF.DisableCancel);
        }

        public static async Task<bool> CheckConnection(Window owner)
        {
            bool pr = Progress.Show("Проверка соединения с сервером", true);
            try
            {
                var menuStr = "меню Сервис - Общие параметры - Облако Эликом";
                // Checks run from cheapest to most costly. Each failure throws with a message for
                // the user, and the catch block turns it into an error box and a false result.
                if (!Reg3Config.Instance.UseGeoCloud)
                {
                    throw new Exception("Для использования этой функции необходимо включить использование облака Эликом\r\n(" + menuStr + ")");
                }

                if (!await CloudClient.Instance.TestConnection())                
                    throw new Exception("Нет связи с сервером");
                

                // Login is attempted only when no session exists. Connected is then read again,
                // because a login that fails without throwing would otherwise pass as success.
                if (!CloudClient.Instance.Connected)
                    await CloudClient.Instance.Login();
                if (!CloudClient.Instance.Connected)
                    throw new Exception("Не удалось выполнить авторизацию на сервере.\r\nПроверьте параметры учетной записи в настройках программы (" + menuStr + ")");
                return true;
            }
            catch (Exception e)
            {
                if (pr)
                    Progress.Close();
                // The message joins a fixed heading with the exception text. The method returns
                // false for every failure, including a disabled cloud setting.
                MessageBoxWindow.ErrorMessage(owner, "Не удалось проверить соединение с сервером\r\n" + e.Message);
            }
            finally
            {
                if (pr)
                    Progress.Close();
            }
            return false;
        }

        public static void OpenCloudIntervalsUploadWindow(nint owner)
        {
            var w = new CloudIntervalsUploadWindow();
            // Setting Owner to the native handle makes the WPF dialog owned by a non-WPF window.
            // ShowDialog then blocks until the dialog closes.
            var h = new WindowInteropHelper(w);
            h.Owner = owner;
            w.ShowDialog();
        }

        public static void OpenCloudUploadMetrologyWindow(nint owner)
        {
            var w = new CloudUploadMetrologyWindow();
            var h = new WindowInteropHelper(w);
            h.Owner = owner;
            w.ShowDialog();
        }

        public static PressureClbWindow OpenClbPressureWindow(nint owner, Planshet plt)
        {
            // A new window is made only when none exists or the previous one has closed. Only in
            // that case is the window returned; otherwise the result is null.
            if (PressureClbWindow == null || PressureClbWindow.IsClosed) {
                PressureClbWindow = new PressureClbWindow(plt);
                var h = new WindowInteropHelper(PressureClbWindow);
                PressureClbWindow.Show();
                return PressureClbWindow;
            }
            else
            {
                // Setting Topmost on and then off brings the open window to the front without
                // leaving it pinned above other windows.
                PressureClbWindow.Topmost = true;
                PressureClbWindow.Topmost = false;
                return null;
            }
        }
    }

}
