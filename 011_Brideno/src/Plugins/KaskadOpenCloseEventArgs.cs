/*
 * Event data that carries a KaskadOpenCloseAction and a Name string, both freely settable by the
 * sender.
 */
namespace Brideno.Plugins
{
    public class KaskadOpenCloseEventArgs : System.EventArgs
    {
        private KaskadOpenCloseAction action;
        private string name;

        public KaskadOpenCloseAction Action { get { return action; } set { action = value; } }
        public string Name { get { return name; } set { name = value; } }
    }
}
