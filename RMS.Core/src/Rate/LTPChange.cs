/*
 * Declares sixteen handler delegates, each named for a segment and an LTP or VAR change. Every one
 * takes an object sender and its own event-argument type, so a subscriber binds to one segment's
 * event and receives that segment's arguments.
 */
namespace RMS.Rate
{
    /// <summary>
    /// Because sender is typed as object, a handler must cast it before using any member of the
    /// raising type.
    /// </summary>
    public delegate void NSEEQLTPChangeEventHandler(object sender, NSEEQLTPChangeEventArgs e);

    public delegate void BSEEQLTPChangeEventHandler(object sender, BSEEQLTPChangeEventArgs e);

    /// <summary>
    /// The VAR handlers have the same shape but are distinct delegate types, so an instance of one
    /// cannot be assigned where another is expected.
    /// </summary>
    public delegate void NSEEQVARChangeEventHandler(object sender, NSEEQVARChangeEventArgs e);

    public delegate void BSEEQVARChangeEventHandler(object sender, BSEEQVARChangeEventArgs e);

    public delegate void NCDEXLTPChangeEventHandler(object sender, NCDEXLTPChangeEventArgs e);

    public delegate void MCXLTPChangeEventHandler(object sender, MCXLTPChangeEventArgs e);

    public delegate void NSECDLTPChangeEventHandler(object sender, NSECDLTPChangeEventArgs e);

    public delegate void BSECDLTPChangeEventHandler(object sender, BSECDLTPChangeEventArgs e);

    public delegate void MCXCDLTPChangeEventHandler(object sender, MCXCDLTPChangeEventArgs e);

    public delegate void MCXEQLTPChangeEventHandler(object sender, MCXEQLTPChangeEventArgs e);

    public delegate void NSECOMLTPChangeEventHandler(object sender, NSECOMLTPChangeEventArgs e);

    public delegate void BSECOMLTPChangeEventHandler(object sender, BSECOMLTPChangeEventArgs e);

    public delegate void MCXFOLTPChangeEventHandler(object sender, MCXFOLTPChangeEventArgs e);

    public delegate void NSEFOLTPChangeEventHandler(object sender, NSEFOLTPChangeEventArgs e);

    public delegate void BSEFOLTPChangeEventHandler(object sender, BSEFOLTPChangeEventArgs e);

    public delegate void DGCXLTPChangeEventHandler(object sender, DGCXLTPChangeEventArgs e);

}
