/*
 * Carries a single boolean, Complited, which the setter stores unchanged; the class has no other
 * state.
 */
#region Using directives


#endregion

namespace Brideno.GeoCloudClient
{
    public class UploadingPartAnswerModel
    {
        private bool _complited;

        public bool Complited
        {
            get { return _complited; }
            set
            {
                _complited = value;
               
            }
        }
    }
}
