/*
 * Android application object that builds the MAUI app by handing off to MauiProgram.CreateMauiApp.
 */
using Android.App;
using Android.Runtime;

namespace Melnolix;

[Application]
public class MainApplication : MauiApplication
{
	public MainApplication(IntPtr handle, JniHandleOwnership ownership)
		: base(handle, ownership)
	{
  }

    protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
}
