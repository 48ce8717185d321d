using NLog;
using NLog.Config;
using NLog.Targets;
using Xunit;

namespace Norrotro.Moodle.Repo.Http.Tests
{
    [Collection("Moodle stand-in")]
    public class TracingTests
    {
        [Fact]
        public void CallsAreTracedWithTheTokenMasked()
        {
            var target = new MemoryTarget { Layout = "${logger} ${level} ${message}" };
            var config = new LoggingConfiguration();
            config.AddRuleForAllLevels(target);
            LogManager.Configuration = config;
            try
            {
                new MoodleRepo().GetUserCourses(1001);
            }
            finally
            {
                // Resetting the configuration in finally stops the memory target from capturing
                // later logs, even when the call throws.
                LogManager.Configuration = null;
            }

            var logs = string.Join("\n", target.Logs);
            Assert.Contains("Norrotro.Moodle.Repo.Http.Lib.LogHelper Trace", logs);
            Assert.Contains("http://127.0.0.1:5081/webservice/rest/server.php?moodlewsrestformat=json&wstoken=********&wsfunction=local_get_user_courses&useridnumber=1001", logs);
            Assert.Contains("PHY101", logs);
            Assert.DoesNotContain("test-token-0123456789", logs);
        }
    }
}
