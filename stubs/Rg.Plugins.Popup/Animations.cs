// Stand-in for Rg.Plugins.Popup's animation types: the settings the app gives a popup's animation.
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Interfaces.Animations;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Interfaces.Animations
{
    /// <summary>
    /// Empty here, unlike Rg.Plugins.Popup, whose animations also prepare, play and dispose a
    /// popup's appearance.
    /// </summary>
    public interface IPopupAnimation { }
}

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions { Default, Center, Left, Right, Top, Bottom }
}

namespace Rg.Plugins.Popup.Animations
{
    public class ScaleAnimation : IPopupAnimation
    {
        public bool HasBackgroundAnimation { get; set; }
        public uint DurationIn { get; set; }
        public uint DurationOut { get; set; }
        public Easing EasingIn { get; set; }
        public Easing EasingOut { get; set; }
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; }
        public double ScaleOut { get; set; }
    }
}
