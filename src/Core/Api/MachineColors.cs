using System.Collections.Generic;

namespace FleetView.Core.Api
{
  /// <summary>
  /// These colors are part of a programmatic decision from the owner of the Live
  /// Service we have integrated with. They align with a set of MAchine Types
  /// </summary>
  public static class MachineColors
  {
    /// <summary>
    /// Each getter builds a fresh list, so callers can change the result without affecting later
    /// calls.
    /// </summary>
    public static List<string> ColorCodes
    {
      get
      {
        //They are the backup colors provided by Live, this is a solid stop gap until Color is offered via the API.
        var machineColorCodes = new List<string>();
        // The order is the index order, so inserting or removing an entry shifts the colour of
        // every machine after it.
        machineColorCodes.Add("#cc00cc");
        machineColorCodes.Add("#0033ff");
        machineColorCodes.Add("#00cc99");
        machineColorCodes.Add("#993300");
        machineColorCodes.Add("#00ccff");
        machineColorCodes.Add("#999999");
        machineColorCodes.Add("#660099");
        machineColorCodes.Add("#cc9900");
        machineColorCodes.Add("#9966ff");
        machineColorCodes.Add("#333333");
        machineColorCodes.Add("#ff6666");
        machineColorCodes.Add("#006666");
        machineColorCodes.Add("#3399ff");
        machineColorCodes.Add("#990066");
        machineColorCodes.Add("#cc6600");
        return machineColorCodes;
      }
    }

    /// <summary>
    /// The same 15 codes as the general list in a different order; order decides which harvester
    /// gets which colour.
    /// </summary>
    public static List<string> HarvesterColorCodes
    {
      get
      {
        //Based upon that same Owner Defined Color Mapping Harvesters have their own set of colors.
        var harvesterColorCodes = new List<string>();
        harvesterColorCodes.Add("#cc00cc");
        harvesterColorCodes.Add("#0033ff");
        harvesterColorCodes.Add("#999999"); //Same Color Different Name
        harvesterColorCodes.Add("#cc6600"); //Same Color Different Name
        harvesterColorCodes.Add("#333333"); //Same Color Different Name
        harvesterColorCodes.Add("#00ccff");
        harvesterColorCodes.Add("#00cc99");
        harvesterColorCodes.Add("#993300");
        harvesterColorCodes.Add("#660099");
        harvesterColorCodes.Add("#cc9900");
        harvesterColorCodes.Add("#9966ff");
        harvesterColorCodes.Add("#ff6666");
        harvesterColorCodes.Add("#006666");
        harvesterColorCodes.Add("#3399ff");
        harvesterColorCodes.Add("#990066");
        return harvesterColorCodes;
      }
    }

    /// <summary>
    /// Tractor order is the harvester order reversed, so index 0 here matches index 14 there.
    /// </summary>
    public static List<string> TractorColorCodes
    {
      get
      {
        //This set of hex values matches the displaynames for Tractors.
        var tractorColorCodes = new List<string>();
        tractorColorCodes.Add("#990066");
        tractorColorCodes.Add("#3399ff");
        tractorColorCodes.Add("#006666");
        tractorColorCodes.Add("#ff6666");
        tractorColorCodes.Add("#9966ff");
        tractorColorCodes.Add("#cc9900");
        tractorColorCodes.Add("#660099");
        tractorColorCodes.Add("#993300");
        tractorColorCodes.Add("#00cc99");
        tractorColorCodes.Add("#00ccff");
        // These three share their hex values with other lists but appear in another order.
        tractorColorCodes.Add("#333333"); //Same Color different name
        tractorColorCodes.Add("#cc6600"); //Same Color different name
        tractorColorCodes.Add("#999999"); //Same Color different name
        tractorColorCodes.Add("#0033ff");
        tractorColorCodes.Add("#cc00cc");
        return tractorColorCodes;
      }
    }
  }
}
