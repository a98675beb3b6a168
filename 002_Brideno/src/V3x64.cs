/*
 * Drives a USB measuring device through the CyUSB library. It finds the device by vendor and
 * product id and can first load an Intel HEX image into its memory. It then streams a B and an A
 * configuration image in 2048-byte blocks and checks the device's status reply. After that,
 * callers read module A words, which also drive depth tracking against regularly spaced marks, and
 * module B words, read differently in each mode. They also set thresholds, gains, relays and a
 * power supply board. Device I/O goes through Bulk_in, Bulk_out and vendor_request; the first and
 * last re-enumerate the device on failure and retry until a reconnect counter passes 20. Most
 * public wrappers hold lock(this), so the shared counters, depth state and endpoint settings are
 * changed by one thread at a time.
 */
using CyUSB;
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Threading.Tasks;
using System.Threading;
using System.Security.Cryptography;
using Serilog;

namespace Brideno
{
    /// <summary>
    /// Implements the Vulkan3Base contract over CyUSB; subclasses can override VID, PID, HEX
    /// loading, bit swapping, data shifting and device discovery through the virtual members.
    /// </summary>
    public class V3x64 : Vulkan3Base
    {
        /// <summary>
        /// Строки защиты прошивок драйвера Вулкана-3, заданные при запуске программы (Reg3AppHelper.DoStartActions).
        /// </summary>
        public static string[] Protection { get; private set; }

        /// <summary>
        /// Replaces the whole Protection array with a new three-element array on every call.
        /// </summary>
        public static void SetProtection(string p1, string p2, string p3)
        {
            Protection = new[] { p1, p2, p3 };
        }


        /// <summary>
        /// Endpoint picked for the current script record in PlayScript; PerformCtlTransfer and
        /// PerformNonEP0Xfer act on whatever it holds, so it must be set before either is called.
        /// </summary>
        CyUSBEndPoint curEndpt;

        /// <summary>
        /// Default ids returned by the virtual VID and PID properties; the static V3DevicePresent
        /// uses these constants directly, so subclass overrides do not affect it.
        /// </summary>
        private const int V3_VID = 0x547;
        private const int V3_PID = 0x1021;

        /// <summary>
        /// Depth mode codes; set_depth_mode sends the chosen one as byte 1 of its bulk command and
        /// rejects any other value.
        /// </summary>
        protected const byte DEPTH_MODE_TRIAS = 0x3;
        protected const byte DEPTH_MODE_IM_PLUS = 0x1;
        protected const byte DEPTH_MODE_IM_MINUS = 0x2;

        /// <summary>
        /// Vendor request codes. CONFIG carries image blocks, IS_OK returns load status, CONTROL
        /// the speed divisor, SPEKTR the 2-byte spectrum counter, COMMANDB parameters, thresholds
        /// and gains, and RELE the relay word.
        /// </summary>
        protected const byte VRX_CONFIG = 0xc2;
        protected const byte VRX_IS_OK = 0xc3;
        protected const byte VRX_CONTROL = 0xc4;
        protected const byte VRX_SPEKTR = 0xc5;
        protected const byte VRX_COMMANDB = 0xc6;
        protected const byte VRX_RELE = 0xc8;
        protected const byte VRX_RESET_INDEX = 0xc9;
        protected const byte VRX_PROGRAM_LOAD = 0xca;

        /// <summary>
        /// Number of consecutive failed transfers. A successful Bulk_in or vendor_request resets it
        /// to 0, and TryReconnect rethrows once it exceeds 20.
        /// </summary>
        int ReconnectCount = 0;

        /// <summary>
        /// Current device handle; null means not found, and it is replaced on every re-enumeration
        /// and cleared by close_v3.
        /// </summary>
        protected CyUSBDevice _Device;
        VulkanMode vg_mode;
        /// <summary>
        /// Byte length of one module B frame, reported by the device after the B image loads; half
        /// of it is the B channel count, and 0 after close.
        /// </summary>
        protected ushort n_bytes;
        /// <summary>
        /// Depth state: configuration fields come from SetDepthStruct and runtime fields (cm,
        /// ddiff, depth0, mm) are updated by process_depth and set_new_depth.
        /// </summary>
        public DepthStruct depth;
        /// <summary>
        /// Last spectrum or frame counter seen, compared against vg_counter in get_data_b to decide
        /// whether new data arrived.
        /// </summary>
        int old_counter = 0;
        int vg_acc_counter = 0;
        int vg_counter = 0;
        /// <summary>
        /// Flag bits ORed into depth.mm: bit 15 while the position is inside a mark window, bit 14
        /// while a correction for this window is still pending.
        /// </summary>
        ushort in_win = 0, wait_mm = 0; // working bits in counters
        /// <summary>
        /// A deferred depth change; process_depth applies f_new_depth at the next mark edge and
        /// then clears the flag.
        /// </summary>
        bool f_set_new_depth = false;
        int f_new_depth = 0;

        PerfCounter pk = new PerfCounter();

        /// <summary>
        /// Fills CurrentDepth with the given mode and scale plus a 50 cm window and 1000 cm mark
        /// spacing, then copies it into depth through SetDepthStruct.
        /// </summary>
        public V3x64(ImmMode depthMode, VulkanMode vgMode, float sm_in_sk)
        {
            CurrentMode = vgMode;
            CurrentDepth.mode = (int)depthMode;
            CurrentDepth.cm_in_sk = sm_in_sk;
            CurrentDepth.mm_win = 50;
            CurrentDepth.cm_between_mm = 1000;
            SetDepthStruct(CurrentDepth);
            vg_mode = vgMode;
        }

        /// <summary>
        /// Replays a recorded transfer script. A first pass reads one header only to set the
        /// configuration and alternate interface; the file is then reopened and every 32-byte
        /// header is replayed in order. Tag 0xff records pause 100 ms; Tag 0 records are followed
        /// by DataLen payload bytes that are read into the buffer before the transfer; other tags
        /// transfer a zero-filled buffer of DataLen bytes. Afterwards it waits for the device to
        /// enumerate again.
        /// </summary>
        public void PlayScript(string file)
        {
            var pe = Progress.Show("Выполнение скрипта " + Path.GetFileName(file), false);
            try
            {
                USBDeviceList usbDevices = new CyUSB.USBDeviceList(CyConst.DEVICES_CYUSB);
                // The device is looked up with the virtual VID and PID, so a subclass replays
                // against its own ids.
                CyFX2Device Device = usbDevices[VID, PID] as CyFX2Device;

                TTransaction t = new TTransaction();
                FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read);
                t.ReadFromStream(fs);
                if (Device.Config != t.ConfigNum)
                {
                    Device.Config = t.ConfigNum;
                }
                if (Device.AltIntfc != t.AltIntfc)
                {
                    Device.AltIntfc = t.AltIntfc;
                }
                fs.Close();


                // Reopening restarts at offset 0, so the header read in the first pass is replayed
                // as the first record.
                fs = new FileStream(file, FileMode.Open, FileAccess.Read);
                long fileLen = fs.Length;
                long readLen = 0;

                do
                {
                    t.ReadFromStream(fs);
                    // Counts the fixed TotalHeaderSize of the record just read; payload bytes are
                    // added separately below.
                    readLen += 32;
                    if (t.Tag == 0xff)
                    {
                        Thread.Sleep(100);
                    }
                    else
                    {
                        byte[] buffer = new byte[t.DataLen];
                        int buflen = (int)t.DataLen;
                        curEndpt = Device.EndPointOf(t.EndPtAddr);

                        if (curEndpt != null)
                        {
                            // Endpoint attribute 0 marks a control endpoint; its setup fields are
                            // split out of the recorded bmRequestType with the three masks.
                            if (curEndpt.Attributes == 0)
                            {
                                CyControlEndPoint EP0 = curEndpt as CyControlEndPoint;
                                byte reqType = t.bReqType;
                                EP0.Target = (byte)(reqType & TTransaction.ReqType_TGT_MASK);
                                EP0.ReqType = (byte)(reqType & TTransaction.ReqType_TYPE_MASK);
                                EP0.Direction = (byte)(reqType & TTransaction.ReqType_DIR_MASK);
                                EP0.ReqCode = t.CtlReqCode;
                                EP0.Value = t.wValue;
                                EP0.Index = t.wIndex;
                                if (t.Tag == 0)
                                {
                                    t.ReadToBuffer(fs, ref buffer, ref buflen);
                                    readLen += buflen;
                                }
                                PerformCtlTransfer(ref buffer, ref buflen);
                            }
                            else
                            {
                                // EP2, EP4, EP6, and EP8 only support BULK xfers
                                if (t.Tag == 0)
                                {
                                    t.ReadToBuffer(fs, ref buffer, ref buflen);
                                    readLen += buflen;
                                }
                                PerformNonEP0Xfer(ref buffer, ref buflen);
                            }
                        }
                    }
                } while (fileLen - readLen >= 32);

                Progress.SetCaption("Waiting for device".Loc("Ожидание устройства"));
                // The first 500 ms only advance the progress bar without polling, giving the
                // device time to drop off the bus.
                for (int i = 0; i < 5; i++)
                {
                    Progress.SetValue(i, 30);
                    System.Threading.Thread.Sleep(100);
                }
                // Then polls every 100 ms for up to 295 more attempts (about 29.5 s); the progress
                // bar stops moving after step 30. If the device never returns, _Device is left
                // null.
                for (int i = 5; i < 300; i++)
                {
                    if (i <= 30) Progress.SetValue(i, 30);
                    System.Threading.Thread.Sleep(100);
                    usbDevices = new CyUSB.USBDeviceList(CyConst.DEVICES_CYUSB);
                    _Device = usbDevices[VID, PID] as CyUSBDevice;
                    if (_Device != null)
                    {
                        return;
                    }
                }
            }
            finally
            {
                if (pe) Progress.Close();
            }
        }

