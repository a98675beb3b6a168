/*
 * Implements IUpdateChecker over HTTP by calling endpoints under api/UpdateChecker on the host
 * passed to the constructor. Each method packs its arguments into a small payload object, such as
 * PltCategoryAndName, LoadFilePosInfo, LoadPartInfo, HorizUpdateVerInfo or StringData. It sends
 * that payload through HttpApiExtentions with GET or POST and blocks until the reply is
 * deserialized. All requests share one HttpClient, which is created on first use. The core update
 * members throw NotSupportedException, and GetCoreUpdateVersion31 is the core version query this
 * class serves.
 */
using Brideno.Registration.Data;
using MyAspNetCore.Common;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Brideno.UpdateService
{
    public class UpdateCheckerWebAli : IUpdateChecker
    {
        /// <summary>
        /// Shared by every request. The property creates a client only while this field is null, so
        /// a client disposed elsewhere would still be handed out.
        /// </summary>
        private HttpClient _HttpClient;
        public HttpClient HttpClient
        {
            get
            {
                if (_HttpClient == null)
                {
                    _HttpClient = new HttpClient {
                        BaseAddress = new Uri("http://" + Adress)
                    };
                }

                return _HttpClient;
            }
        }

        private string Adress { get; set; }
        private string ApiAdress => "api/UpdateChecker";

        /// <summary>
        /// Not served by this class; reading the property throws.
        /// </summary>
        public DateTime CoreUpdateVersion => throw new NotSupportedException();

        public UpdateCheckerWebAli(string adress)
        {
            Adress = adress;
        }

        public void CheckConnection()
        {
            // Task.Run moves the async call to the thread pool, so its continuation does not need
            // the caller's synchronization context, and blocking on Result from a UI thread does
            // not wait on itself. Failures reach the caller wrapped in AggregateException.
            bool ok = Task.Run(async () =>
            {
                return await HttpApiExtentions.ApiGet<bool>(HttpClient, ApiAdress + "/CheckConnection");
            }
            ).Result;

            // A server that is reachable but answers false is turned into an exception too, so
            // callers handle both cases as one failure path.
            if (!ok)
                throw new Exception("Не удалось выполнить CheckConnection");
        }

        public bool CheckPass(string user, string pass)
        {
            // Credentials travel in the POST body as a UserPassPair, and the boolean returned is
            // the server's answer.
            UserPassPair pair = new UserPassPair { User = user, Password = pass };

            bool ok = Task.Run(async () =>
            {
                return await HttpApiExtentions.ApiPost<bool>(HttpClient, ApiAdress + "/CheckPass", pair);
            }
            ).Result;

            return ok;
        }

        public DateTime GetCoreUpdateVersion31()
        {
            DateTime res = Task.Run(async () =>
            {
                return await HttpApiExtentions.ApiGet<DateTime>(HttpClient, ApiAdress + "/GetCoreUpdateVersion31");
            }
            ).Result;
            return res;
        }


        public byte[] GetPlanshetList()
        {
            byte[] l = Task.Run(async () =>
            {
                return await HttpApiExtentions.ApiGet<byte[]>(HttpClient, ApiAdress + "/GetPlanshetList");
            }
            ).Result;
            return l;
        }

        public void LoadConsts(string name, byte[] dcXmlData)
        {
            // The server receives a dictionary with exactly one entry, keyed by name and holding
            // the raw bytes. Wait rethrows any failure as an AggregateException.
            Dictionary<string, byte[]> data = new Dictionary<string, byte[]>();
            data[name] = dcXmlData;
            Task.Run(async () =>
            {
                await HttpApiExtentions.ApiPost(HttpClient, ApiAdress + "/LoadConsts", data);
            }
            ).Wait();
        }


        public bool HasSettings(string category, string name)
        {
            PltCategoryAndName catName = new PltCategoryAndName(category, name);

            return Task.Run(async () =>
            {
                return await HttpApiExtentions.ApiPost<bool>(HttpClient, ApiAdress + "/HasSettings", catName);
            }
            ).Result;

        }
        /// <summary>
        /// Posts the same category and name payload as HasSettings and GetSettings, but reads the
        /// reply as a plain string instead of deserializing it.
        /// </summary>
        public string GetSettingsWebLink(string category, string name)
        {
            PltCategoryAndName catName = new PltCategoryAndName(category, name);

            return Task.Run(async () =>
            {
                return await HttpApiExtentions.ApiPostGetString(HttpClient, ApiAdress + "/GetSettingsWebLink", catName);
            }
            ).Result;

            
        }
        public Registration.Data.DownloadCacheInfo GetSettings(string category, string name)
        {
            PltCategoryAndName catName = new PltCategoryAndName(category, name);

            return Task.Run(async () =>
            {
                return await HttpApiExtentions.ApiPost<DownloadCacheInfo>(HttpClient, ApiAdress + "/GetSettings", catName);
            }
            ).Result;

         
        }

        public byte[] LoadPart2(DownloadCacheInfo info, int offset, int bufferSize)
        {

            // The offset argument is sent in the Part field, together with the cache info, which
            // has the same type that GetSettings, GetFile and the firmware calls return.
            LoadPartInfo i = new LoadPartInfo { CacheInfo = info, Part = offset, BufferSize = bufferSize };
            return Task.Run(async () =>
            {
                return await HttpApiExtentions.ApiPost<byte[]>(HttpClient, ApiAdress + "/LoadPart2", i);
            }
            ).Result;
        }

        public DownloadCacheInfo GetFile(string name)
        {
            return Task.Run(async () =>
            {
                return await HttpApiExtentions.ApiPost<DownloadCacheInfo>(HttpClient, ApiAdress + "/GetFile", new StringData(name));
            }
            ).Result;
        }


        public RegFileInfo[] GetFileList()
        {
            return Task.Run(async () =>
            {
                return await HttpApiExtentions.ApiGet<RegFileInfo[]>(HttpClient, ApiAdress + "/GetFileList");
            }
            ).Result;
        }

        public byte[] LoadFile(string name, int pos, int size)
        {
            // Pos and size are sent unchanged, and the returned bytes are exactly what the server
            // replies for that slice of the named file.
            LoadFilePosInfo info = new LoadFilePosInfo { Name = name, Pos = pos, Size = size };
                
            return Task.Run(async () =>
            {
                return await HttpApiExtentions.ApiPost<byte[]>(HttpClient, ApiAdress + "/LoadFile", info);
            }
            ).Result;

        }


        /// <summary>
        /// GetHorizFirmware and GetHorizFirmware150 send the same payload and differ only in
        /// endpoint, as do the two firmware version queries below.
        /// </summary>
        public DownloadCacheInfo GetHorizFirmware(decimal curVer, int regSn, string cid)
        {
            HorizUpdateVerInfo info = new HorizUpdateVerInfo { CurVer = curVer, RegSn = regSn, Cid = cid };

            return Task.Run(async () =>
            {
                return await HttpApiExtentions.ApiPost<DownloadCacheInfo>(HttpClient, ApiAdress + "/GetHorizFirmware", info);
            }
            ).Result;

        }


        public DownloadCacheInfo GetHorizFirmware150(decimal curVer, int regSn, string cid)
        {
            HorizUpdateVerInfo info = new HorizUpdateVerInfo { CurVer = curVer, RegSn = regSn, Cid = cid };

            return Task.Run(async () =>
            {
                return await HttpApiExtentions.ApiPost<DownloadCacheInfo>(HttpClient, ApiAdress + "/GetHorizFirmware150", info);
            }
            ).Result;

        }


        public decimal GetHorizFirmwareVersion()
        {


            return Task.Run(async () =>
            {
                return await HttpApiExtentions.ApiGet<decimal>(HttpClient, ApiAdress + "/GetHorizFirmwareVersion");
            }
            ).Result;

        }

        public decimal GetHorizFirmwareVersion150()
        {
            return Task.Run(async () =>
            {
                return await HttpApiExtentions.ApiGet<decimal>(HttpClient, ApiAdress + "/GetHorizFirmwareVersion150");
            }
            ).Result;
        }

        public void SaveHorizUpdateStat(decimal oldVer, decimal newVer, int regSn, string cid)
        {
            // Reuses HorizUpdateVerInfo but fills OldVer and NewVer instead of CurVer. Nothing is
            // returned, and a failed post surfaces as an AggregateException from Wait.
            HorizUpdateVerInfo info = new HorizUpdateVerInfo { RegSn = regSn, Cid = cid, OldVer = oldVer, NewVer = newVer };

            Task.Run(async () =>
            {
                await HttpApiExtentions.ApiPost(HttpClient, ApiAdress + "/SaveHorizUpdateStat", info);
            }
            ).Wait();
        }

        public bool AddLicence(BridenoLicence l)
        {
            return Task.Run(async () =>
            {
                return await HttpApiExtentions.ApiPost<bool>(HttpClient, ApiAdress + "/AddLicence", l);
            }
            ).Result;

        }

        /// <summary>
        /// StringData wraps a single string, so lookups by id post an object body rather than a
        /// bare value.
        /// </summary>
        public bool DeleteLicence(string id)
        {
            return Task.Run(async () =>
            {
                return await HttpApiExtentions.ApiPost<bool>(HttpClient, ApiAdress + "/DeleteLicence", new StringData(id));
            }
            ).Result;

        }

        public BridenoLicence GetLicence(string id)
        {
            return Task.Run(async () =>
            {
                return await HttpApiExtentions.ApiPost<BridenoLicence>(HttpClient, ApiAdress + "/GetLicence", new StringData(id));
            }
            ).Result;


        }

        public BridenoLicence[] GetLicences()
        {
            return Task.Run(async () =>
            {
                return await HttpApiExtentions.ApiGet<BridenoLicence[]>(HttpClient, ApiAdress + "/GetLicences");
            }
            ).Result;
        }

        public bool HasLicence(string id)
        {
            return Task.Run(async () =>
            {
                return await HttpApiExtentions.ApiPost<bool>(HttpClient, ApiAdress + "/HasLicence", new StringData(id));
            }
            ).Result;
        }

        public bool SendActivationMail(string adr, string sub, string msg)
        {
            // Address, subject and text are passed through unchanged, and the boolean result comes
            // from the server.
            SendActivationMailInfo info = new SendActivationMailInfo {
                Adr = adr,
                Sub = sub,
                Msg = msg
            };

            return Task.Run(async () =>
            {
                return await HttpApiExtentions.ApiPost<bool>(HttpClient, ApiAdress + "/SendActivationMail", info);
            }
         ).Result;
        }


        public BridenoLicence CreateFreeGeoEditorLicence(string id)
        {
            return Task.Run(async () =>
            {
                return await HttpApiExtentions.ApiPost<BridenoLicence>(HttpClient, ApiAdress + "/CreateFreeGeoEditorLicence", new StringData(id));
            }
    ).Result;
        }

        /// <summary>
        /// Both core update calls throw NotSupportedException without contacting the server.
        /// </summary>
        public DateTime GetCoreUpdateVersion()
        {
            throw new NotSupportedException();
        }

        public DownloadCacheInfo GetCoreUpdate()
        {
            throw new NotSupportedException();
        }

    }
}
