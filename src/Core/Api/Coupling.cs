using System.Collections.Generic;
using Newtonsoft.Json;

namespace FleetView.Core.Api
{
  /// <summary>
  /// Defines the Coupling Format supplied by Live API
  /// {
  ///-"coupledMachines": [
  ///---{
  ///-----"machineId": 0,
  ///-----"name": "string",
  ///-----"model": "string",
  ///-----"serial": "string",
  ///-----"machineType": "string",
  ///-----"productFamily": "string",
  ///-----"productGroup": "string",
  ///-----"timezone": "string",
  ///-----"activationDate": {},
  ///-----"customerId": 0,
  ///-----"color": "string",
  ///-----"couplingId": 0
  ///-----}
  ///-],
  ///-"donorName": "string"
  ///}
  /// </summary>
  public class Coupling
  {
    [JsonProperty("coupledMachines")]
    public List<Machine> CoupledMachines { get; set; }

    [JsonProperty("donorName")]
    public string DonorName { get; set; }

    /// <summary>
    /// Starts empty so a coupling without machines yields an empty list rather than null.
    /// </summary>
    public Coupling()
    {
      CoupledMachines = new List<Machine>();
    }
  }
}
