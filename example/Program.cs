/*
 * Command-line caller that builds one MoodleRepo, chooses a job from the first argument, passes
 * the remaining arguments to the matching IMoodleRepo method (parsing them where needed) and
 * prints what comes back. The exit code is 0 on success and 2 for a missing or unknown command. It
 * is 1 for any exception that escapes, including a failed int.Parse or an argument missing after
 * the command, which throws IndexOutOfRangeException.
 */
using Norrotro.Moodle.Repo.Entities;
using Norrotro.Moodle.Repo.Http;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Example
{
    /// <summary>
    /// A caller of the library: runs one IMoodleRepo job per command and prints what comes back
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            IMoodleRepo repo = new MoodleRepo();
            try
            {
                // With no arguments the empty string falls to the default branch, so usage is
                // printed instead of reading args[0].
                switch (args.Length > 0 ? args[0] : string.Empty)
                {
                    case "courses":
                        // Every argument after the command is taken as a course id number, so
                        // "courses" with nothing after it passes an empty array.
                        PrintCourses(repo.GetCourse(args.Skip(1).ToArray()));
                        return 0;
                    case "user-courses":
                        PrintCourses(repo.GetUserCourses(int.Parse(args[1])));
                        return 0;
                    case "assign":
                        repo.AssignUserToCourseSession(int.Parse(args[1]), args[2], int.Parse(args[3]));
                        Console.WriteLine("Done: user {0}, course {1}, session {2}", args[1], args[2], args[3]);
                        return 0;
                    default:
                        Console.Error.WriteLine("usage: courses ID [ID ...] | user-courses USERID | assign USERID COURSEIDNUMBER SESSIONID");
                        return 2;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
        }

        private static void PrintCourses(IList<ICourse> courses)
        {
            Console.WriteLine("{0} course(s)", courses.Count);
            foreach (var course in courses)
            {
                Console.WriteLine("{0} {1}: HasSessions={2} HasSelectedSession={3} {4}",
                    course.IdNumber, course.Name, course.HasSessions, course.HasSelectedSession, course.ViewCourseUrl);
                // Sessions may be null, so an empty array is looped over instead to avoid a
                // NullReferenceException.
                foreach (var session in course.Sessions ?? new ISession[0])
                    PrintSession("  session", session);
                if (course.SelectedSession != null)
                    PrintSession("  selected", course.SelectedSession);
            }
        }

        private static void PrintSession(string label, ISession session)
        {
            // The :d format prints only the short date, and a null nullable date or flag prints as
            // an empty string.
            Console.WriteLine("{0} {1} {2} ({3}): {4:d} to {5:d}, enrolment {6:d} to {7:d}, active={8}",
                label, session.Id, session.Name, session.Number, session.StartDate, session.EndDate,
                session.EnrollmentStartDate, session.EnrollmentEndDate, session.ActiveFlag);
        }
    }
}
