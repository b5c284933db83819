using FleetView.Core.Udp;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Timers;

namespace FleetView.Core.Api
{
	public class CommunicationClient
	{
		// only for demo purpose.
		#region DemoMode Variables
		private static bool _wasOffline = false;
		private static bool _shouldDisplayOfflinePopUp = true;
		#endregion
		private const string API_VERSION = "v001";

		#region Public members
		public static string Username { get; set; }
		public static string Password { get; set; }
		public IGeoSensor GeoSensor { get { return _geosensor; } }
		public INetworkSensor NetworkSensor { get { return _networksensor; } }
		public UserInfo UserInfo { get; set; }
		public List<WorkGroup> Workgroups { get; set; }
		public LiveData MachineLiveData { get; set; }
		public bool UsingAndroid { get; set; }
		#endregion

		#region Event
		public delegate void DataRefreshedHandler(object sender, EventArgs e);
		public event DataRefreshedHandler DataRefreshed;
		public event EventHandler<NetworkStateEventArgs> NetworkNotReachable;
		public event EventHandler HeartBeatNotSuccessful;
		#endregion

		#region Private members
		private DateTime _lastSuccessfulHeartbeat;
		public enum HeartBeatState
		{
			Successfull,
			Unsuccessfull,
			Unknown
		}
		private HeartBeatState _heartbeatState = HeartBeatState.Unsuccessfull;
		private static string _baseUrl;
		private static string _liveDataBaseUrl;
		private static Guid _appDeviceId;
		private static string _filePath;
		private static readonly object _logFileLock = new object();
		private static LogReader _reader;
		private static List<long> _selectedWorkgroupsId;
		private IGeoSensor _geosensor;
		private INetworkSensor _networksensor;
		private bool _isRefreshing;
		private Timer _refreshTimer;
		private DateTime _networkNotAvailableSince;
        #endregion

        #region constructor
        /// <summary>
        /// Constructor of CommunicationClient
        /// </summary>
        /// <param name="baseUrl">BaseUrl of api to request, e.g. "https://prod-4001.telematics.example"</param>
        /// <param name="username">Username to login (mail)</param>
        /// <param name="password">Password linked to the username on the api</param>
        /// <param name="geosensor">GPS (from native implementation)</param>
        /// <param name="appDeviceId">ID which identifies the device the app is running on</param>
        /// <param name="networkSensor">Network class withch can identify the device network status (from native implementation)</param>
        public CommunicationClient(Uri baseUrl, string username, string password, IGeoSensor geosensor, Guid appDeviceId, INetworkSensor networkSensor)
		{
			// The first host label picks the live-tracking and UDP host:
			// "prod-4001.telematics.example" gives "live-4001", a label without '-' gives plain
			// "live". Only the part after the first '-' is kept, so "a-b-c" yields "live-b".
			string[] hostLabels = baseUrl.Host.Split('.');
			string liveHost = "live";

			if (hostLabels[0].Contains('-'))
			{
				liveHost = liveHost + "-" + hostLabels[0].Split('-')[1];
			}

			_baseUrl = baseUrl.ToString();
			_liveDataBaseUrl = $@"https://{liveHost}.telematics.example/telematics-livetracking";
			_geosensor = geosensor;
			_appDeviceId = appDeviceId;
			_networksensor = networkSensor;
			Username = username;
			Password = password;
			// The UDP host follows the same live host prefix as _liveDataBaseUrl, so both always
			// point at the same environment.
			UdpCommunicationClient.Url = liveHost + ".telematics.example";
			UdpCommunicationClient.Port = 7700;
			Workgroups = new List<WorkGroup>();
			_lastSuccessfulHeartbeat = new DateTime();
			_filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "LogInformation.txt");

			// A "rest-demo" host switches every GET to canned responses and turns off UDP sending.
			_reader = baseUrl.Host.Contains("rest-demo") ? new LogReader() : null;
		}
		#endregion

		#region Endpoints FLEETVIEWLIVE API
		/// <summary>
		/// Will call living livedata api with authentification and parse the response to LiveData Model to return.
		/// API calls only on https://{live api}.telematics.example/telematics-livetracking/v001/workinggroup/livedata
		/// Depending on the account the user is logged with, the response wille different from account to account.
		/// Expected:
		/// - MemberWorkGroupHash
		/// - MachineLiveDataList (List of Machine realtime data)
		/// - OverlayLiveDataList (List of Overlay realtime Data)
		/// </summary>
		/// <returns>LiveData model</returns>
		public async Task<LiveData> GetWorkGroupLiveDataAsync()
		{
			bool isNetwokConnected = await CheckNetworkConnectivityAsync();
			if (!isNetwokConnected)
			{
				return new LiveData();
			}
			string url = $"{_liveDataBaseUrl}/{API_VERSION}/workinggroup/livedata";
			var returnedObject = await RequestApiAsync<LiveData>(url);
			return returnedObject;
		}

