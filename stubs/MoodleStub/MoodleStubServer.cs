// Stand-in for a Moodle site's web service, not part of the library: it answers the three local
// functions that Norrotro.Moodle.Repo.Http calls, from the data in moodle-data.json held in memory.
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace MoodleStub
{
    public class MoodleStubServer
    {
        private const string RestPath = "/webservice/rest/server.php";
        private readonly HttpListener listener = new HttpListener();
        private StubData data;

        public void Start(string prefix)
        {
            data = JsonConvert.DeserializeObject<StubData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "moodle-data.json")));
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException)
                {
                    return;
                }
                var response = context.Response;
                // Only GET on the REST path is answered here, while a Moodle site's REST server
                // also takes the same parameters by POST.
                if (context.Request.HttpMethod != "GET" || context.Request.Url.AbsolutePath != RestPath)
                {
                    response.StatusCode = 404;
                }
                else
                {
                    var body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Answer(context.Request.QueryString)));
                    response.ContentType = "application/json";
                    response.OutputStream.Write(body, 0, body.Length);
                }
                response.Close();
            }
        }

        /// <summary>
        /// wstoken and moodlewsrestformat are never read, so any token or none is accepted and
        /// replies are always JSON, unlike a Moodle site, which rejects a missing or invalid token
        /// and defaults to XML.
        /// </summary>
        private object Answer(System.Collections.Specialized.NameValueCollection query)
        {
            var function = query["wsfunction"];
            switch (function)
            {
                case "local_get_courses_by_idnumber":
                    var replies = new List<object>();
                    string idNumber;
                    for (var i = 0; (idNumber = query["options[idnums][" + i + "]"]) != null; i++)
                    {
                        var course = FindCourse(idNumber);
                        if (course == null)
                            return Error("errornocourseid", "No course with id number " + idNumber);
                        replies.Add(CourseReply(course, null));
                    }
                    return replies;

                case "local_get_user_courses":
                    var user = FindUser(query["useridnumber"]);
                    if (user == null)
                        return Error("errorinvaliduser", "No user with id number " + query["useridnumber"]);
                    return user.courses.Select(courseIdNumber => CourseReply(FindCourse(courseIdNumber), user)).ToList();

                case "local_assign_members_tosession":
                    return Assign(query["useridnumber"], query["courseidnumber"], query["groupid"]);

                default:
                    return Error("invalidfunction", "Unknown web service function " + function);
            }
        }

        private object Assign(string userIdNumber, string courseIdNumber, string groupId)
        {
            var user = FindUser(userIdNumber);
            var course = FindCourse(courseIdNumber);
            if (user == null)
                return Error("errorinvaliduser", "No user with id number " + userIdNumber);
            if (course == null)
                return Error("errornocourseid", "No course with id number " + courseIdNumber);
            if (groupId == "-1")
            {
                user.groups.RemoveAll(id => course.groups.Any(group => group.groupid == id));
            }
            else
            {
                var group = course.groups.FirstOrDefault(item => item.groupid.ToString() == groupId);
                if (group == null)
                    return Error("errornogroupid", "No group " + groupId + " in course " + course.courseidnumber);
                if (!user.courses.Contains(course.courseidnumber))
                    user.courses.Add(course.courseidnumber);
                if (!user.groups.Contains(group.groupid))
                    user.groups.Add(group.groupid);
            }
            return new { status = "success" };
        }

        private static object CourseReply(StubCourse course, StubUser user)
        {
            var reply = new Dictionary<string, object>
            {
                ["courseid"] = course.courseid,
                ["courseidnumber"] = course.courseidnumber,
                ["coursename"] = course.coursename,
                ["coursedescription"] = course.coursedescription,
                ["hasgroups"] = course.groups.Count > 0 ? 1 : 0,
                ["groups"] = course.groups
            };
            if (user != null)
                reply["selectedgroup"] = course.groups.Where(group => user.groups.Contains(group.groupid)).ToList();
            return reply;
        }

        private static object Error(string errorCode, string message)
        {
            return new { exception = "moodle_exception", errorcode = errorCode, message };
        }

        private StubCourse FindCourse(string idNumber)
        {
            return data.courses.FirstOrDefault(course => course.courseidnumber == idNumber);
        }

        private StubUser FindUser(string idNumber)
        {
            return data.users.FirstOrDefault(user => user.useridnumber.ToString() == idNumber);
        }

        private class StubData
        {
            public List<StubCourse> courses { get; set; }
            public List<StubUser> users { get; set; }
        }

        private class StubCourse
        {
            public int courseid { get; set; }
            public string courseidnumber { get; set; }
            public string coursename { get; set; }
            public string coursedescription { get; set; }
            public List<StubGroup> groups { get; set; }
        }

        private class StubGroup
        {
            public int groupid { get; set; }
            public string groupname { get; set; }
            public string groupidnumber { get; set; }
            public string groupdescription { get; set; }
            public long enrollstartdate { get; set; }
            public long enrollenddate { get; set; }
            public long startdate { get; set; }
            public long enddate { get; set; }
            public int activeflag { get; set; }
            public int maxenrollments { get; set; }
            public string location { get; set; }
        }

        private class StubUser
        {
            public int useridnumber { get; set; }
            public List<string> courses { get; set; }
            public List<int> groups { get; set; }
        }
    }
}
