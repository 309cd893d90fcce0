/*
 * Empty common base for platform, category, template and template data items.
 */
namespace DevExpress.Projects.SyriVio {
    public class ModelItemBase {
    }
}