		/// <summary>
		/// Will be called to refresh data beside api refresh, to refresh the machine positioning and overlay position etc...
		/// API calls only on https://{live api}.telematics.example/telematics-livetracking/v001/workinggroup/livedata/{list of workgroup ids seperated by comma}
		/// Depending on the account the user is logged with, the response wille different from account to account.
		/// Expected:
		/// - MemberWorkGroupHash
		/// - MachineLiveDataList (List of Machine realtime data)
		/// - OverlayLiveDataList (List of Overlay realtime Data)
		/// </summary>
		/// <param name="workgroupIds">each working group id is owned by the machines which is assigned to. without those ids, the complete requesting will not work</param>
		/// <returns>LiveData model</returns>
		public async Task<LiveData> GetWorkGroupLiveDataAsync(List<long> workgroupIds)
		{
			if (workgroupIds == null || workgroupIds.Count == 0)
			{
				return new LiveData();
			}

			bool isNetwokConnected = await CheckNetworkConnectivityAsync();
			if (!isNetwokConnected)
			{
				// Network connection error, return cached LiveData
				return MachineLiveData ?? new LiveData();
			}

			// Ids are joined with commas into a single path segment, e.g. [3, 8] becomes
			// ".../livedata/3,8".
			string url = $"{_liveDataBaseUrl}/{API_VERSION}/workinggroup/livedata/{string.Join(",", workgroupIds)}";
			// shouldReturnDefault makes a failed request come back as null instead of an empty
			// LiveData, so the last good data can be reused below.
			var returnedObject = await RequestApiAsync<LiveData>(url, shouldReturnDefault: true);
			if (returnedObject == null)
			{
				// JSON Deserialize error, return cached LiveData
				return MachineLiveData ?? new LiveData();
			}
			// save the LiveData in case there is no new Data to fetch or if the connection was losted in the near time
			MachineLiveData = returnedObject;
			return returnedObject;
		}
		#endregion

		#region Endpoints Fleetview API
		/// <summary>
		/// Will call api user/info with authentification and parse the response to UserInfo Model to return.
		/// API calls only on https://{base api}.telematics.example/prod/v001/user/info
		/// </summary>
		/// <returns>UserInfo model</returns>
		public async Task<UserInfo> GetUserInfoAsync()
		{
			bool networkConnected = await CheckNetworkConnectivityAsync();
			if (!networkConnected)
			{
				// network connection error
				return new UserInfo();
			}

			string url = $"{_baseUrl}/prod/{API_VERSION}/user/info";

			var returnedObject = await RequestApiAsync<UserInfo>(url);
			return returnedObject;
		}

		/// <summary>
		/// Will call api workinggroups/app with authentification and parse the response to a WorkGroup list Model to return.
		/// API calls only on https://{base api}.telematics.example/prod/v001/workinggroups/app
		/// </summary>
		/// <returns>List of WorkGroup</returns>
		public async Task<List<WorkGroup>> GetWorkGroupsAsync()
		{
			bool networkConnected = await CheckNetworkConnectivityAsync();
			if (!networkConnected)
			{
				// network connection error
				return new List<WorkGroup>();
			}

			string url = $"{_baseUrl}/prod/{API_VERSION}/workinggroups/app";
			List<WorkGroup> workGroups = await RequestApiAsync<List<WorkGroup>>(url);
			foreach (WorkGroup workgroup in workGroups)
			{
				// Coupling ids are derived from the machines, and ids of 0 or below mean "no
				// coupling". For example, machines with coupling ids 0, 7 and 12 give [7, 12].
				workgroup.CouplingIds = workgroup.Machines.Where(m => m.CouplingId > 0).Select(m => m.CouplingId).ToList();
			}
			return workGroups;
		}

		/// <summary>
		/// Will call api workinggroup/info with authentification and parse the response to a WorkGroup list Model to return.
		/// Api call contains WorkGroup information which are not present from the getworkGroup api call.
		/// API calls only on https://{base api}.telematics.example/prod/v001/workinggroup/info
		/// </summary>
		/// <returns>List of WorkGroup</returns>
		public async Task<List<WorkGroup>> GetWorkGroupInfoAsync()
		{
			bool networkConnected = await CheckNetworkConnectivityAsync();
			if (!networkConnected)
			{
				// network connection error
				return new List<WorkGroup>();
			}

			string url = $"{_baseUrl}/prod/{API_VERSION}/workinggroup/info";

			var returnedObject = await RequestApiAsync<List<WorkGroup>>(url);
			return returnedObject;
		}

