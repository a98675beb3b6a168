/*
 * Imports device configuration files into the application's folders and runs batch file work
 * chosen through file and folder dialogs. ImportDeviceConfig is the core step. It reads a legacy
 * config through PriborConfigExtentions.FromOldConfig, attaches a description when a matching
 * rich-text file exists, serializes the result, and copies two driver files named by the config
 * from the source folder into the driver folder. The click handlers let the user pick sources, run
 * ImportDeviceConfig, OpenPlanshet or SaveConstantsToFile on each one, and then show a message.
 * Every handler disposes its dialog in a finally block.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Brideno;
using System.IO;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Registration3
{
    public partial class Main_Form : Form, IMainRegWindow
    {
        /// <summary>
        /// Creates sDirec if it is missing. Then, for each file in sName3 that matches the
        /// lookup-12474 pattern, it calls OpenPlanshet with a target built from sDirec, lookup
        /// 5874, the planshet name of that file and lookup 4592.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CopyMatchingFiles(string sName3, string sDirec) {
            string[] sFiles3; string template3; int i3;
            if (!DirectoryExists(sDirec))
            {
                CreateDirectoryPath(sDirec);
            }
            sFiles3 = (string[])GetFilesInFolder(sName3, LookupString(12474));
            for (i3 = 0; i3 < sFiles3.Length; i3++)
            {
                template3 = sFiles3[i3];
                OpenPlanshet(template3, string.Concat(sDirec, (string)LookupString(5874),
                  (string)GetPlanshetNameFromPath(template3), (string)LookupString(4592)));
            }
        }
        /// <summary>
        /// Here name is the legacy config file and path is where the serialized config is written.
        /// The config is saved before any driver is copied, so a failed copy still leaves the saved
        /// config behind.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ImportDeviceConfig(string name, string path) {
            // The description file name is lookup 12488 plus the bare file name plus lookup 12506.
            // For example, a name of C:\in\dev1.cfg contributes "dev1".
            var cfg = PriborConfigExtentions.FromOldConfig(name); var pubFName = string.Concat((string)LookupString(12488),
              Path.GetFileNameWithoutExtension(name), (string)LookupString(12506));
            string sCode = string.Empty;
            if (FileExists(pubFName)) {
                // The RichTextBox only turns the rich-text file into plain text, and the using
                // block disposes it right after.
                using (RichTextBox rtb = new RichTextBox()) {
                          LoadRichText(rtb, pubFName); sCode = rtb.Text;				}
                // The description is set only when the file exists; otherwise the config keeps
                // whatever FromOldConfig produced.
                SetPriborDescription(cfg, sCode);
            }
            SaveSerializedObject(cfg, path);
            object srcDir = GetDirectoryName(name);
            // The source name comes from GetV3Driver(cfg), while the target name in the next line
            // comes from cfg.V3DriverB.
            string bCode = string.Concat((string)srcDir, (string)LookupString(5874), (string)GetV3Driver(cfg));
            var bDriver = (string)ConcatStrings(GetDriverPath(), cfg.V3DriverB);
            // Copies only when the source exists and the target does not, so a driver already in
            // the driver folder is never replaced and File.Copy never meets an existing target.
            if((File.Exists(bCode)) && !(File.Exists(bDriver)))
              {
                    File.Copy(bCode, bDriver);			}
            // The second driver follows the same rule: it is copied only when the source file
            // exists and the target is missing.
            bCode = (string)ConcatStrings(srcDir, LookupString(5874), GetGektorDriver(cfg));
            var v3fname = (string)ConcatStrings(GetDriverPath(), cfg.GektorDriver);
            if (FileExists(bCode) && !FileExists(v3fname)) {
                CopyFile(bCode, v3fname);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnImportFolderClick(object sender, EventArgs e) {
            System.Windows.Forms.FolderBrowserDialog ofd = null; try { ofd = new System.Windows.Forms.FolderBrowserDialog();
                      SetFolderPath(ofd, LookupString(12526));
                      if (ShowCommonDialog(ofd) == System.Windows.Forms.DialogResult.OK) {
                        var files = (string[])GetFiles(ofd.SelectedPath);
                        for (int i = 0; i < files.Length; i++) {
                            string path = files[i];
                            // Only files with no extension are imported, since Path.GetExtension
                            // returns an empty string for them.
                            if (StringEquals(Path.GetExtension(path), ""))
                            {
                                try {
                                    // The destination is the config path, then the planshet name
                                    // of the file, then lookup 5730.
                                    ImportDeviceConfig(path, (string)ConcatStrings(GetConfigPath(), GetPlanshetNameFromPath(path), LookupString(5730)));
                                }
                                catch (Exception ex) {
                                    // A failure on one file shows a warning naming that file and
                                    // the exception message, and the loop goes on with the next
                                    // file.
                                    ShowWarningMessageBox((string)ConcatFourStrings(LookupString(12620), GetFileNameOnly(path),
                                      LookupString(5112), GetExceptionMessage(ex)), WindowCaption);
                                }
                            }
                        }
                        // Shown once after the loop, even when some files produced warnings.
                        ShowMessageBox((string)LookupString(11854), WindowCaption);
                    }
            } finally { if (ofd != null) DisposeObject(ofd); }
        }
        /// <summary>
        /// Imports a single chosen file. Exceptions are not caught here, so a failed import skips
        /// the closing message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnImportFileClick(object sender, EventArgs e) {
            System.Windows.Forms.OpenFileDialog ofd = null; try { ofd = new System.Windows.Forms.OpenFileDialog();
                      SetFileFilter(ofd, LookupString(12662));
                      if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                        string cfgPath = string.Concat(GetConfigPath(), (string)GetPlanshetNameFromPath(GetFileName(ofd)),
                          (string)LookupString(5730));
                        ImportDeviceConfig((string)GetFileName(ofd), cfgPath);
                        ShowMessageBox((string)LookupString(11854), WindowCaption);
                      }
            } finally { if (ofd != null) DisposeObject(ofd); }
        }
        /// <summary>
        /// Passes each selected file to OpenPlanshet with a null second argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSelectFilesClick(object sender, EventArgs e) {
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
         try {
	          SetFileFilter(ofd, LookupString(12718));
                      SetMultiselect(ofd, true);
                      if (ShowCommonDialog(ofd) == System.Windows.Forms.DialogResult.OK) {
                        var fileNames = (string[])GetFileNames(ofd);
                        for (int i = 0; i < fileNames.Length; i++) {
                            var file = fileNames[i];
                            OpenPlanshet(file, null);
                        }
                      }
                      // This sits outside the dialog check, so the message also appears when the
                      // dialog is cancelled.
                      ShowMessageBox((string)LookupString(11854), WindowCaption);
            } finally { if (ofd != null) ((IDisposable)(ofd)).Dispose(); }
        }
        /// <summary>
        /// Writes the constants of the chosen file to the const path, under the file's planshet
        /// name plus lookup 8570.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnConvertFileClick(object sender, EventArgs e) {
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
             try { ofd.Filter = (string)LookupString(12780); if (ShowCommonDialog(ofd) == System.Windows.Forms.DialogResult.OK) {
                        string constPath = (string)ConcatStrings(GetConstPath(), GetPlanshetNameFromPath(GetFileName(ofd)), LookupString(8570));
                        SaveConstantsToFile((string)GetFileName(ofd), constPath);
                        ShowMessageBox((string)LookupString(11854), WindowCaption);
                      }			} finally { if (ofd != null) DisposeObject(ofd); }
        }
        /// <summary>
        /// Starts one process per matching file in the chosen folder, with the file placed between
        /// lookups 12960 and 12986 in the arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnLaunchFolderFilesClick(object sender, EventArgs e) {
            var ofd = new System.Windows.Forms.FolderBrowserDialog(); try {
                      if (ShowCommonDialog(ofd) == System.Windows.Forms.DialogResult.OK) {
                        var files = (string[])GetFilesInFolder(ofd.SelectedPath, LookupString(12834));
                        for (var i = 0; i < files.Length; i++) {
                            var file = files[i];
                            var proc = new Process();
                            proc.StartInfo.FileName = (string)LookupString(12848);
                            proc.StartInfo.Arguments = string.Concat((string)LookupString(12960), file, (string)LookupString(12986));
                            proc.Start();
                            // Waiting here runs the files one at a time in folder order and blocks
                            // the form until each process ends.
                            WaitProcessExit(proc);
                        }
                        ShowMessageBox((string)LookupString(11854), WindowCaption);
                      }			} finally { if (ofd != null) ((IDisposable)(ofd)).Dispose(); }
        }
    }
}
