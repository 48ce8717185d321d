/*
 * A course record with optional groups, which DataMapper.ToCourse turns into an ICourse with
 * sessions.
 */
namespace Norrotro.Moodle.Repo.Http.Models {

 internal class MoodleGetCourse {
  public int courseid { get; set; }

  public string courseidnumber { get; set; }

  public string coursename { get; set; }

  public string coursedescription { get; set; }

  public int? hasgroups { get; set; }

  public MoodleGroup[] groups { get; set; }
 }
}
