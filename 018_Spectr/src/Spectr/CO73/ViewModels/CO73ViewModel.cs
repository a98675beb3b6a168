/*
 * Swaps the controls, menu items, status items, processor methods and key actions on a main form
 * to match the current mode. One IUISet per mode sits in Sets, indexed by the mode's integer
 * value, and CurUI is the set currently attached. Each change of form or mode first detaches CurUI
 * with ClearInterface and then attaches the new set with ConstructInterface. Doing them in that
 * order keeps registrations from piling up. Both steps do nothing while there is no form or the
 * form is disposed.
 */
using Spectr.Base;
using Spectr.CO73.ViewModels.Models;
using Spectr.CO73.ViewModels.Start;
using Spectr.CO73.ViewModels.View;
using Spectr.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Spectr.CO73.ViewModels
{
    public class CO73ViewModel : IViewModel
    {
        private IMainForm _mainForm;
        /// <summary>
        /// Starts in View, so the constructor attaches the View set when a live form is passed.
        /// </summary>
        private MainFormMode _curMode = MainFormMode.View;

        private IUISet[] Sets;
        /// <summary>
        /// CurUI stays a UISetStart, which is not in Sets, until ConstructInterface runs on a live
        /// form; the first ClearInterface after that point removes whatever it registered.
        /// </summary>
        private IUISet CurUI = new UISetStart();

        public CO73ViewModel(IMainForm mainForm = null)
        {
            _mainForm = mainForm;
            CreateUIs();
            ConstructInterface(_curMode);
        }

        #region Members
#region IViewModel Members

        IMainForm IViewModel.MainForm
        {
            get { return _mainForm; }
            set { 
                // The old UI is cleared against the old form, then the sets are rebuilt for the
                // new form before the new UI is constructed on it.
                IMainForm oldValue = _mainForm;
                ClearInterface(_curMode);
                _mainForm = value;

                OnMainFormChanged(oldValue, _mainForm);
                ConstructInterface(_curMode);
            }
        }

        public MainFormMode CurMode
        {
            get { return _curMode; }
            set { 
                // No equality check, so assigning the same mode clears and rebuilds that same set.
                MainFormMode oldValue = _curMode;
                _curMode = value;

                this.OnModeChange(oldValue, _curMode);
            }
        }
        #endregion


        #endregion 

        #region User actions functions

        protected virtual void OnMainFormChanged(IMainForm oldMainForm, IMainForm newMainForm)
        {
            // Sets are recreated because each one is constructed with the form reference.
            CreateUIs();
        }

        public virtual void OnModeChange(MainFormMode oldMode, MainFormMode newMode)
        {
            ClearInterface(oldMode);
            ConstructInterface(newMode);
        }

        #endregion

        #region Построение и обработка пользовательского интерфейса

        void ClearInterface(MainFormMode mode)
        {
            if ((_mainForm != null) && (!_mainForm.IsDisposed))
            {
                if (CurUI != null)
                {
                    // Methods and key actions are unregistered before the controls are detached.
                    Model.Processor.RemoveMethods(CurUI.GetMethodList());

                    KeyProcessor.RemoveActions(CurUI.GetActionKeys(), CurUI.GetActions());
                }
                _mainForm.MiddleControl = null;
                _mainForm.BottomControl = null;
                _mainForm.RightControl = null;
                if (CurUI != null)
                {
                    // Only items still present in the menu or status strip are removed.
                    foreach (ToolStripItem tsi in CurUI.MenuItems)
                        if (_mainForm.Menu.Items.Contains(tsi))
                            _mainForm.Menu.Items.Remove(tsi);

                    foreach (ToolStripItem tsi in CurUI.StatusItems)
                        if (_mainForm.Status.Items.Contains(tsi))
                            _mainForm.Status.Items.Remove(tsi);
                }
            }
        }

        void ConstructInterface(MainFormMode newMode)
        {
            if ((_mainForm != null) && (!_mainForm.IsDisposed))
            {
                // GetUI indexes Sets directly, so a mode outside the array's two slots throws.
                CurUI = GetUI(newMode);
                Model.Processor.RegisterMethods(CurUI.GetMethodList());

                KeyProcessor.RegisterActions(CurUI.GetActionKeys(), CurUI.GetActions());

                CurUI.Refresh();

                _mainForm.MiddleControl = CurUI.Middle;
                _mainForm.BottomControl = CurUI.Bottom;
                _mainForm.RightControl = CurUI.Right;

                // Menu items go before the item keyed "HelpMenuItem" and i++ keeps their order;
                // with Help at 3, two items land at 3 and 4 and Help moves to 5. Without that key
                // they are appended.
                int i = _mainForm.Menu.Items.IndexOfKey("HelpMenuItem");

                if (i == -1)
                {
                    foreach (ToolStripItem tsi in CurUI.MenuItems)
                        _mainForm.Menu.Items.Add(tsi);
                }
                else
                {
                    foreach (ToolStripItem tsi in CurUI.MenuItems)
                        _mainForm.Menu.Items.Insert(i++, tsi);
                }
                foreach (ToolStripItem tsi in CurUI.StatusItems)
                    _mainForm.Status.Items.Add(tsi);
            }
        }


        private void CreateUIs()
        {
            // Sized for two modes; View and Models must cast to 0 and 1.
            Sets = new IUISet[2];

            Sets[(int)MainFormMode.View] = new UISetView(_mainForm);
            Sets[(int)MainFormMode.Models] = new UISetModel(_mainForm);

        }

        private IUISet GetUI(MainFormMode newMode = MainFormMode.View)
        {
            return Sets[(int)newMode];
        }

        private void CreateStatic()
        {
        }

        #endregion

    }
}
