/*
 * Loads one stored record on demand from a shared binary stream at a fixed address and holds it
 * only through a weak reference, so the garbage collector may drop it and GetData reloads it
 * later. Before rereading the stream, GetData checks a static table keyed by address and ages a
 * static cache list shared by every instance.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Brideno.Registration
{
    public class RecordIndexer
    {
        BinaryReader br;

        public long Adress { get; set; }

        public RecordIndexer(long adr, BinaryReader br, OneStepRecord data)
        {
            this.br = br;
            this.weakData = new WeakReference(data);
            this.Adress = adr;
        }


        public OneStepRecord GetData()
        {
            if (weakData.Target != null)
                return (OneStepRecord)weakData.Target;
            else
            {
                OneStepRecord res;
                if (zipData.TryGetValue(Adress, out res))
                {
                    weakData = new WeakReference(res);
                    return res;
                }
                // Each pass ages cached records: a BreakNumber of 0 or 100 removes the entry, and
                // at BreakNumber 2, BreakNumber2 also counts up to 100, so 2 and 5 become 3 and 6.
                // Removals skip ++i, so the entry shifted into slot i is still visited.
                if (cache.Count > 0)
                {
                    int i = 0;
                    OneStepRecord r;
                    while (i < cache.Count)
                    {
                        r = cache[i];
                        if (r.BreakNumber == 0)
                        {
                            cache.RemoveAt(i);
                            continue;
                        }
                        if (r.BreakNumber == 2)
                        {
                            if (r.BreakNumber2 < 100)
                                ++r.BreakNumber2;
                            else
                            {
                                cache.RemoveAt(i);
                                continue;
                            }
                        }
                        if (r.BreakNumber < 100)
                            ++r.BreakNumber;
                        else
                        {
                            cache.RemoveAt(i);
                            continue;
                        }
                        ++i;
                    }

                }
                // The layout is a length-prefixed string, skipped here, then a 4-byte size decoded
                // by FileGuard.ReadIntegerConverter, then that many bytes; a negative size or one
                // beyond the bytes left throws InvalidDataException.
                br.BaseStream.Seek(Adress, SeekOrigin.Begin);
                br.ReadString();
                int size = FileGuard.ReadIntegerConverter(br.ReadBytes(4));
                if (size < 0 || size > br.BaseStream.Length - br.BaseStream.Position)
                    throw new InvalidDataException();
                byte[] dat = new byte[size];
                br.BaseStream.Read(dat, 0, size);
                MemoryStream ms = new MemoryStream(dat);
                OneStepRecord d = new OneStepRecord(ms, true);
                this.weakData = new WeakReference(d);
                return d;
            }
        }


        WeakReference weakData;

        private static Dictionary<long, OneStepRecord> zipData = new Dictionary<long,OneStepRecord>();

        private static List<OneStepRecord> cache = new List<OneStepRecord>();
    }
}
