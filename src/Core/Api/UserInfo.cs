using Newtonsoft.Json;

namespace FleetView.Core.Api
{
  /// <summary>
  /// Defines the User Info Format supplied by Live API
  /// {
  ///-"userId": "string",
  ///-"name": "string",
  ///-"machineModel": "string",
  ///-"doSendPosition": true,
  ///-"machineFamily": "string",
  ///-"imei": 0,
  ///| "machine": {
  ///----"machineId": 0
  ///----"name": "string",
  ///----"model": "string",
  ///----"serial": "string",
  ///----"machineType": "string",
  ///----"productFamily": "string",
  ///----"productGroup": "string",
  ///----"timezone": "string",
  ///----"activationDate": {},
  ///----"customerId": 0,
  ///----"color": "string",
  ///-}
  ///}
  /// </summary>
  public class UserInfo
  {
    /// <summary>
    /// The sample shows userId as a string, but it is read into an int, so a non-numeric id fails
    /// deserialization.
    /// </summary>
    [JsonProperty("userId")]
    public int Id { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("machineModel")]
    public string MachineModel { get; set; }

    [JsonProperty("doSendPosition")]
    public bool SendPosition { get; set; }

    [JsonProperty("machineFamily")]
    public string MachineFamily { get; set; }

    /// <summary>
    /// Stored as a long because an IMEI of 15 digits exceeds the int range.
    /// </summary>
    [JsonProperty("imei")]
    public long IMEI { get; set; }

    /// <summary>
    /// Null when the JSON has no machine, so callers must check it before use.
    /// </summary>
    [JsonProperty("machine")]
    public Machine AssignedMachine { get; set; }
  }
}