        /// <summary>
        /// Reads or writes according to the direction bits that PlayScript copied into the control
        /// endpoint; the timeout is 5000 ms, and a null or non-control curEndpt does nothing.
        /// </summary>
        public void PerformCtlTransfer(ref byte[] buffer, ref int buflen)
        {
            CyControlEndPoint EP0 = curEndpt as CyControlEndPoint;
            if (EP0 == null) return;
            EP0.TimeOut = 5000;
            if (EP0.Direction.Equals(CyConst.DIR_FROM_DEVICE))
            {
                EP0.Read(ref buffer, ref buflen);
            }
            else //-- Host should send something
            {
                EP0.Write(ref buffer, ref buflen);
            }
        }
        /// <summary>
        /// Bulk endpoints carry their own direction, so XferData reads or writes according to the
        /// endpoint itself.
        /// </summary>
        public void PerformNonEP0Xfer(ref byte[] buffer, ref int buflen)
        {
            curEndpt.TimeOut = 5000;
            curEndpt.XferData(ref buffer, ref buflen);
        }

        /// <summary>
        /// Hook called by open_v3 after the device lookup and before the HEX check; it does nothing
        /// here.
        /// </summary>
        protected virtual void UpdateDriverHex()
        {

        }

        /// <summary>
        /// Converts one hex digit: '0'–'9' and uppercase 'A'–'F'. Example: 'C' gives 10 + 2 = 12.
        /// </summary>
        private int hex2d(char hd)
        {
            if (hd <= '9') return (hd - '0');
            return (10 + (hd - 'A'));
        }

        /// <summary>
        /// Downloads an Intel HEX file with vendor request 0xa0. It writes byte 1 to address 0x7f92
        /// before the records and byte 0 after them, then asks an FX2 device to reconnect so it
        /// enumerates with the loaded image. It reports true whenever it finishes without an
        /// exception.
        /// </summary>
        private bool anchor_download(string file)
        {
            vendor_request(0xa0, 0x7f92, 0x0000, 1, new byte[1] { 1 }, 0);
            string[] ranHex;
            ranHex = File.ReadAllLines(file);
            int ih = 0;
            foreach (string hx in ranHex)
            {
                Progress.SetValue(ih++, ranHex.Length);
                byte[] buff = new byte[256];
                // Lines that do not start with ':' are not HEX records and are skipped.
                if (hx[0] != ':')
                    continue;
                // Characters 7–8 are the record type; only type 00 (data) is sent, and the first
                // record of any other type ends the download.
                if ((hex2d(hx[7]) * 16 + hex2d(hx[8])) != 0)
                    break;
                // Characters 1–2 give the byte count; records with 0 or more than 16 bytes are
                // skipped. Example: ":03001000AABBCC.." has length 3, address 0x0010 and type 00,
                // so bytes AA BB CC go to 0x0010.
                int len = hex2d(hx[1]) * 16 + hex2d(hx[2]);
                if (len <= 0 || len > 16) continue;
                int addr = hex2d(hx[3]) * 4096 + hex2d(hx[4]) * 256 + hex2d(hx[5]) * 16 + hex2d(hx[6]);
                for (int i = 0; i < len; i++)
                {
                    // Data starts at character 9 with two characters per byte, so byte i comes
                    // from characters 9+2i and 10+2i.
                    buff[i] = (byte)(hex2d(hx[9 + (i << 1)]) * 16 + hex2d(hx[10 + (i << 1)]));
                }
                vendor_request(0xa0, (ushort)addr, 0x0000, (ushort)len, buff, 0);
            }
            vendor_request(0xa0, 0x7f92, 0x0000, 1, new byte[1] { 0 }, 0);

            var dr = _Device as CyFX2Device;
            if (dr != null) dr.ReConnect();
            return true;
        }

