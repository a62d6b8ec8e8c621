// Generated-style component members of the Ui pool (what the Entitas code generator would emit), only those the scripts use.
namespace Entitas {
    public partial class Entity {
        /// <summary>
        /// Casts whatever GetComponent returns for the GenericPopup index to GenericPopupComponent.
        /// </summary>
        public GenericPopupComponent genericPopup { get { return (GenericPopupComponent)GetComponent(UiComponentIds.GenericPopup); } }

        /// <summary>
        /// A fresh component is built on every call, so a popup component already handed out is
        /// never changed in place.
        /// </summary>
        public Entity ReplaceGenericPopup(string newTitle, string newMessage, string newConfirmText, string newCancelText, MenuSystem.MenuType newCurrentMenu, System.Action newOnConfirmClicked = null, System.Action newOnCancelClicked = null) {
            var component = new GenericPopupComponent();
            component.title = newTitle;
            component.message = newMessage;
            component.confirmText = newConfirmText;
            component.cancelText = newCancelText;
            component.currentMenu = newCurrentMenu;
            // Both callbacks default to null, so a popup may have neither a confirm nor a cancel
            // action.
            component.OnConfirmClicked = newOnConfirmClicked;
            component.OnCancelClicked = newOnCancelClicked;
            return ReplaceComponent(UiComponentIds.GenericPopup, component);
        }
    }
}
