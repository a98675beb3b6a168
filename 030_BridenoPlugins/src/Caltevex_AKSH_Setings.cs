/*
 * Wraps one Mode object created with both selectors at zero, so Size starts at 512 and Names
 * starts with the first four labels.
 */
namespace Brideno.Plugins
{
    public class Caltevex_AKSH_Setings
    {
        private Caltevex_AKSH_Mode mode;

        public Caltevex_AKSH_Mode Mode
        {
            get
            {
                return mode;
            }
            set
            {
                mode = value;
            }
        }

        public Caltevex_AKSH_Setings()
        {
            mode = new Caltevex_AKSH_Mode();
        }
    }
}
