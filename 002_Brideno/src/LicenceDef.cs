/*
 * Defines a licence record that is stored as XML and protected by a digital signature over a text
 * built from its fields. A licence is accepted on a machine only when its PCID equals that
 * machine's ID and the signature verifies against one of two timestamp formats. Licences are
 * loaded from the application folder and from a folder under My Documents, and feature and product
 * checks scan every accepted licence. A separate helper asks the update server whether this PC is
 * licensed and deletes matching licence files from the application folder when it is not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Brideno;
using System.IO;
using System.Net.Mail;
using System.Net;

namespace Brideno
{
    /// <summary>
    /// Every field that GetSigningString reads is covered by the signature, so changing any of them
    /// after signing makes IsValid fail.
    /// </summary>
    [System.Serializable]
    public class BridenoLicence
    {
        public string PCID { get; set; } = "EMPTY";
        public string Organization { get; set; } = "";
        public string ProductName { get; set; } = "";
        public string ContactName { get; set; } = "";
        public string Phone { get; set; } = "";
        public string Email { get; set; } = "";
        public string ProductType { get; set; } = "Default";
        public string[] HardwareSNs { get; set; } = new string[0];
        public string[] Features { get; set; } = new string[0];

        /// <summary>
        /// The enum member name is compared with each listed feature after trimming and
        /// lower-casing, so " Export " matches Export. Only licences valid on this PC are searched.
        /// </summary>
        public static bool LicenceHasFeature(BridenoLicenceFeature f)
        {
            foreach (var l in GetLicences())
            {
                foreach (var fl in l.Features)
                {
                    if (f.ToString().Trim().ToLower() == fl.Trim().ToLower()) return true;
                }
            }
            return false;
        }

        public static MailSender GetActivationMail()
        {
            return new MailSender(new MailAddress("activation.service@mail.example", "Служба активации ПО"),
                                  new NetworkCredential("activation.service", "<SMTP_PASSWORD>")) { SmtpAdress = "smtp.yandex.ru" };
        }

        public BridenoLicence()
        {
            // Seconds are stored but ignored by the signing string, which uses only day, month,
            // year, hour and minute.
            CreateTime = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);
        }

        public static string[] GetLicenceFiles()
        {
            return Directory.GetFiles(RegPaths.App, "*" + LicenceExt);
        }

        public static string DocLicencePath
        {
            get { return Path.Combine(RegPaths.MyDocs, "BridenoLicence"); }
        }

        public static BridenoLicence[] GetLicences()
        {
            var l = new List<BridenoLicence>();
            var paths = new string[]{ RegPaths.App, BridenoLicence.DocLicencePath };
            // Creating the documents folder first keeps GetFiles from throwing when it does not
            // yet exist. A file that cannot be read or parsed makes FromFile throw, and that
            // exception escapes this method.
            Directory.CreateDirectory(BridenoLicence.DocLicencePath);
            foreach (var p in paths)
            {
                foreach (var f in Directory.GetFiles(p, "*" + LicenceExt))
                {
                    var lic = FromFile(f);
                    if (lic.IsValidOnThisPC())
                    {
                        l.Add(lic);
                    }
                }
            }
            return l.ToArray();
        }

        public static BridenoLicence GetLicence()
        {
            // Returns null when there is no valid licence, which is what ThisReg3HasLicence tests
            // for.
            return BridenoLicence.GetLicences().FirstOrDefault();
        }

        public static bool ThisGeoEditorHasLicence()
        {
            foreach (var f in BridenoLicence.GetLicences())
            {
                if (f.ProductName == "GeoEditor") return true;
            }
            return false;
        }

        public static bool ThisReg3HasLicence()
        {
            return BridenoLicence.GetLicence() != null;
        }

        public static bool ThisReg3IsAdmin()
        {
            foreach (var f in BridenoLicence.GetLicences())
            {
                if (f.Admin) return true;
            }
            return false;
        }

        public static string LicenceExt
        {
            get { return ".elicomlicence"; }
        }

        public static string FileFilter
        {
            get { return string.Format("Licence files (*{0})|*{0}", LicenceExt); }
        }

        public override string ToString()
        {
            return GetSigningString();
        }

        public void Sing(DigitalSigning s)
        {
            // Signs the current field values, so all fields must be set before this call and left
            // unchanged afterwards.
            Signature = s.SignData(GetSigningData());
        }

        public bool IsValidOnThisPC()
        {
            var pcid = PC_ID.GetPCID();
            if (PCID != pcid) return false;
            return IsValid();
        }

        /// <summary>
        /// The zero-padded hour format is tried first, then the unpadded one; a time of 7:05 is
        /// signed as "07:05" in the first and as "7:05" in the second.
        /// </summary>
        public bool IsValid()
        {
            var s = new DigitalSigning();
            var d = GetSigningData();
            bool ok = s.VerifyData(d, Signature);
            if (!ok)
            {
                d = GetSigningData(true);
                ok = s.VerifyData(d, Signature);
            }
            return ok;
        }

        private byte[] GetSigningData(bool oldVer = false)
        {
            var ss = GetSigningString(oldVer);
            // The text is encoded as UTF-16 little-endian bytes, so the signer and the verifier
            // must use the same encoding.
            return System.Text.Encoding.Unicode.GetBytes(ss);
        }

        public string GetSigningString(bool oldVer = false)
        { 
            var s = this.CreateTime;
            // The date and the time are joined with no separator, giving dd.MM.yyyyHH:mm.
            var a = string.Format("{0}.{1}.{2}{3}:{4}", s.Day.ToString("00"), s.Month.ToString("00"), s.Year, s.Hour.ToString("00"), s.Minute.ToString("00"));
            if (oldVer)
            {
                a = string.Format("{0}.{1}.{2}{3}:{4}", s.Day.ToString("00"), s.Month.ToString("00"), s.Year, s.Hour.ToString(), s.Minute.ToString("00"));
            }
            // The field order and the literal separators are part of the signed data, so
            // reordering them invalidates every existing signature. Admin is written as True or
            // False.
            string ss = PCID + "_" + Organization + "_" + this.ProductName + "_" + ProductType + "_" + a + "_Admin=" + Admin;

            ss += "Name=" + ContactName + "Phone=" + Phone + "Email=" + Email;

            foreach (var sn in HardwareSNs)
            {
                ss += "_sn=" + sn;
            }
            foreach (var sn in Features)
            {
                ss += "_f=" + sn;
            }
            return ss;
            
        }

        public byte[] Signature { get; set; }

        public DateTime CreateTime { get; set; }


        public bool Admin { get; set; }

        public string GetFileName()
        {
            // The name starts with the creation date in brackets, followed by the organization,
            // PCID and product, and is normalized to be usable as a file name.
            return ("[" + StringExtentions.GetDateString(CreateTime, true) + "]_" + Organization + "_" + PCID + "_"+ ProductName + LicenceExt).NormalizeFileName();
        }

        public string Save(string path)
        {
            Directory.CreateDirectory(path);
            string y = Path.Combine(path, GetFileName());
            using (var s = System.IO.File.Create(y))
            {
                Save(s);
            }
            return y;
        }

        public void Save(System.IO.Stream s)
        { 
            var ser = new XmlSerializer(this.GetType());
            ser.Serialize(s, this);

        }

        public static BridenoLicence FromFile(string fileName)
        {
            var ser = new XmlSerializer(typeof(BridenoLicence));
            // The whole file is read into memory first, so the file is not held open while it is
            // deserialized.
            using (var s = new MemoryStream(File.ReadAllBytes(fileName)))
            {
                return ser.Deserialize(s) as BridenoLicence;
            }
        }
    }

    public static class BridenoLicenceExtentions{
        public static void CheckAndDisable()
        {
            var l = new Brideno.UpdateService.UpdateLoader(Brideno.UpdateService.UpdateLoader.BridenoServerAdress);
            // Only files in the application folder are checked, and a file is deleted only when
            // its PCID matches this machine; licences in the documents folder are left alone.
            if (!l.HasLicence(PC_ID.GetPCID()))
            {
                foreach (var fn in BridenoLicence.GetLicenceFiles())
                {
                    var lic = BridenoLicence.FromFile(fn);
                    if (lic.PCID == PC_ID.GetPCID())
                    {
                        System.IO.File.Delete(fn);
                    }
                }
            }
        }
    }
}
