/*
 * Holds a named byte payload. The parameterless constructor gives an empty name and a zero-length
 * array. The other constructor and the setters keep the given array reference, so later changes to
 * that array show through Data.
 */
namespace Brideno.Registration;


public class BinaryTag
{
      private string name;

      private byte[] data;

      public BinaryTag()
      {
            name = "";
            data = new byte[0];
      }

      public BinaryTag(string name, byte[] data)
      {
            this.name = name;
            this.data = data;
      }

      public string Name
      {
            get
            {
                  return name;
            }

            set
            {
                  name = value;
            }
      }

      public byte[] Data
      {
            get
            {
                  return data;
            }

            set
            {
                  data = value;
            }
      }
}
