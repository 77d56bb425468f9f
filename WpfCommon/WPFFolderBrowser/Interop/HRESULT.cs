/*
 * Lists a few HRESULT codes on a long base type, so codes above the int range can be written as
 * positive literals.
 */
namespace WpfCommon.WPFFolderBrowser.Interop
{
    /// <summary>
    /// Represents common HRESULT values.
    /// </summary>
    internal enum HRESULT : long
    {
        S_FALSE = 0x0001,
        S_OK = 0x0000,
        E_INVALIDARG = 0x80070057,
        E_OUTOFMEMORY = 0x8007000E
    }
}
