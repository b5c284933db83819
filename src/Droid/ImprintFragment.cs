using System.Globalization;
using System.IO;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Webkit;

namespace FleetView.Droid
{
  /// <summary>
  /// Shows the imprint page from the app assets in the UI language, with English as the
  /// fallback.
  /// </summary>
  public class ImprintFragment : Fragment
  {
    public override void OnCreate(Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);
      Activity.Title = GetString(Resource.String.imprint_title);
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      // The WebView is built in code, so no layout resource is needed.
      var view = new WebView(inflater.Context);
      view.Settings.CacheMode = CacheModes.Default;
      view.Settings.JavaScriptEnabled = true;
      return view;
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
      base.OnViewCreated(view, savedInstanceState);
      // The language code is upper-cased to match the asset names, so "en" opens
      // Imprint_EN.html.
      using (var stream = CreateStream(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToUpperInvariant()))
      using (var reader = new StreamReader(stream))
      {
        var content = reader.ReadToEnd();
        reader.Close();
        stream.Close();
        ((WebView)view).LoadDataWithBaseURL(null, content, "text/html", "utf-8", null);
      }
    }

    /// <summary>
    /// Any failure to open the language file falls back to the English imprint page, so the English
    /// asset must always ship.
    /// </summary>
    private Stream CreateStream(string languageCode)
    {
      if (string.IsNullOrWhiteSpace(languageCode))
      {
        return Context.Assets.Open("Imprint/Imprint_EN.html", Android.Content.Res.Access.Buffer);
      }
      try
      {
        return Context.Assets.Open("Imprint/Imprint_" + languageCode + ".html", Android.Content.Res.Access.Buffer);
      }
      catch (System.Exception)
      {
        return Context.Assets.Open("Imprint/Imprint_EN.html", Android.Content.Res.Access.Buffer);
      }
    }
  }
}
