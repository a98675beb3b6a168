/*
 * Pairs a completion percentage with a status text; the constructor sets both through properties
 * that simply read and write their backing fields.
 */
namespace Brideno
{
    public class MTReadProgress
    {
        public MTReadProgress(int percent, string text)
        {
            Percent = percent;
            Text = text;
        }

        private string _text;
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        private int _percent;
        public int Percent
        {
            get { return _percent; }
            set { _percent = value; }
        }
    }
}
