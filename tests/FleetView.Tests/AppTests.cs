/*
 * Drives FleetView on the in-process Device by sending it text commands, and asserts on the screen
 * text each command returns. Start stops the refresh timer of any app started before, then builds
 * a new Device in a folder under Home, so each test opens the app anew. LogInAndFollow chains a
 * whole session: the first dialog, the settings, the working-group selection, and the return to
 * the map. Dispose stops the timer of the last app before the base class's disposal runs.
 */
using System.IO;
using Android;
using FleetView.Droid;
using Xunit;

namespace FleetView.Tests
{
    /// <summary>
    /// The app on the Device, in-process, against the backend stand-in.
    /// </summary>
    public class AppTests : ServerTest
    {
        protected Device Device;

        /// <summary>
        /// Returns the text of the first screen. The locale goes to the Device and defaults to
        /// English; the same device folder is used on every call.
        /// </summary>
        protected string Start(string locale = "en")
        {
            // Runs before the new Device is built, so the earlier app's refresh stops before
            // another app starts.
            StopApp();
            Device = new Device(typeof(FleetViewApplication).Assembly, Path.Combine(Home, "device"), locale);
            return Device.Start();
        }

        /// <summary>
        /// Stops the refresh of the app started last, so that it sends no requests into later tests.
        /// </summary>
        private void StopApp()
        {
            // Device stays null until Start has run once, and then there is no app whose timer
            // needs stopping.
            if (Device != null)
                ((FleetViewApplication)Android.App.Application.Context).CommunicationClient.StopRefreshTimer();
        }

        public override void Dispose()
        {
            StopApp();
            base.Dispose();
        }

        /// <summary>
        /// Logs in on the settings screen, follows the groups of those rows of the selection list
        /// and waits on the map for a refresh.
        /// </summary>
        protected string LogInAndFollow(string user, string password, params int[] rows)
        {
            Start();
            Device.Execute("dialog ok");
            Device.Execute("drawer menu_item_navigation_drawer_item_settings");
            Device.Execute("pref Username " + user);
            Device.Execute("pref Password " + password);
            Device.Execute("drawer menu_item_navigation_drawer_item_meeting_points");
            Device.Execute("menu menu_select_workgroups");
            // The pause comes before the rows are chosen. Rows are indices into
            // workGroupsListView, so they pick whatever the list shows once the pause is over.
            Device.Execute("wait 1");
            // With no rows given, no group is chosen, and the method still ends on the map after
            // the wait.
            foreach (int row in rows)
                Device.Execute("row workGroupsListView " + row);
            Device.Execute("back");
            Device.Execute("drawer menu_item_navigation_drawer_item_map");
            return Device.Execute("wait 6");
        }

        [Fact]
        public void StartsOnTheMapScreen()
        {
            string screen = Start();

            // The first screen must be the map, with its buttons named by their icons and no
            // machine info bar.
            Assert.StartsWith("== MainActivity \"Map\"", screen);
            Assert.Contains("switchMapTypeButton: ic_layers", screen);
            Assert.Contains("changeMapDirectionButton: ic_compass_north", screen);
            Assert.Contains("centerOwnPositionButton: ic_my_location", screen);
            Assert.Contains("map: normal", screen);
            Assert.DoesNotContain("machineInfoBar", screen);
            Assert.Contains("notification: \"FleetView is running\"", screen);
            Assert.DoesNotContain("EXCEPTION", screen);
        }

        [Fact]
        public void EachDrawerItemOpensItsScreen()
        {
            Start();

            // Each tuple holds the drawer item suffix, the expected title, and a text that screen
            // must show. The last entry goes back to the map, so the walk ends where it started.
            foreach (var (item, title, shows) in new[]
            {
                ("meeting_points", "Working groups", "list workGroupsListView"),
                ("settings", "Settings", "pref Username: User name"),
                ("imprint", "Imprint", "page \"Imprint\""),
                ("terms_of_use", "Terms of use", "page \"Terms of use\""),
                ("data_privacy", "Data privacy", "page \"Data privacy\""),
                ("third_party_licence", "Third-party licences", "page \"Third-party licences\""),
                ("map", "Map", "map: normal")
            })
            {
                // Items open one after another from whatever screen the previous item left.
                string screen = Device.Execute("drawer menu_item_navigation_drawer_item_" + item);
                Assert.StartsWith($"== MainActivity \"{title}\"", screen);
                Assert.Contains(shows, screen);
                Assert.DoesNotContain("EXCEPTION", screen);
            }
        }

        [Fact]
        public void WorkingGroupsMenuLeadsToTheCreateScreen()
        {
            Start();
            Device.Execute("drawer menu_item_navigation_drawer_item_meeting_points");

            Assert.StartsWith("== WorkGroupsListActivity", Device.Execute("menu menu_select_workgroups"));
            // This runs on the list screen that the previous command opened, so the two commands
            // must stay in this order.
            Assert.StartsWith("== CreateWorkgroupNameActivity", Device.Execute("menu menu_create_workgroup"));
        }
    }
}
