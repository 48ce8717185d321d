/*
 * Checks that ConcreteTypeConverter<Session>, placed on an ISession property, lets Json.NET fill
 * that interface-typed property with a Session built from the JSON. The id, text, date and flag
 * values must carry over.
 */
using Newtonsoft.Json;
using Norrotro.Moodle.Repo.Entities;
using Norrotro.Moodle.Repo.Http.Lib;
using Norrotro.Moodle.Repo.Http.Models;
using System;
using Xunit;

namespace Norrotro.Moodle.Repo.Http.Tests
{
    public class ConcreteTypeConverterTests
    {
        private class Holder
        {
            [JsonConverter(typeof(ConcreteTypeConverter<Session>))]
            public ISession Session { get; set; }
        }

        [Fact]
        public void ReadsInterfacePropertyAsConcreteType()
        {
            var holder = JsonConvert.DeserializeObject<Holder>(
                "{\"Session\":{\"Id\":12,\"Name\":\"Morning\",\"Number\":\"M-1\",\"StartDate\":\"2026-03-01T09:00:00\",\"ActiveFlag\":true}}");

            var session = Assert.IsType<Session>(holder.Session);
            Assert.Equal(12, session.Id);
            Assert.Equal("Morning", session.Name);
            Assert.Equal("M-1", session.Number);
            // DateTime equality compares ticks and ignores Kind, so this passes whatever kind
            // Json.NET gives the offset-less string.
            Assert.Equal(new DateTime(2026, 3, 1, 9, 0, 0), session.StartDate);
            Assert.True(session.ActiveFlag);
        }
    }
}
