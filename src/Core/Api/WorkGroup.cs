using Newtonsoft.Json;

using System.Collections.Generic;

namespace FleetView.Core.Api
{
  /// <summary>
  /// Workgroup Definition based upon Live REST API
  /// </summary>
  public class WorkGroup
  {
    /// <summary>
    ///     {
    ///     "id": 0,
    ///     "name": "cypress",
    ///     "machines": [
    ///       {
    ///       "machineId": 0,
    ///       "name": "string",
    ///       "model": "string",
    ///       "serial": "string",
    ///       "machineType": "string",
    ///       "productFamily": "string",
    ///       "productGroup": "string",
    ///       "timezone": "string",
    ///       "activationDate": {},
    ///       "customerId": 0,
    ///       "color": "string",
    ///       "couplingId": 0
    ///     }
    ///   ],
    ///   "adminIdentifier": "string",
    ///   "adminLicenceId": 0,
    ///   "machineIds": [
    ///     0
    ///   ],
    ///   "couplingIds": [
    ///     0
    ///   ],
    ///   "active": true
    /// }
    /// </summary>
    [JsonProperty("id")]
    public long Id { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }

    /// <summary>
    /// Machines and MachineIds are filled separately by the JSON and are not kept in step by this
    /// class.
    /// </summary>
    [JsonProperty("machines")]
    public List<Machine> Machines { get; set; }

    [JsonProperty("machineIds")]
    public List<long> MachineIds { get; set; }

    /// <summary>
    /// Nullable so a group without an admin licence deserializes as null rather than 0.
    /// </summary>
    [JsonProperty("adminLicenceId")]
    public long? AdminLicenceId { get; set; }

    [JsonProperty("adminIdentifier")]
    public string AdminIdentifier { get; set; }

    [JsonProperty("couplingIds")]
    public List<long> CouplingIds { get; set; }

    [JsonProperty("active")]
    public bool Active { get; set; }

    /// <summary>
    /// Lists start empty so a new group, or JSON lacking these keys, never leaves them null.
    /// </summary>
    public WorkGroup()
    {
      Machines = new List<Machine>();
      MachineIds = new List<long>();
      CouplingIds = new List<long>();
    }
  }
}
