/*
 * Names four symmetric cipher choices a caller selects by value.
 */
namespace SoundBox.Core
{
    public enum EncryptionType
    {
        DES,
        RC2,
        Rijndael,
        TripleDES
    }
}
