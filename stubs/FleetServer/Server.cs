// Stand-in for the telematics backend that FleetView's CommunicationClient talks to. It serves the
// routes the client calls, with HTTP Basic authentication, from state kept in memory and loaded
// from a seed file, and takes the UDP position packages of FleetView.Core's UdpCommunicationClient.
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace FleetServer
{
    public class User
    {
        public string Name { get; set; }
        public string Password { get; set; }
        public int UserId { get; set; }
        public long CustomerId { get; set; }
        public long Imei { get; set; }
        public bool DoSendPosition { get; set; }
        public long? MachineId { get; set; }
    }

    public class MachineState
    {
        public long MachineId { get; set; }
        public string Name { get; set; }
        public string Model { get; set; }
        public string Serial { get; set; }
        public string MachineType { get; set; }
        public string ProductFamily { get; set; }
        public string ProductGroup { get; set; }
        public string Color { get; set; }
        public long CustomerId { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Status { get; set; } = "online";
        public int GraintankLevel { get; set; }
        public double Speed { get; set; }
        public int Bearing { get; set; }
        public double LastSeenMinutesAgo { get; set; }
        public DateTime LastSeen;
    }

    public class Coupling
    {
        public long CouplingId { get; set; }
        public string DonorName { get; set; }
        public long CustomerId { get; set; }
        public List<long> MachineIds { get; set; } = new();
    }

    public class Group
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public int AdminLicenceId { get; set; }
        public List<long> MachineIds { get; set; } = new();
        public List<long> CouplingIds { get; set; } = new();
    }

    public class Seed
    {
        public List<User> Users { get; set; } = new();
        public List<MachineState> Machines { get; set; } = new();
        public List<Coupling> Couplings { get; set; } = new();
        public List<Group> WorkingGroups { get; set; } = new();
    }

    public class Server : IAsyncDisposable
    {
        // A machine not seen for this long is reported offline.
        private static readonly TimeSpan OfflineAfter = TimeSpan.FromHours(1);

        private readonly Seed _state;
        private readonly Dictionary<int, HashSet<long>> _changedGroups = new();
        private WebApplication _app;
        private UdpClient _udp;

        private Server(Seed state)
        {
            _state = state;
            foreach (var m in state.Machines)
                m.LastSeen = DateTime.UtcNow.AddMinutes(-m.LastSeenMinutesAgo);
            foreach (var u in state.Users)
                _changedGroups[u.UserId] = new HashSet<long>();
        }

        /// <summary>
        /// Starts the server on the seed file; disposing the result stops it.
        /// </summary>
        public static Server Start(string seedPath)
        {
            var seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(seedPath), JsonSerializerOptions.Web);
            var server = new Server(seed);
            server.StartHttps();
            server._udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 7700));
            _ = server.ReceiveUdpAsync();
            return server;
        }

        public async ValueTask DisposeAsync()
        {
            _udp.Dispose();
            await _app.StopAsync();
            await _app.DisposeAsync();
        }

        private void StartHttps()
        {
            var builder = WebApplication.CreateBuilder();
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var certificate = X509Certificate2.CreateFromPemFile(
                Environment.GetEnvironmentVariable("FLEET_CERT_FILE"), Environment.GetEnvironmentVariable("FLEET_KEY_FILE"));
            builder.WebHost.ConfigureKestrel(o => o.Listen(IPAddress.Loopback, 443, l => l.UseHttps(certificate)));
            _app = builder.Build();

            const string Rest = "/TSRest/prod";
            _app.MapGet(Rest + "/v001/user/info", (HttpContext c) => Authorized(c, UserInfo));
            _app.MapGet(Rest + "/v001/workinggroups/app", (HttpContext c) => Authorized(c, u => Results.Json(VisibleGroups(u).Select(GroupJson))));
            _app.MapGet(Rest + "/v001/workinggroup/info", (HttpContext c) => Authorized(c, u => Results.Json(VisibleGroups(u).Select(GroupJson))));
            _app.MapGet(Rest + "/v001/workinggroup/info/{ids}", (HttpContext c, string ids) =>
                Authorized(c, u => Results.Json(VisibleGroups(u).Where(g => ParseIds(ids).Contains(g.Id)).Select(GroupJson))));
            _app.MapPost(Rest + "/v001/workinggroup/create", (HttpContext c, Group body) => Authorized(c, u => CreateGroup(body)));
            _app.MapPut(Rest + "/v001/workinggroup/update/{id}", (HttpContext c, long id, Group body) => Authorized(c, u => UpdateGroup(u, id, body)));
            _app.MapDelete(Rest + "/v001/workinggroup/delete/{id}", (HttpContext c, long id) => Authorized(c, u => DeleteGroup(u, id)));
            _app.MapGet(Rest + "/v002/machines/fleetviewmachines/app", (HttpContext c) =>
                Authorized(c, u => Results.Json(OwnMachines(u).Where(m => !_state.Users.Any(b => b.MachineId == m.MachineId)).Select(m => MachineJson(m, 0)))));
            _app.MapGet(Rest + "/v002/machines/fleetviewmachines/app/all", (HttpContext c) =>
                Authorized(c, u => Results.Json(OwnMachines(u).Select(m => MachineJson(m, 0)))));
            _app.MapGet(Rest + "/v001/couplings/app", (HttpContext c) => Authorized(c, Couplings));
            _app.MapPost(Rest + "/v002/machines/fleetviewmachine/create/universal", (HttpContext c, MachineState body) => Authorized(c, u => CreateMachine(u, body)));
            _app.MapPut(Rest + "/v002/machines/fleetviewmachines/bind/{id}", (HttpContext c, long id) => Authorized(c, u => Bind(u, id)));
            _app.MapGet(Rest + "/v001/fleetview/heartbeat/start", (HttpContext c) =>
                Authorized(c, u => u.MachineId == null ? Results.Unauthorized() : Results.Ok()));
            _app.MapGet(Rest + "/v001/fleetview/heartbeat/stop", (HttpContext c) => Authorized(c, u => Results.Ok()));

            const string Live = "/telematics-livetracking/v001/workinggroup/livedata";
            _app.MapGet(Live, (HttpContext c) => Authorized(c, u => LiveData(u, VisibleGroups(u).Select(g => g.Id).ToList())));
            _app.MapGet(Live + "/{ids}", (HttpContext c, string ids) => Authorized(c, u => LiveData(u, ParseIds(ids))));

            _app.StartAsync().GetAwaiter().GetResult();
        }

        private IResult Authorized(HttpContext context, Func<User, IResult> handler)
        {
            string header = context.Request.Headers.Authorization.ToString();
            if (!header.StartsWith("Basic "))
                return Results.Unauthorized();
            string[] credentials = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6))).Split(':', 2);
            lock (_state)
            {
                var user = _state.Users.FirstOrDefault(u => credentials.Length == 2 && u.Name == credentials[0] && u.Password == credentials[1]);
                return user == null ? Results.Unauthorized() : handler(user);
            }
        }

        private static List<long> ParseIds(string ids)
        {
            return ids.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(long.Parse).ToList();
        }

        private MachineState Machine(long? id)
        {
            return _state.Machines.FirstOrDefault(m => m.MachineId == id);
        }

        private IEnumerable<MachineState> OwnMachines(User user)
        {
            return _state.Machines.Where(m => m.CustomerId == user.CustomerId);
        }

        private static object MachineJson(MachineState m, long couplingId)
        {
            return new
            {
                machineId = m.MachineId, name = m.Name, model = m.Model, serial = m.Serial, machineType = m.MachineType,
                productFamily = m.ProductFamily, productGroup = m.ProductGroup, timezone = "Europe/Berlin",
                customerId = m.CustomerId, color = m.Color, couplingId
            };
        }

        /// <summary>
        /// Own machines with coupling id 0, then the machines lent through each coupling with its id.
        /// </summary>
        private List<(MachineState Machine, long CouplingId)> GroupMachines(Group group)
        {
            var machines = group.MachineIds.Select(id => Machine(id)).Where(m => m != null).Select(m => (m, 0L)).ToList();
            foreach (var coupling in _state.Couplings.Where(c => group.CouplingIds.Contains(c.CouplingId)))
                machines.AddRange(coupling.MachineIds.Select(id => Machine(id)).Where(m => m != null).Select(m => (m, coupling.CouplingId)));
            return machines;
        }

        /// <summary>
        /// The groups administered within the user's customer, and those holding one of its machines.
        /// </summary>
        private IEnumerable<Group> VisibleGroups(User user)
        {
            return _state.WorkingGroups.Where(g =>
                _state.Users.Any(a => a.UserId == g.AdminLicenceId && a.CustomerId == user.CustomerId)
                || GroupMachines(g).Any(m => m.Machine.CustomerId == user.CustomerId));
        }

        private object GroupJson(Group g)
        {
            var admin = _state.Users.FirstOrDefault(u => u.UserId == g.AdminLicenceId);
            return new
            {
                id = g.Id, name = g.Name, machines = GroupMachines(g).Select(m => MachineJson(m.Machine, m.CouplingId)),
                adminIdentifier = admin?.Name, adminLicenceId = g.AdminLicenceId, machineIds = g.MachineIds,
                couplingIds = g.CouplingIds, active = true
            };
        }

        private IResult UserInfo(User user)
        {
            var machine = Machine(user.MachineId);
            return Results.Json(new
            {
                userId = user.UserId, name = user.Name, machineModel = machine?.Model, doSendPosition = user.DoSendPosition,
                machineFamily = machine?.ProductFamily, imei = user.Imei, machine = machine == null ? null : MachineJson(machine, 0)
            });
        }

        private IResult Couplings(User user)
        {
            return Results.Json(_state.Couplings.Where(c => c.CustomerId == user.CustomerId).Select(c => new
            {
                coupledMachines = c.MachineIds.Select(id => Machine(id)).Where(m => m != null).Select(m => MachineJson(m, c.CouplingId)),
                donorName = c.DonorName
            }));
        }

        private void MarkChanged(long groupId)
        {
            foreach (var changed in _changedGroups.Values)
                changed.Add(groupId);
        }

        private IResult CreateGroup(Group body)
        {
            if (string.IsNullOrWhiteSpace(body.Name))
                return Results.BadRequest();
            body.Id = _state.WorkingGroups.Select(g => g.Id).DefaultIfEmpty(300).Max() + 1;
            body.MachineIds = body.MachineIds.Distinct().ToList();
            body.CouplingIds = body.CouplingIds.Distinct().ToList();
            _state.WorkingGroups.Add(body);
            MarkChanged(body.Id);
            return Results.Ok();
        }

        private IResult UpdateGroup(User user, long id, Group body)
        {
            var group = _state.WorkingGroups.FirstOrDefault(g => g.Id == id);
            if (group == null)
                return Results.NotFound();
            if (group.AdminLicenceId != user.UserId)
                return Results.Forbid();
            if (string.IsNullOrWhiteSpace(body.Name))
                return Results.BadRequest();
            group.Name = body.Name;
            group.MachineIds = body.MachineIds.Distinct().ToList();
            group.CouplingIds = body.CouplingIds.Distinct().ToList();
            MarkChanged(id);
            return Results.Ok();
        }

        private IResult DeleteGroup(User user, long id)
        {
            var group = _state.WorkingGroups.FirstOrDefault(g => g.Id == id);
            if (group == null)
                return Results.NotFound();
            if (group.AdminLicenceId != user.UserId)
                return Results.Forbid();
            _state.WorkingGroups.Remove(group);
            MarkChanged(id);
            return Results.Ok();
        }

        private IResult CreateMachine(User user, MachineState body)
        {
            body.MachineId = _state.Machines.Max(m => m.MachineId) + 1;
            body.CustomerId = user.CustomerId;
            body.ProductFamily ??= "Traktor";
            body.Status = "offline";
            body.LastSeen = DateTime.MinValue;
            _state.Machines.Add(body);
            return Results.Ok();
        }

        private IResult Bind(User user, long id)
        {
            var machine = Machine(id);
            if (machine == null || machine.CustomerId != user.CustomerId)
                return Results.NotFound();
            user.MachineId = id;
            return Results.Ok();
        }

        /// <summary>
        /// The state of the machines of the asked groups that the user sees; rf is true once after
        /// one of those groups changed.
        /// </summary>
        private IResult LiveData(User user, List<long> ids)
        {
            var groups = VisibleGroups(user).Where(g => ids.Contains(g.Id)).ToList();
            bool refresh = _changedGroups[user.UserId].RemoveWhere(ids.Contains) > 0;
            var data = groups.SelectMany(GroupMachines).Select(m => m.Machine).Distinct().Select(m =>
            {
                TimeSpan unseen = DateTime.UtcNow - m.LastSeen;
                bool offline = m.Status == "offline" || unseen > OfflineAfter;
                return new JsonObject
                {
                    ["m"] = m.MachineId, ["se"] = m.Serial, ["la"] = m.Latitude, ["lo"] = m.Longitude,
                    ["t"] = new DateTimeOffset(m.LastSeen == DateTime.MinValue ? DateTime.UnixEpoch : m.LastSeen).ToUnixTimeMilliseconds(),
                    ["g"] = m.GraintankLevel, ["s"] = offline ? "offline" : m.Status,
                    ["o"] = offline && m.LastSeen != DateTime.MinValue ? $"{(int)unseen.TotalHours} h" : null,
                    ["sp"] = $"{m.Speed:0} km/h", ["b"] = m.Bearing, ["r"] = 0
                };
            });
            return Results.Json(new { rf = refresh, d = data.ToList() });
        }

        /// <summary>
        /// Reads the layout written down at the top of FleetView.Core's UdpCommunicationClient.cs;
        /// the payload starts with the speed (km/h * 500) and the heading, two bytes each.
        /// </summary>
        private async Task ReceiveUdpAsync()
        {
            while (true)
            {
                UdpReceiveResult received;
                try
                {
                    received = await _udp.ReceiveAsync();
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                catch (SocketException)
                {
                    return;
                }
                byte[] p = received.Buffer;
                if (p.Length < 36 || p.Length < 36 + p[35] || p[35] < 4)
                {
                    Console.WriteLine($"UDP package of {p.Length} bytes ignored: not a profile package");
                    continue;
                }
                long imei = BinaryPrimitives.ReadInt64BigEndian(p);
                double latitude = BinaryPrimitives.ReadDoubleBigEndian(p.AsSpan(8));
                double longitude = BinaryPrimitives.ReadDoubleBigEndian(p.AsSpan(16));
                int profile = BinaryPrimitives.ReadUInt16BigEndian(p.AsSpan(24));
                var time = DateTimeOffset.FromUnixTimeMilliseconds(BinaryPrimitives.ReadInt64BigEndian(p.AsSpan(27)));
                double speed = BinaryPrimitives.ReadUInt16BigEndian(p.AsSpan(36)) / 500.0;
                int heading = BinaryPrimitives.ReadUInt16BigEndian(p.AsSpan(38));
                lock (_state)
                {
                    var machine = Machine(_state.Users.FirstOrDefault(u => u.Imei == imei)?.MachineId);
                    Console.WriteLine($"UDP package: imei {imei} profile {profile} protocol {p[26]} at {time:u}: {latitude:0.000000} {longitude:0.000000} {speed:0.0} km/h heading {heading} -> {(machine == null ? "no bound machine" : "machine " + machine.MachineId)}");
                    if (machine == null)
                        continue;
                    machine.Latitude = latitude;
                    machine.Longitude = longitude;
                    machine.Speed = speed;
                    machine.Bearing = heading;
                    machine.Status = "online";
                    machine.LastSeen = DateTime.UtcNow;
                }
            }
        }
    }
}
