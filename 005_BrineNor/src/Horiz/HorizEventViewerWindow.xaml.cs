/*
 * Reads a binary event file as consecutive 16-byte records, builds a HorizEventFrame from each one
 * and shows them through Frames. It then puts the record count in Status and appends the file name
 * to the title. Caption keeps the XAML title, so the suffix is added to the base text. Status is a
 * plain auto property, so Open raises PropertyChanged for it after filling it. FileMode.Open
 * throws when the file does not exist, and that makes the constructor fail.
 */
using Xceed.Wpf.Toolkit;
using System.IO;
using System.Windows;
using Brideno.Registrators.Horiz;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using RalnoRia;
using Microsoft.WindowsAPICodePack.Dialogs;
using Brideno;

namespace BrineNor.Horiz
{
    /// <summary>
    /// Логика взаимодействия для HorizEventViewerWindow
    /// </summary>
    public partial class HorizEventViewerWindow : Window, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public ObservableCollection<HorizEventFrame> Frames { get; set; } = new ObservableCollection<HorizEventFrame>();

        string Caption = "";

        public HorizEventViewerWindow(string file)
        {
            InitializeComponent();
            Caption = this.Title;
            Status = "";
            Open(file);
            DataContext = this;
        }


        public string Status { get; set; } 


        private void Open(string fileName)
        {
            Frames.Clear();
            using (var f = new FileStream(fileName, FileMode.Open))
            {
                BinaryReader reader = new BinaryReader(f);

                int inc = 0;
                // If the file length is not a multiple of 16, the last ReadBytes returns the
                // shorter remainder. That reaches the end of the stream and ends the loop.
                while (f.Position < f.Length)
                {
                    byte[] buf = reader.ReadBytes(16);

                    try
                    {
                        // A record that the frame constructor rejects is skipped and counted in
                        // inc, so the Status count includes accepted frames only.
                        Frames.Add(new HorizEventFrame(buf));
                    }
                    catch
                    {
                        inc++;
                    }
                }


                Status = Brideno.StringExtentions.Loc("Records: ", "Записей: ") + Frames.Count.ToString(); 
                OnPropertyChanged(nameof(Status));
            }

            this.Title = Caption + " - " + Path.GetFileName(fileName); 
        }
    }
}
