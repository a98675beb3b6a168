/*
 * Writes 4SD registration data: each incoming record expands into five frames that share its
 * depth, file name and mark, and GetHeader supplies the fixed text header with the well details
 * and start depth.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Plugins;

public class AKC8C_AKC_4SD_Writer : AKC_4SD_Writer
{
    protected override void AddFrame(RegData raw)
    {
        var regD = raw.DataB;
        var fileName = new List<ushort>();
        for (var i = 33; i < 33 + 7; i++) fileName.Add(regD[i]); //ТОЛЬКО 7 СИМВОЛОВ ИМЯ ФАЙЛА !!!
        // Words 40 and 41 form a 32-bit frame number with the high word first, so 1 and 2 give
        // 65538.
        uint fnum = (uint)((regD[40] << 16) | regD[41]);
        // One record yields the frames fnum-4 through fnum, so fnum 10 gives 6, 7, 8, 9 and 10.
        for (uint i = 0; i < 5; i++)
        {
            var frame = new AKC8C_4SD_Frame();
            frame.Depth = raw.DepthCM;
            // ToArray gives each frame its own copy of the name.
            frame.FileName = fileName.ToArray();
            frame.FrameNum = fnum - 4 + i;
            frame.MM = raw.Mark.MMPresent;
            SD_Frames.Add(frame);
        }
    }

    protected override string GetHeader()
    {
        var result = new System.Text.StringBuilder();
        var well = WellInfo.CurrentWellInfo;
				result.AppendLine("#3");
        result.AppendLine("1 3 247 1 0 14 4 0 10 40");
				result.AppendLine("1 2");
        result.AppendLine("^ A KARST 1.0");
        result.AppendLine("Deposit   : " + well.Fld);
        result.AppendLine("Well identifier : " + well.Well);
        result.AppendLine("Date      : " + DateTime.Now.ToShortDateString());
        result.AppendLine("Operator  : " + well.Operator);
        // The comma is replaced so the depth always uses a dot as its decimal separator, whatever
        // the current culture.
        result.AppendLine("Start Depth (m)   : " + StartDepthM.ToString().Replace(',', '.') + " Depth Mult: 0.010000");
        result.AppendLine("Prober SN : ");
        result.AppendLine("");
        result.AppendLine("NB OF ELECTRODES : " + ((PriborNumber)Planshet.PriborNumber).Default);
        result.AppendLine("Prober Software : ");
        result.AppendLine("Prober Hardware : ");
				result.AppendLine("############################");
				result.AppendLine("# MEASUREEXE.INI FILE CONTENTS");
				result.AppendLine("############################");
				result.AppendLine("[DEPTH]");
				result.AppendLine("Dpth1 = 0");
				result.AppendLine("Dpth2 = 0");
				result.AppendLine("Dpth3 = 0");
				result.AppendLine("Dpth4 = 0");
				result.AppendLine("Dpth5 = 0");
				result.AppendLine("Dmult = 1");
		return result.ToString();
	}
}
