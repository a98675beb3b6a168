using System.Text;

namespace Brideno.Plugins
{
    /// <summary>
    /// Информация о кривой
    /// </summary>
    public class DialogCurveInfo
    {
        /// <summary>
        /// Describes one curve; fields are copied as given, with only an empty channel name
        /// replaced. A null channel name is kept as null, since only the exact empty string is
        /// checked.
        /// </summary>
        public DialogCurveInfo(int pos, string ch, string crv, string u, string mnem, int track)
        {
            Position = pos;
            ChannelName = ch;
            if (ChannelName == "")
                ChannelName = Language.L.GetString("DefaultChannelName") + (pos + 1).ToString();
            // Curve name, units and mnemonic are stored unchecked and may be null or empty.
            CurveName = crv;
            Units = u;
            Mnemonic = mnem;
            Track = track;
        }

        /// <summary>
        /// A curve named after its channel, on the first track.
        /// </summary>
        public DialogCurveInfo(int pos, string ch) : this(pos, ch, ch, "", ch, 1) { }

        /// <summary>
        /// Позиция в паспортах
        /// </summary>
        public int Position { get; set; }
        /// <summary>
        /// Имя сигнального канала
        /// </summary>
        public string ChannelName
        {
            get
            {
                return channelName;
            }
            set
            {
                channelName = value;
            }
        }
        string channelName = null;
        /// <summary>
        /// Имя кривой 
        /// </summary>
        public string CurveName
        {
            get
            {
                return curveName;
            }
            set
            {
                curveName = value;
            }
        }
        string curveName=null;
        /// <summary>
        /// Единицы измерения кривой
        /// </summary>
        public string Units { get { return units; } set
            {
                units = value;
            } }
        string units = null;
        /// <summary>
        /// Мнемоника генерируемая каротажным прибором
        /// </summary>
        public string Mnemonic { get { return mnemonic; } set
            {
                mnemonic = value;
            } }
        string mnemonic=null;
        /// <summary>
        /// Трек в который заходит кривая
        /// </summary>
        public int Track { get { return track; } set
            {
                track = value;
            } }
        /// <summary>
        /// Track defaults to zero until the constructor assigns it.
        /// </summary>
        int track = 0;
    }
}
