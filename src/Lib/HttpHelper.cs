/*
 * Sends blocking HTTP GET and POST calls to the configured host and turns the outcomes into typed
 * results or exceptions. Each call builds a short-lived HttpClient over one static handler, waits
 * on the task with .Result, and logs the URI with the web-service token masked. The generic DoGet
 * deserializes JSON into T, the void DoGet accepts only a body containing the configured success
 * text, and DoPost returns the raw body. Both GETs turn a 404 into KeyNotFoundException and any
 * other failing status into ApplicationException carrying the status and reason.
 */
using Newtonsoft.Json;
using Norrotro.Moodle.Repo.Http.Models;
using Norrotro.Moodle.Resources;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using System.Web;

namespace Norrotro.Moodle.Repo.Http.Lib {

 internal class HttpHelper {

  /// <summary>
  /// Returns the body deserialized as T. It throws instead when the body names a configured error
  /// code, when the status is not a success, or when the body deserializes to null.
  /// </summary>
  public T DoGet<T>(string apiUri) {
   Object rawData = null;

   LogHelper.LogTraceMessage(Formatter.ToLogMessage(MethodInfo.GetCurrentMethod(), MaskToken(apiUri)));

   using var httpResponse = DoHttpGet(apiUri);

   LogHelper.LogTraceMessage(Formatter.ToLogMessage(MethodInfo.GetCurrentMethod(), httpResponse.ToString()));

   if(httpResponse == null) {
    throw new ApplicationException(string.Format(SR.UnexpectedErrorWith_P1, "httpResponse == null"));
   }

   if(httpResponse.IsSuccessStatusCode) {
    rawData = httpResponse.Content.ReadAsStringAsync().Result;

    LogHelper.LogTraceMessage(Formatter.ToLogMessage(MethodInfo.GetCurrentMethod(), rawData.ToString()));

    if(rawData == null) {
     throw new ApplicationException(string.Format(SR.UnexpectedErrorWith_P1, "rawDate=null"));
    }

    // Any body that contains either error code text anywhere, in any letter case, is treated as an
    // error reply, even when the text sits inside ordinary data.
    if(rawData.ToString().ToUpper().Contains(ConfigHelper.Moodle.Api.ErrorCode.InvalidUser.Value.ToUpper())
     || rawData.ToString().ToUpper().Contains(ConfigHelper.Moodle.Api.ErrorCode.InvalidCourseId.Value.ToUpper())) {

     var error = JsonConvert.DeserializeObject<MoodleRestCallErrorResponse>(rawData.ToString());
     // This exact, case-sensitive match decides the exception type. An invalid user becomes
     // KeyNotFoundException, the same as a 404; anything else becomes ApplicationException with
     // text like "errornocourseid::message".
     if(error.errorcode == ConfigHelper.Moodle.Api.ErrorCode.InvalidUser.Value) {
      throw new KeyNotFoundException();
     }
     throw new ApplicationException(error.errorcode + "::" + error.message);
    }

    // rawData is reused to hold the deserialized T, which is what the final cast returns.
    rawData = JsonConvert.DeserializeObject<T>(rawData.ToString());
    if(rawData == null) {
     throw new ApplicationException(string.Format(SR.UnexpectedErrorWith_P1, "JsonConvert.DeserializeObject<T>(rawData.ToString() == null"));
    }
   }
   else {
    
    if(httpResponse.StatusCode == System.Net.HttpStatusCode.NotFound) {
     throw new KeyNotFoundException();
    }
    throw new ApplicationException(httpResponse.StatusCode.ToString() + " " + httpResponse.ReasonPhrase);
   }
   return (T)rawData;
  }

