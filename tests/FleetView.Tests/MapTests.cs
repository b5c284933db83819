/*
 * Drives the app through the Device text interface of AppTests and checks what the map screen
 * shows: markers of the followed group, the info bar and the drawer list, the map controls, and
 * positions passing between users. Device.Execute returns the screen as text lines such as "marker
 * ... at lat,long rotation r icon ...", which the asserts match. "wait n" lets timers run, while
 * "network off/on" and "location" change connectivity and the device position.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FleetView.Core.Udp;
using Xunit;

namespace FleetView.Tests
{
    public class MapTests : AppTests
    {
        [Fact]
        public void FollowedGroupShowsOnTheMapWithoutTheOwnMachine()
        {
            string screen = LogInAndFollow(Anna, AnnaPassword, 0);

            Assert.Contains("map: normal, camera 52.0423,8.4551 zoom 14 bearing 0", screen);
            // The group has seven machines; leaving out the user's own bound tractor gives six
            // markers.
            Assert.Equal(6, screen.Split('\n').Count(l => l.Contains("marker ")));
            Assert.DoesNotContain("Tractor Anna", screen);
            Assert.Contains("marker \"Combine North\" at 52.0412,8.4521 rotation 90 icon icon_map_combine_80_cc00cc", screen);
            Assert.Contains("marker \"Combine South\" at 52.0345,8.4610 rotation 180 icon icon_map_combine_20_0033ff", screen);
            Assert.Contains("marker \"Tractor Talgrund\" at 52.0489,8.4675 rotation 135 icon icon_map_tractor_3399ff", screen);
            // An offline machine gets the offline icon joined to its machine icon with a "+".
            Assert.Contains("marker \"Tractor Yard\" at 52.0450,8.4400 rotation 0 icon icon_map_tractor_990066+icon_map_offline", screen);
            Assert.Contains("list machineInfoBar: 3 rows", screen);
            Assert.Contains("0: tv_color_bar: bg #cc6600 | iv_machine_tank: value_icon_list_korntank_red | tv_machine_tank: \"95\"", screen);

            screen = Device.Execute("menu menu_toggle_list");
            // The list toggle opens the left drawer with one row for each of the six markers.
            Assert.Contains("list leftDrawer: 6 rows", screen);
            Assert.Contains("0: tv_color_bar: bg #cc6600 | iv_machine_icon: icon_wl_m_maehdrescher | tv_machine_name: \"Combine Talgrund\" | iv_grain_tank_level_icon: value_icon_list_korntank_red | tv_grain_tank_level: \"Grain tank\" | tv_grain_tank_level_content: \"95%\" | iv_speed_icon: ic_speed | tv_speed: \"Speed\" | tv_speed_content: \"5 km/h\"", screen);
            Assert.Contains("3: tv_color_bar: bg #999999 | iv_machine_icon: icon_wl_m_feldhaecksler | tv_machine_name: \"Forager One\" | iv_grain_tank_level_icon: value_icon_list_busy | iv_speed_icon: ic_speed | tv_speed: \"Speed\" | tv_speed_content: \"9 km/h\"", screen);
            Assert.Contains("5: tv_color_bar: bg #990066 | iv_machine_icon: icon_wl_m_traktor | tv_machine_name: \"Tractor Yard\" | iv_status_icon: icon_map_offline | iv_offline_icon: icon_map_offline | tv_offline_since: \"Offline since\" | tv_offline_since_content: \"5 h\"", screen);
        }

        [Fact]
        public void ControlsTurnTheMapAndFollowThePosition()
        {
            LogInAndFollow(Anna, AnnaPassword, 0);

            Assert.Contains("map: hybrid", Device.Execute("tap switchMapTypeButton"));
            Device.Execute("location 52.05 8.46 3 90");
            // Centering moves the camera to the last device location at zoom 18 with north up, and
            // later locations move the camera along.
            Assert.Contains("camera 52.0500,8.4600 zoom 18 bearing 0", Device.Execute("tap centerOwnPositionButton"));
            Assert.Contains("camera 52.0510,8.4600 zoom 18", Device.Execute("location 52.051 8.46 3 90"));

            string screen = Device.Execute("compass 30");
            Assert.Contains("bearing 30", screen);
            // Compass 30 turns the map bearing to 30 and the compass button by -30, and markers
            // turn with the map: Combine North's rotation 90 shows as 60 (90 − 30).
            Assert.Contains("changeMapDirectionButton: ic_compass turned -30", screen);
            Assert.Contains("marker \"Combine North\" at 52.0412,8.4521 rotation 60", screen);

            // A short drag stops only the heading, a long one the following too.
            Device.Execute("drag 3");
            // After the short drag the compass no longer turns the map (bearing stays 30), while
            // the camera still follows the location.
            Assert.Contains("bearing 30", Device.Execute("compass 60"));
            Assert.Contains("camera 52.0520,8.4600", Device.Execute("location 52.052 8.46 3 90"));
            Device.Execute("drag 10");
            // After the long drag the camera stays at 52.052 although the location moved to
            // 52.053.
            Assert.Contains("camera 52.0520,8.4600", Device.Execute("location 52.053 8.46 3 90"));

            // Tapping the direction button turns the map back to north, bearing 0.
            screen = Device.Execute("tap changeMapDirectionButton");
            Assert.Contains("bearing 0", screen);
            Assert.Contains("changeMapDirectionButton: ic_compass_north", screen);
            Assert.Contains("map: normal", Device.Execute("tap switchMapTypeButton"));
        }

        [Fact]
        public async Task TractorPositionReachesTheOtherUser()
        {
            LogInAndFollow(Anna, AnnaPassword);
            Device.Execute("location 52.061 8.471 5 123");
            // The wait gives the app time to send the new position as a UDP package.
            Device.Execute("wait 4.5");

            var ben = Client(Ben, BenPassword);
            var tractor = (await ben.GetWorkGroupLiveDataAsync(new List<long> { 301 })).MachineData.Single(d => d.MachineId == 5004);
            // The other user's client sees machine 5004 at the posted location; speed 5 reads as
            // "18 km/h" (5 × 3.6).
            Assert.Equal((52.061, 8.471, "18 km/h", 123), (tractor.Latitude, tractor.Longitude, tractor.Speed, tractor.Bearing));
        }

        [Fact]
        public async Task OfflineMapKeepsItsMarkersUntilTheNetworkReturns()
        {
            LogInAndFollow(Ben, BenPassword, 0);
            Device.Execute("network off");
            // Anna's tractor reports a new position meanwhile.
            UdpCommunicationClient.Url = "127.0.0.1";
            await UdpCommunicationClient.SendProfilePackageAsync(new UdpProfilePackage
            {
                IMEI = 356938035643809, Latitude = 52.07, Longitude = 8.48, ProfileNumber = 2378, ProtocolType = 1,
                Timestamp = System.DateTime.UtcNow, Payload = UdpCommunicationClient.HexStringToByteArray("1194005A00000000")
            });

            // While offline, the marker keeps its last known position.
            Assert.Contains("marker \"Tractor Anna\" at 52.0398,8.4580", Device.Execute("wait 5"));
            Device.Execute("network on");
            // Once online, the next refresh shows the position from the package.
            Assert.Contains("marker \"Tractor Anna\" at 52.0700,8.4800 rotation 90", Device.Execute("wait 5"));
        }
    }
}
