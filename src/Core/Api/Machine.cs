using Newtonsoft.Json;
using System;

namespace FleetView.Core.Api
{
  /// <summary>
  /// Defines the Machine Format supplied by Live API
  /// {
  ///-"machineId": 0
  ///-"name": "string",
  ///-"model": "string",
  ///-"serial": "string",
  ///-"machineType": "string",
  ///-"productFamily": "string",
  ///-"productGroup": "string",
  ///-"timezone": "string",
  ///-"activationDate": {},
  ///-"customerId": 0,
  ///-"color": "string",
  ///-"couplingId": 0
  ///}
  /// </summary>
  public class Machine
  {
    /// <summary>
    /// Property names must match the API JSON keys exactly; renaming a C# property is fine, but
    /// changing the string breaks deserialization.
    /// </summary>
    [JsonProperty("machineId")]
    public long MachineId { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("model")]
    public string Model { get; set; }

    [JsonProperty("serial")]
    public string Serial { get; set; }

    [JsonProperty("machineType")]
    public string MachineType { get; set; }

    [JsonProperty("productFamily")]
    public string ProductFamily { get; set; }

    [JsonProperty("productGroup")]
    public string ProductGroup { get; set; }

    [JsonProperty("timezone")]
    public string Timezone { get; set; }

    /// <summary>
    /// Nullable so an absent or null activation date deserializes without error.
    /// </summary>
    [JsonProperty("activationDate")]
    public DateTime? ActivationDate { get; set; }

    [JsonProperty("customerId")]
    public long CustomerId { get; set; }

    [JsonProperty("color")]
    public string Color { get; set; }

    /// <summary>
    /// A missing couplingId deserializes as 0, so 0 cannot be told apart from an explicit zero id.
    /// </summary>
    [JsonProperty("couplingId")]
    public long CouplingId { get; set; }
  }
}
