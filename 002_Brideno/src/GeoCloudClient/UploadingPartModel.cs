/*
 * Describes one piece of an upload: the FileId it belongs to, the Data bytes, a long Position,
 * FirstPart and LastPart flags and a CloudIntervalInfoModel. Every setter assigns directly, so
 * nothing here checks that pieces with the same FileId are in order or agree with one another.
 */
#region Using directives

using System;

#endregion

namespace Brideno.GeoCloudClient
{
    public class UploadingPartModel
    {
        private Guid _fileId;
        private byte[] _data;
        /// <summary>
        /// Being a long, Position can go past the range of int, beyond about 2 GB.
        /// </summary>
        private long _position;
        private bool _lastPart;
        private bool _firstPart;
        private CloudIntervalInfoModel _info;

        public Guid FileId
        {
            get { return _fileId; }
            set
            {
                _fileId = value;
                
            }
        }

        public byte[] Data
        {
            get { return _data; }
            set
            {
                _data = value;
               
            }
        }

        public long Position
        {
            get { return _position; }
            set
            {
                _position = value;
              
            }
        }

        /// <summary>
        /// Nothing stops LastPart and FirstPart from both being true, as for a file sent in one
        /// piece, or from both being false.
        /// </summary>
        public bool LastPart
        {
            get { return _lastPart; }
            set
            {
                _lastPart = value;
                
            }
        }

        public bool FirstPart
        {
            get { return _firstPart; }
            set
            {
                _firstPart = value;
                
            }
        }

        public CloudIntervalInfoModel Info
        {
            get { return _info; }
            set
            {
                _info = value;
                
            }
        }
    }
}
