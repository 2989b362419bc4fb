/*
 * Exception carrying the localised message that a file name contains escape codes.
 */
using SoundBox2014.Properties;

namespace SoundBox2014;

internal class FileNameEscapeCodesException : SoundBoxException
{
    public FileNameEscapeCodesException()
        : base(Resources.FILE_CONTAINS_ESCAPE_CODES)
    {
    }
}
