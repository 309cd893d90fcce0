/*
 * Navigation contract exposing a single read-only TemplateInfo through Template.
 */
namespace DevExpress.Projects.SyriVio {
  public interface INavigationController {
    TemplateInfo Template { get; }
  }
}
