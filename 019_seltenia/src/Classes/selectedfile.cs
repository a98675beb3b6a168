/*
 * Keeps one file name, length and start page as static strings for the whole process, so any
 * reader sees the last value written from anywhere; the values start null and are neither locked
 * nor checked.
 */
namespace seltenia.Classes
{
    class selectedfile
    {
        private static string File_name;
        private static string File_length;
        private static string file_startpage;

        public static string File_Name
        {
            get { return File_name; }
            set { File_name = value; }
        }

        public static string File_Length
        {
            get { return File_length; }
            set { File_length = value; }
        }
        public static string File_StartPage
        {
            get { return file_startpage; }
            set { file_startpage = value; }
        }
    }
}
