using Norrotro.Moodle.Repo.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using Xunit;

namespace Norrotro.Moodle.Repo.Http.Tests
{
    /// <summary>
    /// This name must match MoodleStubCollection's CollectionDefinition for the fixture to be
    /// started before these tests.
    /// </summary>
    [Collection("Moodle stand-in")]
    public class MoodleRepoTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets its own MoodleRepo.
        /// </summary>
        private readonly IMoodleRepo repo = new MoodleRepo();

        [Fact]
        public void GetCourseMapsCoursesWithSessions()
        {
            var courses = repo.GetCourse(new[] { "PHY101", "MAT301" });

            Assert.Equal(new[] { "PHY101", "MAT301" }, courses.Select(course => course.IdNumber));
            var physics = courses[0];
            Assert.Equal(11, physics.Id);
            Assert.Equal("Physics I", physics.Name);
            Assert.Equal("Mechanics and waves", physics.Description);
            Assert.True(physics.HasSessions);
            Assert.False(physics.HasSelectedSession);
            Assert.Equal("http://127.0.0.1:5081/course/view.php?idnumber=PHY101", physics.ViewCourseUrl);
            // Session ids are int?, so the expected array is int?[] to give both sequences the
            // same element type.
            Assert.Equal(new int?[] { 101, 102 }, physics.Sessions.Select(session => session.Id));
            var evening = physics.Sessions[0];
            Assert.Equal("Spring evening", evening.Name);
            Assert.Equal("PHY101-S26E", evening.Number);
            Assert.Equal(new DateTime(2026, 1, 12), evening.EnrollmentStartDate);
            Assert.Equal(new DateTime(2026, 2, 27), evening.EnrollmentEndDate);
            Assert.Equal(new DateTime(2026, 3, 2), evening.StartDate);
            Assert.Equal(new DateTime(2026, 6, 26), evening.EndDate);
            Assert.True(evening.ActiveFlag);
            Assert.False(physics.Sessions[1].ActiveFlag);

            Assert.False(courses[1].HasSessions);
            // A course without groups still gets a non-null, empty Sessions array, since
            // Assert.Empty fails on null.
            Assert.Empty(courses[1].Sessions);
        }

        [Fact]
        public void RepeatedCallsReuseOneConnection()
        {
            for (var call = 0; call < 5; call++)
            {
                repo.GetCourse(new[] { "MAT301" });
            }

            var open = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections()
                .Count(connection => connection.RemoteEndPoint.Port == 5081 && connection.State == TcpState.Established);
            Assert.True(open <= 1, open + " connections to the service are left open");
        }

        [Fact]
        public void GetUserCoursesSelectsSessionWithGreatestStartDate()
        {
            var courses = repo.GetUserCourses(1001);

            var physics = courses.Single(course => course.IdNumber == "PHY101");
            Assert.True(physics.HasSelectedSession);
            // Session 102 is expected over 101, the evening session from the first test, because
            // its start date is the later of the two.
            Assert.Equal(102, physics.SelectedSession.Id);
            Assert.Equal(new DateTime(2026, 9, 7), physics.SelectedSession.StartDate);
            var chemistry = courses.Single(course => course.IdNumber == "CHE201");
            Assert.True(chemistry.HasSessions);
            // CHE201 has sessions but none chosen for this user, so no default session is filled
            // in.
            Assert.False(chemistry.HasSelectedSession);
            Assert.Null(chemistry.SelectedSession);
        }

        [Fact]
        public void AssignUserToCourseSessionAssignsAndMinusOneRemoves()
        {
            repo.AssignUserToCourseSession(1004, "CHE201", 201);
            var chemistry = repo.GetUserCourses(1004).Single(course => course.IdNumber == "CHE201");
            Assert.True(chemistry.HasSelectedSession);
            Assert.Equal(201, chemistry.SelectedSession.Id);

            repo.AssignUserToCourseSession(1004, "CHE201", -1);
            chemistry = repo.GetUserCourses(1004).Single(course => course.IdNumber == "CHE201");
            Assert.False(chemistry.HasSelectedSession);
            Assert.Null(chemistry.SelectedSession);
        }

        [Fact]
        public void MissingArgumentsAreRejectedBeforeAnyCall()
        {
            Assert.Throws<ArgumentNullException>(() => repo.GetCourse(null));
            // An empty array is not rejected as null is; it returns an empty list.
            Assert.Empty(repo.GetCourse(new string[0]));
            // A user id of 0 counts as missing and is reported as ArgumentNullException on
            // uaUserId.
            Assert.Equal("uaUserId", Assert.Throws<ArgumentNullException>(() => repo.GetUserCourses(0)).ParamName);
        }

        [Fact]
        public void ServiceErrorRepliesBecomeExceptionsOrEmptyLists()
        {
            // One unknown id number fails the whole call, and the service's error code appears in
            // the exception message.
            var unknownCourse = Assert.Throws<ApplicationException>(() => repo.GetCourse(new[] { "PHY101", "NOPE" }));
            Assert.Contains("errornocourseid", unknownCourse.Message);

            // An unknown user gives GetUserCourses an empty list, while in
            // AssignUserToCourseSession it throws with the service's message unchanged.
            Assert.Empty(repo.GetUserCourses(424242));

            var unknownUser = Assert.Throws<ApplicationException>(() => repo.AssignUserToCourseSession(424242, "CHE201", 201));
            Assert.Equal("No user with id number 424242", unknownUser.Message);
        }
    }
}
