/*
 * Sets up the Android application process. The constructor applies process-wide HTTP settings: a
 * connection limit, TLS 1.2 and a certificate validation callback. It also starts error logging
 * unless the "logErrors" preference is false. OnCreate then reads the stored configuration, makes
 * sure a device id exists and builds the shared CommunicationClient. It then starts loading the
 * selected working groups in the background and starts the client's refresh timer. The validation
 * callback accepts a server certificate only if it has a CN entry, has no SSL policy errors and
 * has not yet expired, and then only if its CN ends in one of two domain suffixes or its DNS
 * alternative names pass CheckSubjectAlternativeNames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using Android.App;
using Android.Content;
using Android.Runtime;
using FleetView.Core.Api;
using Microsoft.AppCenter.Crashes;
using ServicePointManager = System.Net.ServicePointManager;

namespace FleetView.Droid
{
    [Application]
    public class FleetViewApplication : Application
    {
        /// <summary>
        /// Client for communicating with FleetView
        /// </summary>
        public CommunicationClient CommunicationClient { get; set; }

        public FleetViewApplication(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            // ServicePointManager settings are process-wide, so they are applied here, before
            // OnCreate builds the client.
            ServicePointManager.DefaultConnectionLimit = 10;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback = HandleRemoteCertificateValidationCallback;

            ISharedPreferences preferences = GetSharedPreferences("com.pelrenia.cas.fleetview.preferences", FileCreationMode.Private);

            // The preference defaults to true, so logging is on when the setting has never been
            // saved.
            if (preferences.GetBoolean("logErrors", true)) {
                ApplicationLog.InitializeAppCenter("<app-center-app-secret>");
            }
        }

        public override void OnCreate()
        {
            base.OnCreate();

            var configuration = new ApiConfiguration(this);
            var appDeviceId = configuration.GetAppDeviceId();
            // An empty Guid is taken to mean no stored id, and CreateAppDeviceId is asked for one.
            if (appDeviceId == Guid.Empty)
            {
                appDeviceId = configuration.CreateAppDeviceId();
            }

            CommunicationClient = new CommunicationClient(configuration.GetUrl(), configuration.GetUsername(), configuration.GetPassword(),
                new Geosensor(), appDeviceId, new NetworkSensor(this));

            // The followed working groups are loaded in the background; the refresh timer then
            // keeps their live data up to date.
            CommunicationClient.GetWorkGroupInfoAsync(configuration.GetSelectedWorkingGroups())
                .ContinueWith(t => CommunicationClient.Workgroups = t.Result);
            // The timer starts without waiting for the working-group task; Workgroups is assigned
            // only later, when the continuation runs.
            CommunicationClient.StartRefreshTimer();
        }

        /// <summary>
        /// Checks the validity of the SSL certificate.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="certificate">The certificate.</param>
        /// <param name="chain">The chain.</param>
        /// <param name="sslPolicyErrors">The SSL policy errors.</param>
        /// <returns></returns>
        private bool HandleRemoteCertificateValidationCallback(object sender,
            System.Security.Cryptography.X509Certificates.X509Certificate certificate,
            System.Security.Cryptography.X509Certificates.X509Chain chain,
            SslPolicyErrors sslPolicyErrors)
        {
            // The flag is set before Build so the chain is built with revocation applied to every
            // certificate in it.
            chain.ChainPolicy.RevocationFlag = System.Security.Cryptography.X509Certificates.X509RevocationFlag.EntireChain;

            var certificate2 = new System.Security.Cryptography.X509Certificates.X509Certificate2(certificate);
            chain.Build(certificate2);

            // Subject is split on commas and the first piece containing "CN=" is kept. For
            // example, "CN=host.example.com, O=Org" gives "CN=host.example.com", and the suffix
            // checks below run on that whole piece, prefix included.
            string commonName = certificate2.Subject.Split(',', StringSplitOptions.None).FirstOrDefault(x => x.Contains("CN="));

            if (string.IsNullOrWhiteSpace(commonName))
            {
                return false;
            }

            // Any platform-reported policy error rejects the certificate before a name check can
            // accept it.
            if (sslPolicyErrors != SslPolicyErrors.None)
            {
                return false;
            }

            if (chain.ChainPolicy.RevocationMode != System.Security.Cryptography.X509Certificates.X509RevocationMode.Online
                && chain.ChainPolicy.RevocationFlag != System.Security.Cryptography.X509Certificates.X509RevocationFlag.EntireChain)
            {
                return false;
            }

            // The current local time is compared with the parsed expiration string; a certificate
            // past that moment is rejected.
            if (DateTime.Now > DateTime.Parse(certificate.GetExpirationDateString()))
            {
                return false;
            }

            // The suffix checks lowercase the text and compare ordinally, so letter case in the
            // certificate does not matter. Either suffix accepts at once, without looking at
            // alternative names.
            if (commonName.ToLowerInvariant().EndsWith(".pelrenia-telematics.com", StringComparison.Ordinal))
            {
                return true;
            }

            if (commonName.ToLowerInvariant().EndsWith(".pelrenia.com", StringComparison.Ordinal))
            {
                return true;
            }

            // Reached only when the CN matches neither suffix.
            if (CheckSubjectAlternativeNames(certificate2.Extensions))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks the subject alternative names validity.
        /// </summary>
        /// <param name="extentions">The extentions.</param>
        /// <returns></returns>
        private bool CheckSubjectAlternativeNames(System.Security.Cryptography.X509Certificates.X509ExtensionCollection extentions)
        {
            // Only the last extension whose formatted text contains "DNS Name=" decides the list,
            // because each match replaces dnsNames.
            var dnsNames = new List<string>();

            System.Security.Cryptography.X509Certificates.X509ExtensionEnumerator enumerator = extentions.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var e = enumerator.Current;

                var names = new System.Security.Cryptography.AsnEncodedData(e.Oid, e.RawData);
                // Format(false) gives the names on one comma-separated line, which is split into
                // entries such as "DNS Name=a.example.com".
                if (names.Format(true).Contains("DNS Name="))
                {
                    dnsNames = names.Format(false).Split(',').ToList();
                }
            }

            // Every entry must end in one of the two suffixes, and one mismatch returns false.
            // With no matching extension the list stays empty and the method returns true.
            foreach (var dnsName in dnsNames)
            {
                if (!dnsName.ToLowerInvariant().EndsWith("pelrenia-telematics.com", StringComparison.Ordinal)
                    && !dnsName.ToLowerInvariant().EndsWith("pelrenia.com", StringComparison.Ordinal))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
