namespace BellaTro.Dependencies
{
    /// <summary>
    /// Platform keyboard control, implemented by each platform project and taken from
    /// DependencyService.
    /// </summary>
    public interface IKeyboardDependency
    {
        void DismissKeyboard();
    }
}
