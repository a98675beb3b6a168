/*
 * Backs the HRZ reader form. EditHeader lets the user edit an HRZ file header and writes it back
 * after a confirmation. MakeFiles checks the depth-file and interval selection and warns about
 * files without matching settings. It then converts each file that has settings while a progress
 * window is shown.
 */
using Brideno.Controls;
using Brideno.Registrators.Horiz;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Brideno
{
    public class HrzReaderUniversalFormHelper
    {
        /// <summary>
        /// Returns true only when the editor is accepted and the overwrite is confirmed. The new
        /// header bytes are written at offset 0 without truncating the file, so the bytes after the
        /// header are kept.
        /// </summary>
        public async Task<bool> EditHeader(HrzFileInfo info)
        {
            HrzHeader h = new HrzHeader(info.FullFileName);
            var edit = new HrzHeaderEditorProps(h);
			string msg = "Вы уверены, что хотите перезаписать заголовок HRZ файла?\r\nДанное действие необратимо.";
			bool result = await edit.ShowEditor();
			if (result)
			{
				result = await(GlobalUI.UI.ShowQuestionMessageBoxAsync(msg,"Подтверждение",false));
			}
            if (result)
            {
                using (FileStream stream = File.Open(info.FullFileName, FileMode.Open))
                {
                    var buf = edit.HrzHeader.ToArray();
                    stream.Write(buf, 0, buf.Length);
                    return true;
                }
            } else
                return false;
        }

        /// <summary>
        /// Both early returns happen before the progress window opens, and finally closes it only
        /// if it was shown.
        /// </summary>
        public async Task MakeFiles (LasDepthTimeSelectorHelper depthSelector,  List<HrzFileInfo> files, bool makeStakLAS)
        {
			bool pr = false;
            try
            {
                string caption = "Обработка HRZ";

                if (!depthSelector .FileOpened)
                { 
                    string msg = "Файл глубин не выбран. Будут созданы файлы без сведения глубины.\r\nПродолжить?";
					if (!await (GlobalUI.UI.ShowQuestionMessageBoxAsync(msg, caption)))
						return;
                }

                if(depthSelector.FileOpened  && ! depthSelector.IntervalsSelected)
                {
                    string msg = "Выберите интервалы времени";
					await (GlobalUI.UI.ShowWarningMessageBoxAsync(msg, caption));
                    return;
                }

                // Files without settings are listed in a warning, but processing continues with
                // the others.
                List<HrzFileInfo> notFound = files.Where(f => !f.SettingsFound).ToList();
                if (notFound.Count > 0)
                {
                    string msg = "Для следующих файлов не найдены соответствующие планшеты:\r\n\n";
                    foreach (HrzFileInfo f in notFound)
                    {
                        msg += "'" + f.FileName + "' (Тип прибора: " + f.DeviceName + ")\r\n";
                    }
                    msg += "\r\nОбработка этих файлов невозможна.";
					await (GlobalUI.UI.ShowWarningMessageBoxAsync(msg, caption));
                }

				pr = await Progress.ShowAsync("Обработка файлов");


				foreach (HrzFileInfo inf in files.Where(i => i.SettingsFound))
                {
                    // A new reader is made for each file. With a depth file, ConvertToInterval
                    // runs once per selected interval; without one, it runs once with null times
                    // and a null interval.
                    HrzReaderUniversal r = new HrzReaderUniversal() { MakeStationFile = makeStakLAS };
                    if (depthSelector .FileOpened)
                    {
                        //файл глубин задан... есть выбранные интервалы?
                        foreach (LasDepthTimeInterval itvl in depthSelector.TimeIntervals)
                        {
                            r.ConvertToInterval (inf , depthSelector.Times, itvl );
                        }
                    }
                    else
                    {
						r.ConvertToInterval( inf , null, null);
                    }
				}
            } finally
            {
				if ( pr )
				await(Progress.CloseAsync ()) ;
            }
        }
    }
}
