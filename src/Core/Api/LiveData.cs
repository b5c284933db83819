/*
 * Models the live position payload: Newtonsoft maps the short JSON keys onto readable properties,
 * so LiveData holds a refresh flag plus a list of MachineData records, one per machine.
 * LocationUpdateEventArgs is separate and carries just one latitude/longitude pair to event
 * handlers.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace FleetView.Core.Api
{
  /// <summary>
  /// Defines the Location Data Format supplied by Live API
  /// </summary>
  public class LiveData
  {
    [JsonProperty("rf")]
    public bool RefreshAllData { get; set; }

    [JsonProperty("d")]
    public List<MachineData> MachineData { get; set; }

    /// <summary>
    /// Creating the list here means a payload with no "d" key still yields an empty list, so
    /// callers can loop over it without a null check.
    /// </summary>
    public LiveData()
    {
      MachineData = new List<MachineData>();
    }
  }

  public class MachineData
  {
    [JsonProperty("i")]
    public long IMEI { get; set; }

    [JsonProperty("m")]
    public long MachineId { get; set; }

    [JsonProperty("se")]
    public string Serial { get; set; }

    [JsonProperty("la")]
    public double Latitude { get; set; }

    [JsonProperty("lo")]
    public double Longitude { get; set; }

    [JsonProperty("t")]
    public long Timestamp { get; set; }

    [JsonProperty("g")]
    public int GraintankLevel { get; set; }

    [JsonProperty("refreshData")]
    public bool RefreshData { get; set; }

    [JsonProperty("s")]
    public string Status { get; set; }

    /// <summary>
    /// OfflineSince and Speed stay strings; nothing here parses them into dates or numbers.
    /// </summary>
    [JsonProperty("o")]
    public string OfflineSince { get; set; }

    [JsonProperty("sp")]
    public string Speed { get; set; }

    [JsonProperty("b")]
    public int Bearing { get; set; }

    [JsonProperty("r")]
    public int Reverse { get; set; }
  }

  public class LocationUpdateEventArgs : System.EventArgs
  {
    public double[] Position { get; private set; }

    public LocationUpdateEventArgs(double lat, double lon)
    {
      // Order is fixed: Position[0] is latitude, Position[1] is longitude.
      Position = new double[] { lat, lon }; //Right Now, there are only two pieces of Information, Lat and Long
    }
  }
}
