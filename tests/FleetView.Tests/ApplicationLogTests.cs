/*
 * Checks that error reports and tracked events reach the console error stream while App Center
 * reporting is on and stop once it is switched off, by swapping Console.Error for a StringWriter
 * around the calls.
 */
using System;
using System.IO;
using FleetView;
using Xunit;

namespace FleetView.Tests
{
    public class ApplicationLogTests
    {
        [Fact]
        public void ReportsReachAppCenterOnlyWhileEnabled()
        {
            var error = Console.Error;
            var output = new StringWriter();
            Console.SetError(output);
            try
            {
                ApplicationLog.InitializeAppCenter("test-secret");
                ApplicationLog.Report(new InvalidOperationException("first"), "Url", "u");
                ApplicationLog.Track("opened map");
                ApplicationLog.SetAppCenterState(false);
                ApplicationLog.Report(new InvalidOperationException("second"));
                ApplicationLog.Track("closed map");
            }
            finally
            {
                // Restoring the stream and turning reporting back on matters because both are
                // process-wide and later tests run in the same process.
                Console.SetError(error);
                ApplicationLog.SetAppCenterState(true);
            }

            string log = output.ToString();
            Assert.Contains("first", log);
            Assert.Contains("opened map", log);
            Assert.DoesNotContain("second", log);
            Assert.DoesNotContain("closed map", log);
        }
    }
}
