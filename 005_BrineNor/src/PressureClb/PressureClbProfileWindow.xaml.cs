/*
 * Edits the pressure and temperature point lists of a calibration profile. The profile-taking
 * constructor keeps the profile in Profile and makes it the DataContext. The add and delete
 * handlers change its lists directly, then refresh the matching ListBox so it shows the new
 * contents. OK closes with DialogResult true only when Validate throws nothing; otherwise the
 * exception message is shown and the dialog stays open. Edits act on the passed object itself, so
 * a caller that wants Cancel to discard them must pass a copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Brideno;
using Brideno.PressureClb;

using RalnoRia;

namespace BrineNor.PressureClb
{
    /// <summary>
    /// Логика взаимодействия для PressureClbProfileWindow.xaml
    /// </summary>
    public partial class PressureClbProfileWindow : System.Windows.Window
    {
        /// <summary>
        /// Set only by the profile-taking constructor; the same object is the window's DataContext.
        /// </summary>
        PressureClbProfile Profile;

        public PressureClbProfileWindow()
        {
            InitializeComponent();
        }

        public PressureClbProfileWindow(PressureClbProfile profile)
        {
            InitializeComponent();
            // Appends the profile name to the title from XAML, giving "<title> для <name>".
            this.Title += " для " + profile.Name;
            this.DataContext = this.Profile = profile;
        }

        private void AddPressureButton_Click(object sender, RoutedEventArgs e)
        {
            // Appends a default-constructed item; Refresh makes the ListBox show it.
            Profile.PressureList.Add(new PressureItem());
            PressureList_ListBox.Items.Refresh();
        }

        private void OK_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Profile.Validate();
            }
            catch(Exception ex)
            {
                MessageBoxWindow.ErrorMessage(this, ex.Message);
                return;
            }
            this.DialogResult = true;
        }

        private void Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void DeletePressureButton_Click(object sender, RoutedEventArgs e)
        {
            // Each delete button carries its row's item in Tag; any other Tag type makes the
            // handler do nothing, and Contains skips items already gone from the list.
            if((sender as Button)?.Tag is PressureItem p)
            {
                if(p != null && Profile != null && Profile.PressureList.Contains(p))
                {
                    Profile.PressureList.Remove(p);
                    PressureList_ListBox.Items.Refresh();
                }
            }
        }

        private void DeleteTempButton_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as Button)?.Tag is TempItem p)
            {
                if (p != null && Profile != null && Profile.TempList.Contains(p))
                {
                    Profile.TempList.Remove(p);
                    TempList_ListBox.Items.Refresh();
                }
            }
        }

        private void AddTempButton_Click(object sender, RoutedEventArgs e)
        {
            Profile.TempList.Add(new TempItem());
            TempList_ListBox.Items.Refresh();
        }
    }
}
