using System;

namespace BaseAlgorithm
{
    /// <summary>
    /// Raised when an algorithm option cannot be added to or read from the option list.
    /// </summary>
    public class ScheduleOptionAddGetException : Exception
    {
        public ScheduleOptionAddGetException(string message, Exception innerException) : base(message, innerException) { }
    }
}
