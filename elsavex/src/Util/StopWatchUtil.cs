/*
 * Exposes one Stopwatch shared by all code through a static field.
 */
using System.Diagnostics;

namespace elsavex.Util
{
    public class StopWatchUtil
    {

        public static Stopwatch StopWatch = new Stopwatch();

        public StopWatchUtil()
        {
        }
    }
}
