/*
 * Lists navigation bar styles: normal, transparent, custom and invalid.
 */
namespace BellaTro.Views.Navigation
{
    public enum CustomNavigationBarTypes
    {
        Normal,
        Transparent,
        Custom,
        Invalid
    }
}
