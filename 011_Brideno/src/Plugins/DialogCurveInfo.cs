namespace Brideno.Plugins
{
    //Информация о кривых
    public class DialogCurveInfo
    {
        /// <summary>
        /// Create
        /// </summary>
        public DialogCurveInfo(
            int pos,      // Номер для кривой
            string ch,    // Имя канала
            string crv,   // Имя кривой
            string u,     // Ед. измерения
            string mnem,  // Её мнемоника
            int track)    // Её трек
        {
            // The values are stored as given, with no check for null names or negative numbers.
            this.Position = pos;
            this.ChannelName = ch;
            this.CurveName = crv;
            this.Units = u;
            this.Mnemonic = mnem;
            this.Track = track;
        }
        /// <summary>
        /// Position
        /// </summary>
        public int Position { get; set; }
        /// <summary>
        /// ChannelName
        /// </summary>
        public string ChannelName { get; set; }
        /// <summary>
        /// CurveName
        /// </summary>
        public string CurveName { get; set; }
        /// <summary>
        /// Units
        /// </summary>
        public string Units { get; set; }
        /// <summary>
        /// Машинн.мнемоника
        /// </summary>
        public string Mnemonic { get; set; }
        /// <summary>
        /// Трек
        /// </summary>
        public int Track{get;set;}

    }//DialogCurveInfo
}
