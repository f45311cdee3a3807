namespace Lorvalor.Platform.Configuration.Enums

{
    /// <summary>
    /// Defines which day of the week a task is executed
    /// Values are in permutation with <see cref="System.DayOfWeek" />
    /// </summary>
    public enum WeekDay
    {
        /// <summary>
        /// Monday
        /// </summary>
        Monday = 1,

        /// <summary>
        /// Tuesday
        /// </summary>
        Tuesday = 2,

        /// <summary>
        /// Wednesday
        /// </summary>
        Wednesday = 3,

        /// <summary>
        /// Thursday
        /// </summary>
        Thursday = 4,

        /// <summary>
        /// Friday
        /// </summary>
        Friday = 5,

        /// <summary>
        /// Saturday
        /// </summary>
        Saturday = 6,

        /// <summary>
        /// Sunday
        /// </summary>
        Sunday = 0
    }
}