		/// <summary>
		/// Will call api workinggroup/info with authentification and parse the response to a WorkGroup list Model to return.
		/// Api call contains WorkGroup information which are not present from the getworkGroup api call.
		/// API calls only on https://{base api}.telematics.example/prod/v001/workinggroup/info/{list of workgroup ids seperated by comma}
		/// </summary>
		/// <param name="workgroupIds">List of workgroup id which should be requested</param>
		/// <returns>List of WorkGroup</returns>
		public async Task<List<WorkGroup>> GetWorkGroupInfoAsync(List<long> workgroupIds)
		{
			if (workgroupIds == null || workgroupIds.Count == 0)
			{
				return new List<WorkGroup>();
			}

			bool networkConnected = await CheckNetworkConnectivityAsync();
			if (!networkConnected)
			{
				// Remembering the ids lets the refresh timer reload these working groups once the
				// network is back.
				_wasOffline = true;
				_selectedWorkgroupsId = workgroupIds;
				// network connection error, remember the requested ids for the next refresh
				return new List<WorkGroup>();
			}

			// Only for demo purpose.
			_shouldDisplayOfflinePopUp = false;
			string url = $"{_baseUrl}/prod/{API_VERSION}/workinggroup/info/{string.Join(",", workgroupIds)}";

			var returnedObject = await RequestApiAsync<List<WorkGroup>>(url);
			return returnedObject;
		}

		/// <summary>
		/// Will call create WorkGroup api with authentification, the UserInfo object which is present in the CommunicationClient, the new WorkGroup object and return a responded state.
		/// API calls only on post https://{base api}.telematics.example/prod/v001/workinggroup/create
		/// API responds true only on the statuscode "200 - OK"
		/// </summary>
		/// <param name="workgroup">WorkGroup Object which should be created to the logged in account</param>
		/// <returns>The add attempt was successfull or not</returns>
		public async Task<bool> CreateWorkingGroupAsync(WorkGroup workgroup)
		{
			bool networkConnected = await CheckNetworkConnectivityAsync();
			if (!networkConnected)
			{
				// network connection error
				return false;
			}

			using (HttpClient client = CreateHttpClientWithCredentials())
			{
				// The body is built by hand: only the name goes through JsonConvert.ToString for
				// quoting and escaping, while the id lists and the licence id are inserted as raw
				// numbers. UserInfo must already be loaded, otherwise this line throws outside the
				// try block.
				string data = $"{{\"name\": {JsonConvert.ToString(workgroup.Name ?? string.Empty)}, \"machineIds\": [{string.Join(",", workgroup.MachineIds)}], \"couplingIds\": [{string.Join(",", workgroup.CouplingIds)}], \"adminLicenceId\": {this.UserInfo.Id}}}";
				StringContent content = new StringContent(data, Encoding.UTF8, "application/json");

				string url = $"{_baseUrl}/prod/{API_VERSION}/workinggroup/create";

				DateTime requestStartTime = DateTime.Now;
				DateTime responseReceiveTime = new DateTime();
				string responseResult = string.Empty;

				try
				{
					requestStartTime = DateTime.Now;
					HttpResponseMessage response = await client.PostAsync(url, content);
					responseReceiveTime = DateTime.Now;
					responseResult = response.IsSuccessStatusCode.ToString() + " StatusCode: " + response.StatusCode.ToString();

					return response.IsSuccessStatusCode;
				}
				catch (Exception e)
				{
					ApplicationLog.Report(e, "Url", url);
					responseResult = "false";
					return false;
				}
				finally
				{
					LogApiCommunicationAsync(requestStartTime, responseReceiveTime, new DateTime(), url, responseResult);
				}
			}
		}

		/// <summary>
		/// Call api will update the working group with authentification, the new data, the userinfo object and send a true or false response.
		/// API calls only on put https://{base api}.telematics.example/prod/v001/workinggroup/update/{id of workinggroup}
		/// API responds true only on the statuscode "200 - OK"
		/// </summary>
		/// <param name="workgroup">updated WorkGroup object which should be saved</param>
		/// <returns>response status</returns>
		public async Task<bool> UpdateWorkingGroupAsync(WorkGroup workgroup)
		{
			bool networkConnected = await CheckNetworkConnectivityAsync();
			if (!networkConnected)
			{
				// network connection error
				return false;
			}

			using (HttpClient client = CreateHttpClientWithCredentials())
			{
				// Same hand-built body as create, with the id added; UserInfo must be set before
				// calling.
				string data = $"{{\"id\": {workgroup.Id}, \"name\": {JsonConvert.ToString(workgroup.Name ?? string.Empty)}, \"machineIds\": [{string.Join(",", workgroup.MachineIds)}], \"couplingIds\": [{string.Join(",", workgroup.CouplingIds)}], \"adminLicenceId\": {this.UserInfo.Id}}}";
				StringContent content = new StringContent(data, Encoding.UTF8, "application/json");

				string url = $"{_baseUrl}/prod/{API_VERSION}/workinggroup/update/{workgroup.Id}";

				DateTime requestStartTime = DateTime.Now;
				DateTime responseReceiveTime = new DateTime();
				string responseResult = string.Empty;

				try
				{
					requestStartTime = DateTime.Now;
					HttpResponseMessage response = await client.PutAsync(url, content);
					responseReceiveTime = DateTime.Now;
					responseResult = response.IsSuccessStatusCode.ToString() + " StatusCode: " + response.StatusCode.ToString();

					return response.IsSuccessStatusCode;
				}
				catch (Exception e)
				{
					ApplicationLog.Report(e, "Url", url);
					responseResult = "false";
					return false;
				}
				finally
				{
					LogApiCommunicationAsync(requestStartTime, responseReceiveTime, new DateTime(), url, responseResult);
				}
			}
		}

