namespace MenuSystem
{
    /// <summary>
    /// What a menu may ask of the manager that presents it.
    /// </summary>
    public interface IMenuManager
    {
        Menu rootMenu { get; }
        Menu activeMenu { get; }

        void Pop();
        Menu PresentMenu(MenuType type);
    }
}
