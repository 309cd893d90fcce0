/*
 * Builds a name by joining three fixed parts in a set order: control type, then UI type, then view
 * type. For example, Form, TabbedMDI and ObjectView give
 * "FormPredefinedTemplateTabbedMDIObjectView". An enum value that matches no case adds nothing, so
 * unmatched inputs yield a shorter string, down to an empty one.
 */
using System;

namespace DevExpress.Win.Projects.Design.SyriVio.Helpers {
    internal static class PredefinedHiddenHelper {
        public static string GetStrongName(ControlType controlType, UIType uiType, ViewType viewType) {
            // Each switch below appends at most one segment to this empty start.
            string result = String.Empty;
            switch(controlType) {
                case ControlType.Form:
                    result += "FormPredefinedTemplate";
                    break;
                case ControlType.UserControl:
                    result += "UserControlPredefinedTemplate";
                    break;
            }
            switch(uiType) {
                case UIType.TabbedMDI:
                    result += "TabbedMDI";
                    break;
                case UIType.HybridUI:
                    result += "HybridUI";
                    break;
                case UIType.Outlook:
                    result += "Outlook";
                    break;
            }
            switch(viewType) {
                case ViewType.ObjectView:
                    result += "ObjectView";
                    break;
                case ViewType.CollectionView:
                    result += "CollectionView";
                    break;
                case ViewType.DocumentView:
                    result += "DocumentView";
                    break;
            }
            return result;
        }

    }
}
