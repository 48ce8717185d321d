/*
 * Holds one session of a course as exposed through ISession, with a nullable id, enrollment
 * window, start and end dates and active flag, any of which may be unset.
 */
using Norrotro.Moodle.Repo.Entities;
using System;

namespace Norrotro.Moodle.Repo.Http.Models
{
    public class Session : ISession
    {
        public int? Id { get; set; }
        public string Name { get; set; }
        public string Number { get; set; }
        public string Description { get; set; }
        public DateTime? EnrollmentStartDate { get; set; }
        public DateTime? EnrollmentEndDate { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public bool? ActiveFlag { get; set; }
    }
}