		/// <summary>
		/// Will call api delete workinggroup api with authentification, the id of the working group and return a responded state.
		/// API calls only on delete https://{base api}.telematics.example/prod/v001/workinggroup/delete/{id of workinggroup}
		/// API responds true only on the statuscode "200 - OK"
		/// </summary>
		/// <param name="id">id of working group which should be deleted</param>
		/// <returns>The delete attempt was successfull or not</returns>
		public async Task<bool> DeleteWorkingGroupAsync(long id)
		{
			bool networkConnected = await CheckNetworkConnectivityAsync();
			if (!networkConnected)
			{
				// network connection error
				return false;
			}

			using (HttpClient client = CreateHttpClientWithCredentials())
			{
				string url = $"{_baseUrl}/prod/{API_VERSION}/workinggroup/delete/{id}";

				DateTime requestStartTime = DateTime.Now;
				DateTime responseReceiveTime = new DateTime();
				string responseResult = string.Empty;

				try
				{
					requestStartTime = DateTime.Now;
					HttpResponseMessage response = await client.DeleteAsync(url);
					responseReceiveTime = DateTime.Now;
					responseResult = response.IsSuccessStatusCode.ToString() + " StatusCode: " + response.StatusCode.ToString();

					return response.IsSuccessStatusCode;
				}
				catch (Exception e)
				{
					ApplicationLog.Report(e, "Url", url);
					responseResult = "false";
					return false;
				}
				finally
				{
					LogApiCommunicationAsync(requestStartTime, responseReceiveTime, new DateTime(), url, responseResult);
				}
			}
		}

		/// <summary>
		/// Will call api machines/fleetviewmachines/app with authentification,  and return a list of machines.
		/// API calls only on https://{base api}.telematics.example/prod/v002/machines/fleetviewmachines/app
		/// </summary>
		/// <returns>List of machines which is in the paired account</returns>
		public async Task<List<Machine>> GetAllAvailableMachinesAsync()
		{
			bool networkConnected = await CheckNetworkConnectivityAsync();
			if (!networkConnected)
			{
				// network connection error
				return new List<Machine>();
			}

			string url = $"{_baseUrl}/prod/v002/machines/fleetviewmachines/app";

			var returnedObject = await RequestApiAsync<List<Machine>>(url);
			return returnedObject;
		}

		public async Task<List<Machine>> GetAllMachinesAsync()
		{
			bool networkConnected = await CheckNetworkConnectivityAsync();
			if (!networkConnected)
			{
				// network connection error
				return new List<Machine>();
			}

			string url = $"{_baseUrl}/prod/v002/machines/fleetviewmachines/app/all";

			var returnedObject = await RequestApiAsync<List<Machine>>(url);
			return returnedObject;
		}

		/// <summary>
		/// Will call api couplings/app with authentification and parse the response to a coupling list Model to return.
		/// API calls only on https://{base api}.telematics.example/prod/v001/couplings/app
		/// </summary>
		/// <returns>Response contains a List of couplings</returns>
		public async Task<List<Coupling>> GetCouplingsAsync()
		{
			bool networkConnected = await CheckNetworkConnectivityAsync();
			if (!networkConnected)
			{
				// network connection error
				return new List<Coupling>();
			}

			string url = $"{_baseUrl}/prod/{API_VERSION}/couplings/app";

			var returnedObject = await RequestApiAsync<List<Coupling>>(url);
			return returnedObject;
		}

