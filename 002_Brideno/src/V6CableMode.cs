namespace Brideno
{
    /// <summary>
    /// Режим работы каналов ТО
    /// </summary>
    public class V6CableMode
    {
        /// <summary>
        /// Each input holds a channel number from 1 to 3, and the three must differ. The defaults
        /// 1, 2, 3 form the identity order that ToInt reports as 123.
        /// </summary>
        int input1 = 1;  //1PE
        int input2 = 2;  //2PE
        int input3 = 3;  //3PE
        /// <summary>
        /// 1PE
        /// </summary>
        public int Input1
        {
            get => input1;
            set { input1 = value; }
        }

        /// <summary>
        /// 2PE_PE
        /// </summary>
        public int Input2
        {
            get => input2;
            set { input2 = value; }
        }

        /// <summary>
        /// 3PE_PE
        /// </summary>
        public int Input3
        {
            get => input3;
            set { input3 = value; }
        }
        /// <summary>
        /// 123 always passes validation, so this call always applies.
        /// </summary>
        public void SetDefault() { FromInt(123); }
        public bool IsDefault { get { return ToInt() == 123; } }
        /// <summary>
        /// Joins the three numbers as decimal digits, so a valid state gives a three-digit value
        /// from 123 to 321, for example 3, 1, 2 gives 312. Parsing throws if the joined text
        /// exceeds the int range.
        /// </summary>
        public int ToInt() 
        {
            return int.Parse($"{Input1}{Input2}{Input3}");
        }
        /// <summary>
        /// Конвертирует состояние режима ТО в строку
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return $"{Input1}{Input2}{Input3}";
        }

        /// <summary>
        /// Парсит состояние ТО из трехзначного числа
        /// В случае, если число не трехзначное или цифры неверны - вернется false, и не задаст новые значения
        /// Иначе - задаст новые значения и вернет true
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public bool FromInt(int v)
        {
            var s = v.ToString();

            // A negative two-digit value such as -12 has length 3. Its '-' fails TryParse, leaves
            // 0, and is then rejected as invalid.
            if (s.Length != 3)
                return false;

            int i1 = 0, i2 = 0, i3 = 0;
            char ch;

            ch = s[0];                int.TryParse(ch.ToString(), out i1);
            ch = s[1];                int.TryParse(ch.ToString(), out i2);
            ch = s[2];                int.TryParse(ch.ToString(), out i3);

            // Fields are assigned only after all three digits pass, so a rejected value leaves the
            // previous state untouched.
            if (DifferentAndValid(i1, i2, i3))
            {
                Input1 = i1;
                Input2 = i2;
                Input3 = i3;
                return true;
            }

            return false;
        }
        /// <summary>
        /// Accepts only channel numbers 1, 2 and 3.
        /// </summary>
        private bool IsValid(int a) {
            if (a >= 1)
                return a <= 3;
            return false; }

        private bool DifferentAndValid(int a, int b, int c)
        {
            if (IsValid(a))
            {
                if (IsValid(b) && IsValid(c))
                {
                    if (a != b && a != c && b != c)
                        return true;
                }

            }

            return false;
        }
        public bool IsValid() { return DifferentAndValid(Input1, Input2, Input3); }
    }
}
