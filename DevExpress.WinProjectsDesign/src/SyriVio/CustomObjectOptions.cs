/*
 * An options object with no members of its own, handed to the language and generation strategies.
 */
namespace DevExpress.Win.Projects.Design.SyriVio {
    public class CustomObjectOptions {
        public CustomObjectOptions() {
        }
    }
}
