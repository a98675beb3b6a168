/*
 * Holds a name and three integer values, all set once through the constructor and stored in public
 * fields.
 */
namespace Brideno.Registrators.Horiz
{
    public class HorizIDInfo
    {
        public string Name;
        public int ID;
        public int SN;
        public int Adr;



        public HorizIDInfo(string name, int id, int sn, int adr)
        {
            Name = name;
            ID = id;
            SN = sn;
            Adr = adr;
        }

    }
}
