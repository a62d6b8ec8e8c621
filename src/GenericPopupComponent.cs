/*
 * Holds the title, message, button texts, originating menu and confirm and cancel callbacks for a
 * generic popup, with no logic.
 */
using System;
using Entitas;
using Entitas.CodeGenerator;

[Ui, SingleEntity]
public class GenericPopupComponent : IComponent {

    public string title;
    public string message;
    public string confirmText;
    public string cancelText;
    public MenuSystem.MenuType currentMenu;
    public Action OnConfirmClicked;
    public Action OnCancelClicked;

    public GenericPopupComponent() { }
}
