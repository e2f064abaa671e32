/*
 * Turns a date into a short label relative to the current local date: "today", "yesterday", a
 * count of days ago, or the culture's short date. The words come from the Translations passed in,
 * and only dates in the current calendar year can get a relative label.
 */
using System;
using ElbeRix.Flow.Strings;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{

    public static class DateTimeExtensions
    {
        /// <summary>
        /// Returns today or yesterday as string but if it is not this interval then a formatted date string will be returned.
        /// </summary>
        /// <param name="dt">Date to print</param>
        /// <param name="translations">Transaltions to use</param>
        /// <returns>Modified date to be printet</returns>
        public static string ToHumanRelativeDayString(this DateTime dt, Translations translations)
        {
            // Local time; dt is compared only by Year and DayOfYear, so its time of day and Kind
            // play no part.
            DateTime now = DateTime.Now;
            if (dt.Year == now.Year)
            {
                if (dt.DayOfYear == now.DayOfYear)
                {
                    return translations.Today;
                }
                else if (dt.DayOfYear == now.DayOfYear - 1)
                {
                    return translations.Yesterday;
                }
                else
                {
                    // Days 0 and 1 were handled above, so only 2 to 4 reach the label: with now on
                    // day 100 and dt on day 97 the difference is 3, giving "3 " plus DaysAgo.
                    // Future dates give a negative difference and fall through.
                    int diffInDays = now.DayOfYear - dt.DayOfYear;
                    if (diffInDays <= 4 && diffInDays >= 0)
                    {
                        return diffInDays.ToString() + " " + translations.DaysAgo;
                    }
                }
            }
            // Short date pattern of the current culture. Dates from an earlier year land here even
            // when only a day old, such as 31 December seen on 1 January.
            return dt.ToString("d");
        }
    }
}
