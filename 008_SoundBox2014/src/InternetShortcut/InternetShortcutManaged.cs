/*
 * Reads an Internet shortcut file through a native COM object. The constructor loads the file,
 * keeps the object's URL interface and opens its property set read-only. Url reads through the URL
 * interface. The other properties each read one property by ID from the property set, through
 * either a string or an integer view of the same storage. A failed load or cast surfaces as an
 * exception from the constructor.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

namespace SoundBox2014.InternetShortcut
{
    public class InternetShortcutManaged
    {
        private readonly IUniformResourceLocatorW m_uniformResourceLocator;
        private readonly IPropertyStorage m_propertyStorage;
        /// <summary>
        /// The same object as m_propertyStorage under a second interface, whose ReadMultiple fills
        /// PropertyVariantInt results for integer properties.
        /// </summary>
        private readonly IPropertyStorageInt m_propertyStorageInt;

        /// <summary>
        /// Format identifier of the property set opened in the constructor; it is passed by ref to
        /// Open.
        /// </summary>
        private static Guid s_fmtidIntshcut = new Guid(
            0x000214A0, 0x0000, 0x0000, 0xC0, 0x00, 0x00, 0x00,
            0x00, 0x00, 0x00, 0x46);

        /// <summary>
        /// Load uses mode 0 and the property set is opened with STGM_READ, so the object is only
        /// read. Casting obj to each COM interface queries the object for it and throws
        /// InvalidCastException if it is not supported.
        /// </summary>
        public InternetShortcutManaged(String path)
        {
            var obj = new InternetShortcutNative();
            ((IPersistFile)obj).Load(path, 0);
            m_uniformResourceLocator = (IUniformResourceLocatorW) obj;
            ((IPropertySetStorage)obj).Open(ref s_fmtidIntshcut, Constants.STGM_READ, out m_propertyStorage);
            m_propertyStorageInt = (IPropertyStorageInt)m_propertyStorage;
        }

        /// <summary>
        /// Returns null when the shortcut has no URL. A string that Uri cannot parse as an absolute
        /// URI makes new Uri throw UriFormatException.
        /// </summary>
        public Uri Url
        {
            get
            {
                StringBuilder builder;
                m_uniformResourceLocator.GetUrl(out builder);
                if (builder == null || String.IsNullOrEmpty(builder.ToString()))
                {
                    return null;
                }
                return new Uri(builder.ToString());
            }
        }

        public string IconFile
        {
            get { return ReadStringProperty(IntshcutPropId.PID_IS_ICONFILE); }
        }

        public int IconIndex
        {
            get { return ReadIntProperty(IntshcutPropId.PID_IS_ICONINDEX); }
        }

        public string Name
        {
            get { return ReadStringProperty(IntshcutPropId.PID_IS_NAME); }
        }

        public string WorkingDirectory
        {
            get { return ReadStringProperty(IntshcutPropId.PID_IS_WORKINGDIR); }
        }

        public String Description
        {
            get { return ReadStringProperty(IntshcutPropId.PID_IS_DESCRIPTION); }
        }

        public String Comment
        {
            get { return ReadStringProperty(IntshcutPropId.PID_IS_COMMENT); }
        }

        /// <summary>
        /// Asks the storage for a single property by ID and returns the pwszVal field of the one
        /// result slot.
        /// </summary>
        private string ReadStringProperty(IntshcutPropId id)
        {
            var result = new PropertyVariantString[1];
            m_propertyStorage.ReadMultiple(1,
                                         new[] {
                                                   new PropertySpec {
                                                                        kind =
                                                                            PropertySpecKind.
                                                                            PropId,
                                                                        data =
                                                                            new PropertySpecData
                                                                            {
                                                                                propertyId = id
                                                                            }
                                                                    }
                                               }, result);
            return result[0].pwszVal;
        }

        /// <summary>
        /// Same single-property read as ReadStringProperty, but through the integer view, returning
        /// lVal.
        /// </summary>
        private int ReadIntProperty(IntshcutPropId id)
        {
            var result = new PropertyVariantInt[1];
            m_propertyStorageInt.ReadMultiple(1,
                                              new[] {
                                                        new PropertySpec() {
                                                                              kind =
                                                                                  PropertySpecKind
                                                                                      .PropId,
                                                                              data =
                                                                                  new PropertySpecData
                                                                                  {
                                                                                      propertyId
                                                                                          =
                                                                                          id
                                                                                  }
                                                                          }
                                                    }, result);
            return result[0].lVal;
        }
    }
}
