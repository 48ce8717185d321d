/*
 * Builds one-line log text for a method call from the method's reflected declaring type and name,
 * followed by its bracketed argument values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Norrotro.Moodle.Repo.Http.Lib {
 public class Formatter {

  #region Log

  //*********************************************************************************************
  //||*******************************************************************************************
  //||  Log
  //||*******************************************************************************************
  //*********************************************************************************************

  /// <summary>
  /// Formats a call as Class.Method([Parm1][Parm2])
  /// </summary>
  public static string ToLogMessage(MethodBase method, params object[] parms) {
   return string.Format("{0}({1})", FormatMethodName(method), FormatParameterList(parms));
  }

  public static string FormatMethodName(MethodBase method) {
   return string.Format("{0}.{1}", method.DeclaringType.FullName, method.Name);
  }

  /// <summary>
  /// Each argument becomes [value], with null shown as [null]: ("a", null, 3) gives "[a][null][3]",
  /// and a null array gives an empty string.
  /// </summary>
  public static string FormatParameterList(params object[] parms) {
   var sb = new StringBuilder();
   if(parms != null) {
    foreach(var item in parms) {
     sb.Append(string.Format("[{0}]", (item!=null? item.ToString() : "null")));
    }//eo-foreach
   }//eo-if
   return sb.ToString();
  }

  /// <summary>
  /// Every item is prefixed with ", ", so ["a","b"] yields ", a, b" and an empty sequence yields
  /// "".
  /// </summary>
  private string ToString(IEnumerable<string> source) {
   var sb = new StringBuilder();
   foreach(var item in source)
    sb.Append(", " + item);
   return sb.ToString();

  }

 }//EO-Class
 #endregion

}
