/*
 * Reports the current process's CPU share, working-set memory and thread count as text lines. CPU
 * usage comes from the change in total processor time between two consecutive calls of Lines. The
 * two fields therefore carry the previous sample, and the first call reports 0.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Pridania.Miriro.Ppt.Base.Panes;

namespace Pridania.Miriro.Ppt.Components.Analytics.Panes
{
    /// <summary>
    /// Processor usage and memory of the PowerPoint process since the last tick
    /// </summary>
    [TaskPane("miriro | CPU Usage")]
    public class CpuUsagePane : AnalyticsPane
    {
        private TimeSpan _lastProcessorTime;
        private DateTime _lastTime;

        public CpuUsagePane()
            : base(true)
        {
        }

        protected override IEnumerable<string> Lines()
        {
            Process process = Process.GetCurrentProcess();
            TimeSpan processorTime = process.TotalProcessorTime;
            DateTime now = DateTime.UtcNow;
            // Processor-time delta over wall-time delta, divided by the core count: 500 ms of CPU
            // in 1000 ms on 4 cores gives 12.5 %.
            double usage = _lastTime == default(DateTime)
                ? 0
                : (processorTime - _lastProcessorTime).TotalMilliseconds / (now - _lastTime).TotalMilliseconds / Environment.ProcessorCount * 100;
            // Stored after the computation so the next call measures from this sample.
            _lastProcessorTime = processorTime;
            _lastTime = now;

            // The working set is integer-divided into whole megabytes, truncating any remainder.
            return new[]
            {
                $"CPU: {usage:0.0} %",
                $"Memory: {process.WorkingSet64 / (1024 * 1024)} MB",
                $"Threads: {process.Threads.Count}"
            };
        }
    }
}
