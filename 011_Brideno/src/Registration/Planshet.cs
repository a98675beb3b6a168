using System;

namespace Brideno.Registration
{
    //codici ошибок
    public enum Errorscodes { MSK_ECODE_1 = 65101, MSK_ECODE_2 = 65102, MSK_ECODE_3 = 65103 }

    //параметры для создания планшета
    public struct PlanshetCreateInfo
    {
        //имя экземпляра планшета (там должно быть наименование параметрического файла)
        public String Name;
        //имя файла параметров
        public String Xml_parameters_file;
        //тип КИП
        public String Type { get; set; }
        //текущая глубина
        public int Depth;
    }
}
