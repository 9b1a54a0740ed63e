/*
 * Measures frame timing and managed memory and shows them as on-screen debug text. The game loop
 * calls AppLoopStart, AppUpdateComplete, AppRenderComplete and AppLoopEnd in that order to stamp
 * stopwatch ticks, and AppLoopEnd copies those stamps into preTime and counts the frame. Update
 * then refreshes the frames-per-second figure once a second. It also turns the last completed
 * frame's update and render durations into fractions of a 60 Hz frame, and rebuilds the text that
 * Render draws.
 */
using System.Diagnostics;
using elsavex.Core;
using Sce.PlayStation.Core.Graphics;

namespace elsavex.Debug
{
    public class Stats : BaseDisposable
    {
        private const int pinSize = 3;

        private DebugString debugString;
        private long managedMemoryUsage;

        // 時間系
        private Stopwatch stopwatch;
        private int frameCounter;
        private long preSecondTicks;
        private float fps;
        /// <summary>
        /// Tick stamps for the frame in progress: index 0 is loop start, 1 is update end and 2 is
        /// render end.
        /// </summary>
        private int[] time = new int[pinSize];
        private int[] preTime = new int[pinSize];
        private float[] timePercent = new float[pinSize];

        public Stats(GraphicsContext graphics)
        {
            stopwatch = new Stopwatch();
            stopwatch.Start();
            preSecondTicks = stopwatch.ElapsedTicks;

            debugString = new DebugString(graphics);
        }

        /// <summary>
        /// フレーム計測開始
        /// </summary>
        public void AppLoopStart()
        {
            time[0] = (int)stopwatch.ElapsedTicks;
        }

        /// <summary>
        /// Update終了
        /// </summary>
        public void AppUpdateComplete()
        {
            time[1] = (int)stopwatch.ElapsedTicks;
        }

        /// <summary>
        /// Render終了
        /// </summary>
        public void AppRenderComplete()
        {
            time[2] = (int)stopwatch.ElapsedTicks;
        }

        /// <summary>
        /// ループ終了
        /// </summary>
        public void AppLoopEnd()
        {
            frameCounter++;
            // Clone gives preTime its own array, so the next frame's stamps written into time do
            // not change the completed frame that calculateProcessTime reads.
            preTime = (int[])time.Clone();
        }

        /// <summary>
        /// Update this instance.
        /// </summary>
        public void Update()
        {
            calculateFPS();
            calculateProcessTime();
            updateDebugString();
        }

        /// <summary>
        /// Render this instance.
        /// </summary>
        public void Render()
        {
            debugString.Render();
        }

        private void calculateProcessTime()
        {
            //時間のパーセンテージ
            float msPerFrame = Stopwatch.Frequency / 60.0f;

            // msPerFrame is a tick count, the ticks in one sixtieth of a second; with a Frequency
            // of 10,000,000 it is about 166,667, so an update of 83,333 ticks gives 0.5, shown as
            // 50%.
            timePercent[0] = ((preTime[1] - preTime[0]) / msPerFrame);
            timePercent[1] = ((preTime[2] - preTime[1]) / msPerFrame);
        }

        private void calculateFPS()
        {
            long ticks = stopwatch.ElapsedTicks;
            // FPS is only recomputed once at least a second of ticks has gone by; 58 frames over
            // 1.02 seconds of ticks gives about 56.9.
            if (ticks - preSecondTicks >= Stopwatch.Frequency)
            {
                fps = (float)frameCounter * (float)Stopwatch.Frequency / (ticks - preSecondTicks);
                frameCounter = 0;
                // The new one-second window starts here, and memory is sampled at the same rate
                // without forcing a collection.
                preSecondTicks = stopwatch.ElapsedTicks;
                managedMemoryUsage = System.GC.GetTotalMemory(false);
            }
        }

        /// <summary>
        /// デバッグストリングの更新
        /// </summary>
        private void updateDebugString()
        {
            debugString.Clear();
            debugString.WriteLine(string.Format("Update={0,6:N}%", timePercent[0] * 100));
            debugString.WriteLine(string.Format("Render={0,6:N}%", timePercent[1] * 100));
            debugString.WriteLine(string.Format("Total={0,6:N}%", (timePercent[1] + timePercent[0]) * 100));

            debugString.WriteLine(string.Format("FPS={0,5:N}", fps));
            // Splits the byte count into megabytes, leftover kilobytes and leftover bytes;
            // 3,148,800 bytes shows as 3M 3K 0byte.
            debugString.WriteLine(string.Format("managedMemory= {0}M {1}K {2}byte",
            managedMemoryUsage >> 20,
            (managedMemoryUsage & 0x000FFFFF) >> 10,
            managedMemoryUsage & 0x3FF)
            );
        }

        protected override void disposeManaged()
        {
            debugString.Dispose();
            base.disposeManaged();
        }
    }
}