		/// <summary>
		/// Will call api machine/fleetviewmachine/create/universal, it will create the universal tracktor for the android platform bind and recognize.
		/// API calls only on post https://{base api}.telematics.example/prod/v002/machines/fleetviewmachine/create/universal
		/// API responds true only on the statuscode "200 - OK"
		/// </summary>
		/// <param name="machine">Machine object which should be created to the logged in account</param>
		/// <returns>The add attempt was successfull or not</returns>
		public async Task<bool> CreateUniversalTracktor(Machine machine)
		{
			bool networkConnected = await CheckNetworkConnectivityAsync();
			if (!networkConnected)
			{
				// network connection error
				return false;
			}

			using (HttpClient client = CreateHttpClientWithCredentials())
			{
				var machineJson = JsonConvert.SerializeObject(machine);
				StringContent content = new StringContent(machineJson, Encoding.UTF8, "application/json");
				string url = $"{_baseUrl}/prod/v002/machines/fleetviewmachine/create/universal";

				DateTime requestStartTime = DateTime.Now;
				DateTime responseReceiveTime = new DateTime();
				string responseResult = string.Empty;

				try
				{
					requestStartTime = DateTime.Now;
					HttpResponseMessage response = await client.PostAsync(url, content);
					responseReceiveTime = DateTime.Now;
					responseResult = response.IsSuccessStatusCode.ToString() + " StatusCode: " + response.StatusCode.ToString();

					return response.IsSuccessStatusCode;
				}
				catch (Exception e)
				{
					ApplicationLog.Report(e, "Url", url);
					responseResult = "false";
					return false;
				}
				finally
				{
					LogApiCommunicationAsync(requestStartTime, responseReceiveTime, new DateTime(), url, responseResult);
				}
			}
		}

		/// <summary>
		/// Will call api machines/fleetviewmachines/bind/{id of machine}, it will bind the universal tracktor or a particular tractor for the android platform to the logged user id.
		/// API calls only on put https://{base api}.telematics.example/prod/v002/machines/fleetviewmachines/bind/{id of machine}
		/// API responds true only on the statuscode "200 - OK"
		/// </summary>
		/// <param name="machineId">Id of the machine</param>
		/// <returns>The bind attempt was successfull or not</returns>
		public async Task<bool> BindMachineToUserLicenseAsync(long machineId)
		{
			bool networkConnected = await CheckNetworkConnectivityAsync();
			if (!networkConnected)
			{
				// network connection error
				return false;
			}

			using (HttpClient client = CreateHttpClientWithCredentials())
			{
				string url = $"{_baseUrl}/prod/v002/machines/fleetviewmachines/bind/{machineId}";

				DateTime requestStartTime = DateTime.Now;
				DateTime responseReceiveTime = new DateTime();
				string responseResult = string.Empty;

				try
				{
					requestStartTime = DateTime.Now;
					HttpResponseMessage response = await client.PutAsync(url, null);
					responseReceiveTime = DateTime.Now;
					responseResult = response.IsSuccessStatusCode.ToString() + " StatusCode: " + response.StatusCode.ToString();

					return response.IsSuccessStatusCode;
				}
				catch (Exception e)
				{
					ApplicationLog.Report(e, "Url", url);
					responseResult = "false";
					return false;
				}
				finally
				{
					LogApiCommunicationAsync(requestStartTime, responseReceiveTime, new DateTime(), url, responseResult);
				}
			}
		}

		/// <summary>
		/// Start HeartBeat service on server to get normal tractor position by return statuscode 200 ok in case of successful connection and
		/// statuscode 401 in case of tractor not found.
		/// API calls only on get https://{base api}.telematics.example/prod/v001/fleetview/heartbeat/start
		/// </summary>
		/// <returns>HearBeatState Successfull is returned when the server sends an ok code. Unsuccessfull response is when noticed the tractor could not found. Unknow is returned when the request failed</returns>
		public async Task<HeartBeatState> SendStartHeartBeatAsync()
		{
			// This call does not check connectivity first, because CheckNetworkConnectivityAsync
			// calls it and a check here would recurse. A success or failure status sets
			// Successfull or Unsuccessfull, and only an exception sets Unknown.
			using (HttpClient client = CreateHttpClientWithCredentials())
			{
				string url = $"{_baseUrl}/prod/{API_VERSION}/fleetview/heartbeat/start";

				DateTime requestStartTime = DateTime.Now;
				DateTime responseReceiveTime = new DateTime();
				string responseResult = string.Empty;

				try
				{
					requestStartTime = DateTime.Now;
					HttpResponseMessage response = await client.GetAsync(url);
					responseReceiveTime = DateTime.Now;
					responseResult = response.IsSuccessStatusCode.ToString() + " StatusCode: " + response.StatusCode.ToString();
					_heartbeatState = response.IsSuccessStatusCode ? HeartBeatState.Successfull : HeartBeatState.Unsuccessfull;

					if (response.IsSuccessStatusCode)
					{
						_lastSuccessfulHeartbeat = DateTime.Now;
					}
				}
				catch (Exception e)
				{
					ApplicationLog.Report(e, "Url", url);
					responseResult = "Unknown";
					_heartbeatState = HeartBeatState.Unknown;
				}
				finally
				{
					LogApiCommunicationAsync(requestStartTime, responseReceiveTime, new DateTime(), url, responseResult);
				}
				// Returns the stored state, so a caller always sees the same value that the
				// connectivity check will read next time.
				return _heartbeatState;
			}
		}

