using MoodleStub;
using Norrotro.Moodle.Repo.Http.Lib;
using System;
using Xunit;

namespace Norrotro.Moodle.Repo.Http.Tests
{
    /// <summary>
    /// Starts the Moodle stand-in once, on the host that App.config names, for the tests that call it
    /// </summary>
    public sealed class MoodleStubFixture : IDisposable
    {
        private readonly MoodleStubServer server = new MoodleStubServer();

        public MoodleStubFixture()
        {
            server.Start(ConfigHelper.Moodle.Api.Uri.Scheme.Value + ConfigHelper.Moodle.Api.Uri.HostName.Value + "/");
        }

        public void Dispose()
        {
            server.Stop();
        }
    }

    [CollectionDefinition("Moodle stand-in")]
    public class MoodleStubCollection : ICollectionFixture<MoodleStubFixture>
    {
    }
}
