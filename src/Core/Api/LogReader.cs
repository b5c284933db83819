using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace FleetView.Core.Api
{
  /// <summary>
  /// Replays recorded API responses from LogInformation.txt in the personal folder, cycling through
  /// each route in turn.
  /// </summary>
  public class LogReader
  {
    /// <summary>
    /// Static lists are replaced by each new LogReader, so the last instance built sets what every
    /// instance returns.
    /// </summary>
    public static List<string> LiveDataList { get; set; }

    public static List<string> WorkingGroupsList { get; set; }

    public static List<string> UserInfoList { get; set; }
    
    public static List<string> AllWorkingGroupsList { get; set; }

    //Instead of a timer based approach, we will be reading the entire file. Each route
    //has to be iterated over a number of times, each representing a client action. 
    private int _userIndex;
    private int _workingGroupIndex;
    private int _liveDataIndex;

    public LogReader()
    {
      LiveDataList = new List<string>();

      //Preload all types from their Json files and cache the result
      WorkingGroupsList = new List<string>();

      UserInfoList = new List<string>();

      AllWorkingGroupsList = new List<string>();
      // A missing or unreadable log file is reported and leaves every list empty.
      try
      {
        // Each line holds fields split by ';': field 0 is the user, field 1 the date, field 5 the
        // URL and field 6 the response JSON.
        var lines = File.ReadAllLines(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "LogInformation.txt"));
        var validEntries = GetValidLogEntries(lines);
        foreach (var entry in validEntries)
        {
          DataLineValue requestData = GetDataFromEntry(entry);
          if (requestData.Url == "livedata")
          {
            LiveDataList.Add(requestData.ResponseJsonString);
          }
          if (requestData.Url == "user")
          {
            UserInfoList.Add(requestData.ResponseJsonString);
          }
          if (requestData.Url == "workinggroup")
          {
            WorkingGroupsList.Add(requestData.ResponseJsonString);
          }
        }
      }
      catch (Exception ex)
      {
        ApplicationLog.Report(ex);
      }
    }

    public string GetResponse(string url)
    {
      var response = string.Empty;
      var userRouteURLSections = url.Split('/'); //Spliting a URL representation of an API Endpoint, we grab the LAST element which should show the Specific route we are testing against.
      // Segment 6 of the URL split on '/' is the route name, so the URL must have at least 7
      // segments.
      if (userRouteURLSections[6] == "livedata")
      {
        // Each route index wraps back to 0 after the last entry, so responses repeat in a loop; an
        // empty list throws.
        if (_liveDataIndex == LiveDataList.Count) //exceeding the final entry
        {
          _liveDataIndex = 0; //Start Over
        }
        response = LiveDataList[_liveDataIndex];
        _liveDataIndex++;
      }
      else if (userRouteURLSections[6] == "user")
      {
        if (_userIndex == UserInfoList.Count) //exceeding the final entry
        {
          _userIndex = 0; //Start Over
        }

        response = UserInfoList[_userIndex];
        _userIndex++;
      }
      else if (userRouteURLSections[6] == "workinggroup")
      {
        if (_workingGroupIndex == WorkingGroupsList.Count) //exceeding the final entry
        {
          _workingGroupIndex = 0; //Start Over
        }
        response = WorkingGroupsList[_workingGroupIndex];
        _workingGroupIndex++;
      }
      else if (userRouteURLSections[6] == "workinggroups")
      {
        // The all-groups route always returns the first recorded response and never advances.
        response = AllWorkingGroupsList[0];
      }
      return response;
    }

    private static List<string> GetValidLogEntries(string[] lines)
    {
      if (lines == null)
      {
        throw new ArgumentNullException();
      }

      var validEntries = new List<string>();
      try
      {
        //Remove comments, etc
        for (var i = 1; i < lines.Length; i++) //Skip First Line
        {
          // Lines containing '<', which are treated as HTML, and blank lines are dropped.
          if (!lines[i].Contains("<") && !string.IsNullOrWhiteSpace(lines[i]))
          {
            // All-groups responses are collected here, before the last-login cut, so they come
            // from the whole log.
            if (GetDataFromEntry(lines[i]).Url == "workinggroups")
            {
              AllWorkingGroupsList.Add(GetDataFromEntry(lines[i]).ResponseJsonString);
            }

            validEntries.Add(lines[i]); //Clean very bad records out that are HTML or just not valid data.
          }
        }

        //Last Relevent Log-In we will simulate
        var index = GetLastLoginIndex(validEntries);

        // Keeps only the entries from the last login onwards; with index 0 everything is kept.
        var relevantEntries = new string[validEntries.Count - index];
        Array.Copy(validEntries.ToArray(), index, relevantEntries, 0, relevantEntries.Length);
        return relevantEntries.ToList();
      }
      catch (Exception ex)
      {
        ApplicationLog.Report(ex);
        // On any parsing error, every valid entry is returned without the last-login cut.
        return validEntries;
      }
    }

    //This scans all the entries (records of URL requests and responses), and locates the last one stored for login
    //This is critical in the mocking of the responses since our requirement is "last login".
    private static int GetLastLoginIndex(IList<string> entries)
    {
      // Finds the last "user" entry whose date matches the final entry's date; if the entry before
      // it is a matching "workinggroup", that one is the start.
      var index = 0;
      var timeStamp = GetDataFromEntry(entries[entries.Count - 1]).Date;
      // Starts at 1 because the check looks at the entry before it; a match at index 0 is never
      // found.
      for (var i = 1; i < entries.Count; i++)
      {
        DataLineValue requestData = GetDataFromEntry(entries[i]);
        if (requestData.Url == "user" && requestData.Date == timeStamp)
        {
          Console.WriteLine(entries[i - 1].Split(';')[5].Split('/')[6]);
          DataLineValue requestDataPrevious = GetDataFromEntry(entries[i - 1]);
          if (requestDataPrevious.Url == "workinggroup" && requestDataPrevious.Date == timeStamp)
          {
            index = i - 1;
          }
          else
          {
            index = i;
          }
        }
      }
      return index;
    }

    private static DataLineValue GetDataFromEntry(string line)
    {
      var dataLineElements = line.Split(';');
      // Lines with fewer than 6 fields return null, and callers that read Url from the result then
      // throw.
      if (dataLineElements.Length < 6)
        return null;
      var urlParts = dataLineElements[5];

      var dlv = new DataLineValue();
      dlv.User = dataLineElements[0];
      dlv.Date = dataLineElements[1];
      // The URL must split into at least 7 segments and the line must have at least 7 fields, or
      // indexing throws.
      dlv.Url = urlParts.Split('/')[6];
      dlv.ResponseJsonString = dataLineElements[6];
      return dlv;
    }
  }

  public class DataLineValue
  {
    public string User { get; set; }
    public string Date { get; set; }
    public string RequestStartAt { get; set; }
    public string ResponseAt { get; set; }
    public string JsonParsedAt { get; set; }
    public string Url { get; set; }
    public string ResponseJsonString { get; set; }
  }
}
