/*
 * Declares a two-level exception hierarchy in which each constructor only passes its message and
 * inner exception on to the base constructor.
 */
using System;

namespace SoundBox2014
{
    class SoundBoxException : Exception
    {
        public SoundBoxException() { }
        public SoundBoxException(string msg) : base(msg) { }
        public SoundBoxException(string msg, Exception innerException) : base(msg, innerException) { }



    }
    /// <summary>
    /// A catch block for SoundBoxException also catches this type, because it derives from it.
    /// </summary>
    class SongDataException : SoundBoxException
    {
        public SongDataException() { }
        public SongDataException(string msg) : base(msg) { }
        public SongDataException(string msg, Exception innerException) : base(msg, innerException) { }

    }
}
