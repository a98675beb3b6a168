/*
 * Gathers helpers for the Windows Forms UI: DPI scaling, non-activating display and bringing forms
 * to the front, file copying with a progress window, raw pixel copying between bitmaps, file
 * dialogs for XmlSerrializedObject, and saving or restoring control values. Scaling works through
 * shared state: SetScaelFactor writes UnitConvert.ScaleFactor from the window's DPI, and
 * ApplyScaleToColumns and GetScaledCursor read it later, so it must run first for them to see the
 * real scale. The control-value pairs share one rule, where a null or empty key falls back to the
 * control's Name, so matching Save and Load calls meet on the same UserSettings entry.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using Brideno.Registration;
using Brideno.Controls;
using System.IO;
using RalnoRia;

namespace Brideno
{
    public static class UIUtils
    {
        [DllImport("user32.dll")]
        private static extern int GetDpiForWindow(IntPtr hWnd);
        [DllImport("user32.dll")]
        private static extern IntPtr CopyIcon(IntPtr hIcon);
        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        static extern bool SetWindowPos(int hWnd, int hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

        /// <summary>
        /// These are the Win32 values for showing a window without activating it, placing it above
        /// all non-topmost windows, and keeping activation unchanged while repositioning.
        /// </summary>
        const int SW_SHOWNOACTIVATE = 4;
        const int HWND_TOPMOST = -1;
        const uint SWP_NOACTIVATE = 0x0010;

        public static void SetScaelFactor(IntPtr handle)
        {
            try
            {                
                // 96 DPI is the 100% baseline, so a 144 DPI window gives 1.5; any failure of the
                // call leaves ScaleFactor as it was.
                UnitConvert.ScaleFactor = GetDpiForWindow(handle) / 96.0;
            }
            catch { }
        }

        /// <summary>
        /// Widths are multiplied as they currently stand, so calling this twice on one ListView
        /// scales twice: 100 at factor 1.5 becomes 150, then 225.
        /// </summary>
        public static void ApplyScaleToColumns(this ListView listView)
        {            
            // Применяем масштабирование ко всем столбцам
            foreach (ColumnHeader column in listView.Columns)
            {
                // Масштабируем ширину столбца
                column.Width = (int)(column.Width * Registration.UnitConvert.ScaleFactor);                
            }
        }

        public static void CopyFileProgress(string from, string to)
        {
            // The 5 MiB buffer is also the threshold base: files over len / 5, that is 1 MiB, get
            // a progress window.
            int len = 5 * 1024 * 1024;
            byte[] buffer = new byte[len];
            bool isprogress = false;

            FileInfo fi = new FileInfo(from);
            if (fi.Length > len / 5)            
                isprogress = Progress.Show("Копирование файла", false, false);
            
            try
            {
                using (var fsRead = new FileStream(from, FileMode.Open, FileAccess.Read))
                using (var fsNew = new FileStream(to, FileMode.Create))
                {
                    while (fsRead.Position < fsRead.Length)
                    {
                        int readlen = fsRead.Read(buffer, 0, len);
                        fsNew.Write(buffer, 0, readlen);
                        // Progress is updated on each chunk even when no window was opened for a
                        // small file.
                        Progress.SetValue(fsRead.Position, fsRead.Length);
                    }
                }
            }
            finally
            {
                // The window is closed only if this method opened it, and the finally block closes
                // it even if reading or writing throws.
                if (isprogress)
                    Progress.Close();
            }
        }

        public static Cursor GetScaledCursor(Cursor originalCursor)
        {
            // At factor 1 or below the same cursor object is returned, so callers cannot tell a
            // scaled copy from the original.
            if (UnitConvert.ScaleFactor <= 1)
                return originalCursor;

            float scaleFactor = (float)UnitConvert.ScaleFactor;

            // A 32x32 cursor at factor 1.5 becomes 48x48; the int cast truncates any fraction.
            int newWidth = (int)(originalCursor.Size.Width * scaleFactor);
            int newHeight = (int)(originalCursor.Size.Height * scaleFactor);

            Bitmap scaledBitmap = new Bitmap(newWidth, newHeight);

            using (Graphics g = Graphics.FromImage(scaledBitmap))
            {
                // The handle is drawn from a copy, and only the copy is destroyed after drawing,
                // so the original cursor's handle stays valid.
                IntPtr originalIconHandle = CopyIcon(originalCursor.Handle);
                Icon originalIcon = Icon.FromHandle(originalIconHandle);                
                g.DrawIcon(originalIcon, new Rectangle(0, 0, newWidth, newHeight));
                DestroyIcon(originalIconHandle); // Освобождаем ресурсы
            }
            return new Cursor(scaledBitmap.GetHicon());
        }

        public static void ShowNotFocused(Form f)
        {
            ShowWindow(f.Handle, SW_SHOWNOACTIVATE);
            // The form is raised to the topmost band at its current bounds without taking focus.
            SetWindowPos(f.Handle.ToInt32(), HWND_TOPMOST, f.Left, f.Top, f.Width, f.Height, SWP_NOACTIVATE);
        }

        public static void CopyImage(Bitmap source, Bitmap dest)
        {
            // The area defaults to all of dest, so pixels are copied at matching coordinates
            // wherever the two bitmaps overlap.
            CopyImage(source, dest, new Rectangle(0, 0, dest.Width, dest.Height));
        }

        /// <summary>
        /// Each pixel is read and written as one int, and each row is taken to be exactly Width
        /// ints long, so addresses are right only for 32-bit-per-pixel formats with no row padding.
        /// </summary>
        public static unsafe void CopyImage(Bitmap source, Bitmap dest, Rectangle area)
        {
            if (dest.PixelFormat != source.PixelFormat)
                throw new System.ArgumentException("PixelFormat должен быть одинаковым");

            // Lock the bitmap's bits.            
            BitmapData bmpData = source.LockBits(new Rectangle(0, 0, source.Width, source.Height), 
                                                 ImageLockMode.WriteOnly, 
                                                 source.PixelFormat);

            BitmapData newbmpData = dest.LockBits(new Rectangle(0, 0, dest.Width, dest.Height), 
                                                  ImageLockMode.WriteOnly, 
                                                  dest.PixelFormat);

            try
            {                
                int len = source.Width * source.Height;
                // Copy the RGB values into the array.
                IntPtr iptr = bmpData.Scan0;
                IntPtr newiptr = newbmpData.Scan0;
                int* pars = (int*)iptr.ToPointer();
                int* newpars = (int*)newiptr.ToPointer();                

                int width = source.Width;
                int dstWidth = dest.Width;
                // areaw and areaheight are exclusive end coordinates: area X=10, Width=5 visits
                // columns 10 through 14.
                int areaw = area.X + area.Width;
                int areaheight = area.Y + area.Height;
                for (int i = area.Y; i < areaheight; i++)
                {
                    for (int j = area.X; j < areaw; j++)
                    {
                        //seek = w * y + x
                        int seek = j + i * width;
                        // Pixels outside source or dest are skipped, so an area that extends past
                        // either bitmap does not read or write outside its buffer nor wrap into the
                        // next row. dest rows use dest's own width.
                        if (seek >= 0 && seek < len && j >= 0 && j < width && j < dstWidth && i >= 0 && i < dest.Height)
                            newpars[j + i * dstWidth] = pars[seek];
                    }
                }
            }
            finally
            {
                // Both bitmaps are unlocked in the finally block even if copying throws, so
                // neither is left locked.
                source.UnlockBits(bmpData);
                dest.UnlockBits(newbmpData);
            }
        }

        /// <summary>
        /// Returns default(T), null for reference types, when the dialog is cancelled.
        /// </summary>
        public static T OpenAs<T>(this XmlSerrializedObject o)
        {
            using (OpenFileDialog fd = new OpenFileDialog())
            {
                fd.Filter = o.FileFilter;
                fd.InitialDirectory = o.DefaultDir;
                if (fd.ShowDialog() == DialogResult.OK)
                {
                    T obj = XmlSerrializedObject.FromFile<T>(fd.FileName);
                    return obj;
                }
            }
            return default(T);
        }

        /// <summary>
        /// The suggested name is Name, or NewName when Name is null; the folder is that of the
        /// current FileName, or RegPaths.PlanshPath for an object never saved.
        /// </summary>
        public static bool SaveAs(this XmlSerrializedObject o)
        {
            SaveFileDialog fd = new SaveFileDialog();
            fd.Filter = o.FileFilter;            
            if (o.Name != null)
                fd.FileName = o.Name;
            else fd.FileName = o.NewName;
            if (o.FileName != null)
                fd.InitialDirectory = Path.GetDirectoryName(o.FileName);
            else fd.InitialDirectory = RegPaths.PlanshPath;

            if (fd.ShowDialog() == DialogResult.OK)
            {
                o.Save(fd.FileName);
                // After saving, Name takes the chosen file's name without extension, so the next
                // SaveAs suggests it.
                o.Name = Path.GetFileNameWithoutExtension(fd.FileName);
                return true;
            }
            return false;
        }

        public static void SaveValue(this CheckBox control, string key)
        {
            if (key == "" || key == null)
                key = control.Name;
            UserSettings.Set(key, control.Checked);
        }
        public static void LoadValue(this CheckBox control, string key)
        {
            if (key == "" || key == null)
                key = control.Name;
            // A stored value of another type, or none at all, leaves the control unchanged.
            object obj = UserSettings.Get(key);
            if (obj is bool)            
                control.Checked = (bool)obj;            
        }

        public static void SaveValue(this RadioButton control, string key)
        {
            if (key == "" || key == null)
                key = control.Name;
            UserSettings.Set(key, control.Checked);
        }
        public static void LoadValue(this RadioButton control, string key)
        {
            if (key == "" || key == null)
                key = control.Name;
            object obj = UserSettings.Get(key);
            if (obj is bool)            
                control.Checked = (bool)obj;            
        }
        public static void SaveValue(this TextBox control, string key)
        {
            if (key == "" || key == null)
                key = control.Name;

            UserSettings.Set(key, control.Text);
        }
        public static void LoadValue(this TextBox control, string key)
        {
            if (key == "" || key == null)
                key = control.Name;
            object obj = UserSettings.Get(key);
            if (obj is string)
                control.Text = (string)obj;
        }
        public static void SaveValue(this ComboBox control, string key)
        {
            if (key == "" || key == null)
                key = control.Name;

            UserSettings.Set(key, control.Text);
        }
        public static void LoadValue(this ComboBox control, string key)
        {
            if (key == "" || key == null)
                key = control.Name;
            object obj = UserSettings.Get(key);
            if (obj is string)
                control.Text = (string)obj;
        }
        public static void SaveValue(this NumericUpDown control, string key)
        {
            if (key == "" || key == null)
                key = control.Name;
            // The value is stored as a decimal, matching the type LoadValue checks for.
            UserSettings.Set(key, control.Value);
        }
        public static void LoadValue(this NumericUpDown control, string key)
        {
            if (key == "" || key == null)
                key = control.Name;
            object obj = UserSettings.Get(key);
            // SetValue is used instead of assigning Value so a stored number outside the current
            // range does not throw.
            if (obj is decimal)
                control.SetValue((decimal)obj);
        }
        /// <summary>
        /// The range is widened before Value is set, because NumericUpDown throws for values
        /// outside Minimum..Maximum: with Maximum 100, a value of 150 first raises Maximum to 150.
        /// </summary>
        public static void SetValue(this NumericUpDown control, decimal value)
        {
            if (value > control.Maximum)
                control.Maximum = value;
            if (value < control.Minimum)
                control.Minimum = value;
            control.Value = value;
        }
        /// <summary>
        /// Switching TopMost on and off brings the form to the front without leaving it topmost; an
        /// already topmost form is skipped so the toggle does not clear its state.
        /// </summary>
        public static void ActivateWindow(this Form form)
        {
            if (form.TopMost)
                return;
            if (form.WindowState == FormWindowState.Minimized)
                form.WindowState = FormWindowState.Normal;
            form.TopMost = true;            
            form.TopMost = false;          
        }
    }
}
