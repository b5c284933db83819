/*
 * Drives the working-group screens through Device commands and checks both the screen text and the
 * backend state, read back through ServerGroup with a separate client. The tests cover what
 * survives a restart, the error-report preference, following and unfollowing groups, building a
 * group from own and partner machines, renaming, editing and deleting a group, the read-only view
 * for the other user, a group deleted outside the app, offline toasts, and the English fallback
 * for legal pages.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace FleetView.Tests
{
    public class WorkGroupTests : AppTests
    {
        private async Task<Core.Api.WorkGroup> ServerGroup(string name)
        {
            // SingleOrDefault gives null when no group has that name, which the delete checks rely
            // on; two groups with the same name would throw.
            return (await Client(Anna, AnnaPassword).GetWorkGroupsAsync()).SingleOrDefault(g => g.Name == name);
        }

        [Fact]
        public void SettingsAndFollowedGroupsSurviveARestart()
        {
            LogInAndFollow(Anna, AnnaPassword, 0);

            // Starts again on the same home folder, so whatever the app saved must be loaded back.
            Start();
            // Six seconds let a refresh load the followed group's markers without logging in
            // again.
            Assert.Contains("marker \"Combine North\"", Device.Execute("wait 6"));
            Assert.Contains("pref Username: User name: \"anna@lindenau.example\"", Device.Execute("drawer menu_item_navigation_drawer_item_settings"));
            Assert.Contains("0: tv_title: \"Harvest North\"", Device.Execute("drawer menu_item_navigation_drawer_item_meeting_points"));
        }

        [Fact]
        public void UncheckedLogErrorsStopsReports()
        {
            var error = Console.Error;
            var output = new StringWriter();
            // The "Entered workgroup list" event goes to the console error stream, captured here
            // as in ApplicationLogTests.
            Console.SetError(output);
            try
            {
                Start();
                Device.Execute("drawer menu_item_navigation_drawer_item_settings");
                // Unchecking the preference turns reporting off, so opening the workgroup list
                // afterwards leaves no trace.
                Assert.Contains("pref logErrors: [ ] Send error reports", Device.Execute("pref logErrors false"));
                Device.Execute("drawer menu_item_navigation_drawer_item_meeting_points");
                Device.Execute("menu menu_select_workgroups");
            }
            finally
            {
                Console.SetError(error);
                // Turned back on because the switch is process-wide and would silence later tests.
                ApplicationLog.SetAppCenterState(true);
            }

            Assert.DoesNotContain("Entered workgroup list", output.ToString());
        }

        [Fact]
        public void SelectionTogglesFollowedGroups()
        {
            // Follows both of the second user's groups, at indices 0 and 1.
            LogInAndFollow(Ben, BenPassword, 0, 1);
            Device.Execute("drawer menu_item_navigation_drawer_item_meeting_points");

            Device.Execute("menu menu_select_workgroups");
            Device.Execute("cover");
            string screen = Device.Execute("wait 1");
            Assert.Contains("0: tv_title: \"Harvest North\" | cb_followed: [x]", screen);
            Assert.Contains("1: tv_title: \"Talgrund Silage\" | cb_followed: [x]", screen);
            // Tapping a row toggles its checkbox, so here the first group is unfollowed.
            Assert.Contains("0: tv_title: \"Harvest North\" | cb_followed: [ ]", Device.Execute("row workGroupsListView 0"));

            screen = Device.Execute("back");
            // Back on the list only the still-followed group remains, and the map then shows only
            // its machines.
            Assert.Contains("list workGroupsListView: 1 rows", screen);
            Assert.Contains("0: tv_title: \"Talgrund Silage\"", screen);
            Device.Execute("drawer menu_item_navigation_drawer_item_map");
            screen = Device.Execute("wait 5");
            Assert.Contains("marker \"Forager Talgrund\"", screen);
            Assert.DoesNotContain("Combine North", screen);
        }

        [Fact]
        public async Task CreatesAGroupWithOwnAndPartnerMachines()
        {
            LogInAndFollow(Anna, AnnaPassword);
            Device.Execute("drawer menu_item_navigation_drawer_item_meeting_points");
            Device.Execute("menu menu_select_workgroups");
            Device.Execute("menu menu_create_workgroup");

            string screen = Device.Execute("menu next");
            Assert.StartsWith("== CreateWorkgroupNameActivity", screen);
            // Next with an empty name stays on the name screen and shows a toast.
            Assert.Contains("toast: \"Please enter a name for the working group.\"", screen);
            Device.Execute("type textView_CreateWorkGroupName Silage South");
            screen = Device.Execute("done textView_CreateWorkGroupName");
            Assert.StartsWith("== CreateWorkgroupActivity \"Silage South\"", screen);
            // Creating a group without machines is refused with a toast.
            Assert.Contains("toast: \"Please add at least one machine to the working group.\"", Device.Execute("menu create_workingGroup_menu_create"));

            // Edit button 1 lists the user's own machines; tapping row 1 marks Combine South with
            // the #d3d3d3 background.
            Device.Execute("tap editbutton 1");
            Device.Execute("cover");
            Device.Execute("wait 1");
            Assert.Contains("1: bg #d3d3d3 | iv_icon: icon_wg_m_maehdrescher | tv_title: \"Combine South\"", Device.Execute("row lv_machines 1"));
            Device.Execute("back");
            // Edit button 2 lists partner machines, each with its donor's name.
            Device.Execute("tap editbutton 2");
            Device.Execute("wait 1");
            screen = Device.Execute("row lv_machines 0");
            Assert.Contains("0: bg #d3d3d3 | iv_icon: icon_wg_m_maehdrescher | tv_machine_name: \"Combine Talgrund\" | tv_donor_name: \"Talgrund Agrar\"", screen);
            screen = Device.Execute("back");
            // The summary shows own machines by machineName and partner machines by
            // externalMachineName with donorName.
            Assert.Contains("1: icon: icon_wg_m_maehdrescher | machineName: \"Combine South\"", screen);
            Assert.Contains("3: icon: icon_wg_m_maehdrescher | externalMachineName: \"Combine Talgrund\" | donorName: \"Talgrund Agrar\"", screen);

            Device.Execute("menu create_workingGroup_menu_create");
            Assert.StartsWith("== WorkGroupsListActivity", Device.Execute("wait 1"));
            var created = await ServerGroup("Silage South");
            // The partner machine is stored through its coupling 71, not as a machine id, so
            // MachineIds holds only 5002.
            Assert.Equal(new long[] { 5002 }, created.MachineIds);
            Assert.Equal(new long[] { 71 }, created.CouplingIds.Distinct());
        }

        [Fact]
        public async Task AdminRenamesChangesAndDeletesAGroup()
        {
            LogInAndFollow(Anna, AnnaPassword, 0);
            Device.Execute("drawer menu_item_navigation_drawer_item_meeting_points");
            Device.Execute("row workGroupsListView 0");
            // The delete action shows for this user, unlike the read-only view further down.
            Assert.Contains("menu: action_delete_workGroup", Device.Execute("wait 1"));

            Device.Execute("type workGroupName");
            // Leaving with an empty name shows a toast and saves nothing, so the group keeps its
            // name on the server.
            Assert.Contains("toast: \"Please enter a name for the working group.\"", Device.Execute("up"));
            Assert.NotNull(await ServerGroup("Harvest North"));

            Device.Execute("row workGroupsListView 0");
            Device.Execute("wait 1");
            Device.Execute("type workGroupName Harvest East");
            Device.Execute("tap editbutton 1");
            Device.Execute("wait 1");
            // Tapping row 0 unmarks 5001, so 5001–5005 become 5002–5005.
            Device.Execute("row lv_machines 0");
            Device.Execute("back");
            // Up saves the new name and the machine change together and returns to the main
            // screen.
            Assert.StartsWith("== MainActivity", Device.Execute("up"));
            Device.Execute("wait 1");
            Assert.Equal(new long[] { 5002, 5003, 5004, 5005 }, (await ServerGroup("Harvest East")).MachineIds);

            Device.Execute("row workGroupsListView 0");
            Device.Execute("wait 1");
            Assert.Contains("dialog: \"Delete working group\"", Device.Execute("menu action_delete_workGroup"));
            Device.Execute("dialog ok");
            // After the dialog is confirmed the list is empty and the server no longer has the
            // group.
            Assert.Contains("list workGroupsListView: 0 rows", Device.Execute("wait 1"));
            Assert.Null(await ServerGroup("Harvest East"));
        }

        [Fact]
        public void OtherUserSeesTheGroupReadOnly()
        {
            LogInAndFollow(Ben, BenPassword, 0);
            Device.Execute("drawer menu_item_navigation_drawer_item_meeting_points");
            Device.Execute("row workGroupsListView 0");

            string screen = Device.Execute("wait 1");
            Assert.Contains("workGroupName: \"Harvest North\" (read-only)", screen);
            // An empty menu and no edit buttons mean the other user can only view the group.
            Assert.Contains("menu: \n", screen);
            Assert.DoesNotContain("editbutton", screen);

            Device.Execute("up");
            Device.Execute("network off");
            // Seventeen seconds offline on the list screen bring no toast.
            Assert.DoesNotContain("toast", Device.Execute("wait 17"));
        }

        [Fact]
        public async Task GroupDeletedElsewhereOpensNoScreen()
        {
            LogInAndFollow(Anna, AnnaPassword, 0);
            Device.Execute("drawer menu_item_navigation_drawer_item_meeting_points");
            // The group is deleted outside the app; the nine-second wait lets the app's list
            // refresh.
            Assert.True(await Client(Anna, AnnaPassword).DeleteWorkingGroupAsync(301));
            Device.Execute("wait 9");

            string screen = Device.Execute("row workGroupsListView 0");
            // Tapping the stale row opens no group screen and stays on the main screen.
            Assert.StartsWith("== MainActivity \"Working groups\"", screen);
            Assert.Contains("list workGroupsListView: 0 rows", Device.Execute("drawer menu_item_navigation_drawer_item_meeting_points"));
        }

        [Fact]
        public void OfflineScreensShowTheirToastOnce()
        {
            LogInAndFollow(Anna, AnnaPassword, 0);
            Device.Execute("drawer menu_item_navigation_drawer_item_meeting_points");
            Device.Execute("menu menu_select_workgroups");
            Device.Execute("network off");
            // The offline toast appears within 21 seconds.
            Assert.Contains("toast: \"No internet connection. The working groups cannot be loaded.\"", Device.Execute("wait 21"));
            Device.Execute("network on");
            Device.Execute("back");

            Device.Execute("row workGroupsListView 0");
            Device.Execute("wait 1");
            Device.Execute("tap editbutton 1");
            Device.Execute("network off");
            string screen = Device.Execute("wait 21");
            Assert.Contains("toast: \"No internet connection. The machines cannot be loaded.\"", screen);
            Assert.Contains("toast: \"No internet connection. Changes cannot be saved.\"", screen);
            // No further toast comes in the next five seconds, so each screen shows its toast
            // once.
            Assert.DoesNotContain("toast", Device.Execute("wait 5"));
        }

        [Fact]
        public void LegalPagesFallBackToEnglish()
        {
            // Starts in German, yet each legal page comes up with its English title.
            Start("de");

            foreach (var (item, page) in new[] { ("terms_of_use", "Terms of use"), ("data_privacy", "Data privacy"), ("third_party_licence", "Third-party licences"), ("imprint", "Imprint") })
                Assert.Contains($"page \"{page}\"", Device.Execute("drawer menu_item_navigation_drawer_item_" + item));
        }
    }
}
