/*
 * Wraps the LameEncoder native calls to turn 16-bit PCM into MP3 bytes, passing each encoded piece
 * to OnDataAvailable. The constructor opens an encoder stream and sizes one output buffer that
 * every call reuses. Callers feed PCM through ProcessWAVData, call Flush to drain the encoder,
 * then WriteHeader on the finished file, and Dispose to close the stream.
 */
using System;
using SoundBox2014.Properties;

namespace SoundBox2014
{
    internal sealed class Mp3Encoder : IDisposable
    {
        public delegate void OnDataAvailableEvent(byte[] buffer, uint len);

        private readonly byte[] _mp3Buffer;
        /// <summary>
        /// Encoder stream handle filled in by beInitStream; every later native call uses it.
        /// </summary>
        private readonly uint _streamHandle;
        /// <summary>
        /// Samples per input chunk as reported by beInitStream; ProcessWAVData uses it to cap the
        /// bytes sent in one call.
        /// </summary>
        private readonly uint _wavSampleCount;
        private readonly uint _lengthMp3Buffer;
        private uint _numBytesEncoded;

        public OnDataAvailableEvent OnDataAvailable { private get; set; }

        public Mp3Encoder(WaveFormat inputFormat, uint mp3BitRate)
        {
            // A nonzero result means the stream was not opened, and the result code is put into
            // the exception message.
            uint hResult = LameEncoder.beInitStream(CreateStandardBEConfig(inputFormat, mp3BitRate), ref _wavSampleCount, ref _lengthMp3Buffer, ref _streamHandle);

            if (hResult != 0)
                throw new SoundBoxException(string.Format(Resources.COULD_NOT_INIT_MP3, hResult));

            // One output buffer of the encoder-reported size is shared by every encode and flush,
            // so listeners must use its bytes before the next call overwrites them.
            _mp3Buffer = new byte[_lengthMp3Buffer];
        }


        public void WriteHeader(string file)
        {
            LameEncoder.beWriteVBRHeader(file);
        }

        /// <summary>
        /// Hands on the last samples the encoder still holds; called at the end of each recording.
        /// </summary>
        public void Flush()
        {
            LameEncoder.beDeinitStream(_streamHandle, _mp3Buffer, ref _numBytesEncoded);

            if (OnDataAvailable != null && _numBytesEncoded > 0)
                OnDataAvailable(_mp3Buffer, _numBytesEncoded);
        }

        private void CloseStream()
        {
            LameEncoder.beCloseStream(_streamHandle);
        }

        private BE_CONFIG CreateStandardBEConfig(WaveFormat wf, uint mp3BitRate)
        {
            BE_CONFIG bec = new BE_CONFIG(wf, mp3BitRate);
            bec.dwConfig = 256; 

            return bec;
        }

        public uint ProcessWAVData(byte[] wavData, int index, uint numBytes)
        {
            const int BYTES_PER_SAMPLE = 2;
            // For example, with a sample count of 1000 a chunk holds 2000 bytes, so 4500 bytes are
            // encoded as 2000, 2000 and 500, and the byte counts of those three calls are added
            // up.
            uint maxChunk = _wavSampleCount * BYTES_PER_SAMPLE;

            if (numBytes > maxChunk)
            {
                return ProcessWAVData(wavData, index, maxChunk) + 
                       ProcessWAVData(wavData, (int) (index + maxChunk), numBytes - maxChunk);
            }

            LameEncoder.EncodeChunk(_streamHandle, wavData, index, numBytes, _mp3Buffer, ref _numBytesEncoded);

            if (OnDataAvailable != null && _numBytesEncoded > 0)
                OnDataAvailable(_mp3Buffer, _numBytesEncoded);

            // The bytes produced by this call alone; the split path above adds up the results of
            // its parts.
            return _numBytesEncoded;
        }

        public void Dispose()
        {
            CloseStream();
        }
    }
}
