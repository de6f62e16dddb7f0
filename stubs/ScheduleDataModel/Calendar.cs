// Stand-in for the scheduling host's machine calendar: the free periods of a machine, and the free
// time from a given moment on.
using System;
using System.Linq;

namespace ScheduleDataModel
{
    public class AvailableTime : IAvailableTime
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }

        public AvailableTime(DateTime pStartTime, DateTime pEndTime) { StartTime = pStartTime; EndTime = pEndTime; }
    }

    public class AvailableTimeList : ItemList<AvailableTime>, IAvailableTimeList
    {
        /// <summary>
        /// The first period that is still open after pTime, cut so that it starts no earlier than
        /// pTime. Null when no period ends after pTime.
        /// </summary>
        public IAvailableTime GetNextAvailableTimeAfterTime(DateTime pTime)
        {
            AvailableTime period = Items.Where(x => x.EndTime > pTime).OrderBy(x => x.StartTime).FirstOrDefault();
            if (period == null)
                return null;
            return new AvailableTime(period.StartTime > pTime ? period.StartTime : pTime, period.EndTime);
        }

        /// <summary>The same shift on each of pDays days from pFirstDay.</summary>
        public static AvailableTimeList Daily(DateTime pFirstDay, int pDays, TimeSpan pFrom, TimeSpan pTo)
        {
            AvailableTimeList list = new AvailableTimeList();
            for (int i = 0; i < pDays; i++)
                list.Add(new AvailableTime(pFirstDay.Date.AddDays(i) + pFrom, pFirstDay.Date.AddDays(i) + pTo));
            return list;
        }
    }
}