        /// <summary>
        /// Looks through the device's text description for a "Product=" line ending in "HEX", after
        /// trimming quotes, spaces, tabs and carriage returns.
        /// </summary>
        private bool HexLoaded()
        {
            string[] des = _Device.ToString().Split('\n').Select(s => s.Trim('\r', ' ', '\"', '\t')).ToArray();
            foreach (var se in des)
            {
                if (se.StartsWith("Product=", StringComparison.OrdinalIgnoreCase) && se.EndsWith("HEX", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Throws if the file is missing, downloads it, then polls for the device with the same
        /// timing as PlayScript; unlike PlayScript it throws if the device has not come back after
        /// the polling.
        /// </summary>
        protected void LoadHexToV3(string file)
        {
            if (!File.Exists(file))
            {
                throw new Exception("Файл не найден:\r\n" + file);
            }
            var pe = Progress.Show("Loading ".Loc("Загрузка ") + "HEX", false);
            try
            {
                anchor_download(file);

                Progress.SetCaption("Waiting for device".Loc("Ожидание устройства"));
                for (int i = 0; i < 5; i++)
                {
                    Progress.SetValue(i, 30);
                    System.Threading.Thread.Sleep(100);
                }
                for (int i = 5; i < 300; i++)
                {
                    if (i <= 30) Progress.SetValue(i, 30);
                    System.Threading.Thread.Sleep(100);
                    var usbDevices = new CyUSB.USBDeviceList(CyConst.DEVICES_CYUSB);
                    _Device = usbDevices[VID, PID] as CyUSBDevice;
                    if (_Device != null)
                    {
                        break;
                    }
                }
                if (_Device == null)
                {
                    throw new Exception("Не удалось инициализировать Вулкан после загрузки HEX");
                }
            }
            finally
            {
                if (pe) Progress.Close();
            }
        }

        public virtual int VID
        {
            get
            {
                return V3_VID;
            }
        }

        public virtual int PID
        {
            get
            {
                return V3_PID;
            }
        }
        /// <summary>
        /// Scales a gain to a device code by 4096/21.24048, truncating toward zero. Example: gain
        /// 10 gives 1928.39, sent as 1928; gains below 21.24048 stay under 4096.
        /// </summary>
        private short gain2code(float gain)
        {
            return (short)(gain * 4096f / 21.24048f);
        }

        float code2gain(short code)
        {
            return code * 21.24048f / 4096f;
        }

        /// <summary>
        /// Bulk pipe n maps to EndPoints[n + 1], skipping index 0.
        /// </summary>
        private CyUSBEndPoint GetBulkEndPoint(int pipe)
        {
            return _Device.EndPoints[pipe + 1];
        }

        /// <summary>
        /// Pins the buffer for the transfer and throws if the transfer fails or moves fewer bytes
        /// than the buffer holds; unlike Bulk_in it does not try to reconnect.
        /// </summary>
        protected override void Bulk_out(int pipe, byte[] buf)
        {
            var endpoint = GetBulkEndPoint(pipe);
            int len = buf.Length;
            var h = System.Runtime.InteropServices.GCHandle.Alloc(buf, System.Runtime.InteropServices.GCHandleType.Pinned);
            try
            {
                if (!endpoint.XferData(ref buf, ref len) || len != buf.Length)
                {
                    throw new UsbExchangeException("Ошибка передачи данных в устройство");
                }
            }
            finally
            {
                h.Free();
            }
        }

        /// <summary>
        /// Reads wordCount * 2 bytes and decodes them as little-endian 16-bit words, because
        /// BinaryReader reads in little-endian order.
        /// </summary>
        protected virtual ushort[] ReadData(int pipe, int wordCount)
        {
            var res = new ushort[wordCount];
            var br = new BinaryReader(new MemoryStream(Bulk_in(pipe, wordCount * 2)));
            for (int i = 0; i < wordCount; i++)
            {
                res[i] = br.ReadUInt16();
            }
            return res;
        }

        /// <summary>
        /// Appends a timestamped entry to V3_USB.log under the backup folder, in code page 1251 so
        /// the Cyrillic messages are kept.
        /// </summary>
        void AddUSBLOG(string str)
        {
            File.AppendAllText(Path.Combine(RegPaths.BackUpPath, "V3_USB.log"), "[" + StringExtentions.GetDateString(false) + "]\r\n" + str + "\r\n", Encoding.GetEncoding(1251));
        }

        /// <summary>
        /// Called from the catch blocks of Bulk_in and vendor_request, which retry after it
        /// returns. Failures with the counter at 0 to 20 raise it by one, wait 100 ms and
        /// re-enumerate; a failure with the counter at 21 rethrows. That gives 21 retries and 22
        /// failures in total. The counter is only reset by a success, so a later call that fails
        /// while it is still 21 throws at once.
        /// </summary>
        void TryReconnect(Exception ex)
        {
            if (ReconnectCount > 20)
            {
                AddUSBLOG(ex.Message + ": Reconnect failed");
                throw ex;
            }

            // Errors while re-enumerating are swallowed; if the device is still missing, the
            // retried call fails its DeviceFound check and comes back here with a higher count.
            try
            {
                // lock(this) is re-entrant, so it still works when the failing call already holds
                // the lock in a public wrapper.
                lock (this)
                {
                    ReconnectCount++;
                    Thread.Sleep(100);
                    Console.WriteLine("V3 TryReconnectCount: " + ReconnectCount.ToString());
                    AddUSBLOG(ex.Message + ": TryReconnectCount : " + ReconnectCount.ToString());
                    var usbDevices = new CyUSB.USBDeviceList(CyConst.DEVICES_CYUSB);
                    _Device = usbDevices[VID, PID] as CyUSBDevice;
                }
            }
            catch { }
        }

        /// <summary>
        /// Pins the buffer, checks that a device is present and reads exactly len bytes from the
        /// bulk pipe. Any exception, including a missing device, goes through TryReconnect and a
        /// recursive retry with the same length. A success resets the reconnect counter.
        /// </summary>
        protected override byte[] Bulk_in(int pipe, int len)
        {
            byte[] buf = new byte[len];
            var h = System.Runtime.InteropServices.GCHandle.Alloc(buf, System.Runtime.InteropServices.GCHandleType.Pinned);
            try
            {
                if (!DeviceFound())
                {
                    throw new Exception("Потеряна связь с Вулканом");
                }
                if (!GetBulkEndPoint(pipe).XferData(ref buf, ref len))
                {
                    throw new UsbExchangeException("Ошибка чтения данных из устройства");
                }
                if (len != buf.Length)
                {
                    throw new UsbExchangeException("Ошибка чтения данных из устройства (неверное количество данных): " + len + " " + buf.Length);
                }
                ReconnectCount = 0;
                return buf;
            }
            catch (Exception ex)
            {
                // When the reconnect attempt returns, the read is tried again.
                TryReconnect(ex);
                // An exception thrown by the nested call propagates to the caller rather than into
                // this catch, so the retries unwind once TryReconnect rethrows.
                return Bulk_in(pipe, buf.Length);
            }
            finally
            {
                h.Free();
            }
        }

        /// <summary>
        /// Data-less vendor request to the device, used for commands whose arguments fit in value
        /// and index.
        /// </summary>
        protected void vendor_request(byte request, ushort value, ushort index)
        {
            vendor_request(request, value, index, 0, new byte[0], TransferDirection.DIR_TO_DEVICE);
        }

        protected void vendor_request(byte request, ushort value, ushort index, int len, byte[] buf, TransferDirection dir)
        {
            vendor_request(request, value, index, len, buf, dir, "");
        }

        /// <summary>
        /// Sends a vendor control request with target "device" and the given value and index, then
        /// reads or writes len bytes. l is a copy of len so that a short transfer can be detected
        /// after the call. An unknown direction, a failed transfer or a length mismatch throws, and
        /// those exceptions take the same reconnect-and-retry path as a lost device. actionName is
        /// only added to the error text.
        /// </summary>
        public virtual void vendor_request(byte request, ushort value, ushort index, int len, byte[] buf, TransferDirection dir, string actionName)
        {
            var h = System.Runtime.InteropServices.GCHandle.Alloc(buf, System.Runtime.InteropServices.GCHandleType.Pinned);
            try
            {
                if (!DeviceFound())
                {
                    throw new Exception("Потеряна связь с Вулканом");
                }
                string excMessage = "Ошибка передачи vendor_request\r\n" + actionName;
                CyControlEndPoint ctlEndPoint = _Device.ControlEndPt;
                ctlEndPoint.Target = CyConst.TGT_DEVICE;
                ctlEndPoint.ReqCode = request;
                ctlEndPoint.Value = value;
                ctlEndPoint.Index = index;
                ctlEndPoint.ReqType = CyConst.REQ_VENDOR;
                bool bOk = false;
                int l = len;
                if (dir == TransferDirection.DIR_FROM_DEVICE)
                {
                    bOk = ctlEndPoint.Read(ref buf, ref l);
                }
                else if (dir == TransferDirection.DIR_TO_DEVICE)
                {
                    bOk = ctlEndPoint.Write(ref buf, ref l);
                }
                else
                {
                    throw new UsbExchangeException(excMessage);
                }

                if (!bOk || l != len)
                {
                    throw new UsbExchangeException(excMessage);
                }
                ReconnectCount = 0;
            }
            catch (Exception ex)
            {
                // Failures are handled the same way. Below the reconnect limit a failed request
                // is sent again.
                TryReconnect(ex);
                vendor_request(request, value, index, len, buf, dir, actionName);
            }
            finally
            {
                h.Free();
            }
    }

        /// <summary>
        /// When true, LoadDriver reverses the bit order of every byte of the image before sending
        /// it.
        /// </summary>
        protected virtual bool SwapDriverBits
        {
            get
            {
                return false;
            }
        }

        protected virtual bool NeedLoadHEX
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Single-bit masks for bits 0–7, used by swap_bit to mirror a byte.
        /// </summary>
        readonly byte[] mask8 = { 0x1, 0x2, 0x4, 0x8, 0x10, 0x20, 0x40, 0x80 };

        /// <summary>
        /// Checks presence with a fresh enumeration using the base class ids, without touching any
        /// instance state.
        /// </summary>
        public static bool V3DevicePresent()
        {
            return new CyUSB.USBDeviceList(CyConst.DEVICES_CYUSB)[V3_VID, V3_PID] is CyUSBDevice;
        }

        /// <summary>
        /// Re-enumerates and stores the device handle; it completes synchronously and is async only
        /// so subclasses can override it with asynchronous discovery.
        /// </summary>
        protected virtual async Task InitDevice()
        {
            var usbDevices = new USBDeviceList(CyConst.DEVICES_CYUSB);
            _Device = usbDevices[VID, PID] as CyUSBDevice;
            await Task.CompletedTask;
        }

        protected virtual bool DeviceFound()
        {
            return _Device != null;
        }

        /// <summary>
        /// Order matters: device lookup, hook, optional HEX load, B image, parameter word, A image,
        /// depth mode and reverse, six thresholds, three gains, then power board setup. The B image
        /// goes first because its status reply sets n_bytes. porog must hold at least 6 values and
        /// gain at least 3.
        /// </summary>
        async Task open_v3(string a_bit, string b_bit, short prm, float[] porog, float[] gain, int rele)
        {
            await InitDevice();
            UpdateDriverHex();
            if (!DeviceFound())
            {
                throw new Exception("Вулкан не найден");
            }
            if (NeedLoadHEX && (VEND_AX_File != null))
            {
                var hexDrvPath = Path.Combine(RegPaths.App, VEND_AX_File);
                if (LoadVEND_AX)
                {
                    LoadHexToV3(hexDrvPath);
                }
            }
            await LoadDriverB(b_bit);
            set_param(prm);
            await LoadDriverA(a_bit);
            set_depth_mode(depth.mode);
            set_depth_reverse(depth.reverse);
            for (int i = 0; i < 6; i++)
            {
                set_porog(i + 1, porog[i]);
            }
            for (int i = 0; i < 3; i++)
            {
                set_gain(i + 1, gain[i]);
            }

            Init_ui();
        }

        /// <summary>
        /// Drives the power board to zero and reads it back once while ui_initialised is still true
        /// (set_ui and get_ui do nothing otherwise), then clears the mode, counters, frame size and
        /// device handle.
        /// </summary>
        virtual protected void close_v3()
        {
            short u = 0, i = 0;
            set_ui(0, 0);
            get_ui(ref u, ref i);
            ui_initialised = false;
            n_bytes = 0;
            vg_mode = VulkanMode.Standard;
            vg_acc_counter = 0;
            _Device = null;
        }

        /// <summary>
        /// Each B channel is a 16-bit word, so a 64-byte frame gives 32 channels.
        /// </summary>
        private int get_num_ch()
        {
            return (n_bytes / 2);
        }

        /// <summary>
        /// Loads the module A image; the header must contain the given identification string, and
        /// the blocks go to index 0x1e.
        /// </summary>
        async Task LoadDriverA(string fileName)
        {
            await LoadDriver(fileName, "2s30vq100", 0x1e, false);
        }

        /// <summary>
        /// Loads the module B image to index 0xc8 and takes the frame size from the status reply.
        /// </summary>
        async Task LoadDriverB(string fileName)
        {
            await LoadDriver(fileName, "2s200pq208", 0xc8, true);
        }

        /// <summary>
        /// Mirrors the bits of a byte: bit i moves to bit 7 - i. Example: 0x03 becomes 0xC0.
        /// </summary>
        byte swap_bit(byte x)
        {
            byte i;
            byte res = 0;
            for (i = 0; i < 8; i++)
            {
                if ((x & mask8[i]) != 0)
                {
                    res |= mask8[7 - i];
                }
            }
            return res;
        }

        private byte[] swap_bit(byte[] buf)
        {
            var res = new byte[buf.Length];
            for (int i = 0; i < buf.Length; i++)
            {
                res[i] = swap_bit(buf[i]);
            }
            return res;
        }

        public static void M1(object o1, object o2, object o3)
        { }

        /// <summary>
        /// Builds a 24-byte Triple DES key from the UTF-16 bytes of str, truncated to 24 or
        /// zero-padded. Example: a 5-character string gives 10 bytes followed by 14 zeros.
        /// </summary>
        private static byte[] GetKey(string str)
        {
            var res = new byte[24];
            var a = Encoding.Unicode.GetBytes(str);
            for (int i = 0; i < res.Length; i++)
            {
                if (i < a.Length)
                {
                    res[i] = a[i];
                }
            }
            return res;
        }

        /// <summary>
        /// Wraps s in a decrypting CryptoStream; the IV is written onto the shared static algorithm
        /// object on every call before the decryptor is created.
        /// </summary>
        private static Stream GetDecriptingStream(Stream s, string master)
        {
            TripleDESalg.IV = new byte[] { 1, 5, 0, 1, 1, 9, 8, 3 };
            return new CryptoStream(s, TripleDESalg.CreateDecryptor(GetKey(master), TripleDESalg.IV), CryptoStreamMode.Read);
        }

        private static readonly TripleDES TripleDESalg = TripleDES.Create("TripleDES");

        /// <summary>
        /// Last four power test values read by get_ui; static, so they are shared by every
        /// instance.
        /// </summary>
        public static int[] PowerTestParams = new int[4];

        /// <summary>
        /// Loads a configuration image. A file beginning with the 8 ASCII bytes "[LOCKED]" holds a
        /// 32-bit plain length and then Triple DES ciphertext; the key comes from the lower-cased
        /// file name joined with a fixed suffix. The plaintext is cut to the stated length. Any
        /// other file is returned as read.
        /// </summary>
        public static byte[] DecriptDrv(string fileName)
        {

            using (var file = System.IO.File.OpenRead(fileName))
            {
                var bs = new System.IO.BinaryReader(file);
                var g = Encoding.ASCII.GetString(bs.ReadBytes(8));
                if (g == "[LOCKED]")
                {
                    try
                    {
                        var statedLen = bs.ReadInt32();
                        // The ciphertext is everything after the 8-byte marker and the 4-byte
                        // length, hence the 12.
                        var tempnm = new MemoryStream(bs.ReadBytes((int)file.Length - 12)) { Position = 0 };

                        string master = (Path.GetFileName(fileName).ToLower() + "_DRIVER_KEY_PLACEHOLDER");
                        Stream s = GetDecriptingStream(tempnm, master);

                        byte[] buf2 = new byte[tempnm.Length];
                        s.Read(buf2, 0, buf2.Length);
                        s.Close();
                        byte[] res = new byte[statedLen];
                        for (int i = 0; i < statedLen; i++)
                        {
                            res[i] = buf2[i];
                        }

                        return res;
                    }
                    catch
                    {
                        // On any decryption error a zero-filled array of the file's size is
                        // returned; LoadDriver then finds no FF FF FF FF marker in its first 128
                        // bytes and throws "Driver file is illegal".
                        return new byte[file.Length];
                    }
                }
            }

            return File.ReadAllBytes(fileName);
        }

        /// <summary>
        /// Sends a configuration image to the device. The first 2048 bytes must hold a text header
        /// that ends with FF FF FF FF within its first 128 bytes and contains checkString. The
        /// image data starts at that marker and goes out in 2048-byte blocks: value 1 for the
        /// first, value 0 for the rest. An 8-byte status read must then return 0 in byte 0. With
        /// setChCount, bytes 1–2 of the status give n_bytes.
        /// </summary>
        protected virtual async Task LoadDriver(string fileName, string checkString, ushort index, bool setChCount)
        {
            var pe = await Progress.ShowAsync("Loading ".Loc("Загрузка ") + Path.GetFileName(fileName), false);
            try
            {

                string errorMess = "Driver file is illegal";
                int blockSize = 2048;

                byte[] driver = null;

                if (IsDriverLocked(fileName))
                {
                    driver = DecriptDrv(fileName);
                }
                else
                {
                    driver = File.ReadAllBytes(fileName);
                }

                byte[] buf = new byte[blockSize];
                MemoryStream ms = new MemoryStream(driver);
                BinaryReader br = new BinaryReader(ms);

                buf = br.ReadBytes(blockSize);  // userHeader
                int i = 0;
                // Scans for the FF FF FF FF marker, replacing zero bytes before it with 1 so the
                // header text is not cut short when decoded; buf[i] = 0 below ends the text at the
                // marker.
                while ((buf[i] != 0xff || buf[i + 1] != 0xff || buf[i + 2] != 0xff || buf[i + 3] != 0xff) && i < 128)
                {
                    if (buf[i] == 0) buf[i] = 1;
                    i++;
                }
                if (i == 128)
                {
                    throw new Exception(errorMess);
                }
                // Rewinds to the marker, so the marker itself is the first byte of the block sent
                // next.
                ms.Seek(i, SeekOrigin.Begin);
                buf[i] = 0;
                if (Encoding.GetEncoding(1251).GetString(buf).IndexOf(checkString) == -1)
                {
                    throw new Exception(errorMess);
                }

                buf = br.ReadBytes(blockSize);
                if (SwapDriverBits)
                {
                    buf = swap_bit(buf);
                }
                // send user header
                vendor_request(VRX_CONFIG, 1, index, buf.Length, buf, TransferDirection.DIR_TO_DEVICE, "First block");
                int count = 0;

                int len;
                // Stops after the first short read. When the data is an exact multiple of 2048
                // bytes, the last read returns 0 and a zero-length block is sent. When
                // SwapDriverBits is true, the whole buffer is swapped but only len bytes are sent.
                do
                {
                    await Progress.SetValueAsync(ms.Position, ms.Length);
                    len = br.Read(buf, 0, blockSize);
                    if (SwapDriverBits) buf = swap_bit(buf);
                    vendor_request(VRX_CONFIG, 0, index, len, buf, TransferDirection.DIR_TO_DEVICE, "Block N " + count++);
                } while (len == blockSize);

                // test B
                vendor_request(VRX_IS_OK, 0, index, 8, buf, TransferDirection.DIR_FROM_DEVICE, "Test load " + Path.GetFileName(fileName));
                if (buf[0] != 0)
                {
                    throw new Exception("Driver not loaded " + Path.GetFileName(fileName));
                }

                if (setChCount)
                {
                    // Frame size is big-endian in the status bytes. Example: buf[1] = 0x00 and
                    // buf[2] = 0x40 give n_bytes 64.
                    n_bytes = (ushort)(buf[2] + buf[1] * 256);
                    Console.WriteLine(string.Format("Driver loaded. n_bytes={0}", n_bytes));
                }

            }
            finally
            {
                if (pe) await Progress.CloseAsync();
            }
        }

        /// <summary>
        /// Reads one 16-word module A frame from pipe 0; words 0–2 also update the depth state
        /// before the frame is returned.
        /// </summary>
        ushort[] get_data_a()
        {
            // get data
            ushort[] res = ReadData(0, 16);
            process_depth(res);
            return res;
        }

        /// <summary>
        /// Reads a module B frame according to vg_mode and sets new_data. Standard reads the frame
        /// and compares its last word with the previous counter. Acoustic reads only when the
        /// device's spectrum counter changed. Spectrum reads only when the counter falls below its
        /// previous value. Spectrum2 reads on every call. The three spectral modes return n_bytes/2
        /// + 32 words, and a zero-filled array of that size when nothing was read.
        /// </summary>
        ushort[] get_data_b(ref bool new_data)
        {
            byte[] spektr_len = new byte[2];
            ushort[] res = new ushort[n_bytes / 2];
            new_data = false;
            switch (vg_mode)
            {
                case VulkanMode.Standard:
                    // A 64-byte frame is read as 64 words, yet the counter is still taken from
                    // word 31.
                    if (n_bytes == 64)
                    {
                        res = ReadData(2, 64);
                        vg_counter = res[31];
                    }
                    else
                    {
                        res = ReadData(2, n_bytes / 2);
                        vg_counter = res[n_bytes / 2 - 1];
                    }
                    if (vg_counter != old_counter)
                    {
                        new_data = true;
                        old_counter = vg_counter;
                    }
                    break;
                case VulkanMode.Acoustic:
                    vendor_request(VRX_SPEKTR, 0x0, 0x0, 2, spektr_len, TransferDirection.DIR_FROM_DEVICE);
                    // The spectrum counter arrives big-endian: bytes 0x01 0x2C give 300.
                    vg_counter = spektr_len[0] * 256 + spektr_len[1];
                    res = new ushort[(n_bytes / 2) + 32]; // Lost data protect
                    if (vg_counter != old_counter)
                    {
                        new_data = true;
                        old_counter = vg_counter;
                        res = ReadData(2, (n_bytes / 2) + 32);
                    }
                    break;
                case VulkanMode.Spectrum:
                    vendor_request(VRX_SPEKTR, 0x0, 0x0, 2, spektr_len, TransferDirection.DIR_FROM_DEVICE);
                    vg_acc_counter = vg_counter = spektr_len[0] * 256 + spektr_len[1];
                    res = new ushort[(n_bytes / 2) + 32]; // Lost data protect

                    // A drop in the counter (example: 900 then 3) is treated as a finished
                    // accumulation; old_counter is updated whether or not data was read.
                    if (vg_counter < old_counter)
                    {
                        new_data = true;
                        old_counter = vg_counter;
                        res = ReadData(2, (n_bytes / 2) + 32);
                    }
                    old_counter = vg_counter;
                    break;
                case VulkanMode.Spectrum2:
                    vendor_request(VRX_SPEKTR, 0x0, 0x0, 2, spektr_len, TransferDirection.DIR_FROM_DEVICE);
                    vg_acc_counter = vg_counter = spektr_len[0] * 256 + spektr_len[1];
                    res = new ushort[(n_bytes / 2) + 32]; // Lost data protect
                    new_data = true;
                    old_counter = vg_counter;
                    res = ReadData(2, (n_bytes / 2) + 32);
                    old_counter = vg_counter;
                    break;
                default:
                    throw new Exception("ERR_MODE_ILLEGAL");
            }
            return res;
        }

        /// <summary>
        /// Sends 3600000 / speed, truncated, as the request value; speed 0 is treated as 1.
        /// Example: speed 100 sends 36000. Quotients above 65535 (speeds below 55) wrap modulo
        /// 65536 in the ushort cast.
        /// </summary>
        public override void SetImmSpeed(int speed)
        {
            if (speed == 0)
            {
                speed = 1;
            }
            ushort len = (ushort)(long)(decimal.Divide(3600000, speed));
            lock (this)
            {
                vendor_request(VRX_CONTROL, len, 0x0);
            }
        }

        /// <summary>
        /// Forwards the depth to a connected external depth unit; its exceptions are swallowed so
        /// they cannot stop the depth change here.
        /// </summary>
        private void SetTalrezoDepth(int depth)
        {
            try
            {
                if (Registrators.Talrezo.TalrezoConnected)
                {
                    Registrators.Talrezo.CurrentTalrezo.SetDepth(depth);
                }
            }
            catch { }
        }

        /// <summary>
        /// Sends a 32-byte bulk command: byte 0 is 2 for an immediate change or 3 for a deferred
        /// one, and bytes 1–4 hold the little-endian counter new_depth / cm_in_sk. Example: depth
        /// 150000 with cm_in_sk 0.5 gives counter 300000. An immediate change resets the mark
        /// reference and reads one module A packet; a deferred one is applied by process_depth at
        /// the next mark edge.
        /// </summary>
        void set_new_depth(int new_depth, bool now, bool saveMMState)
        {
            var buf = new byte[32];
            var m = new MemoryStream(buf);
            var bw = new BinaryWriter(m);
            int newCounter = (int)(new_depth / depth.cm_in_sk);
            buf[0] = (byte)(now ? 2 : 3);
            m.Position = 1;
            bw.Write(newCounter);
            Bulk_out(1, buf);
            if (now)
            {
                // With saveMMState the mark reference depth0 and the window flags are kept, so
                // marks stay aligned to the old reference.
                if (!saveMMState)
                {
                    depth.depth0 = new_depth;
                    in_win = wait_mm = 0;
                }
                depth.ddiff = 0;
                buf = Bulk_in(0, 32);
                SetTalrezoDepth(new_depth);
            }
            else
            {
                f_set_new_depth = true;
                f_new_depth = new_depth;
            }
        }

        /// <summary>
        /// Updates depth from one module A frame. Words 0 (low) and 1 (high) form a 32-bit count
        /// scaled to centimetres. diff is the distance from the nearest expected mark, given depth0
        /// and cm_between_mm; C# % keeps the sign of the dividend, so both signs are checked.
        /// Inside a window, a mark edge (bit 0 of word 2) adds ud * diff to ddiff once per window
        /// pass. depth.mm then holds word 2 plus the flag bits.
        /// </summary>
        void process_depth(ushort[] buf)
        {
            int diff, tcm;
            int ud = 0, rw = 0;

            tcm = (buf[1] << 16) | buf[0];
            depth.cm = (int)(tcm * depth.cm_in_sk);

            diff = ((depth.cm + depth.ddiff) - depth.depth0) % depth.cm_between_mm;

            // Position at or just past a mark. Example: depth0 0, spacing 1000, window 50, cm
            // 1020, ddiff 0 give diff 20 and ud -1, so the edge sets ddiff to -20 and the
            // corrected depth becomes 1000.
            if (diff >= 0 && diff <= depth.mm_win || (diff + depth.cm_between_mm) >= 0 && (diff + depth.cm_between_mm) <= depth.mm_win)
            {
                if (in_win == 0)
                {
                    // wait_mm is set only on entering a window, and the correction below clears
                    // it, so one window gets at most one correction.
                    wait_mm = 1 << 14;
                }
                in_win = 1 << 15;
                if ((diff + depth.cm_between_mm) >= 0 && (diff + depth.cm_between_mm) <= depth.mm_win)
                {
                    diff = depth.cm_between_mm + diff;
                }
                ud = -1;
            }
            else if (diff <= 0 && diff >= -depth.mm_win || (diff - depth.cm_between_mm) <= 0 && (diff - depth.cm_between_mm) >= -depth.mm_win)
            {
                if (in_win == 0)
                {
                    wait_mm = 1 << 14;
                }
                in_win = 1 << 15;
                if (diff <= 0 && diff >= -depth.mm_win)
                {
                    ud = -1;
                }
                if ((diff - depth.cm_between_mm) <= 0 && (diff - depth.cm_between_mm) >= -depth.mm_win)
                {
                    diff = depth.cm_between_mm - diff;
                    ud = 1;
                }
            }
            else
            {
                in_win = 0;
            }
            if ((buf[2] & 1) != 0)// rising edge
            {
                if (in_win != 0 && wait_mm != 0)
                {
                    depth.ddiff += ud * diff;
                    wait_mm = 0;
                    // Bit 13 in depth.mm marks the frame on which a correction was applied.
                    rw = 1 << 13;
                }

                // A deferred depth change is applied on any mark edge, inside or outside a window,
                // and resets the correction state.
                if (f_set_new_depth)
                {
                    depth.depth0 = f_new_depth; // Установка новой глубиной
                    in_win = wait_mm = 0;
                    depth.ddiff = 0;
                    f_set_new_depth = false;
                    SetTalrezoDepth(f_new_depth);
                }
            }
            depth.mm = buf[2] | in_win | wait_mm | rw;
        }

        /// <summary>
        /// Sends bulk command 1 with the mode in byte 1; an unknown mode throws before anything is
        /// sent or stored.
        /// </summary>
        private void set_depth_mode(int depth_mode)
        {
            byte[] buf = new byte[32];
            buf[0] = 1;
            switch (depth_mode)
            {
                case DEPTH_MODE_TRIAS:
                    buf[1] = DEPTH_MODE_TRIAS;
                    break;
                case DEPTH_MODE_IM_PLUS:
                    buf[1] = DEPTH_MODE_IM_PLUS;
                    break;
                case DEPTH_MODE_IM_MINUS:
                    buf[1] = DEPTH_MODE_IM_MINUS;
                    break;
                default:
                    throw new Exception("ERR_DEPTH_MODE_ILLEGAL");
            }
            Bulk_out(1, buf);
            depth.mode = depth_mode;
        }

        /// <summary>
        /// Sends bulk command 4 with byte 1 set to 1 for any positive value and 0 otherwise, and
        /// stores the value unchanged.
        /// </summary>
        private void set_depth_reverse(int reverse)
        {
            byte[] buf = new byte[32];
            buf[0] = 4;
            buf[1] = (byte)((reverse > 0) ? 1 : 0);
            Bulk_out(1, buf);
            depth.reverse = reverse;
        }

        /// <summary>
        /// Copies only the configuration fields; the runtime fields cm, ddiff, depth0 and mm are
        /// kept.
        /// </summary>
        private void set_depth_struct(DepthStruct d)
        {
            depth.cm_in_sk = d.cm_in_sk;
            depth.mm_win = d.mm_win;
            depth.cm_between_mm = d.cm_between_mm;
            depth.mode = d.mode;
            depth.reverse = d.reverse;
        }

        private void get_depth_struct(ref DepthStruct p_d)
        {
            p_d.cm_in_sk = depth.cm_in_sk;
            p_d.mm_win = depth.mm_win;
            p_d.cm_between_mm = depth.cm_between_mm;
            p_d.mode = depth.mode;
            p_d.reverse = depth.reverse;
            p_d.cm = depth.cm;
            p_d.ddiff = depth.ddiff;
            p_d.depth0 = depth.depth0;
            p_d.mm = depth.mm;
        }

        /// <summary>
        /// Maps 0–5 onto a code of 0–255, truncated. Thresholds 1–3 use bases 0x3300, 0x3700 and
        /// 0x3B00, and 4–6 use 0x4300, 0x4700 and 0x4B00; the code is added to the base and sent as
        /// a COMMANDB index with value 1. Example: threshold 2 at 2.5 gives 0x3700 + 127 = 0x377F.
        /// </summary>
        private void set_porog(int n, float val)
        {
            byte code = (byte)(val / 5 * 255);
            if (n < 1 || n > 6)
            {
                throw new ArgumentException("Недопустимый номер порога");
            }
            ushort opt = (ushort)(((n < 4) ? (0x3300 + (n - 1) * 0x400) : (0x4300 + (n - 4) * 0x400)));
            vendor_request(VRX_COMMANDB, 1, (ushort)(opt + code));
        }

        /// <summary>
        /// Channel 1–3 selects the high nibble 0x5000, 0x6000 or 0x7000 and the gain code fills the
        /// low 12 bits; codes stay below 0x1000 only for gains under 21.24048.
        /// </summary>
        private void set_gain(int n, float gain)
        {
            ushort index;
            switch (n)
            {
                case 1:
                    index = 0x5000;
                    break;
                case 2:
                    index = 0x6000;
                    break;
                case 3:
                    index = 0x7000;
                    break;
                default:
                    throw new Exception("ERR_ARG_ILLEGAL");
            }
            vendor_request(VRX_COMMANDB, 1, (ushort)(index + gain2code(gain)));
        }

        /// <summary>
        /// COMMANDB with value 0 carries the parameter word in its index, unlike thresholds and
        /// gains, which use value 1.
        /// </summary>
        void set_param(short param)
        {
            vendor_request(VRX_COMMANDB, 0, (ushort)param);
        }

        void send_commandB(byte req, ushort val, ushort ind, byte[] buf)
        {
            vendor_request(req, val, ind, buf.Length, buf, TransferDirection.DIR_TO_DEVICE);
        }

        #region Управление установкой питания для карт с прошивкой >=v1.8
        public override bool UI_Enabled
        {
            get
            {
                return ui_initialised;
            }
        }

        public override short[] GetCalVal()
        {
            return Cal_Val;
        }

        /// <summary>
        /// Reads three 64-byte packets from pipe 6 and uses the last. Byte 62 is the power board
        /// firmware code: below 0x30 is rejected, and 0x60, 0x70 and 0x80 and above select V6, V7
        /// and V8, a later match replacing an earlier one. Exactly 100 turns on test mode with a
        /// new log file. Bytes 0–7 are four calibration words. Any failure becomes a warning and
        /// ui_initialised is not set to true.
        /// </summary>
        public override void Init_ui()
        {
            byte[] bytes;
            BinaryReader br;
            try
            {
                Console.WriteLine("Init_ui");
                bytes = Bulk_in(6, 64);
                bytes = Bulk_in(6, 64);
                bytes = Bulk_in(6, 64);
                br = new BinaryReader(new MemoryStream(bytes));
                VER = bytes[62];
                if (bytes[62] < 0x30) // 0x30 - версия v1.8
                {
                    throw new Exception(string.Format("Ошибка установки питания (неверная версия прошивки платы питания - 0x{0:X2})", bytes[62]));
                }

                if (bytes[62] >= 0x60)
                {
                    PowerSuplyType = VulkanPowerSuplyType.V6;
                }

                if (bytes[62] >= 0x70)
                {
                    PowerSuplyType = VulkanPowerSuplyType.V7;
                }

                if (bytes[62] >= 0x80)
                {
                    PowerSuplyType = VulkanPowerSuplyType.V8;
                }

                PowerSuplyTypeCode = bytes[62];

                PowerTestMode = (bytes[62] == 100);

                if (PowerTestMode)
                {
                    PowerTestParamsLogFile = Path.Combine(RegPaths.BackUpPath, "[" + StringExtentions.GetDateString(true) + "] PowerTestLog.txt");
                    File.Create(PowerTestParamsLogFile).Close();
                }

                // calibration words available
                for (int chan = 0; chan < 4; ++chan)
                {
                    Cal_Val[chan] = br.ReadInt16();
                }

                // Flush all other garbarge
                bytes = Bulk_in(6, 64);

                ui_initialised = true;

            }
            catch (Exception ex)
            {
                WarningMessages.Add(ex.Message + "\r\nРабота с внутренним источником питания невозможна");

            }

        }

        /// <summary>
        /// Clamps the inputs to MaxVoltage and MaxI, scales voltage by Cal_Val[0]/150 and current
        /// by Cal_Val[1]/500, and sends byte 1 then both values as little-endian 16-bit words on
        /// pipe 5. Example: Cal_Val[0] 4000 and 75 V give 2000. It does nothing before
        /// initialisation.
        /// </summary>
        void set_ui(short u, short i)
        {
            const int TotalPower = 150;
            const ushort Max_I = 500;

            if (u > MaxVoltage) u = (short)MaxVoltage;
            if (i > MaxI) i = (short)MaxI;
            byte[] buf = new byte[64];
            if (!ui_initialised)
            {
                return;
            }

            u = (short)(u * (float)Cal_Val[0] / TotalPower);
            i = (short)(i * (float)Cal_Val[1] / Max_I);
            buf[0] = 1;
            MemoryStream m = new MemoryStream(buf);
            BinaryWriter bw = new BinaryWriter(m);
            m.Position = 1;
            bw.Write(u);
            bw.Write(i);
            Bulk_out(5, buf);
        }

        /// <summary>
        /// For a V6 board the limit follows from calibration: Cal_Val[0] 4095 gives 614250/4095 - 1
        /// = 149. Other types, and an uninitialised board, use the base value.
        /// </summary>
        public override int MaxVoltage
        {
            get
            {
                if (PowerSuplyType == VulkanPowerSuplyType.V6 && ui_initialised)
                {
                    return (int)(614250f / Cal_Val[0]) - 1;
                }
                else
                {
                    return base.MaxVoltage;
                }
            }
        }

        /// <summary>
        /// Clamps to the limits first, so the range check can then only fail on negative values;
        /// that check runs before the initialisation check, so negative input throws even without a
        /// power board. The scaling and packet are the same as set_ui, truncated to 16 bits only at
        /// the end.
        /// </summary>
        void set_ui_float(float u, float i)
        {
            const int TotalPower = 150;
            const ushort Max_I = 500;
            byte[] buf = new byte[64];
            if (u > MaxVoltage)
            {
                u = MaxVoltage;
            }

            if (i > MaxI)
            {
                i = MaxI;
            }

            if (u < 0 || u > MaxVoltage || i < 0 || i > MaxI)
            {
                throw new Exception("Недопустимые параметры питания");
            }

            if (!ui_initialised)
            {
                return;
            }

            u = u * Cal_Val[0] / TotalPower;
            i = i * Cal_Val[1] / Max_I;
            buf[0] = 1;
            MemoryStream m = new MemoryStream(buf);
            BinaryWriter bw = new BinaryWriter(m);
            m.Position = 1;
            bw.Write((short)u);
            bw.Write((short)i);
            Bulk_out(5, buf);
        }

        /// <summary>
        /// Reads pipe 4: raw voltage and current in bytes 0–3, then four diagnostic words in test
        /// mode. Non-positive Cal_Val[2] or Cal_Val[3] turn off power control and return the raw
        /// values already stored in u and i. Otherwise u = raw * 150 / Cal_Val[2] and i = raw * 500
        /// / Cal_Val[3]; example raw 2000 with Cal_Val[2] 4000 gives 75.
        /// </summary>
        void get_ui(ref short u, ref short i)
        {
            const int TotalPower = 150;
            const ushort Max_I = 500;
            if (!ui_initialised)
            {
                return;
            }

            var bits = Bulk_in(4, 64);

            BinaryReader br = new BinaryReader(new MemoryStream(bits));

            u = br.ReadInt16();
            i = br.ReadInt16();

            if (PowerTestMode)
            {
                short revBoostAdc = br.ReadInt16();
                short integHigh = br.ReadInt16();
                short integLow = br.ReadInt16();
                short zero = br.ReadInt16();
                PowerTestParams = new int[] { revBoostAdc, integHigh, integLow, zero };
                SavePowerTestParams();
            }


            if (Cal_Val[2] <= 0 || Cal_Val[3] <= 0)
            {
                ui_initialised = false;
                WarningMessages.Add("Неверные калибровочные значения платы питания\r\nРабота с внутренним источником питания невозможна");
                return;
            }

            u = (short)(u * (float)TotalPower / Cal_Val[2]);
            i = (short)(i * (float)Max_I / Cal_Val[3]);
        }



        /// <summary>
        /// Static, so test mode set by one instance's Init_ui applies to every instance.
        /// </summary>
        public static bool PowerTestMode { get; set; }

        string PowerTestParamsLogFile = "";
        DateTime PowerTestLastTme = DateTime.Now;
        int PowerTestLogCount = 0;
        /// <summary>
        /// Logs the four test values at most once every 500 ms, and puts a timestamp line before
        /// every 50th entry.
        /// </summary>
        public void SavePowerTestParams()
        {
            if (PowerTestMode && File.Exists(PowerTestParamsLogFile))
            {
                if ((DateTime.Now - PowerTestLastTme).TotalMilliseconds > 500)
                {
                    PowerTestLogCount++;
                    var sb = new StringBuilder();
                    if (PowerTestLogCount % 50 == 0)
                    {
                        sb.AppendLine(" - " + StringExtentions.GetDateString(false) + " -");
                    }
                    sb.AppendFormat("{0} {1} {2} {3}\r\n", PowerTestParams[0], PowerTestParams[1], PowerTestParams[2], PowerTestParams[3]);
                    File.AppendAllText(PowerTestParamsLogFile, sb.ToString());
                    PowerTestLastTme = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Returns the uncalibrated voltage and current words from pipe 4.
        /// </summary>
        void get_ui_adc(ref short u, ref short i)
        {
            if (!ui_initialised)
            {
                return;
            }

            var bits = Bulk_in(4, 64);

            BinaryReader br = new BinaryReader(new MemoryStream(bits));

            u = br.ReadInt16();
            i = br.ReadInt16(); ;
        }

        /// <summary>
        /// Sends the relay word most significant byte first with request value 0. Example:
        /// 0x12345678 goes out as 12 34 56 78.
        /// </summary>
        void set_rele0(int rele)
        {
            byte[] b = new byte[4];
            if (BitConverter.IsLittleEndian)
            {
                b[3] = (byte)(rele & 0xff);
                b[2] = (byte)((rele >> 8) & 0xff);
                b[1] = (byte)((rele >> 16) & 0xff);
                b[0] = (byte)((rele >> 24) & 0xff);
            }
            else
            {
                b[3] = (byte)((rele) & 0xff);
                b[2] = (byte)((rele >> 8) & 0xff);
                b[1] = (byte)((rele >> 16) & 0xff);
                b[0] = (byte)((rele >> 24) & 0xff);
            }
            vendor_request(VRX_RELE, 0x0, 0x0, 4, b, TransferDirection.DIR_TO_DEVICE);
        }

        /// <summary>
        /// Same byte order as set_rele0, with request value 2.
        /// </summary>
        void set_rele2(int rele)
        {
            byte[] b = new byte[4];
            if (BitConverter.IsLittleEndian)
            {
                b[3] = (byte)(rele & 0xff);
                b[2] = (byte)((rele >> 8) & 0xff);
                b[1] = (byte)((rele >> 16) & 0xff);
                b[0] = (byte)((rele >> 24) & 0xff);
            }
            else
            {
                b[3] = (byte)((rele) & 0xff);
                b[2] = (byte)((rele >> 8) & 0xff);
                b[1] = (byte)((rele >> 16) & 0xff);
                b[0] = (byte)((rele >> 24) & 0xff);
            }
            vendor_request(VRX_RELE, 0x2, 0x0, 4, b, TransferDirection.DIR_TO_DEVICE);
        }

        /// <summary>
        /// Reverses the four received bytes so BinaryReader, which reads little-endian, recovers
        /// the value: 12 34 56 78 gives 0x12345678, the inverse of set_rele0.
        /// </summary>
        int get_rele()
        {
            byte[] inb = new byte[4], outb = new byte[4];
            vendor_request(VRX_RELE, 0x0, 0x0, 4, inb, TransferDirection.DIR_FROM_DEVICE);
            outb[0] = inb[3];
            outb[1] = inb[2];
            outb[2] = inb[1];
            outb[3] = inb[0];
            MemoryStream m = new MemoryStream(outb);
            BinaryReader br = new BinaryReader(m);
            return br.ReadInt32();
        }

        /// <summary>
        /// Does nothing when the relays already match. Otherwise, with power control active, it
        /// repeatedly commands zero output and rereads every 500 ms until the voltage is between 0
        /// and 5. It gives up after about 15 s and switches anyway.
        /// </summary>
        void set_rele(int rele)
        {
            short curU = 0, curI = 0;
            if (get_rele() == rele) return;
            get_ui(ref curU, ref curI);
            var t0 = DateTime.Now;
            if (ui_initialised)
            {
                while (curU < 0 || curU > 5)
                {
                    set_ui(0, 0);
                    Thread.Sleep(500);
                    get_ui(ref curU, ref curI);
                    if ((DateTime.Now - t0).TotalSeconds > 15) break;
                }
            }
            set_rele0(rele);
        }

        /// <summary>
        /// Like set_rele, but waits until voltage and current are within the caller's limits u0 and
        /// i0.
        /// </summary>
        void set_rele_ui(int rele, short u0, short i0)
        {
            short curU = 0, curI = 0;
            if (get_rele() == rele) return;
            get_ui(ref curU, ref curI);
            var t0 = DateTime.Now;
            if (ui_initialised)
            {
                while (curU < 0 || (curU > u0) || curI < 0 || (curI > i0))
                {
                    set_ui(0, 0);
                    Thread.Sleep(500);
                    get_ui(ref curU, ref curI);
                    if ((DateTime.Now - t0).TotalSeconds > 15) break;
                }
            }
            set_rele0(rele);
        }

        /// <summary>
        /// Refuses to change bits 4, 3 or 1 of the relay word (mask 0x1a). If any would change, it
        /// reports them as 1, 2 and 4 plus flag 0x40000000 and switches nothing. Example: current
        /// 0x10 and request 0x00 give 0x40000001. Otherwise it switches and returns 0, which it
        /// also returns when nothing changes.
        /// </summary>
        int set_rele_check_Aktor(int rele)
        {
            int retRele = 0;
            int tres = get_rele();
            if (tres == rele) return 0;
            tres ^= rele;
            tres &= 0x1a;
            if (tres != 0)
            {
                if ((tres & 0x10) != 0) retRele |= 0x01;
                if ((tres & 0x08) != 0) retRele |= 0x02;
                if ((tres & 0x02) != 0) retRele |= 0x04;
                return retRele | 0x40000000;
            }
            else
            {
                set_rele(rele);
            }
            return 0;
        }
        #endregion



        /// <summary>
        /// Reorders the thresholds so device thresholds 1–6 receive caller values 1, 3, 5, 2, 4 and
        /// 6; SetPorog applies the inverse mapping.
        /// </summary>
        public override async Task OpenV3(string a_bit, string b_bit, short prm, float[] porog, float[] gain, int rele)
        {
            float[] porog_ = { porog[0], porog[2], porog[4], porog[1], porog[3], 0.0f };
            porog_[5] = porog[5];
            await open_v3(a_bit, b_bit, prm, porog_, gain, rele);
            Connected = true;
            NumChB = GetNumCh();
        }

        public override void CloseV3()
        {
            lock (this)
            {
                close_v3();
            }
            Connected = false;
        }

        public override int GetNumCh()
        {
            lock (this)
            {
                return get_num_ch();
            }
        }

        /// <summary>
        /// Keeps words 0–7 and rotates words 8–15 left by one: words 9–15 move down one place and
        /// word 8 goes to slot 15.
        /// </summary>
        private ushort[] ShiftDataA(ushort[] data)
        {
            var res = new ushort[data.Length];

            for (int i = 0; i < res.Length; i++)
            {
                if (i > 7)
                {
                    int n = i - 1;
                    if (n == 7) n = 15;
                    res[n] = data[i];

                }
                else
                {
                    res[i] = data[i];
                }

            }


            return res;
        }

        bool NeedShiftDataA
        {
            get;
            set;
        }

        /// <summary>
        /// data must be exactly NumChA long, and all 16 words read are copied into it. CurrentDepth
        /// is refreshed after the lock is released.
        /// </summary>
        public override void GetDataA(ushort[] data)
        {
            if (data.Length != NumChA) throw new ArgumentException("Размерность массива не совпадает с числом каналов модуля A");
            lock (this)
            {
                ushort[] vals = get_data_a();
                if (NeedShiftDataA)
                {
                    vals = ShiftDataA(vals);
                }

                for (int i = 0; i < vals.Length; i++)
                {
                    data[i] = vals[i];
                }
            }
            CurrentDepth = GetDepthStruct();
        }

        protected virtual bool DoShiftData { get { return true; } }
        /// <summary>
        /// In the spectral modes the first 32 words (0x20) are skipped, matching the 32 extra words
        /// get_data_b returns there. The offset follows CurrentMode while the read strategy follows
        /// vg_mode, so the two must agree.
        /// </summary>
        public override void GetDataB(ushort[] data, ref bool newData)
        {
            int dec = 0;
            if (DoShiftData)
            {
                if (CurrentMode == VulkanMode.Acoustic || CurrentMode == VulkanMode.Spectrum || CurrentMode == VulkanMode.Spectrum2)
                    dec = 0x20;
            }
            if (data.Length != NumChB) throw new ArgumentException("Размерность массива не совпадает с числом каналов модуля B");
            lock (this)
            {
                ushort[] res = get_data_b(ref newData);
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = res[i + dec];
                }

            }

        }

        /// <summary>
        /// These getters read counters and mode without taking the lock.
        /// </summary>
        public override int GetAccVgCounter()
        {
            return vg_acc_counter;
        }

        public override DepthStruct GetDepthStruct()
        {
            return depth;
        }

        public override int GetRele(ref int rele)
        {
            lock (this)
            {
                rele = get_rele();
            }
            return 0;
        }

        public override void GetUI(ref short u, ref short i)
        {
            lock (this)
            {
                get_ui(ref u, ref i);
            }
        }

        public override void GetUI_ADC(ref short u, ref short i)
        {
            lock (this)
            {
                get_ui_adc(ref u, ref i);
            }
        }

        public override int GetVgCounter()
        {
            return vg_counter;
        }

        public override VulkanMode GetVgmode()
        {
            return vg_mode;
        }

        /// <summary>
        /// Reloads both images in the same order as open_v3, but skips the HEX load, thresholds,
        /// gains and power board setup.
        /// </summary>
        public override async Task LoadDriver(string a_bit, string b_bit, short prm)
        {
            await LoadDriverB(b_bit);
            set_param(prm);
            await LoadDriverA(a_bit);
            set_depth_mode(depth.mode);
            set_depth_reverse(depth.reverse);
            NumChB = GetNumCh();
            // Дважды т.к. 1й раз после перележки может не показать правильное количество каналов
            NumChB = GetNumCh();
        }

        /// <summary>
        /// Returns true in every case; failures surface only as exceptions from vendor_request.
        /// </summary>
        public override bool Send_CommandB(byte req, short val, short ind, byte[] buf)
        {
            lock (this)
            {
                send_commandB(req, (ushort)val, (ushort)ind, buf);
            }
            return true;
        }

        public override void SetDepthMode(int depth_mode)
        {
            lock (this)
            {
                set_depth_mode(depth_mode);
            }
        }

        public override void SetDepthReverse(int reverse)
        {
            lock (this)
            {
                set_depth_reverse(reverse);
            }
        }

        public override void SetDepthStruct(DepthStruct d)
        {
            lock (this)
            {
                set_depth_struct(d);
            }
        }

        /// <summary>
        /// Gain 4 has no case in set_gain and is sent here with index 0x8000 plus the gain code;
        /// the nested lock taken by Send_CommandB is re-entrant.
        /// </summary>
        public override void SetGain(int n, float gain)
        {
            lock (this)
            {
                if (n == 4)
                {
                    Send_CommandB(0xc6, 1, (short)(0x8000 + gain2code(gain)), new byte[0]);
                }
                else
                {
                    set_gain(n, gain);
                }
            }
        }

        public override void SetNewDepth(int new_depth, bool now, bool saveMMState)
        {
            lock (this)
            {
                set_new_depth(new_depth, now, saveMMState);
            }
        }

        public override void SetParam(ushort param)
        {
            lock (this)
            {
                set_param((short)param);
            }
        }

        /// <summary>
        /// Maps caller threshold numbers 1–6 onto device numbers 1, 4, 2, 5, 3 and 6; any other n
        /// leaves 0, which set_porog rejects with ArgumentException.
        /// </summary>
        public override void SetPorog(int n, float val)
        {
            int pprt = 0;
            switch (n)
            {
                case 1:
                    pprt = 1;
                    break;
                case 2:
                    pprt = 4;
                    break;
                case 3:
                    pprt = 2;
                    break;
                case 4:
                    pprt = 5;
                    break;
                case 5:
                    pprt = 3;
                    break;
                case 6:
                    pprt = 6;
                    break;
            }
            lock (this)
            {
                set_porog(pprt, val);
            }
        }

        public override void SetRele(int rele)
        {
            lock (this)
            {
                set_rele(rele);
            }

        }

        public override void SetRele2(int rele)
        {
            lock (this)
            {
                set_rele2(rele);
            }

        }

        /// <summary>
        /// When the blocked flag (bit 30) is set, only the low three bits identifying the blocking
        /// relays are returned; 0 means the relays were switched or already matched.
        /// </summary>
        public override int SetReleCheck(int rele)
        {

            int res = 0;
            lock (this)
            {
                res = set_rele_check_Aktor(rele);
            }
            if (((res >> 30) & 1) > 0)
            {
                res &= 7;
            }
            return res;
        }

        public override void SetUI(float u, float i)
        {
            lock (this)
            {
                set_ui_float(u, i);
            }
        }

        /// <summary>
        /// Changes only vg_mode, which picks the read strategy in get_data_b, not CurrentMode,
        /// which GetDataB uses for its offset.
        /// </summary>
        public override void SetVgMode(VulkanMode vgMode)
        {
            lock (this)
            {
                vg_mode = vgMode;
            }
        }

        public override void SetReleUI(int rele, short u0, short i0)
        {
            lock (this)
            {
                set_rele_ui(rele, u0, i0);
            }
        }

        /// <summary>
        /// One script record header of exactly 32 bytes in little-endian order: 4+4+2 bytes, eight
        /// single bytes, two 16-bit words, two single bytes and two 32-bit words. A Tag 0 record is
        /// followed by DataLen payload bytes.
        /// </summary>
        public class TTransaction
        {
            /// <summary>
            /// Masks for the bmRequestType byte of a USB setup packet: bit 7 direction, bits 5–6
            /// type and bits 0–1 recipient.
            /// </summary>
            public const byte ReqType_DIR_MASK = 0x80;
            public const byte ReqType_TYPE_MASK = 0x60;
            public const byte ReqType_TGT_MASK = 0x03;
            public const byte TotalHeaderSize = 32;

            public uint Signature;
            public uint RecordSize;
            public ushort HeaderSize;
            public byte Tag;
            public byte ConfigNum;
            public byte IntfcNum;
            public byte AltIntfc;
            public byte EndPtAddr;
            public byte bReqType;
            public byte CtlReqCode;
            public byte reserved0;
            public ushort wValue;
            public ushort wIndex;
            public byte reserved1;
            public byte reserved2;
            public uint Timeout;
            public uint DataLen;

            public TTransaction()
            {
                Signature = 0x54504343;
                HeaderSize = TotalHeaderSize;
                ConfigNum = 0;
                IntfcNum = 0;
                AltIntfc = 0;
                EndPtAddr = 0;
                Tag = 0;
                bReqType = 0;
            }

            public void WriteToStream(FileStream f)
            {
                BinaryWriter bw = new BinaryWriter(f);
                bw.Write(Signature);
                bw.Write(RecordSize);
                bw.Write(HeaderSize);
                bw.Write(Tag);
                bw.Write(ConfigNum);
                bw.Write(IntfcNum);
                bw.Write(AltIntfc);
                bw.Write(EndPtAddr);
                bw.Write(bReqType);
                bw.Write(CtlReqCode);
                bw.Write(reserved0);
                bw.Write(wValue);
                bw.Write(wIndex);
                bw.Write(reserved1);
                bw.Write(reserved2);
                bw.Write(Timeout);
                bw.Write(DataLen);
            }

            /// <summary>
            /// Reads the 32 header bytes at the stream's current position and advances it; the
            /// reader is not disposed, so the FileStream stays open.
            /// </summary>
            public void ReadFromStream(FileStream f)
            {
                BinaryReader br = new BinaryReader(f);
                Signature = br.ReadUInt32();
                RecordSize = br.ReadUInt32();
                HeaderSize = br.ReadUInt16();
                Tag = br.ReadByte();
                ConfigNum = br.ReadByte();
                IntfcNum = br.ReadByte();
                AltIntfc = br.ReadByte();
                EndPtAddr = br.ReadByte();
                bReqType = br.ReadByte();
                CtlReqCode = br.ReadByte();
                reserved0 = br.ReadByte();
                wValue = br.ReadUInt16();
                wIndex = br.ReadUInt16();
                reserved1 = br.ReadByte();
                reserved2 = br.ReadByte();
                Timeout = br.ReadUInt32();
                DataLen = br.ReadUInt32();
            }

            /// <summary>
            /// Reads up to len bytes into buffer when len is positive; len itself is not changed,
            /// so callers count the full requested length.
            /// </summary>
            public void ReadToBuffer(FileStream f, ref byte[] buffer, ref int len)
            {
                if (len > 0)
                {
                    new BinaryReader(f).Read(buffer, 0, len);
                }
            }

            public void WriteFromBuffer(FileStream f, ref byte[] buffer, ref int len)
            {
                if (len > 0)
                {
                    new BinaryWriter(f).Write(buffer, 0, len);
                }
            }
        }

        /// <summary>
        /// The values match the direction bit of a setup packet; vendor_request uses them only to
        /// choose between Read and Write.
        /// </summary>
        public enum TransferDirection : byte
        {
            DIR_TO_DEVICE = 0x00,
            DIR_FROM_DEVICE = 0x80,
        }
    }
}
