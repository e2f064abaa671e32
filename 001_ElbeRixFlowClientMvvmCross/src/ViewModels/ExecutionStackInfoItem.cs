/*
 * Plain mutable holder pairing a job identifier and subtask identifier with a theme color string.
 */
using System;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels
{
    public class ExecutionStackInfoItem
    {
        public Guid JobId { get; set; }

        public Guid SubtaskId { get; set; }

        public string ThemeColor { get; set; }
    }
}
