using Microsoft.Maui.Handlers;
using AndroidX.AppCompat.Widget;


namespace Melnolix
{
    public class CustomEntryHandler : EntryHandler
    {
        /// <summary>
        /// Hands on to the base, which wires the native text field's events to the Entry.
        /// </summary>
        protected override void ConnectHandler(AppCompatEditText nativeView)
        {
            base.ConnectHandler(nativeView);
        }
    }

}
