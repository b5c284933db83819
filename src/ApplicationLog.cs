/*
 * Wraps App Center crash and analytics reporting behind static calls. InitializeAppCenter starts
 * the SDK with the given key, turns App Center, Crashes and Analytics on, and attaches the
 * exception to crash reports. The Report overloads send handled exceptions, with or without string
 * properties, and Track sends a named analytics event.
 */
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using Microsoft.AppCenter;
using Newtonsoft.Json;

namespace FleetView
{
    public static class ApplicationLog
    {
        public static bool AppCenterInitialized
        {
            get;
            set;
        }

        public static void InitializeAppCenter(string key)
        {
            AppCenterInitialized = true;
            AppCenter.Start(key, typeof(Analytics), typeof(Crashes));
            SetAppCenterState(true);
            // Each crash report gets one text attachment whose content is the report's exception
            // serialized to JSON.
            Crashes.GetErrorAttachments = report => new[]
            {ErrorAttachmentLog.AttachmentWithText(JsonConvert.SerializeObject(report.Exception),"EXCEPTION!")};
        }

        public static void Report(Exception exception)
        {
            Crashes.TrackError(exception);
        }

        public static void Report(Exception exception, string key, string value)
        {
            // Wraps the single pair into the dictionary form that TrackError takes; a null key
            // makes Add throw.
            Dictionary<string, string> properties = new Dictionary<string, string>();
            properties.Add(key,value);
            Crashes.TrackError(exception,properties);
        }
        public static void Report(Exception exception, Dictionary<string, string> value)
        {
            Crashes.TrackError(exception,value);
        }
        public static void Track(string message)
        {
            Analytics.TrackEvent(message);
        }
        public static void SetAppCenterState(bool state)
        {
            AppCenter.SetEnabledAsync(state);
            Crashes.SetEnabledAsync(state);
            Analytics.SetEnabledAsync(state);
        }
    }
}
