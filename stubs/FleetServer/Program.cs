// Stand-in for the telematics backend. Usage: FleetServer SEED.json
// The certificate and key come from FLEET_CERT_FILE and FLEET_KEY_FILE (set by stubs/with-server).
using System.Runtime.InteropServices;

var server = FleetServer.Server.Start(args[0]);
Console.WriteLine("FleetServer listening on https://127.0.0.1:443 and udp://127.0.0.1:7700");
var stop = new TaskCompletionSource();
using var terminate = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.TrySetResult(); });
using var interrupt = PosixSignalRegistration.Create(PosixSignal.SIGINT, c => { c.Cancel = true; stop.TrySetResult(); });
await stop.Task;
await server.DisposeAsync();
