/*
 * Adds four bindable properties to a Xamarin.Forms Entry: border width, border color, left padding
 * and right padding. Each has a static BindableProperty that holds the value and a CLR property
 * that wraps GetValue and SetValue. Defaults are a width of 1.0, white, and zero padding on both
 * sides. Every setter returns early on an unchanged value, and otherwise stores the value and
 * raises OnPropertyChanged with the property's CLR name.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace BellaTro.CustomRenderers
{
    [DesignTimeVisible(true)]
    public class UnderlinedTextEntry : Entry
    {
        /// <summary>
        /// The getters unbox with a (float) cast, so the stored value has to be a float. That
        /// matches the 1.0f default and the typeof(float) declaration.
        /// </summary>
        public static readonly BindableProperty PropertyBorderWidth = BindableProperty.Create("BorderWidth", typeof(float), typeof(Entry), 1.0f);
        public static readonly BindableProperty PropertyBorderColor = BindableProperty.Create("BorderColor", typeof(Color), typeof(Entry), Color.White);
        public static readonly BindableProperty PropertyPaddingLeft = BindableProperty.Create("PaddingLeft", typeof(float), typeof(Entry), 0.0f);
        public static readonly BindableProperty PropertyPaddingRight = BindableProperty.Create("PaddingRight", typeof(float), typeof(Entry), 0.0f);

        public float BorderWidth
        {
            get { return (float)GetValue(PropertyBorderWidth); }
            set
            {
                // The exact float comparison makes assigning 1.0 twice a no-op, so the second
                // assignment raises no change notification.
                if (BorderWidth == value) return;
                SetValue(PropertyBorderWidth, value);
                OnPropertyChanged("BorderWidth");
            }
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(PropertyBorderColor); }
            set
            {
                if (BorderColor == value) return;
                SetValue(PropertyBorderColor, value);
                OnPropertyChanged("BorderColor");
            }
        }

        public float PaddingLeft
        {
            get { return (float)GetValue(PropertyPaddingLeft); }
            set
            {
                if (PaddingLeft == value) return;
                SetValue(PropertyPaddingLeft, value);
                OnPropertyChanged("PaddingLeft");
            }
        }

        public float PaddingRight
        {
            get { return (float)GetValue(PropertyPaddingRight); }
            set
            {
                if (PaddingRight == value) return;
                SetValue(PropertyPaddingRight, value);
                OnPropertyChanged("PaddingRight");
            }
        }
    }
}
