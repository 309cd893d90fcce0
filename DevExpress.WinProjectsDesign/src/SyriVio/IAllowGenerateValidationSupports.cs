/*
 * Exposes a read-only AllowGenerate flag, as ITopWindow also does.
 */
namespace DevExpress.Win.Projects.Design.SyriVio {
    public interface IAllowGenerateValidationSupports {
        bool AllowGenerate { get; }
    }
}