  /// <summary>
  /// For calls with no result, a success status is not enough: the body must also contain the
  /// configured success text. Otherwise an ApplicationException is thrown, carrying the parsed
  /// message for an invalid user or the whole body in any other case.
  /// </summary>
  public void DoGet(string apiUri) {
   Object rawData = null;
   LogHelper.LogTraceMessage(Formatter.ToLogMessage(MethodInfo.GetCurrentMethod(), MaskToken(apiUri)));

   using var httpResponse = DoHttpGet(apiUri);

   LogHelper.LogTraceMessage(Formatter.ToLogMessage(MethodInfo.GetCurrentMethod(), httpResponse.ToString()));

   if(httpResponse == null) {
    throw new ApplicationException(string.Format(SR.UnexpectedErrorWith_P1, "httpResponse == null"));
   }

   if(httpResponse.IsSuccessStatusCode) {
    rawData = httpResponse.Content.ReadAsStringAsync().Result;

    if(rawData == null) {
     LogHelper.LogErrorMessage(Formatter.ToLogMessage(MethodInfo.GetCurrentMethod(), "httpResponse.Content=null"));
     throw new ApplicationException(string.Format(SR.UnexpectedErrorWith_P1, "httpResponse.Content=null"));
    }

    if(rawData.ToString().ToUpper().Contains(ConfigHelper.Moodle.Api.CallResultStatus.Success.Value.ToUpper())) {
     //{"status":"success"}
     _ = JsonConvert.DeserializeObject<MoodleRestCallErrorResponse>(rawData.ToString());
     LogHelper.LogTraceMessage(Formatter.ToLogMessage(MethodInfo.GetCurrentMethod(), rawData.ToString()));
    }
    else {

     if(rawData.ToString().ToUpper().Contains(ConfigHelper.Moodle.Api.ErrorCode.InvalidUser.Value.ToUpper())) {
      var error = JsonConvert.DeserializeObject<MoodleRestCallErrorResponse>(rawData.ToString());
      LogHelper.LogErrorMessage(Formatter.ToLogMessage(MethodInfo.GetCurrentMethod(), rawData.ToString()));
      throw new ApplicationException(error.message);
     }
     LogHelper.LogTraceMessage(Formatter.ToLogMessage(MethodInfo.GetCurrentMethod(), rawData.ToString()));
     throw new ApplicationException(rawData.ToString());
    }
   }
   else {
    if(httpResponse.StatusCode == System.Net.HttpStatusCode.NotFound) {
     throw new KeyNotFoundException();
    }
    throw new ApplicationException(httpResponse.StatusCode.ToString() + " " + httpResponse.ReasonPhrase);
   }
  }

  /// <summary>
  /// There is no status check or error mapping here: the body is returned whatever the status code,
  /// and the JSON body is logged without masking.
  /// </summary>
  public string DoPost(string apiUri, string jsonPostBodyString) {
   LogHelper.LogTraceMessage(Formatter.ToLogMessage(MethodInfo.GetCurrentMethod(), MaskToken(apiUri), jsonPostBodyString));
   var content = new StringContent(jsonPostBodyString, Encoding.UTF8, ConfigHelper.Moodle.Api.ContentTypeValue.Value);

   using var httpResponse = DoHttpPost(apiUri, content);

   LogHelper.LogTraceMessage(Formatter.ToLogMessage(MethodInfo.GetCurrentMethod(),  httpResponse.ToString()));

   return httpResponse.Content.ReadAsStringAsync().Result;
  }

  /// <summary>
  /// The client is disposed on return while the response lives on; the callers own the response and
  /// dispose it with using. .Result blocks the thread and surfaces failures wrapped in
  /// AggregateException.
  /// </summary>
  private HttpResponseMessage DoHttpGet(string uriPath) {
   using var httpClient = BuildHttpClient();
   return httpClient.GetAsync(uriPath).Result;
  }

  private HttpResponseMessage DoHttpPost(string uriPath, StringContent content) {
   using var httpClient = BuildHttpClient();
   return httpClient.PostAsync(uriPath, content).Result;
  }

  // One handler for all clients, so connections are pooled and reused rather than opened per call.
  private static readonly SocketsHttpHandler SharedHandler = new SocketsHttpHandler { PooledConnectionLifetime = TimeSpan.FromMinutes(2) };

  /// <summary>
  /// A new client per call over the shared handler, which disposing the client leaves open; the
  /// base address ends with the delimiter so relative paths resolve against the host root.
  /// </summary>
  private HttpClient BuildHttpClient() {

   HttpClient httpClient = new HttpClient(SharedHandler, false);
   var baseApiUri = ConfigHelper.Moodle.Api.Uri.Scheme.Value + ConfigHelper.Moodle.Api.Uri.HostName.Value + ConfigHelper.Moodle.Api.Uri.DelimiterCharacter.Value;
   // Relative URIs passed to GetAsync or PostAsync resolve against this address; absolute ones,
   // like those ConfigHelper's Uri classes build, are used as they are.
   httpClient.BaseAddress = new Uri(baseApiUri);
   httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(ConfigHelper.Moodle.Api.ContentTypeValue.Value));
   return httpClient;
  }

  /// <summary>
  /// Produces a single URL-encoded key=value pair: ("q", "a b") gives "q=a+b".
  /// </summary>
  public static string AddBuildGetParameter(string key, string value) {
   var parms = HttpUtility.ParseQueryString(string.Empty);
   parms[key] = value;
   return (parms.ToString());
  }

  private static string MaskToken(string uri) {
   var token = ConfigHelper.Moodle.Api.UserToken.Value;
   // The empty-token guard is needed because string.Replace throws on an empty search value;
   // otherwise every occurrence of the token becomes ********.
   if(string.IsNullOrEmpty(uri) || string.IsNullOrEmpty(token)) return uri;
   return uri.Replace(token, "********");
  }

 }//EO-Class
}
