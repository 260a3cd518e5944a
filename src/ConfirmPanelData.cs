/*
 * Holds a confirm panel's texts, icon names and button callbacks in public fields that the
 * constructor sets in declaration order; Program prints title and detail and calls confirmAction
 * itself.
 */
using System;

namespace SydaTia.Game
{
    /// <summary>
    /// What a confirm panel shows, and the actions its buttons run.
    /// </summary>
    public class ConfirmPanelData
    {
        public string titleIcon;
        public string iconName;
        public string title;
        public string detail;
        public string confirmText;
        public Action confirmAction;
        public Action cancelAction;

        public ConfirmPanelData(string titleIcon, string iconName, string title, string detail, string confirmText, Action confirmAction, Action cancelAction)
        {
            this.titleIcon = titleIcon;
            this.iconName = iconName;
            this.title = title;
            this.detail = detail;
            this.confirmText = confirmText;
            this.confirmAction = confirmAction;
            this.cancelAction = cancelAction;
        }
    }
}
