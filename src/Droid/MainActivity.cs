/*
 * Hosts the app's portrait screen: a toolbar and a navigation drawer whose menu items each swap
 * one fragment into the content frame. OnCreate builds the drawer, marks the map item as checked
 * and shows the map fragment, so _selectedMenuItemId and the visible fragment start out in
 * agreement; later selections update both together. It then flags the application's shared
 * communication client as running on Android and starts the UDP-sending service, first asking for
 * background location access where the platform needs it. Errors in navigation, fragment swaps and
 * service start are reported to ApplicationLog instead of being thrown.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using System;

namespace FleetView.Droid
{
    [Activity(MainLauncher = true, Theme = "@style/AppTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : AppCompatActivity
    {
        /// <summary>
        /// Kept so the drawer can be closed after each menu selection.
        /// </summary>
        private DrawerLayout _drawerLayout;
        /// <summary>
        /// Id of the menu item whose fragment is showing; checked on each selection so the current
        /// screen is not reloaded.
        /// </summary>
        private int _selectedMenuItemId;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_main);

            Android.Support.V7.Widget.Toolbar toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);

            // Keeps the display on while this activity is in front.
            Window.AddFlags(Android.Views.WindowManagerFlags.KeepScreenOn);

            _drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);

            // Links the toolbar's navigation button to opening and closing the drawer; the two
            // strings describe those actions.
            var toggle = new ActionBarDrawerToggle(
                this,
                _drawerLayout,
                toolbar,
                Resource.String.open_navigation_drawer,
                Resource.String.close_navigation_drawer);

            _drawerLayout.AddDrawerListener(toggle);

            // Brings the toolbar indicator in line with the drawer's current open or closed state.
            toggle.SyncState();

            // Must match the fragment that ReplaceFragment shows below, or tapping the map item
            // would rebuild the map.
            _selectedMenuItemId = Resource.Id.menu_item_navigation_drawer_item_map;

            NavigationView navigationView = FindViewById<NavigationView>(Resource.Id.nav_view);

            navigationView.NavigationItemSelected += NavigationView_NavigationItemSelected;

            navigationView.SetCheckedItem(_selectedMenuItemId);

            ReplaceFragment(new MapFragment());

            // The Application object is cast to FleetViewApplication; the Android flag is set on
            // its client before the service is started.
            var app = (FleetViewApplication)Application;
            app.CommunicationClient.UsingAndroid = true;
            StartUdpService();
        }

        private void NavigationView_NavigationItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs e)
        {
            try
            {
                // Tapping the item already shown only closes the drawer and leaves the fragment in
                // place.
                if (_selectedMenuItemId == e.MenuItem.ItemId)
                {
                    _drawerLayout.CloseDrawers();
                    return;
                }

                // Recorded before the switch, so an id not listed there still counts as selected
                // while the map is shown.
                _selectedMenuItemId = e.MenuItem.ItemId;

                Fragment targetFragment;

                switch (e.MenuItem.ItemId)
                {
                    case Resource.Id.menu_item_navigation_drawer_item_map:
                        {
                            targetFragment = new MapFragment();
                            break;
                        }
                    case Resource.Id.menu_item_navigation_drawer_item_meeting_points:
                        {
                            targetFragment = new WorkGroupsFragment();
                            break;
                        }
                    case Resource.Id.menu_item_navigation_drawer_item_settings:
                        {
                            targetFragment = new SettingsFragment();
                            break;
                        }
                    case Resource.Id.menu_item_navigation_drawer_item_imprint:
                        {
                            targetFragment = new ImprintFragment();
                            break;
                        }
                    case Resource.Id.menu_item_navigation_drawer_item_terms_of_use:
                        {
                            targetFragment = new TermsOfUseFragment();
                            break;
                        }
                    case Resource.Id.menu_item_navigation_drawer_item_data_privacy:
                        {
                            targetFragment = new DataPrivacyFragment();
                            break;
                        }
                    case Resource.Id.menu_item_navigation_drawer_item_third_party_licence:
                        {
                            targetFragment = new ThirdPartyLicenceFragment();
                            break;
                        }
                    // Any id not listed above falls back to the map fragment.
                    default:
                        targetFragment = new MapFragment();
                        break;
                }

                ReplaceFragment(targetFragment);

                _drawerLayout.CloseDrawers();
            }
            catch (Exception ex)
            {
                // Exceptions are reported here and do not leave the event handler.
                ApplicationLog.Report(ex);
            }
        }

        /// <summary>
        /// On API 29 and later, asks for background location when it has not been granted, then
        /// starts SendUDPService.
        /// </summary>
        private void StartUdpService()
        {
            try
            {
                // The dialog is non-blocking, so the service below starts whether or not access is
                // granted. Background location is a permission of its own only from API 29 on.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Q &&
                    ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.AccessBackgroundLocation) !=
                    Permission.Granted)
                {
                    // Setup a dialog to encourage user to provide background location service access
                    Android.App.AlertDialog.Builder dialog = new Android.App.AlertDialog.Builder(this);
                    Android.App.AlertDialog alert = dialog.Create();
                    alert.SetMessage(GetString(Resource.String.permissions_background_service_info));
                    alert.SetButton(GetString(Android.Resource.String.Ok), (c, ev) =>
                    {
                        // Requests only background location; the handler then dismisses and frees
                        // the dialog and its builder.
                        RequestPermissions(new []{Android.Manifest.Permission.AccessBackgroundLocation}, 1);
                        alert.Dismiss();
                        alert.Dispose();
                        dialog.Dispose();
                    });
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.Q)
                        alert.SetButton2(GetString(Android.Resource.String.Cancel), (c, ev) =>
                        {
                            alert.Dismiss();
                            alert.Dispose();
                            dialog.Dispose();
                        });

                    alert.Show();
                }

                // From API 26 on, the service is started as a foreground service; earlier versions
                // use a plain StartService.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    StartForegroundService(new Android.Content.Intent(this, typeof(SendUDPService)));
                }
                else
                {
                    StartService(new Android.Content.Intent(this, typeof(SendUDPService)));
                }
            }
            catch (Exception ex)
            {
                ApplicationLog.Report(ex);
            }
        }

        /// <summary>
        /// Swaps the given fragment into content_frame. A null fragment does nothing, and any
        /// failure is reported and shown to the user as a short error toast.
        /// </summary>
        private void ReplaceFragment(Fragment fragment)
        {
            try
            {
                if (fragment == null)
                {
                    return;
                }

                if (FragmentManager == null)
                {
                    throw new ArgumentException("Fragment manager cannot be null", "Fragment manager");
                }

                // Commit schedules the replacement, and the fragment manager carries it out later,
                // not at once.
                FragmentManager.BeginTransaction().Replace(Resource.Id.content_frame, fragment).Commit();
            }
            catch (Exception ex)
            {
                ApplicationLog.Report(ex);

                Android.Widget.Toast.MakeText(this, GetString(Resource.String.text_error_message), Android.Widget.ToastLength.Short).Show();
            }
        }
    }
}
