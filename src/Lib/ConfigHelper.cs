/*
 * Reads typed values from the application's appSettings and falls back to built-in defaults,
 * exposing them through nested static classes grouped by area. Each class pairs a private key with
 * a default and a Value that re-reads the setting on every access, and ToDisplay returns that key
 * with the current effective value. The Uri classes assemble request URLs by joining Scheme,
 * HostName and RestPath with a query string; the web-service query defaults embed the format and
 * token settings. HttpHelper searches response bodies for the ErrorCode and CallResultStatus
 * texts.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;

namespace Norrotro.Moodle.Repo.Http.Lib {

 public class ConfigHelper {

  /// <summary>
  /// Required setting: a missing key throws, and a present value that Convert.ChangeType cannot
  /// turn into T also throws, with the original conversion error dropped. Invariant culture means
  /// "1.5" reads as one and a half whatever the server locale is.
  /// </summary>
  private static T GetSetting<T>(string name) {
   string value = ConfigurationManager.AppSettings[name];
   if(value == null) {
    throw new Exception(string.Format("Could not find setting '{0}',", name));
   }
   try {
    return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
   }
   catch {
    throw new Exception(string.Format("Invalid value for setting '{0}' is not a valid {1}", name, typeof(T).ToString()));
   }
  }

  /// <summary>
  /// Optional setting: only a missing key yields defaultValue. A key that is present but empty
  /// still goes through conversion, so for a string T it returns "" rather than the default, and
  /// for a numeric T it throws.
  /// </summary>
  private static T GetSetting<T>(string name, T defaultValue) {
   string value = ConfigurationManager.AppSettings[name];
   if(value == null) {
    return defaultValue;
   } else {
    try {
     return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
    }
    catch {
     throw new Exception(string.Format("Invalid value for setting '{0}' is not a valid {1}", name, typeof(T).ToString()));
    }
   }
  }

  /// <summary>
  /// Splits on commas and keeps, in order, only the items Int32.TryParse accepts: "1,x, 3" gives
  /// [1, 3], because surrounding spaces are allowed and "x" is silently dropped. source must not be
  /// null, or Split throws.
  /// </summary>
  private static int[] ToIntArray(string source) {
   var input = source.Split(',');
   if(input.Count() <= 0) return new int[0];
   var intValues = new List<int>();
   foreach(string item in input) {
    int x;
    if(Int32.TryParse(item, out x))
     intValues.Add(x);
   }
   return intValues.ToArray();
  }

  //####################################################################################################
  //####################################################################################################
  //####################################################################################################

  public class Moodle {

   public class Api {
    public class RestFormat {
     public static KeyValuePair<string, string> ToDisplay() {
      return new KeyValuePair<string, string>(Key, Value);
     }
     private const string Key = "Moodle.Api.Rest.Format";
     private const string DefaultValue = "json";
     public static string Value {
      // There is no caching: AppSettings is read on each get, so a changed setting is seen on the
      // next access.
      get { return GetSetting(Key, DefaultValue); }
      private set { }
     }
    }

    public class UserToken {
     public static KeyValuePair<string, string> ToDisplay() {
      return new KeyValuePair<string, string>(Key, Value);
     }
     private const string Key = "Moodle.Api.User.Token";
     private const string DefaultValue = "YOUR_MOODLE_WS_TOKEN";
     public static string Value {
      get { return GetSetting(Key, DefaultValue); }
      private set { }
     }
    }

    public class ContentTypeValue {
     public static KeyValuePair<string, string> ToDisplay() {
      return new KeyValuePair<string, string>(Key, Value);
     }
     private const string Key = "Ua.Api.Rest.Content.Type.Value";
     /// <summary>
     /// The same value sets both the POST body content type and the Accept header in HttpHelper.
     /// </summary>
     private const string DefaultValue = "application/json";
     public static string Value {
      get { return GetSetting(Key, DefaultValue); }
      private set { }
     }
    }

    //################################################################################################
    //
    public class Uri {

     public class DelimiterCharacter {
      public static KeyValuePair<string, string> ToDisplay() {
       return new KeyValuePair<string, string>(Key, Value);
      }
      private const string Key = "Moodle.Api.Uri.Delimiter.Character";
      private const string DefaultValue = "/";
      public static string Value {
       get { return GetSetting(Key, DefaultValue); }
       private set { }
      }
     }

     public class Scheme {
      public static KeyValuePair<string, string> ToDisplay() {
       return new KeyValuePair<string, string>(Key, Value);
      }
      private const string Key = "Moodle.Api.Uri.Scheme";
      /// <summary>
      /// Includes the "://" so that HostName can be concatenated directly; a configured value must
      /// keep that suffix.
      /// </summary>
      private const string DefaultValue = "http://";
      public static string Value {
       get { return GetSetting(Key, DefaultValue); }
       private set { }
      }
     }

     public class HostName {
      public static KeyValuePair<string, string> ToDisplay() {
       return new KeyValuePair<string, string>(Key, Value);
      }
      private const string Key = "Moodle.Api.Host.Name";
      private const string DefaultValue = "dev-lms.example";
      public static string Value {
       get { return GetSetting(Key, DefaultValue); }
       private set { }
      }
     }

     public class RestPath {
      public static KeyValuePair<string, string> ToDisplay() {
       return new KeyValuePair<string, string>(Key, Value);
      }
      private const string Key = "Moodle.Api.Rest.Path";
      /// <summary>
      /// Starts with "/" because it is appended straight after HostName with no delimiter in
      /// between.
      /// </summary>
      private const string DefaultValue = "/webservice/rest/server.php";
      public static string Value {
       get { return GetSetting(Key, DefaultValue); }
       private set { }
      }
     }

     //============================================================

     public class CoursePage {
      public static KeyValuePair<string, string> ToDisplay() {
       // Shows the course page URL built for the sample id "-1".
       return new KeyValuePair<string, string>(Key, Value("-1"));
      }
      private const string Key = "Moodle.Api.Uri.Course.Page";
      private const string DefaultValue = "/course/view.php?idnumber={0}";
      public static string Value(string courseId) {
       string websiteRoot = Moodle.Api.Uri.Scheme.Value + Moodle.Api.Uri.HostName.Value;
       return websiteRoot + string.Format(GetSetting(Key, DefaultValue), courseId);
      }
     }//EO-int-class

     //=========================================================

     public class CoursesByIdNumberList {
      public static KeyValuePair<string, string> ToDisplay() {
       return new KeyValuePair<string, string>(Key, Value(new List<string>()));
      }
      private const string Key = "Moodle.Api.Uri.Courses.By.Id.Number";
      /// <summary>
      /// Because this is static readonly, the default query is built once, at type initialization,
      /// from the RestFormat and UserToken values of that moment. Later changes to those two
      /// settings do not reach it unless this class's own key is set.
      /// </summary>
      private static readonly string DefaultValue = "?moodlewsrestformat=" + Moodle.Api.RestFormat.Value + "&wstoken=" + Moodle.Api.UserToken.Value + "&wsfunction=local_get_courses_by_idnumber";

      /// <summary>
      /// Appends one indexed options entry per id after the base query: ["A","B"] gives
      /// "&amp;options[idnums][0]=A&amp;options[idnums][1]=B". An empty list adds nothing, so
      /// ToDisplay shows the bare call URL.
      /// </summary>
      public static string Value(List<string> courseIdNumbers) {
       var sb = new StringBuilder();
       var ndx = 0;
       // Ids are URL-encoded, so ids containing "&" or "=" keep the query intact.
       courseIdNumbers.ForEach(item => sb.Append(string.Format("&options[idnums][{0}]={1}", ndx++, HttpUtility.UrlEncode(item))));
       return Moodle.Api.Uri.Scheme.Value + Moodle.Api.Uri.HostName.Value + Moodle.Api.Uri.RestPath.Value + GetSetting(Key, DefaultValue) + sb.ToString();
      }

     }//EO-int-class

     //======================================================

     public class UserCoursesByUserId {
      public static KeyValuePair<string, string> ToDisplay() {
       // Displays "-1" as the value rather than a built URL.
       return new KeyValuePair<string, string>(Key, "-1");
      }
      private const string Key = "Moodle.Api.Uri.User.Courses.By.User.Id";
      /// <summary>
      /// A configured replacement must keep the {0} slot for the user id, since string.Format
      /// silently ignores an argument that has no slot.
      /// </summary>
      private static readonly string DefaultValue = "?moodlewsrestformat=" + Moodle.Api.RestFormat.Value + "&wstoken=" + Moodle.Api.UserToken.Value + "&wsfunction=local_get_user_courses&useridnumber={0}";

      /// <summary>
      /// For user id 42 with the defaults, the result is the scheme, host and rest path followed by
      /// the query ending "&amp;useridnumber=42".
      /// </summary>
      public static string Value(int uaUserId) {
       return Moodle.Api.Uri.Scheme.Value + Moodle.Api.Uri.HostName.Value + Moodle.Api.Uri.RestPath.Value + string.Format(GetSetting(Key, DefaultValue), uaUserId);
      }
     }//EO-int-class

     //====================================================

     public class AssignUserToSession {
      public static KeyValuePair<string, string> ToDisplay() {
       return new KeyValuePair<string, string>(Key, Value(-1, string.Empty, -1));
      }
      private const string Key = "Moodle.Api.Uri.Assig.User.To.Session";
      private static readonly string DefaultValue = "?moodlewsrestformat=" + Moodle.Api.RestFormat.Value + "&wstoken=" + Moodle.Api.UserToken.Value + "&wsfunction=local_assign_members_tosession";

      /// <summary>
      /// Parameters follow the base query in a fixed order: (5, "C 1", 7) gives
      /// "&amp;useridnumber=5&amp;courseidnumber=C+1&amp;groupid=7".
      /// </summary>
      public static string Value(int uaUserId, string courseIdNumber, int groupId) {
       // The course id number is URL-encoded.
       return Moodle.Api.Uri.Scheme.Value + Moodle.Api.Uri.HostName.Value + Moodle.Api.Uri.RestPath.Value + GetSetting(Key, DefaultValue) + string.Format("&useridnumber={0}&courseidnumber={1}&groupid={2}",uaUserId,HttpUtility.UrlEncode(courseIdNumber),groupId);
      }
     }

    }//EO-int-class

    /// <summary>
    /// HttpHelper searches for these texts case-insensitively anywhere in response bodies;
    /// InvalidUser is also compared exactly against the parsed errorcode.
    /// </summary>
    public class ErrorCode {
     public class InvalidUser {
      public static KeyValuePair<string, string> ToDisplay() {
       return new KeyValuePair<string, string>(Key, Value);
      }
      private const string Key = "Moodle.Api.Error.Code.Invalid.User";
      private const string DefaultValue = "errorinvaliduser";
      public static string Value {
       get { return GetSetting(Key, DefaultValue); }
       private set { }
      }
     }
     public class InvalidCourseId {
      public static KeyValuePair<string, string> ToDisplay() {
       return new KeyValuePair<string, string>(Key, Value);
      }
      private const string Key = "Moodle.Api.Error.Code.Invalid.CourseId";
      private const string DefaultValue = "errornocourseid";
      public static string Value {
       get { return GetSetting(Key, DefaultValue); }
       private set { }
      }
     }
    }//EO-int-class

    public class CallResultStatus {
     public class Success {
      public static KeyValuePair<string, string> ToDisplay() {
       return new KeyValuePair<string, string>(Key, Value);
      }
      private const string Key = "Moodle.Api.Call.Result.Status.Success";
      /// <summary>
      /// HttpHelper.DoGet matches this as an exact substring after upper-casing, so a body with
      /// added whitespace, such as {"status": "success"}, does not count as success.
      /// </summary>
      private const string DefaultValue = "{\"status\":\"success\"}";
      public static string Value {
       get { return GetSetting(Key, DefaultValue); }
       private set { }
      }
     }
    }//EO-int-class

   }//EO-int-class


  }//EO-int-class
 }
}
