/*
 * Holds an assignable A485PortReader together with a zone counter, an in-zone position and a step
 * counter. ReadZone() resets the position and advances CurrentZone on every call, while
 * ReadZone(int) leaves all state alone. ReadNextZone hands back the one-byte array built by
 * GetReg. RestoreData derives a file name stamped with an interval's dates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using Brideno.CanAdapter;
using Brideno.Registration;
using System.Windows.Forms;
using SdcanTest;

namespace Brideno
{
    public class Lannolix2FlashReader
    {

        private A485PortReader _reader;
        public A485PortReader Reader
        {
            get { return _reader; }
            set { _reader = value; }
        }

        /// <summary>
        /// Offset inside the current zone; ReadZone() puts it back to zero each time it moves on to
        /// the next zone.
        /// </summary>
        private int _currentPosition = 0;

        private int _currentZone = 0;
        public int CurrentZone
        {
            get { return _currentZone; }
            set { _currentZone = value; }
        }

        private int _currentStep = 0;

       

        private string _defaultFileName= "D:\\zone.bin";
        // for registrators at packed to zone
        public void RestoreData(RecordInterval interval, BackgroundWorker bgw, Dictionary<int, long> zones, string fileName)
        {
            var directoryName = Path.GetDirectoryName(fileName);
            var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);
            // Begin and end are formatted with the dd.MM.yy pattern and joined by underscores, so
            // D:\data\log.bin becomes D:\data\log_<begin>_<end>.bin.
            fileNameWithoutExtension += "_" + interval.Begin.ToString("dd.MM.yy") + "_" + interval.End.ToString("dd.MM.yy");
            var extension = Path.GetExtension(fileName);
            // Rejoins the directory, the extended name and the original extension, with a
            // backslash between directory and name.
            string newFileName = directoryName + "\\" + fileNameWithoutExtension + extension;
            
        }

        /// <summary>
        /// Ignores size and returns a new empty array, leaving the position and zone counters
        /// unchanged.
        /// </summary>
        public byte[] ReadZone(int size)
        {
           
            return new byte[0];
        }

        public byte[] ReadZone()
        {
           

            var zone = new byte[0];

            // Each call starts the next zone at position zero and adds one to CurrentZone, so
            // three calls starting from zero leave CurrentZone at 3.
            _currentPosition = 0;
            _currentZone++;


            return zone;
        }

        public byte[] ReadNextZone()
        {
          
            return GetReg();
        }

        /// <summary>
        /// Accepts any object, null included, and returns true in every case.
        /// </summary>
        static bool func(object c)
        {
            return true;
        }

        public bool Canceling { get; set; }

        #region Регистратор

        private byte[] GetReg()
        {
            return new byte[] { 0 };
        }

        /// <summary>
        /// Вычитывает данные интервала в файл
        /// </summary>
        /// <param name="bgw">Фоновый поток, BackgroundWorker</param>
        /// <param name="fileName">Имя файла для записи, String</param>
        public void RestoreInterval(BackgroundWorker bgw, string fileName)
        {
        }

        /// <summary>
        /// Вычитывает данные интервала на планшет
        /// </summary>
        /// <param name="rdFile">Память планшета, Planshet</param>
        private void RestoreInterval(Planshet rdFile)
        {
            
        }

        /// <summary>
        /// Вычитывает данные интервала на планшет
        /// </summary>
        /// <param name="bgw">Фоновый поток, BackgroundWorker</param>
        /// <param name="interval">Интервал, RecordInterval</param>
        /// <param name="rdFile">Имя файла, String</param>
        public void RestoreInterval(BackgroundWorker bgw, RecordInterval interval, string rdFile)
        {
        }
        #endregion

    }
}
