using System.Runtime.InteropServices;
using System.Text;

namespace SoundBox2014.InternetShortcut
{
    /// <summary>
    /// The shell's Internet Shortcut object (CLSID_InternetShortcut); it loads a .url file through
    /// IPersistFile. Windows only.
    /// </summary>
    [ComImport]
    [Guid("FBF23B40-E3F0-101B-8488-00AA003E56F8")]
    internal class InternetShortcutNative
    {
    }

    /// <summary>
    /// The shortcut's URL. The members keep the COM interface's order.
    /// </summary>
    [ComImport]
    [Guid("CABB0DA0-DA57-11CF-9974-0020AFD79762")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IUniformResourceLocatorW
    {
        void SetUrl([MarshalAs(UnmanagedType.LPWStr)] string url, uint inFlags);

        void GetUrl([MarshalAs(UnmanagedType.LPWStr)] out StringBuilder url);
    }

    /// <summary>
    /// The property storage opened through IPropertySetStorage; only its first method,
    /// ReadMultiple, is declared.
    /// </summary>
    [ComImport]
    [Guid("00000138-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPropertyStorage
    {
        void ReadMultiple(uint count,
                          [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] PropertySpec[] specs,
                          [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] PropertyVariantString[] values);
    }

    /// <summary>
    /// The same COM interface as IPropertyStorage, with ReadMultiple typed for integer values.
    /// </summary>
    [ComImport]
    [Guid("00000138-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPropertyStorageInt
    {
        void ReadMultiple(uint count,
                          [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] PropertySpec[] specs,
                          [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] PropertyVariantInt[] values);
    }
}
