/*
 * Declares the COM interface and structures needed to open a property set and read integer or
 * string properties from it.
 */
using System;
using System.Runtime.InteropServices;

namespace SoundBox2014.InternetShortcut
{
    internal static class Constants
    {
        public const int STGM_READ = 0;
    }

    [ComImport]
    [Guid("0000013A-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPropertySetStorage
    {
        /// <summary>
        /// Fills the first method slot of the COM interface so that Open lands at the right vtable
        /// position, so the methods must stay in this order.
        /// </summary>
        void Placeholder();

        void Open([In, MarshalAs(UnmanagedType.Struct)] ref Guid rfmtid, uint grfMode, out IPropertyStorage propertyStorage);
    }

    public struct PropertySpec
    {
        public PropertySpecKind kind;
        public PropertySpecData data;
    }

    /// <summary>
    /// Explicit layout overlays the ID and the name pointer at offset 0, like a C union, and kind
    /// says which of the two is valid.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct PropertySpecData
    {
        [FieldOffset(0)]
        public IntshcutPropId propertyId;

        [FieldOffset(0)]
        public IntPtr name;
    }

    /// <summary>
    /// This is the variant header, where vt gives the value's type and the reserved words make the
    /// value start after 8 bytes.
    /// </summary>
    public struct PropertyVariantCommon
    {
        public ushort vt;
        public ushort wReserved1;
        public ushort wReserved2;
        public ushort wReserved3;
    }

    public struct PropertyVariantInt
    {
        public PropertyVariantCommon propertyVariantCommon;
        public int lVal;
    }

    public struct PropertyVariantString
    {
        public PropertyVariantCommon propertyVariantCommon;

        [MarshalAs(UnmanagedType.LPWStr)]
        public string pwszVal;
    }
}
