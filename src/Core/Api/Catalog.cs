using Newtonsoft.Json;

namespace FleetView.Core.Api
{
  /// <summary>
  /// Defines the Catalog Format supplied by Live API
  /// </summary>
  public class Catalog
  {
    /// <summary>
    /// Not all Catalogs have this field. May be a displayable name
    /// </summary>
    [JsonProperty("locationName")]
    public string LocationName { get; set; }

    /// <summary>
    /// Country code in 2 digit form
    /// </summary>
    [JsonProperty("name")]
    public string Name { get; set; }

    /// <summary>
    /// Longitude Minimum
    /// The bounding box in which this Catalog is valid
    /// </summary>
    [JsonProperty("lonMin")]
    public double MinLongitude { get; set; }

    /// <summary>
    /// Longitude Maximum
    /// The bounding box in which this Catalog is valid
    /// </summary>
    [JsonProperty("lonMax")]
    public double MaxLongitude { get; set; }

    /// <summary>
    /// Latitude Minimum
    /// The bounding box in which this Catalog is valid
    /// </summary>
    [JsonProperty("latMin")]
    public double MinLatitude { get; set; }

    /// <summary>
    /// Latitude Maximum
    /// The bounding box in which this Catalog is valid
    /// </summary>
    [JsonProperty("latMax")]
    public double MaxLatitude { get; set; }

    /// <summary>
    ///   Area in m2 of the country's bounding box
    /// </summary>
    [JsonProperty("area")]
    public double Area { get; set; }

    /// <summary>
    /// The Catalog defines specific URL routes to be used in place of a service
    /// Base and other information. Even if a Random Catalog Type exists these routes
    /// do not have to be used.
    /// The Names are listed below.
    /// license-create & license-login @ activation-api 
    /// user-info @ userinfo-api
    /// workinggroup-read(no trailing s), workinggroup-create, etc @ workinggroup-api
    /// coupling-read(no trailing s), coupling-create, etc @ coupling-api
    /// gps @ gps-api
    /// Example:
    /// license-create@activation-api : /api/v1/license/create
    /// user-info@user-config-api : v1/user/ {uid}/userinfo
    /// </summary>
    [JsonProperty("catalogueType")]
    public string CatalogType { get; set; }
  }
}
