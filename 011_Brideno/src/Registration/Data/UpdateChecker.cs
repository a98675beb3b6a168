/*
 * Exposes a remotable update-service object, deriving from MarshalByRefObject, with operations for
 * licences, login checks, settings and firmware downloads, cached parts, core updates and file
 * listings. In this code each operation returns null, true, a default value or nothing. Each
 * static path property returns null and drops any value assigned to it. CheckPass is the one
 * method with logic, and it reads the Pass property.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Serialization.Formatters;

namespace Brideno.Registration.Data
{
    [Serializable]
    public class UpdateChecker : MarshalByRefObject, IUpdateChecker
    {
        public const string HostName = "UpdateServerHost.rem";
        public const int PortNumber = 15185;
        public const int DownloadBuffer = 4096;

        private static string settingsPath;
        private static string licencePath;
        private static string coreUpdateFile;
        private static string pass;
        private static string horizFirmwarePath;

        public void CheckConnection()
        {
        }

        public bool AddLicence(BridenoLicence l)
        {
            return true;
        }

        public BridenoLicence GetLicence(string id)
        {
            return null;
        }

        /// <summary>
        /// A lookup of user " Bob " with password "x" forms "bob:x". Only the user is trimmed and
        /// lower-cased, so a stored pair needs a lower-case user and a password in its exact case.
        /// Pass always returns null here, so the method returns false and never reads user or pass,
        /// and null arguments do not throw.
        /// </summary>
        public bool CheckPass(string user, string pass)
        {
            // Pass lists "user:password" pairs separated by ';'; with none set, no one passes.
            return Pass != null && Array.IndexOf(Pass.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries), user.Trim().ToLower() + ":" + pass.Trim()) >= 0;
        }

        public void LoadConsts(string name, byte[] dcXmlData)
        {
        }

        public static string SettingsPath
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public static string LicencePath
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public static string CoreUpdateFile
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// The getter returns null whatever the setter was given, which makes CheckPass fail for
        /// every login.
        /// </summary>
        public static string Pass
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public static string HorizFirmwarePath
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public string CachePath
        {
            get
            {
                return null;
            }
        }

        public static void StartRemoting() { }

        private string GetFullPltFileName(string category, string name)
        {
            return null;
        }

        private string GetCacheFileName(int name)
        {
            return null;
        }

        public DownloadCacheInfo MakeCacheLink(byte[] data)
        {
            return null;
        }

        public bool HasSettings(string category, string name)
        {
            return true;
        }

        public DownloadCacheInfo GetSettings(string category, string name)
        {
            return null;
        }

        public byte[] LoadPart(DownloadCacheInfo info, int part)
        {
            return null;
        }

        /// <summary>
        /// new DateTime() equals DateTime.MinValue, so callers comparing dates always see the
        /// earliest possible version.
        /// </summary>
        public DateTime CoreUpdateVersion
        {
            get
            {
                return new DateTime();
            }
        }

        private string GetHorizFirmwareFile()
        {
            return null;
        }

        private void AddHorizFirmwareLOG(decimal curentVer, decimal newVer, int regSn, string cid)
        {
        }

        public void SaveHorizUpdateStat(decimal oldVer, decimal newVer, int regSn, string cid)
        {
        }

        public DownloadCacheInfo GetHorizFirmware(decimal curVer, int regSn, string cid)
        {
            return null;
        }

        /// <summary>
        /// new decimal() is zero, so any firmware version compares as newer than or equal to this
        /// one.
        /// </summary>
        public decimal HorizFirmwareVersion
        {
            get
            {
                return new decimal();
            }
        }

        public DownloadCacheInfo GetCoreUpdate()
        {
            return null;
        }

        public byte[] GetPlanshetList()
        {
            return null;
        }

        public byte[] LoadFile(string name, int pos, int size)
        {
            return null;
        }

        public DownloadCacheInfo GetFile(string name)
        {
            return null;
        }

        /// <summary>
        /// The static overload takes a path and the instance overload takes none, and both return
        /// null rather than an empty array.
        /// </summary>
        public static RegFileInfo[] GetFileList(string path)
        {
            return null;
        }

        public RegFileInfo[] GetFileList()
        {
            return null;
        }
    }
}
