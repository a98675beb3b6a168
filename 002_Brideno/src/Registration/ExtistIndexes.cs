/*
 * Keeps one byte flag per long index, shifted by 1000 so that negative indexes down to -1000 fit.
 * The constructor covers -1000 to 997999, and Clear reallocates everything as false up to 998999.
 * Reads outside the range return true, and writes there are ignored.
 */
namespace Brideno.Registration;


public class ExtistIndexes
{
      private byte[] flags;

      public void Clear()
      {
            flags = new byte[1000000L];
      }

      public bool this[long index]
      {
            get
            {
                  long slot = index + 1000;
                  if (slot >= 0 && slot < flags.Length)
                  {
                        return flags[slot] != 0;
                  }
                  return true;
            }
            set
            {
                  long slot = index + 1000;
                  if (slot >= 0 && slot < flags.Length)
                  {
                        flags[slot] = (byte)(value ? 1u : 0u);
                  }
            }
      }

      public ExtistIndexes()
      {
            flags = new byte[999000L];
      }
}
