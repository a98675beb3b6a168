// Stand-in for the hidden message-string table `ConstMessages` that Registration3's main form reads
// (its constants-copy and constants-import messages) and no file declares. It decodes nothing: each
// field gives back "#" and its name.
namespace Registration3
{
    internal static class ConstMessages
    {
        internal const string crpsmsg167 = "#crpsmsg167";
        internal const string premsgr124 = "#premsgr124";
        internal const string premsgr125 = "#premsgr125";
        internal const string premsgr133 = "#premsgr133";
        internal const string mberr0171 = "#mberr0171";
        internal const string Msgselplfol = "#Msgselplfol";
    }
}
