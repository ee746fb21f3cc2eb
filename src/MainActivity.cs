/*
 * Android launcher activity that hosts the MAUI app under the splash theme; it handles the listed
 * configuration changes itself instead of being recreated, and leaves creation to the MAUI base.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Melnolix
{
    [Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
    public class MainActivity : MauiAppCompatActivity
    {
        public override void OnCreate(Bundle? savedInstanceState, PersistableBundle? persistentState)
        {
            base.OnCreate(savedInstanceState, persistentState);
        }
    }
}
