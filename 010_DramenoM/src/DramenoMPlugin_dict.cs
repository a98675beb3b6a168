/*
 * Static lookup tables: ToolDataAdr gives each device type its starting word in the assembled
 * output image, and ProcData attaches Commands entries to tools by device type.
 */
using Brideno.Registration;
using System.Collections.Generic;

namespace DramenoM
{
    public partial class DramenoMPlugin
    {



        public static List<DramenoCmdDesc> Commands = new List<DramenoCmdDesc>();

        public static Dictionary<int, int> ToolDataAdr = new Dictionary<int, int>();
        const int DataBNewSize = 40000;

        static DramenoMPlugin()
        {
            // Types 6 and 4 both start at 20300, so their data lands on the same words.
            ToolDataAdr.Add(0, 20000);
            ToolDataAdr.Add(2, 20100);
            ToolDataAdr.Add(3, 20200);
            ToolDataAdr.Add(6, 20300);
            ToolDataAdr.Add(7, 20400);
            ToolDataAdr.Add(8, 20500);
            ToolDataAdr.Add(9, 20600);
            ToolDataAdr.Add(1, 22000);
            ToolDataAdr.Add(5, 31000);
            ToolDataAdr.Add(4, 20300);


            // Arguments are tool type, caption, command code, min, max, then a value passed to
            // DramenoCmd; the optional array names the choices.
            Commands.Add(new DramenoCmdDesc(0, "ФЭУ", 0x40, 0, 4095, 3));
            Commands.Add(new DramenoCmdDesc(0, "СТИ, %", 0x42, 0, 100, 1));

            Commands.Add(new DramenoCmdDesc(2, "Режим генератора", 0x21, 0, 1, 1, new string[] { "НЧ", "ВЧ" }));
            
            
        }


    }
}
