/*
 * Styles the native EditText behind an UnderlinedTextEntry. BorderColor becomes the underline's
 * background tint, and PaddingLeft and PaddingRight become its horizontal padding. Both settings
 * are applied once when an element is attached and a native control exists. After that, each is
 * reapplied only when its own properties change.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Support.V4.View;
using BellaTro.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AEditText = Android.Widget.EditText;

[assembly: ExportRenderer(typeof(BellaTro.CustomRenderers.UnderlinedTextEntry), typeof(BellaTro.Droid.CustomRenderers.UnderlinedTextEntryRenderer))]
namespace BellaTro.Droid.CustomRenderers
{
	public class UnderlinedTextEntryRenderer : EntryRenderer
	{

        public UnderlinedTextEntryRenderer(Context context) : base(context)
        {
            
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // The native control may not exist yet, and both update helpers write to it.
            if (Control != null)
            {
                // A hard cast, so a plain Entry throws here; the null check covers an element
                // being detached.
                var view = (UnderlinedTextEntry)(this.Element);
                if (view != null)
                {
                    UpdateBorder(view);
                    UpdatePadding(view);
                }
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            var view = (UnderlinedTextEntry)Element;
            // A BorderWidth change also re-runs UpdateBorder.
            if (e.PropertyName.Equals(nameof(UnderlinedTextEntry.BorderColor)) || e.PropertyName.Equals(nameof(UnderlinedTextEntry.BorderWidth)))
            {
                UpdateBorder(view);
            }
            else if (e.PropertyName.Equals("PaddingLeft") || e.PropertyName.Equals("PaddingRight"))
            {
                UpdatePadding(view);
            }
        }

        private void UpdateBorder(UnderlinedTextEntry view)
        {
            // A single-colour state list tints the underline identically in every state, focused
            // or not.
            var viewColor = Android.Content.Res.ColorStateList.ValueOf(view.BorderColor.ToAndroid());
            // ViewCompat applies the tint through the support library rather than a direct
            // platform call.
            ViewCompat.SetBackgroundTintList(Control, viewColor);
        }

        private void UpdatePadding(UnderlinedTextEntry view)
        {
            // The values are passed as raw pixels with no density conversion, so a padding of 10
            // becomes 10 px. Top and bottom keep the control's current padding.
            Control.SetPadding(Convert.ToInt32(view.PaddingLeft), Control.PaddingTop, Convert.ToInt32(view.PaddingRight), Control.PaddingBottom);
        }

    }
}
