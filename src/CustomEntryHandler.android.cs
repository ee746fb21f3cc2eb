using Microsoft.Maui.Handlers;
using AndroidX.AppCompat.Widget;


namespace Melnolix
{
    public class CustomEntryHandler : EntryHandler
    {
        /// <summary>
        /// Empty override without a base call, so none of the base connection setup for the native
        /// text field runs.
        /// </summary>
        protected override void ConnectHandler(AppCompatEditText nativeView)
        {
        }
    }

}
