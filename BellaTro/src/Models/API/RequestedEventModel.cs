/*
 * Holds one event the user has already requested. It has the same fields as AvailableEventModel,
 * plus an integer SCB, a cancel-button flag and a computed comment text for display.
 */
using System;

namespace BellaTro.Models.API
{
    public class RequestedEventModel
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
        public bool? WorkEvent { get; set; }
        public string UserComments { get; set; }
        public int? WorkEventID { get; set; }

        public string EventDateString { get; set; }
        public string EventComments { get; set; }

        public string EventDateWeek { get; set; }
        public string EventDateMonth { get; set; }
        public string EventDateDay { get; set; }

        public int SCB { get; set; }

        /// <summary>
        /// ShowCancelButton is a public nullable field, not a property, and it starts as true for
        /// every new instance.
        /// </summary>
        public bool? ShowCancelButton = true;
        /// <summary>
        /// FullComment is read-only and recomputed on each read. It returns "no comments" when
        /// UserComments is null, empty or whitespace, so "  " yields "no comments" while "late"
        /// yields "late".
        /// </summary>
        public string FullComment
        {
            get
            {
                if (string.IsNullOrEmpty(UserComments) || string.IsNullOrWhiteSpace(UserComments))
                    return "no comments";
                else
                    return UserComments;
            }
        }
    }
}
