// Stand-in for the App Center SDK: only the members that FleetView calls. It keeps its state and
// writes one line per tracked error or event to standard error; it sends nothing anywhere.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        internal static bool Started { get; private set; }
        internal static bool Enabled { get; private set; }

        /// <summary>
        /// The secret and the service types are ignored, so once this has run, events and errors
        /// are written whichever services were named; App Center itself starts only the services
        /// passed here.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
            Started = true;
            Enabled = true;
        }

        public static Task SetEnabledAsync(bool enabled)
        {
            Enabled = enabled;
            return Task.CompletedTask;
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        private static bool _enabled = true;

        public static Task SetEnabledAsync(bool enabled)
        {
            _enabled = enabled;
            return Task.CompletedTask;
        }

        public static void TrackEvent(string name)
        {
            if (AppCenter.Started && AppCenter.Enabled && _enabled)
                Console.Error.WriteLine($"AppCenter event: {name}");
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class ErrorReport
    {
        public Exception Exception { get; set; }
    }

    public class ErrorAttachmentLog
    {
        public string Text { get; private set; }
        public string FileName { get; private set; }

        public static ErrorAttachmentLog AttachmentWithText(string text, string fileName)
        {
            return new ErrorAttachmentLog { Text = text, FileName = fileName };
        }
    }

    public delegate IEnumerable<ErrorAttachmentLog> GetErrorAttachmentsCallback(ErrorReport report);

    public static class Crashes
    {
        private static bool _enabled = true;

        public static GetErrorAttachmentsCallback GetErrorAttachments { get; set; }

        public static Task SetEnabledAsync(bool enabled)
        {
            _enabled = enabled;
            return Task.CompletedTask;
        }

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            if (!AppCenter.Started || !AppCenter.Enabled || !_enabled)
                return;
            string props = properties == null ? string.Empty : " " + string.Join(", ", properties.Select(p => $"{p.Key}={p.Value}"));
            Console.Error.WriteLine($"AppCenter error: {exception.GetType().Name}: {exception.Message}{props}");
        }
    }
}
