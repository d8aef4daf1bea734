/*
 * Holds one event the user can choose to work. It carries the event's id, name, venue and address,
 * its start both as DateTime values and as preformatted strings, the user's work choice and
 * comments, and display-only date parts and a banner flag.
 */
using System;

namespace BellaTro.Models.API
{
    public class AvailableEventModel
    {
        public int EventId { get; set; }
        public string EventName { get; set; }
        public string VenueName { get; set; }
        public string EventAddress { get; set; }
        public DateTime? EventStart { get; set; }
        public DateTime? EventStartDate { get; set; }
        public string EventStartTime { get; set; }
        public string EventEndTime { get; set; }
        public string EventDate { get; set; }
        /// <summary>
        /// Being a nullable bool, WorkEvent has three states: true, false, or null when no choice
        /// is recorded.
        /// </summary>
        public bool? WorkEvent { get; set; }
        public string UserComments { get; set; }
        public int? WorkEventID { get; set; }

        public string EventDateString { get; set; }
        public string EventComments { get; set; }

        public string EventDateWeek { get; set; }
        public string EventDateMonth { get; set; }
        public string EventDateDay { get; set; }

        public bool ShowNewEventBanner { get; set; }
    }
}
