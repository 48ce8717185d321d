/*
 * Pins the Moodle settings that ConfigHelper yields in the test project, and the key and value
 * that ToDisplay pairs for each of them.
 */
using Norrotro.Moodle.Repo.Http.Lib;
using Xunit;

namespace Norrotro.Moodle.Repo.Http.Tests
{
    public class ConfigHelperTests
    {
        [Fact]
        public void ReadsAppSettingsAndFallsBackToDefaults()
        {
            Assert.Equal("127.0.0.1:5081", ConfigHelper.Moodle.Api.Uri.HostName.Value);
            Assert.Equal("test-token-0123456789", ConfigHelper.Moodle.Api.UserToken.Value);
            Assert.Equal("http://", ConfigHelper.Moodle.Api.Uri.Scheme.Value);
            Assert.Equal("/webservice/rest/server.php", ConfigHelper.Moodle.Api.Uri.RestPath.Value);
        }

        [Fact]
        public void ToDisplayShowsKeyAndValue()
        {
            var host = ConfigHelper.Moodle.Api.Uri.HostName.ToDisplay();
            // The displayed key need not follow the property path: HostName shows as
            // Moodle.Api.Host.Name and RestFormat as Moodle.Api.Rest.Format.
            Assert.Equal("Moodle.Api.Host.Name", host.Key);
            Assert.Equal("127.0.0.1:5081", host.Value);

            var format = ConfigHelper.Moodle.Api.RestFormat.ToDisplay();
            Assert.Equal("Moodle.Api.Rest.Format", format.Key);
            Assert.Equal("json", format.Value);

            var page = ConfigHelper.Moodle.Api.Uri.CoursePage.ToDisplay();
            Assert.Equal("Moodle.Api.Uri.Course.Page", page.Key);
            // The course page value is the scheme and host, then the view path with idnumber=-1.
            // MoodleRepoTests expects the same shape for ViewCourseUrl, with the course's id
            // number in place of -1.
            Assert.Equal("http://127.0.0.1:5081/course/view.php?idnumber=-1", page.Value);
        }
    }
}
