using System;
using System.Diagnostics;

namespace ObveTro.NET.Classes
{
    /// <summary>
    /// Measures the share of the machine's processor time this process used between two calls.
    /// </summary>
    public class CpuUsage
    {
        private TimeSpan lastProcessorTime;
        private DateTime lastTime = DateTime.MinValue;

        /// <summary>
        /// The percentage of CPU used since the previous call, or -1 when that can't be told yet
        /// (the first call, or no time has passed).
        /// </summary>
        public short GetUsage()
        {
            TimeSpan processorTime = Process.GetCurrentProcess().TotalProcessorTime;
            DateTime now = DateTime.UtcNow;
            short usage = -1;
            if (lastTime != DateTime.MinValue && now > lastTime)
            {
                double used = (processorTime - lastProcessorTime).TotalMilliseconds;
                double available = (now - lastTime).TotalMilliseconds * Environment.ProcessorCount;
                usage = (short)Math.Min(100, Math.Round(100 * used / available));
            }
            lastProcessorTime = processorTime;
            lastTime = now;
            return usage;
        }
    }
}
