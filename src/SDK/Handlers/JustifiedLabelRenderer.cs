/*
 * Android compatibility renderer for Label that switches the native text view to inter-word
 * justification once an element is attached.
 */
using Android.Content;
using Android.Util;
using Android.Widget;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Platform;
using Android.Text;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Hosting;
using Debug = System.Diagnostics.Debug;

#nullable enable annotations
//ANDROID

namespace Melnolix.Sdk.Handlers
{
    public class JustifiedLabelRenderer : LabelRenderer
    {
        public JustifiedLabelRenderer(Android.App.Application context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Microsoft.Maui.Controls.Label> e)
        {
            base.OnElementChanged(e);

            // Control is the native text view; this check skips the change when no native view or
            // no new element exists, as when the element is detached.
            if (Control != null && e.NewElement != null)
            {
                Control.JustificationMode = Android.Text.JustificationMode.InterWord; // Ativa o alinhamento justificado
            }
        }
    }
}
