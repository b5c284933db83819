/*
 * Exercises the REST client against the local test backend started for each test, using two seeded
 * users: the first is bound to machine 5004 and sees one seven-machine group, the second sees two
 * groups. Each test builds clients through ServerTest.Client, which also hands them the shared
 * Sensors object, so position and connectivity are set by writing its fields. Beyond plain reads
 * and writes, the tests cover the refresh timer and its DataRefreshed event, UDP position
 * packages, the replay of LogInformation.txt by a client aimed at the demo host, and how failures
 * turn into empty results, the last good data or a NetworkNotReachable event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FleetView.Core.Api;
using Xunit;

namespace FleetView.Tests
{
    public class CommunicationClientTests : ServerTest
    {
        [Fact]
        public async Task UserInfoNamesTheUserAndTheBoundMachine()
        {
            var info = await Client(Anna, AnnaPassword).GetUserInfoAsync();

            Assert.Equal(4101, info.Id);
            Assert.Equal(Anna, info.Name);
            Assert.Equal(356938035643809, info.IMEI);
            Assert.Equal(5004, info.AssignedMachine.MachineId);
        }

        [Fact]
        public async Task WorkGroupsListTheirMachinesAndCouplings()
        {
            var anna = Client(Anna, AnnaPassword);
            var group = Assert.Single(await anna.GetWorkGroupsAsync());
            Assert.Equal("Harvest North", group.Name);
            Assert.Equal(7, group.Machines.Count);
            // Compared after Distinct, so only which couplings are named counts, not how often.
            Assert.Equal(new long[] { 71 }, group.CouplingIds.Distinct());

            var ben = Client(Ben, BenPassword);
            Assert.Equal(new long[] { 301, 302 }, (await ben.GetWorkGroupInfoAsync()).Select(g => g.Id));
            // Passing ids narrows the answer to those groups: the list {302} returns only group
            // 302 of the two.
            Assert.Equal(302, Assert.Single(await ben.GetWorkGroupInfoAsync(new List<long> { 302 })).Id);
        }

        [Fact]
        public async Task CreatedUpdatedAndDeletedGroupsShowInTheNextList()
        {
            var client = Client(Anna, AnnaPassword);
            // UserInfo is loaded before creating, and the created group then carries this user's
            // id 4101 as AdminLicenceId.
            client.UserInfo = await client.GetUserInfoAsync();

            Assert.True(await client.CreateWorkingGroupAsync(new WorkGroup { Name = "Silage South", MachineIds = { 5002 }, CouplingIds = { 71 } }));
            var created = (await client.GetWorkGroupsAsync()).Single(g => g.Name == "Silage South");
            // A coupling brings its coupled machines along, so machine 5002 plus coupling 71 lists
            // 5002, 6001 and 6002.
            Assert.Equal(new long[] { 5002, 6001, 6002 }, created.Machines.Select(m => m.MachineId));
            Assert.Equal(4101, created.AdminLicenceId);

            created.Name = "Silage East";
            created.MachineIds = new List<long> { 5001, 5003 };
            // Both lists are replaced, with no couplings left, so the next listing holds exactly
            // 5001 and 5003.
            created.CouplingIds = new List<long>();
            Assert.True(await client.UpdateWorkingGroupAsync(created));
            var updated = (await client.GetWorkGroupsAsync()).Single(g => g.Id == created.Id);
            Assert.Equal("Silage East", updated.Name);
            Assert.Equal(new long[] { 5001, 5003 }, updated.Machines.Select(m => m.MachineId));

            Assert.True(await client.DeleteWorkingGroupAsync(created.Id));
            Assert.DoesNotContain(await client.GetWorkGroupsAsync(), g => g.Id == created.Id);
        }

        [Fact]
        public async Task MachinesAndCouplingsOfTheCustomer()
        {
            var client = Client(Anna, AnnaPassword);

            Assert.Equal(new long[] { 5001, 5002, 5003, 5004, 5005 }, (await client.GetAllMachinesAsync()).Select(m => m.MachineId));
            // 5004 is missing from the available machines because it is the one bound to this
            // user, as the first test shows.
            Assert.Equal(new long[] { 5001, 5002, 5003, 5005 }, (await client.GetAllAvailableMachinesAsync()).Select(m => m.MachineId));
            var coupling = Assert.Single(await client.GetCouplingsAsync());
            Assert.Equal("Talgrund Agrar", coupling.DonorName);
            Assert.Equal(new long[] { 6001, 6002 }, coupling.CoupledMachines.Select(m => m.MachineId));
            Assert.All(coupling.CoupledMachines, m => Assert.Equal(71, m.CouplingId));
        }

        [Fact]
        public async Task UniversalTractorBoundToTheUserStartsTheHeartbeat()
        {
            var client = Client(Ben, BenPassword);
            // This user has no bound machine yet, so starting the heartbeat reports Unsuccessfull.
            Assert.Equal(CommunicationClient.HeartBeatState.Unsuccessfull, await client.SendStartHeartBeatAsync());

            Assert.True(await client.CreateUniversalTracktor(new Machine { Name = "Universal Tractor", ProductFamily = "Traktor" }));
            var tractor = (await client.GetAllAvailableMachinesAsync()).Single(m => m.Name == "Universal Tractor");
            Assert.True(await client.BindMachineToUserLicenseAsync(tractor.MachineId));

            // The binding shows in the next user info, and from then on the heartbeat starts.
            Assert.Equal(tractor.MachineId, (await client.GetUserInfoAsync()).AssignedMachine.MachineId);
            Assert.Equal(CommunicationClient.HeartBeatState.Successfull, await client.SendStartHeartBeatAsync());
            Assert.True(await client.SendStopHeartBeatAsync());
        }

        [Fact]
        public async Task LiveDataOfTheGroupsMachines()
        {
            var client = Client(Anna, AnnaPassword);

            var live = await client.GetWorkGroupLiveDataAsync(new List<long> { 301 });
            Assert.Equal(7, live.MachineData.Count);
            var combine = live.MachineData.Single(d => d.MachineId == 5001);
            Assert.Equal((52.0412, 8.4521), (combine.Latitude, combine.Longitude));
            Assert.Equal(("online", 85, "6 km/h", 90), (combine.Status, combine.GraintankLevel, combine.Speed, combine.Bearing));
            var parked = live.MachineData.Single(d => d.MachineId == 5005);
            Assert.Equal(("offline", "5 h"), (parked.Status, parked.OfflineSince));

            // Without ids the call still returns data for all seven machines.
            Assert.Equal(7, (await client.GetWorkGroupLiveDataAsync()).MachineData.Count);
        }

        [Fact]
        public async Task UdpPackageMovesTheBoundTractor()
        {
            var client = Client(Anna, AnnaPassword);
            // UserInfo is loaded first, and the package's position then shows on the bound machine
            // 5004.
            client.UserInfo = await client.GetUserInfoAsync();
            (Sensors.Latitude, Sensors.Longitude, Sensors.Speed, Sensors.Heading) = (52.1, 8.5, 5, 123);

            await client.SendUdpPackage();

            MachineData tractor = null;
            // The new position may take a moment to reach live data, so it is polled every 100 ms,
            // up to 50 times (about five seconds), until the latitude matches; tractor starts
            // null, so the first pass always runs.
            for (int i = 0; i < 50 && tractor?.Latitude != 52.1; i++, await Task.Delay(100))
                tractor = (await client.GetWorkGroupLiveDataAsync(new List<long> { 301 })).MachineData.Single(d => d.MachineId == 5004);
            // The sensor speed 5 comes back as "18 km/h", that is 5 × 3.6.
            Assert.Equal((52.1, 8.5, "18 km/h", 123), (tractor.Latitude, tractor.Longitude, tractor.Speed, tractor.Bearing));
        }

        [Fact]
        public async Task RefreshTimerLoadsTheGroupsLiveData()
        {
            var client = Client(Anna, AnnaPassword);
            // One refresh fills MachineLiveData with group 301's seven machines and also loads
            // UserInfo.
            client.Workgroups = await client.GetWorkGroupInfoAsync(new List<long> { 301 });

            await RefreshOnce(client);

            Assert.Equal(7, client.MachineLiveData.MachineData.Count);
            Assert.Equal(4101, client.UserInfo.Id);
        }

        [Fact]
        public async Task RefreshGoesOnAfterAnEmptyGroupResponse()
        {
            // The log holds a header and one group-info entry whose Response column is empty,
            // which the demo client replays.
            File.WriteAllLines(LogFile, new[] { "User;Date;StartRequest;EndRequest;JsonConvert;URL;Response",
                $"{Anna};14.12.2026;10:00:00;10:00:01;10:00:01;https://rest-demo.fleet-backend.example/TSRest/prod/v001/workinggroup/info/301;" });
            var demo = Client(Anna, AnnaPassword, "rest-demo.fleet-backend.example");
            demo.Workgroups = await demo.GetWorkGroupInfoAsync(new List<long> { 301 });

            // Passes only if DataRefreshed still fires within RefreshOnce's ten seconds despite
            // that empty answer.
            await RefreshOnce(demo);
        }

        /// <summary>
        /// Runs the client's refresh timer until one refresh has finished, at most ten seconds.
        /// </summary>
        private static async Task RefreshOnce(CommunicationClient client)
        {
            // TrySetResult rather than SetResult, because the event can fire again before the
            // timer stops, and a second SetResult would throw.
            var refreshed = new TaskCompletionSource();
            client.DataRefreshed += (s, e) => refreshed.TrySetResult();

            // The handler is attached before the timer starts so a quick first refresh is not
            // missed; WaitAsync throws a TimeoutException after ten seconds.
            client.StartRefreshTimer();
            await refreshed.Task.WaitAsync(TimeSpan.FromSeconds(10));
            client.StopRefreshTimer();
        }

        [Fact]
        public async Task DemoModeReplaysTheLoggedResponses()
        {
            var client = Client(Anna, AnnaPassword);
            await client.GetUserInfoAsync();
            await client.GetWorkGroupInfoAsync(new List<long> { 301 });
            await client.GetWorkGroupInfoAsync(new List<long> { 999 });
            // A header plus one line per request: three requests give four lines, including one
            // for the unknown group 999.
            Assert.Equal(4, File.ReadAllLines(LogFile).Length);

            var demo = Client(Anna, AnnaPassword, "rest-demo.fleet-backend.example");
            // The demo client answers from the log, not from the ids asked for: group-info calls
            // return the logged answers in order (301, then the empty one for 999) and then start
            // again at 301.
            Assert.Equal(4101, (await demo.GetUserInfoAsync()).Id);
            Assert.Equal(301, Assert.Single(await demo.GetWorkGroupInfoAsync(new List<long> { 302 })).Id);
            Assert.Empty(await demo.GetWorkGroupInfoAsync(new List<long> { 302 }));
            Assert.Equal(301, Assert.Single(await demo.GetWorkGroupInfoAsync(new List<long> { 302 })).Id);
        }

        [Fact]
        public async Task WrongPasswordGivesEmptyResults()
        {
            var client = Client(Anna, "wrong");

            // A rejected login yields defaults rather than exceptions: id 0, an empty list and
            // false for the delete.
            Assert.Equal(0, (await client.GetUserInfoAsync()).Id);
            Assert.Empty(await client.GetWorkGroupsAsync());
            Assert.False(await client.DeleteWorkingGroupAsync(301));
        }

        [Fact]
        public async Task NetworkOffGivesEmptyResultsThenOfflineAfterTenSeconds()
        {
            var client = Client(Anna, AnnaPassword);
            var states = new List<NetworkStates>();
            client.NetworkNotReachable += (s, e) => states.Add(e.NetworkState);
            // Sensors is also the client's network sensor, so this takes the client offline.
            Sensors.Connected = false;

            Assert.Equal(0, (await client.GetUserInfoAsync()).Id);
            // GetWorkGroupInfoAsync(ids) is left out: offline it remembers the ids in static state
            // that a later client's refresh would reload.
            Assert.Empty(await client.GetWorkGroupsAsync());
            // Requests within the first ten seconds fail quietly and raise no event.
            Assert.Empty(states);

            await Task.Delay(10500);
            // A request after 10.5 seconds raises NetworkNotReachable once, with Offline.
            Assert.Empty(await client.GetCouplingsAsync());
            Assert.Equal(new[] { NetworkStates.Offline }, states);
        }

        [Fact]
        public async Task FailedLiveDataRequestGivesTheLastGoodData()
        {
            var client = Client(Anna, AnnaPassword);
            var good = await client.GetWorkGroupLiveDataAsync(new List<long> { 301 });

            // Password is static on CommunicationClient, so this also breaks the existing client's
            // next request.
            CommunicationClient.Password = "wrong";

            // Assert.Same: the failed request hands back the very object from the last good
            // request.
            Assert.Same(good, await client.GetWorkGroupLiveDataAsync(new List<long> { 301 }));
        }
    }
}
