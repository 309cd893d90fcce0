/*
 * Loads Item arrays: products by platform, templates by platform and product.
 */
namespace DevExpress.Win.Projects.Design.SyriVio {
    public interface IDataLoader {
        Item[] LoadTemplates(string platform, string product);
        Item[] LoadProducts(string platform);
    }
}
