using Android.Content;
using Android.OS;
using Android.Preferences;
using FleetView.Core.Api;

namespace FleetView.Droid
{
    /// <summary>
    /// Shows the settings of Resources/xml/prefs.xml and hands each change on to where it is used.
    /// </summary>
    public class SettingsFragment : PreferenceFragment, ISharedPreferencesOnSharedPreferenceChangeListener
    {
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Activity.Title = GetString(Resource.String.settings_title);
            // ApiConfiguration and FleetViewApplication read the settings from this file.
            PreferenceManager.SharedPreferencesName = "com.pelrenia.cas.fleetview.preferences";
            AddPreferencesFromResource(Resource.Xml.prefs);
        }

        public override void OnResume()
        {
            base.OnResume();
            PreferenceManager.SharedPreferences.RegisterOnSharedPreferenceChangeListener(this);
        }

        public override void OnPause()
        {
            PreferenceManager.SharedPreferences.UnregisterOnSharedPreferenceChangeListener(this);
            base.OnPause();
        }

        public void OnSharedPreferenceChanged(ISharedPreferences sharedPreferences, string key)
        {
            switch (key)
            {
                case "Username":
                    CommunicationClient.Username = sharedPreferences.GetString(key, string.Empty);
                    // The next refresh loads the info of the account now logged in.
                    ((FleetViewApplication)Activity.Application).CommunicationClient.UserInfo = null;
                    break;
                case "Password":
                    CommunicationClient.Password = sharedPreferences.GetString(key, string.Empty);
                    ((FleetViewApplication)Activity.Application).CommunicationClient.UserInfo = null;
                    break;
                case "logErrors":
                    // Reporting can only be switched where App Center was started.
                    if (ApplicationLog.AppCenterInitialized)
                    {
                        ApplicationLog.SetAppCenterState(sharedPreferences.GetBoolean(key, true));
                    }
                    break;
            }
        }
    }
}