		/// <summary>
		/// Stop HeartBeat service on server by return statuscode 200 ok in case of successful connection and
		/// statuscode 401 in case of tractor not found.
		/// API calls only on get https://{base api}.telematics.example/prod/v001/fleetview/heartbeat/stop
		/// </summary>
		/// <returns>The stop attempt was successfull or not</returns>
		public async Task<bool> SendStopHeartBeatAsync()
		{
			bool networkConnected = await CheckNetworkConnectivityAsync();
			if (!networkConnected)
			{
				// network connection error
				return false;
			}

			using (HttpClient client = CreateHttpClientWithCredentials())
			{
				string url = $"{_baseUrl}/prod/{API_VERSION}/fleetview/heartbeat/stop";

				DateTime requestStartTime = DateTime.Now;
				DateTime responseReceiveTime = new DateTime();
				string responseResult = string.Empty;

				try
				{
					requestStartTime = DateTime.Now;
					HttpResponseMessage response = await client.GetAsync(url);
					responseReceiveTime = DateTime.Now;
					responseResult = response.IsSuccessStatusCode.ToString() + " StatusCode: " + response.StatusCode.ToString();

					if (response.IsSuccessStatusCode)
					{
						// Resetting to default(DateTime) stops the refresh loop from restarting
						// the heartbeat every 45 seconds.
						_lastSuccessfulHeartbeat = new DateTime();
					}

					return response.IsSuccessStatusCode;
				}
				catch (Exception e)
				{
					ApplicationLog.Report(e, "Url", url);
					responseResult = "false";
					return false;
				}
				finally
				{
					LogApiCommunicationAsync(requestStartTime, responseReceiveTime, new DateTime(), url, responseResult);
				}
			}
		}
		#endregion

