/*
 * Numeric codes for COM property-storage calls on internet shortcuts: how a property is
 * identified, and the IDs of the shortcut property set.
 */
namespace SoundBox2014.InternetShortcut
{
    /// <summary>
    /// These values go straight into native structures, so each must keep its number.
    /// </summary>
    public enum PropertySpecKind : uint
    {
        Lpwstr = 0,
        PropId = 1
    }

    public enum IntshcutPropId : uint
    {
        PID_IS_URL = 2,
        PID_IS_NAME = 4,
        PID_IS_WORKINGDIR = 5,
        PID_IS_HOTKEY = 6,
        PID_IS_SHOWCMD = 7,

        PID_IS_ICONINDEX = 8,
        PID_IS_ICONFILE = 9,
        PID_IS_WHATSNEW = 10,
        PID_IS_AUTHOR = 11,
        PID_IS_DESCRIPTION = 12,
        PID_IS_COMMENT = 13,
        PID_IS_ROAMED = 15
    }
}
