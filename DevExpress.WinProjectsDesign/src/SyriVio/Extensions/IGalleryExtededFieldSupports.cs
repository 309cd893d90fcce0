namespace DevExpress.SyriVio.Extensions {
    /// <summary>
    /// An extension that asks for a second name next to the item name.
    /// </summary>
    public interface IGalleryExtededFieldSupports {
        string PrimaryFieldLabel { get; }
        string SecondaryFieldLabel { get; }
        string DefaultPrimaryItemName { get; }
        string DefaultSecondaryItemName { get; }
        string GetSecondaryFieldTextOnPrimaryFieldChanged(string primaryText);
    }
}
