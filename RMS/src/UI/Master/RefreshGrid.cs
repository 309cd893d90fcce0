/*
 * Declares five delegate types for callbacks, none returning a value.
 */
namespace RMS.UI.Master
{
    public delegate void RefreshGrid();
    public delegate void RefreshGriddnld();
    public delegate void RefreshGridimport();
    public delegate void RefreshGridrpf();
    /// <summary>
    /// The only delegate here with parameters: a bool and an untyped object.
    /// </summary>
    public delegate void EnbDnbBtn(bool b, object o);
}
