/*
 * Holds on/off states for several named parts, a seven-entry tank array and a flag, all false at
 * first, and gives each part a fixed bit position.
 */
namespace test1
{
    public class Session
    {
        public bool engine;
        public bool support;
        public bool fluid;
        public bool discharge;
        public bool drill;

        /// <summary>
        /// Positions are assigned in the constructor, not in declaration order.
        /// </summary>
        public int engineBitPos;
        public int supportBitPos;
        public int dischargeBitPos;
        public int fluidBitPos;
        public int drillBitPos;
        public int bigtankBitPos;
        public int tank1BitPos;
        public int tank2BitPos;
        public int tank3BitPos;
        public int tank4BitPos;
        public int tank5BitPos;
        public int tank6BitPos;

        /// <summary>
        /// Seven entries, indices 0 to 6, each false after construction.
        /// </summary>
        public bool[] tanks;
        public bool flag;

        public Session()
        {
            engine = false;
            support = false;
            discharge = false;

            fluid = false;
            drill = false;
            flag = false;
            tanks = new bool[7];

            // Positions 0 to 11 are each used once, so all twelve fit in the low bits of an int;
            // note fluid takes 2 and discharge 3.
            engineBitPos = 0;
            supportBitPos = 1;
            dischargeBitPos = 3;

            fluidBitPos = 2;
            drillBitPos = 4;
            tank1BitPos = 5;
            tank2BitPos = 6;
            tank3BitPos = 7;
            tank4BitPos = 8;
            tank5BitPos = 9;
            tank6BitPos = 10;
            bigtankBitPos = 11;
        }
    }
}
