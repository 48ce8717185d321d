/*
 * Routes messages to one NLog logger created for this class at Error, Trace or Info level, and
 * logs exceptions at Error level.
 */
using NLog;
using System;

namespace Norrotro.Moodle.Repo.Http.Lib {
 internal static class LogHelper {
  internal static Logger _logger = LogManager.GetCurrentClassLogger();
  internal static void LogErrorMessage(string message) {
   _logger.Log(LogLevel.Error, message);
  }

  internal static void LogTraceMessage(string message) {
   _logger.Log(LogLevel.Trace, message);
  }

  internal static void LogInfo(string message) {
   _logger.Log(LogLevel.Info, message);
  }

  internal static void ShowException(Exception ex) {
   _logger.Error<Exception>(ex);
  }
 }

}