		#region Initializer
		/// <summary>
		/// A new client is built per request so the current static Username and Password are always
		/// used; it sends Basic authentication plus the UI language and the device id on every
		/// call.
		/// </summary>
		private static HttpClient CreateHttpClientWithCredentials()
		{
			var byteArray = Encoding.UTF8.GetBytes($"{Username}:{Password}");
			var client = new HttpClient(new HttpClientHandler { AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate });
			client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteArray));
			client.DefaultRequestHeaders.Add("UI-Language", CultureInfo.CurrentUICulture.Name);
			client.DefaultRequestHeaders.Add("DeviceId", _appDeviceId.ToString());

			return client;
		}

		/// <summary>
		/// In demo mode every GET is answered from the LogReader instead of the network and nothing
		/// is written to the timing log. On any failure the caller gets new T() (an empty object or
		/// list), or null only when shouldReturnDefault is set, which lets the live-data path tell
		/// a failed parse from real empty data.
		/// </summary>
		private static async Task<T> RequestApiAsync<T>(string url, bool shouldReturnDefault = false)
			where T : new()
		{
			if (_reader != null)
			{
				string response = string.Empty;
				try
				{
					response = _reader.GetResponse(url);
					var returnedObject = JsonConvert.DeserializeObject<T>(response);
					return returnedObject;
				}
				catch (Exception e)
				{
					ApplicationLog.Report(e, new Dictionary<string, string> {
						{ "Url", url },
						{ "Response", response },
						{ "DemoMode", "true" }
					});
					return new T();
				}
			}
			else
			{
				using (HttpClient httpClient = CreateHttpClientWithCredentials())
				{
					var responseResult = string.Empty;
					DateTime requestStartTime = DateTime.Now;
					DateTime responseReceiveTime = new DateTime();
					DateTime jsonConvertedTime = new DateTime();

					try
					{
						requestStartTime = DateTime.Now;
						HttpResponseMessage response = await httpClient.GetAsync(url);
						// A non-success status throws here, so it lands in the catch and yields
						// the fallback object instead of trying to parse an error body.
						response.EnsureSuccessStatusCode();
						responseResult = await response.Content.ReadAsStringAsync();
						responseReceiveTime = DateTime.Now;
						var returnedObject = JsonConvert.DeserializeObject<T>(responseResult);
						jsonConvertedTime = DateTime.Now;
						return returnedObject;
					}
					catch (Exception e)
					{
						ApplicationLog.Report(e, new Dictionary<string, string> {
						{ "Url", url },
						{ "Response", responseResult }});
						if (shouldReturnDefault)
							return default(T);
						return new T();
					}
					finally
					{
						// Unreached timestamps stay at default(DateTime) and are logged as
						// midnight, which marks which stage a failed request got to.
						LogApiCommunicationAsync(requestStartTime, responseReceiveTime, jsonConvertedTime, url, responseResult);
					}
				}
			}
		}

		/// <summary>
		/// Runs synchronously despite its name and appends one semicolon-separated line per request
		/// to a file in the personal folder, writing the header row only when the file does not
		/// exist yet. Newlines in the response are removed so each request stays on one line.
		/// </summary>
		private static void LogApiCommunicationAsync(DateTime send, DateTime received, DateTime deserializeDuration, string url, string responseResult)
		{
			// Requests that finish at the same time take turns, so neither write fails on the open file.
			lock (_logFileLock)
			{
				if (!File.Exists(_filePath))
				{
					File.WriteAllText(_filePath, "User;Date;StartRequest;EndRequest;JsonConvert;URL;Response\r\n");
				}
				File.AppendAllText(_filePath, $"{Username};{send.ToString("d")};{send.ToString("T")};{received.ToString("T")};{deserializeDuration.ToString("T")};{url};{responseResult.Replace(Environment.NewLine, string.Empty)}\r\n");
			}
		}
		#endregion

		#region Protected members
		public async Task<bool> CheckNetworkConnectivityAsync()
		{
			if (!_networksensor.NetworkConnected())
			{
				// Only send offline popup when no connection has been available for ten seconds (if conneciton comes back, the available state will be reported immediately)
				if (_networkNotAvailableSince == new DateTime())
				{
					_networkNotAvailableSince = DateTime.Now;
				}
				if ((DateTime.Now - _networkNotAvailableSince).TotalSeconds >= 10)
				{
					OnNetworkNotReachable(NetworkStates.Offline, _shouldDisplayOfflinePopUp);
				}
				return false;
			}
			// && binds tighter than ||, so an Unknown heartbeat state restarts the heartbeat on
			// every connectivity check, regardless of how long the network was gone; otherwise
			// only an outage of at least two minutes triggers it.
			if (_networkNotAvailableSince != new DateTime() && (DateTime.Now - _networkNotAvailableSince).TotalMinutes >= 2 || _heartbeatState == HeartBeatState.Unknown)
			{
				var heartbeatState = await SendStartHeartBeatAsync();
				if (heartbeatState == HeartBeatState.Unsuccessfull)
				{
					OnHeartBeatNotSuccessful();
				}
			}
			// Clearing the offline timestamp here makes the next outage start a fresh ten-second
			// grace period, and the Online state is raised on every successful check, not only on
			// a change.
			_networkNotAvailableSince = new DateTime();
			OnNetworkNotReachable(NetworkStates.Online, _shouldDisplayOfflinePopUp);
			return true;
		}

		protected void OnDataRefreshed()
		{
			if (DataRefreshed != null)
			{
				DataRefreshed.Invoke(this, EventArgs.Empty);
			}
		}

		protected void OnNetworkNotReachable(NetworkStates networkState, bool displayPopUp)
		{
			NetworkNotReachable?.Invoke(this, new NetworkStateEventArgs(networkState, displayPopUp));
		}

		protected void OnHeartBeatNotSuccessful()
		{
			HeartBeatNotSuccessful?.Invoke(this, EventArgs.Empty);
		}
		#endregion

		#region Timer

		/// <summary>
		/// Calling this again is harmless: the timer is created once and started only when it is
		/// not already running.
		/// </summary>
		public void StartRefreshTimer()
		{
			if (_refreshTimer == null)
			{
				_refreshTimer = new Timer(4000);
				_refreshTimer.Elapsed += RefreshTimer_Elapsed;
			}

			if (!_refreshTimer.Enabled)
			{
				_refreshTimer.Start();
			}
		}

		public void StopRefreshTimer()
		{
			if (_refreshTimer != null)
			{
				_refreshTimer.Stop();
			}
		}

		/// <summary>
		/// Elapses every four seconds. Refreshes the api data and, when not running on Android, also sends the position via udp.
		/// </summary>
		private async void RefreshTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			if (UsingAndroid)
			{
				await RefreshApiData();
			}
			else
			{
				// WhenAny lets the handler finish once either task completes; the other keeps
				// running without being awaited.
				await Task.WhenAny(
					RefreshApiData(),
					SendUdpPackage()
				);
			}
		}

		/// <summary>
		/// Order matters: the offline state is handled first, then the working groups remembered
		/// while offline are reloaded, then UserInfo is filled in. Live data is only fetched when
		/// at least one working group exists.
		/// </summary>
		private async Task RefreshApiData()
		{
			// A run still waiting for the server lets the next tick pass instead of overlapping it.
			if (_isRefreshing)
				return;
			_isRefreshing = true;
			try
			{
				if (string.IsNullOrWhiteSpace(Username))
					return;

				if (!_networksensor.NetworkConnected())
				{
					// Only send offline popup when no connection has been available for twelve seconds (if conneciton comes back, the available state will be reported immediately)
					if (_networkNotAvailableSince == new DateTime())
					{
						_networkNotAvailableSince = DateTime.Now;
					}
					// This path waits twelve seconds rather than the ten used in
					// CheckNetworkConnectivityAsync; both share the same offline timestamp.
					if ((DateTime.Now - _networkNotAvailableSince).TotalSeconds >= 12)
					{
						OnNetworkNotReachable(NetworkStates.Offline, _shouldDisplayOfflinePopUp);
					}
					return;
				}
				if (_wasOffline)
				{
						Workgroups = await GetWorkGroupInfoAsync(_selectedWorkgroupsId);
						if (this.UserInfo == null)
							this.UserInfo = await GetUserInfoAsync();
						_wasOffline = false;
				}
				_networkNotAvailableSince = new DateTime();
				if (this.UserInfo == null)
					this.UserInfo = await GetUserInfoAsync();

				// Null entries are removed before the Select over Id below, which would otherwise
				// throw.
				if (Workgroups != null && Workgroups.Count > 0 && Workgroups.Contains(null))
				{
					Workgroups = Workgroups.Where(w => w != null).ToList();
				}

				if (Workgroups != null && Workgroups.Count > 0)
				{
					// The server sets RefreshAllData in the previous live data to ask for working
					// groups and user info to be reloaded.
					if (MachineLiveData != null && MachineLiveData.RefreshAllData)
					{
						List<WorkGroup> workgroups = await GetWorkGroupInfoAsync(Workgroups.Select(w => w.Id).ToList());
						Workgroups = workgroups;
						this.UserInfo = await GetUserInfoAsync();
					}
				}
				else
				{
					// With no working groups, the heartbeat is restarted once 45 seconds have
					// passed since the last successful one, but only if one has ever succeeded.
					if (_lastSuccessfulHeartbeat != new DateTime() && _lastSuccessfulHeartbeat.AddSeconds(45) <= DateTime.Now)
					{
						await SendStartHeartBeatAsync();
					}
					OnDataRefreshed();
					return;
				}

				var machineLiveData = await GetWorkGroupLiveDataAsync(Workgroups.Where(w => w != null).Select(w => w.Id).ToList());
				MachineLiveData = machineLiveData;
				OnDataRefreshed();
			}
			catch (Exception e)
			{
				ApplicationLog.Report(e);
			}
			finally
			{
				_isRefreshing = false;
			}
		}
		#endregion

		#region Udp
		public async Task SendUdpPackage()
		{
			// check for demo mode -> avoid udp transmission with log reader url
			if (_reader != null)
				return;

			double[] currentPosition = _geosensor.GetLatLong();

			// A position of exactly (0,0) is treated as "no GPS fix". Nothing is sent without an
			// assigned machine or when the user has SendPosition turned off.
			if ((currentPosition[0] == 0 && currentPosition[1] == 0) || this.UserInfo == null || this.UserInfo.AssignedMachine == null || !this.UserInfo.SendPosition)
			{
				// invalid gps data
				return;
			}
			//Validate if the UserHARVESTER Type

			if(this.UserInfo.AssignedMachine.ProductFamily != "Traktor")
			{
				return;
			}

			if (!_networksensor.NetworkConnected())
			{
				return;
			}
			try
			{
				UdpProfilePackage package = new UdpProfilePackage();
				package.IMEI = this.UserInfo.IMEI;
				package.Latitude = currentPosition[0];
				package.Longitude = currentPosition[1];
				package.ProfileNumber = 2378; // 0x94A
				package.ProtocolType = 1;
				package.Timestamp = DateTime.UtcNow;
				// The speed from the sensor is converted by * 3.6 (m/s to km/h) and then scaled by
				// 500, e.g. 2 m/s gives 3600. Negative speeds and headings are clamped to 0 before
				// building the payload.
				long speed = (long)(GeoSensor.GetSpeed() * 3.6 * 500);
				package.Payload = CreatePayload(speed >= 0 ? speed : 0, Math.Max(0, (long)GeoSensor.GetHeading()));

				await UdpCommunicationClient.SendProfilePackageAsync(package);
			}
			catch (Exception e)
			{
				ApplicationLog.Report(e);
			}
		}

		/// <summary>
		/// Speed and heading are written as hex with at least four digits and packed into the first
		/// bytes of an 8-byte payload; the rest stays zero. A value above 0xFFFF produces more
		/// digits, and more than 8 bytes in total would overflow the array.
		/// </summary>
		private static byte[] CreatePayload(long speed, long heading)
		{
			byte[] payload = new byte[8];

			var speedBytes = UdpCommunicationClient.HexStringToByteArray(speed.ToString("X4"));
			var headingBytes = UdpCommunicationClient.HexStringToByteArray(heading.ToString("X4"));

			var bytes = speedBytes.Concat(headingBytes).ToArray();

			for (int i = 0; i < bytes.Length; i++)
			{
				payload[i] = bytes[i];
			}

			return payload;
		}

		#endregion
	}
}
