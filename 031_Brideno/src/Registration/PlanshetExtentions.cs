/*
 * Extension methods that let the user change a Planshet: choose its visible tracks, edit one Road
 * or Curve, open another Planshet, get the device picture, convert an OldPlanshet and write curve
 * constants to per-device files. The dialog edits work on a copy and put it into the list only on
 * OK, so cancelling leaves the Planshet as it was. Conversion rebuilds Roads and Curves from
 * scratch and may add channel curves read from an INI file. It then assigns SaveChanel names and
 * reorders the roads. SaveConstants asks for confirmation first and ends by saving the Planshet.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using Brideno.Dialogs.Registration;
using System.Drawing;
using System.Xml.Serialization;

namespace Brideno.Registration
{
    public static class PlanshetExtentions
    {
        public static bool SelecTracks(this Planshet plt)
        {
            // Each road is wrapped together with the Planshet. These wrappers are both the dialog
            // items and the objects looked up in the selection afterwards.
            TrackWithDescription[] al = plt.Roads.Select(r => new TrackWithDescription(r, plt)).ToArray();
            ItemsSelectionDlg ed = new ItemsSelectionDlg(al, false){ Text = "Выберите дорожки" };
            // Roads that are visible now start out selected.
            ed.SetSelected(al.Where(r => r.Road.Visible).ToList());
            if ( ed.ShowDialog() == DialogResult.OK )
            {
                var selected = ed.SelectedItems;
                // On OK, every road's Visible flag is reset from the selection, so unchecked roads
                // become hidden. The roads are reordered afterwards.
                foreach (TrackWithDescription road in al)
                {
                    road.Road.Visible = selected.Contains(road);
                }
                plt.Roads.OrderRoads();
                return true;
            }
            return false;
        }
        /// <summary> Auto convert from previous version of SW.
        /// </summary>
        public static void FromOldPlanshet(this Planshet plt,  OldPlanshet old)
       {
          
            // Existing curves and roads are discarded first, so conversion replaces the Planshet's
            // content rather than merging into it.
            plt.Curves.Clear();
            plt.Roads.Clear();
            // Определяем дорожки 
            foreach (OldCurve c in old.Curves)
            {
                // A road is added for each old curve with a non-zero width_way, even when that
                // curve is unnamed and skipped by the next line.
                if (c.width_way != 0) plt.Roads.AddRoad((decimal)c.width_way);
                if (c.name == "") continue;

                // An old curve whose AkkParams are present and flagged as holding data becomes an
                // Acoustic channel. Every other named curve becomes a LineCurve.
                if (c.AkkParams != null && c.AkkParams.AkkDataPresent != false)
                {
                    // Канал акустики 
                    Acoustic al = new Acoustic();
                    al.Delta = c.AkkParams.Delta;   
                    al.Name = c.name;
                    al.RecordPoint = Convert.ToDecimal(c.point_rec.NormalizeDecimal());
                    al.Road = c.AkkParams.Delta;
                    al.WaveLengthChannel = c.AkkParams.WaveLengthChannel;
                    al.WaveStartChannel = c.AkkParams.WaveStartChannel;
                    al.WaveStartMks = c.AkkParams.WaveStartMks;
                    al.Road = c.number_way;
                    plt.Curves.Add(al);
                }
                else
                {
                    // Обычная кривая
                    LineCurve lc = new LineCurve();
                    lc.Name = c.name;
                    lc.Expression = c.expression;

                    // expression_vs holds one extra expression per line, and each is trimmed of
                    // CR, LF and spaces. For example, "a+b\r\n c" gives ["a+b", "c"].
                    if (c.expression_vs != null && c.expression_vs.Length > 0)
                    {
                       var vers = c.expression_vs.Split(new char[]{'\n'});
                       for (int i = 0; i < vers.Length; i++)
                        {
                            vers[i] = vers[i].Trim(new char[]{'\r', '\n', ' '});
                        }
                       lc.AdditionalExpressions = vers;
                    }

                    lc.CountStart = Convert.ToDecimal(c.beg_del);
                    lc.Unit = c.ed_izm ;
                    lc.RecordPoint = Convert.ToDecimal(c.point_rec.NormalizeDecimal());
                    lc.ValueCost = Convert.ToDecimal(c.cena_del);
                    lc.Road = c.number_way;
                    lc.LineColor = c.color;
                    lc.LineWidth = c.width;
                    lc.RepFactor = Convert.ToInt32(c.krat);
                    
                    // The two constant strings are joined and parsed as one list, and the
                    // resulting constants are named after the curve.
                    string constants = c.const_f + c.const_f1;
                    lc.Constants = CurveConstants.FromStringList(constants);
                    lc.Constants.Name = lc.Name;
                    plt.Curves.Add(lc);
                }
            
            }
            // The constants file is looked up three directory levels above the old file's own
            // folder, in a drv subfolder, under PriborName. For example, C:\a\b\c\d\f.plt gives
            // C:\a\b\drv\ followed by PriborName.
            string constFileName = Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(old.FileName))) +  @"\drv\" + old.PriborName;
            if ( File.Exists(constFileName) )
            {
                INIData ini = new INIData(constFileName);
                // Each key holds a space-separated list with one entry per channel. Empty entries
                // are removed, so runs of spaces count as one separator.
                var SaveChan = ini.GetValue("SaveChan").Split(new char[]{' '},StringSplitOptions.RemoveEmptyEntries);
                var NameChan = ini.GetValue("NameChan").Split(new char[]{' '},StringSplitOptions.RemoveEmptyEntries);
                var PointChan = ini.GetValue("PointChan").Split(new char[]{' '},StringSplitOptions.RemoveEmptyEntries);
                var TrackNumChan = ini.GetValue("TrackNumChan").Split(new char[]{' '},StringSplitOptions.RemoveEmptyEntries);
                var TrackBegChan = ini.GetValue("TrackBegChan").Split(new char[]{' '},StringSplitOptions.RemoveEmptyEntries);
                var TrackCenaChan = ini.GetValue("TrackCenaChan").Split(new char[]{' '},StringSplitOptions.RemoveEmptyEntries);
                var ColorChan = ini.GetValue("ColorChan").Split(new char[]{' '},StringSplitOptions.RemoveEmptyEntries);
                
                // NameChan sets the channel count, and SaveChan needs at least that many entries.
                // The other lists may be shorter, and missing entries fall back to point 0, track
                // 0, start "0", cost "1" and black.
                int cnt = NameChan.Length;
                for (int i = 0; i < cnt; i++)
                {
                    string sCh = SaveChan[i];
                    string name = NameChan[i];
                    int point = 0;
                    if ( i < PointChan.Length)
                    {
                       // int.Parse throws on a non-numeric point. Track and colour use TryParse
                       // instead, which leaves 0 on failure, so a bad colour entry becomes 0
                       // rather than black.
                       point = int.Parse(PointChan[i]) ;
                    }
                    int track = 0;
                    if ( i < TrackNumChan.Length)
                    {
                        int.TryParse(TrackNumChan[i],out track)  ;
                    }
                    string beg = "0";
                    if ( i < TrackBegChan.Length)
                    {
                        beg = TrackBegChan[i];
                    }
                    string cost = "1";
                    if ( i < TrackCenaChan.Length)
                    {
                        cost = TrackCenaChan[i];
                    }
                    int col = Color.Black.ToArgb();
                    if ( i < ColorChan.Length)
                    {
                        int.TryParse(ColorChan[i],out col) ;
                    }

                    LineCurve lc = new LineCurve();
                    lc.Name = name;
                    // The expression names the saved channel as "k" plus its SaveChan entry, so
                    // SaveChan "3" gives "k3".
                    lc.Expression = "k" + sCh;
                    // The point is divided by 100, so an entry of 150 gives a RecordPoint of 1.5.
                    lc.RecordPoint = ((decimal)point) / 100;
                    lc.Road = track  ;
                    lc.CountStart = decimal.Parse(beg.NormalizeDecimal());
                    lc.ValueCost = decimal.Parse(cost.NormalizeDecimal());
                    System.Drawing.Color col_old = System.Drawing.Color.FromArgb(col);
                    // The stored integer's red and blue bytes are swapped and alpha is forced to
                    // 255. For example, 0x000000FF is read as B = 255 and becomes opaque red.
                    lc.LineColor = System.Drawing.Color.FromArgb(255, col_old.B, col_old.G,col_old.R);
                    plt.Curves.Add(lc);
                }
            }
          
            // сделать переимменование переменных
            for (int i = 0; i < plt.LineCurves.Count; i++)
            {
                LineCurve lc = plt.LineCurves[i];
                // Line curves get SaveChanel y1, y2, … by their position in LineCurves.
                lc.SaveChanel = "y" + (i + 1); ;
           
            }

            // номер прибора
            plt.PriborName = old.PriborName;

           // сортируем дорожки
            plt.Roads.OrderRoads();
           
        }

        public static bool EditRoad(this Planshet plt, Road r)
        {
            // Only a road already in the list is edited. The dialog works on an XML clone, so r is
            // never changed.
            if ( r != null && plt.Roads.Contains(r))
            {
                var rc = r.CloneXml();
               
                ConfigForm cfg = new ConfigForm(rc);
                cfg.Text = r.Name;
                if ( cfg.ShowDialog() == DialogResult.OK)
                {
                    var rn = cfg.SelectedObject as Road ;
                    if ( rn != null )
                    {
                       
                        // The edited clone takes r's place at the same index, which keeps the road
                        // order.
                        int index = plt.Roads.IndexOf(r);
                        plt.Roads.RemoveAt(index);
                        plt.Roads.Insert(index,rn);

                        return true;
                       
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Edits a copy of the curve in GlobalUI's property dialog. On OK the copy takes the curve's
        /// place (in Curves or among the imported curves) and true is returned; a null or foreign
        /// curve, or cancel, give false.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> EditCurve(this Planshet plt, Curve curve, object owner)
        {
            if (curve == null)
                return false;
            var edited = await GlobalUI.UI.EditObjectProps(curve, curve.Name, false, owner);
            if (edited == null)
                return false;
            // Curves is searched first. Only if the curve is not there is the shared
            // Imported_Curves list tried, and only a LineCurve result may replace an entry in it.
            int i = plt.Curves.IndexOf(curve);
            if (i >= 0)
            {
                plt.Curves[i] = edited;
                return true;
            }
            i = Planshet.Imported_Curves.IndexOf(curve as LineCurve);
            if (i >= 0 && edited is LineCurve line)
            {
                Planshet.Imported_Curves[i] = line;
                return true;
            }
            return false;
        }

        public static Planshet Open(this Planshet plt, Form owner = null)
        {
           
            // On OK the dialog's SelectedPlanshet is returned, otherwise null. plt itself is
            // neither read nor changed.
            OpenPltDlg od = new OpenPltDlg();
            if (owner != null) od.Owner = owner;
            if ( od.ShowDialog() == DialogResult.OK)
            {
                
                return od.SelectedPlanshet ;
            }
            return null;
        }

        public static System.Drawing.Image GetPicture(this Planshet plt )
        {

             // The picture file name is PriborPicture with a .gif extension, in
             // DevicePicturesPath.
             string picPath = RegPaths.DevicePicturesPath + plt.PriborPicture + ".gif";

            if ( System.IO.File.Exists(picPath))
            {
                // Image.FromFile keeps the file locked for as long as the returned image exists.
                return System.Drawing.Image.FromFile(picPath);
            }
            else
            {
                // Without a picture file, a 500×100 placeholder with a 400×50 black rectangle at
                // (10, 10) is returned.
                int w = 500;
                int h = 100;
                var bmp = new System.Drawing.Bitmap(w,h);
                var grf = System.Drawing.Graphics.FromImage(bmp);
                grf.DrawRectangle(System.Drawing.Pens.Black, 10, 10, 400, 50);
                 
                return bmp;
            }

        }

        public static void SaveConstants(this Planshet plt)
        {
            string message = "Константы кривых будут сохранены в соответствии с указанным номером прибора\r\n";
            message += "Планшет будет автоматически сохранён. Продолжить?";
            // Any answer other than Yes returns before anything is changed.
            if (MessageBox.Show(message,plt.Name,  MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            // Curves with an empty ConstantSourse are given the Planshet's PriborName, so their
            // constants are saved under that name.
            string[] VariboldPribors = plt.GetVariblePribors();
            foreach (LineCurve crv in plt.LineCurves)
            {
                if (crv.ConstantSourse == "")
                {
                    crv.ConstantSourse = plt.PriborName;
                }
            }

            // When there are no variable pribors, the Planshet's own PriborName is the only
            // target.
            if (VariboldPribors.Length == 0)
            {
                VariboldPribors = new string[] { plt.PriborName };
            }

            foreach (string pribor in VariboldPribors)
            {
                foreach (LineCurve crv in plt.LineCurves)
                {
                    // Names are matched case-insensitively via ToLower, and curves without
                    // constants are skipped.
                    if (crv.ConstantSourse.ToLower() == pribor.ToLower() && crv.Constants.Collection.Count > 0)
                    {
                        // There is one file per pribor. It is read and written once for each
                        // matching curve, so several curves accumulate in the same file.
                        string filePath = RegPaths.ConstPath + pribor + ".constants";
                        // Dev carries only this curve's constants, under the number that
                        // PriborNumber gives for this pribor.
                        DeviceConstants Dev = new DeviceConstants(plt.PriborNumber.GetNumber( pribor));
                        Dev.Collection.Add(crv.Constants);

                       

                        ConstantsCollection collection;
                        if (File.Exists(filePath))
                        {
                            collection = ConstantsCollection.FromFile(filePath);
                            bool existing = false;
                            // An entry whose Number equals Dev's is updated in place. If none
                            // matches, Dev is appended.
                            foreach (DeviceConstants dv in collection.Collection)
                            {
                                if (dv.Number == Dev.Number)
                                {
                                    dv.SetConstants(crv.Constants);        // изменяем
                                    existing = true;
                                    break;

                                }
                            }
                            if (!existing)              // или добавляем
                            {
                                collection.Collection.Add(Dev);
                            }

                        }
                        else
                        {
                            collection = new ConstantsCollection();
                            collection.Collection.Add(Dev);
                        }
                        // A missing file is created with Dev as its only entry.
                        collection.Save(filePath);
                    }
                }
            }
              // The summary names one file for each target pribor, whether or not any curve
              // matched it.
              message = "Файлы констант обновлены:\r\n\n";
              foreach (string pribor in VariboldPribors)
                {
                  message += pribor + ".constants\r\n";
                }

              MessageBox.Show(message, plt.Name);
              // The Planshet is saved only after all constants files have been written.
              plt.Save();
        }    
        
    }
}
