/*
 * Contract for one course session: ids and text, enrolment and run dates, and an active flag;
 * every value-type member is nullable, so each may be absent.
 */
using System;

namespace Norrotro.Moodle.Repo.Entities
{
    /// <summary>
    /// A course session (Moodle group)
    /// </summary>
    public interface ISession
    {
        int? Id { get; set; }
        string Name { get; set; }
        string Number { get; set; }
        string Description { get; set; }
        DateTime? EnrollmentStartDate { get; set; }
        DateTime? EnrollmentEndDate { get; set; }
        DateTime? StartDate { get; set; }
        DateTime? EndDate { get; set; }
        bool? ActiveFlag { get; set; }
    }
}
