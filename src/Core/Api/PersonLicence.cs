using Newtonsoft.Json;

using System;

namespace FleetView.Core.Api
{
  /// <summary>
  /// Defines the PersonalLicence Format supplied by Live API
  /// {
  ///-"personenLizenzId": 0,
  ///-"startdatum": "2019-05-03T09:06:08.270Z",
  ///-"enddatum": "2019-05-03T09:06:08.270Z",
  ///-"lizenztyp": "adminno",
  ///-"pin": "string",
  ///-"kennung": "string"
  ///}
  /// </summary>
  public class PersonLicence
  {
    /// <summary>
    /// The licence JSON uses German key names; the string in each attribute must stay as the API
    /// sends it.
    /// </summary>
    [JsonProperty("personenLizenzId")]
    public int LicenseId { get; set; }

    [JsonProperty("startdatum")]
    public DateTime? StartDate { get; set; }

    [JsonProperty("enddatum")]
    public DateTime? EndDate { get; set; }

    /// <summary>
    /// Typed as object, so these three keep whatever JSON shape arrives and callers must check the
    /// type themselves.
    /// </summary>
    [JsonProperty("lizenztyp")]
    public object LicenseType { get; set; }

    [JsonProperty("pin")]
    public object Pin { get; set; }

    [JsonProperty("kennung")]
    public object Kennung { get; set; }
  }
}
