/*
 * Shared test base: xUnit creates a new test class instance for each test, so each test gets its
 * own temporary home folder, a freshly started test backend loaded from seed.json, and a Sensors
 * object that serves clients as both geo and network sensor. Dispose shuts the backend down after
 * the test.
 */
using System;
using System.IO;
using FleetView.Core.Api;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FleetView.Tests
{
    public class Sensors : IGeoSensor, INetworkSensor
    {
        /// <summary>
        /// Public fields, so tests set position, speed, heading and connectivity directly.
        /// </summary>
        public double Latitude, Longitude, Speed, Heading;
        public bool Connected = true;

        public double[] GetLatLong() => new[] { Latitude, Longitude };
        public double GetSpeed() => Speed;
        public double GetHeading() => Heading;
        public bool NetworkConnected() => Connected;
    }

    /// <summary>
    /// Each test gets a fresh backend stand-in on the seed, and the personal folder (where the
    /// client keeps LogInformation.txt) in a folder of its own.
    /// </summary>
    public abstract class ServerTest : IDisposable
    {
        public const string Anna = "anna@lindenau.example", AnnaPassword = "Lindenau-2026";
        public const string Ben = "ben@talgrund.example", BenPassword = "Talgrund-2026";

        public static readonly string Root = FindRoot();
        protected readonly FleetServer.Server Server;
        protected readonly Sensors Sensors = new Sensors();
        protected readonly string Home, LogFile;

        protected ServerTest()
        {
            // A new GUID per test keeps folders, and with them LogInformation.txt, from carrying
            // over between tests.
            string home = Home = Path.Combine(Path.GetTempPath(), "fleetview-tests-" + Guid.NewGuid());
            // The personal folder is $HOME/Documents where that exists.
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            Environment.SetEnvironmentVariable("HOME", home);
            LogFile = Path.Combine(home, "Documents", "LogInformation.txt");
            Server = FleetServer.Server.Start(Path.Combine(Root, "stubs", "FleetServer", "seed.json"));
        }

        protected CommunicationClient Client(string user, string password, string host = "rest.fleet-backend.example")
        {
            // Each client gets a new GUID; pass the demo host to get a client that replays the
            // log.
            return new CommunicationClient(new Uri($"https://{host}/TSRest"), user, password, Sensors, Guid.NewGuid(), Sensors);
        }

        public virtual void Dispose()
        {
            // Blocks until the backend has shut down, so the next test can start its own.
            Server.DisposeAsync().AsTask().Wait();
        }

        private static string FindRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            // Walks up from the build output to the folder holding FleetView.sln; if no folder
            // holds it, dir becomes null and the loop throws.
            while (!File.Exists(Path.Combine(dir.FullName, "FleetView.sln")))
                dir = dir.Parent;
            return dir.FullName;
        }
    }
}
