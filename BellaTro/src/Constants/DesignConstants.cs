using Xamarin.Forms;

namespace BellaTro.Constants
{
    /// <summary>
    /// The app's colours, named by where the pages use them.
    /// </summary>
    public static class DesignConstants
    {
        public static readonly Color Color_ESI_Dark_Background = Color.FromHex("#1C1C1C");
        public static readonly Color Color_ESI_Light_Background = Color.FromHex("#F2F2F2");
        public static readonly Color Color_ESI_Navigation = Color.FromHex("#B71C1C");
        public static readonly Color Color_ESI_Tabs = Color.FromHex("#FFCDD2");
        public static readonly Color Color_ESI_Profile_Photo_Button_Text = Color.FromHex("#B71C1C");
    }
}
