/*
 * Converts web-service course and group models into repository Course and Session entities. Both
 * ToCourse overloads copy the same basic fields, map each group through ToSession and set the
 * course page link from ConfigHelper; only the MoodleCourse overload works out a selected session.
 */
using Norrotro.Moodle.Repo.Entities;
using Norrotro.Moodle.Repo.Http.Models;
using System;
using System.Linq;

namespace Norrotro.Moodle.Repo.Http.Lib {

 /// <summary>
 /// Does the heavy lifting mapping from the web service client models to the public facing repo entities
 /// </summary>
 internal class DataMapper {

  /// <summary>
  /// Sessions stays unset when groups is null, and the result never carries a selected session.
  /// </summary>
  internal static ICourse ToCourse(MoodleGetCourse course) {
   var dto = new Course();
   dto.Description = course.coursedescription;
   dto.HasSelectedSession = false;
   dto.HasSessions = course.hasgroups.ToBool();
   dto.Id = course.courseid;
   dto.Name = course.coursename;
   dto.IdNumber = course.courseidnumber;
   if(course.groups != null) {
    dto.Sessions = course.groups.ToList().Select(item => ToSession(item)).ToArray();
   }
   dto.SelectedSession = null;
   dto.ViewCourseUrl = ConfigHelper.Moodle.Api.Uri.CoursePage.Value(course.courseidnumber);
   return dto;
  }

  internal static Course ToCourse(MoodleCourse course) {
   var dto = new Course();
   dto.Description = course.coursedescription;
   // The block below sets HasSelectedSession in both branches, so its final value depends only on
   // whether selectedgroup has any item, not on this groupid check.
   dto.HasSelectedSession = course.selectedgroup != null && course.selectedgroup.Count() > 0 && course.selectedgroup[0].groupid.HasValue;
   dto.HasSessions = course.hasgroups.ToBool();
   dto.Id = course.courseid;
   dto.Name = course.coursename;
   dto.IdNumber = course.courseidnumber;
   if(course.groups != null) {
    dto.Sessions = course.groups.ToList().Select(item => ToSession(item)).ToArray();
    dto.HasSessions = true;
   }
   if(course.selectedgroup == null || course.selectedgroup.Count() <= 0) {
    dto.HasSelectedSession = false;
    dto.SelectedSession = null;
   }
   else {
    // A selected group forces HasSessions to true even when groups is null or hasgroups says none.
    dto.HasSessions = true;
    dto.HasSelectedSession = true;
    // the "selectedgroup" array may contain more than one item, but only the item
    //  with the greatest start date is truly the selected session
    if(course.selectedgroup.Count() == 1) {
     dto.SelectedSession = ToSession(course.selectedgroup[0]);
    }
    else {
     // Given startdate values 100 and 200, the item with 200 is chosen; on a tie the earlier array
     // item wins, since OrderByDescending is stable.
     dto.SelectedSession = ToSession(course.selectedgroup.ToList().OrderByDescending(item => item.startdate).FirstOrDefault());
    }
   }
   dto.ViewCourseUrl = ConfigHelper.Moodle.Api.Uri.CoursePage.Value(course.courseidnumber);
   return dto;
  }

  internal static Session ToSession(MoodleGroup source) {
   return new Session {
    ActiveFlag = source.activeflag.ToBool(),
    Description = source.groupdescription,
    EndDate = source.enddate.ToDateTimeFromUnixDate(),
    EnrollmentEndDate = source.enrollenddate.ToDateTimeFromUnixDate(),
    EnrollmentStartDate = source.enrollstartdate.ToDateTimeFromUnixDate(),
    Id = source.groupid,
    Name = source.groupname,
    Number = source.groupidnumber,
    StartDate = source.startdate.ToDateTimeFromUnixDate()
   };
  }//EO-Method++

 }//EO-Class
}
