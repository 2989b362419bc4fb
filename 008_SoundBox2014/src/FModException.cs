/*
 * Defines an exception type that carries a message and, optionally, the exception it wraps.
 */
using System;

namespace SoundBox2014
{
    public class FModException : Exception
    {
        public FModException(string msg) : base(msg) { }
        public FModException(string msg, Exception innerException) : base(msg, innerException) { }
    }
}
