using System;
using Obvious.Soap;
using UnityEngine;

namespace _Data.Variabales.DayWeather
{
    /// <summary>
    /// A float variable holding the current hour, plus the hour at which each period of the day
    /// starts.
    /// </summary>
    [CreateAssetMenu(
        fileName = "DayTime",
        menuName = "Soap" + "/ScriptableVariables/" + "DayTime"
    )]
    public class ScriptableTimeDayVariable : FloatVariable
    {
        /// <summary>
        /// Each field is the start hour of its period, and a period lasts until the next one
        /// starts.
        /// </summary>
        public float Morning = 8f;
        public float Noon = 12f;
        public float Evening = 17f;
        public float Night = 20f;

        /// <summary>
        /// Gets the hour for a specific time of day.
        /// </summary>
        /// <param name="timeOfDay">The time of day.</param>
        /// <returns>The hour for the specified time of day.</returns>
        public float GetDayTime(TimeOfDay timeOfDay)
        {
            switch (timeOfDay)
            {
                case TimeOfDay.Morning: return Morning;
                case TimeOfDay.Noon: return Noon;
                case TimeOfDay.Evening: return Evening;
                case TimeOfDay.Night: return Night;
                default: throw new ArgumentOutOfRangeException(nameof(timeOfDay), timeOfDay, null);
            }
        }

        /// <summary>
        /// Sets the current hour based on the specified time of day.
        /// </summary>
        /// <param name="timeOfDay">The time of day.</param>
        public void SetDayTime(TimeOfDay timeOfDay)
        {
            switch (timeOfDay)
            {
                case TimeOfDay.Morning: Value = Morning; break;
                case TimeOfDay.Noon: Value = Noon; break;
                case TimeOfDay.Evening: Value = Evening; break;
                case TimeOfDay.Night: Value = Night; break;
                default: throw new ArgumentOutOfRangeException(nameof(timeOfDay), timeOfDay, null);
            }
        }

        /// <summary>
        /// Determines the time of day based on the current hour.
        /// </summary>
        /// <returns>The corresponding TimeOfDay based on the hour.</returns>
        public TimeOfDay GetTimeOfDayFromHour()
        {
            // Throws when Value is outside [0, 24).
            float hour = ValidateHour(Value);

            // The second clause covers a period that wraps past midnight, such as Morning 22 with
            // Noon 3. With the defaults, hour 13 gives Noon because 12 <= 13 < 17.
            if (hour >= Morning && hour < Noon || Morning > Noon && (hour >= Morning || hour < Noon))
                return TimeOfDay.Morning;
            if (hour >= Noon && hour < Evening || Noon > Evening && (hour >= Noon || hour < Evening))
                return TimeOfDay.Noon;
            if (hour >= Evening && hour < Night || Evening > Night && (hour >= Evening || hour < Night))
                return TimeOfDay.Evening;
            // Night runs from 20 to 8 with the defaults, so hour 2 fails every earlier test and
            // lands here.
            return TimeOfDay.Night; // Covers the Night range
        }

        /// <summary>
        /// Validates the given hour to ensure it is within a valid range (0-24).
        /// </summary>
        /// <param name="hour">The hour to validate.</param>
        /// <returns>The validated hour.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if the hour is out of the valid range.</exception>
        private float ValidateHour(float hour)
        {
            // 24 itself is rejected, so midnight must be given as 0.
            if (hour < 0f || hour >= 24f)
            {
                throw new ArgumentOutOfRangeException(nameof(hour), "Hour must be within 0-24 range.");
            }
            return hour;
        }
    }
}
