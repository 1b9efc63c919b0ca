/*
 * Times GUI work in whole milliseconds and groups the timings into frames at each repaint event.
 * It keeps the last frame, a ten-frame ring buffer and a running total. Time from non-repaint
 * passes piles up in elapsed and is added to the frame closed by the next repaint. Gui draws a
 * toolbar button that shows the three figures in a dialog.
 */
using System;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace BansheeGz.BGDatabase
{
    public static class BGGUIPerformanceMonitor
    {
        /// <summary>
        /// Gui reads context.guiCustomization, so this must be assigned before Gui is called.
        /// </summary>
        public static BGRuntimeEntitiesTableContext context;

        private static readonly Stopwatch stopwatch = new Stopwatch();

        /// <summary>
        /// Its average always divides by 10, even before ten frames exist: after three 10 ms
        /// frames, LastTenFrames reads 30 / 10 = 3.
        /// </summary>
        private static readonly long[] tenFrames = new long[10];

        /// <summary>
        /// last frame
        /// </summary>
        public static long LastFrame => lastFrame;

        private static long lastFrame;

        /// <summary>
        /// since the start
        /// </summary>
        public static long AllFrames => allFrames / FramesCount;

        private static long allFrames;

        public static long FramesCount => framesCount;

        private static long framesCount;

        /// <summary>
        /// last ten frames
        /// </summary>
        public static long LastTenFrames => tenFrames.Sum() / tenFrames.Length;

        private static long elapsed;

        private static int tenFramesPointer;

        public static void Measure(Action action)
        {
            stopwatch.Reset();
            stopwatch.Start();
            try
            {
                action();
            }
            finally
            {
                // Runs in finally so time is still counted when action throws. ElapsedMilliseconds
                // truncates, so a 0.9 ms pass adds 0.
                stopwatch.Stop();
                elapsed += stopwatch.ElapsedMilliseconds;
                if (BGRuntimeUtility.EventIsRepaint)
                {
                    lastFrame = elapsed;
                    elapsed = 0;
                    framesCount++;
                    allFrames += lastFrame;

                    tenFrames[tenFramesPointer] = lastFrame;
                    tenFramesPointer++;
                    if (tenFramesPointer == tenFrames.Length) tenFramesPointer = 0;
                }
            }
        }

        public static bool HideGui;

        public static void Gui()
        {
            if (HideGui) return;

            if (GUILayout.Button("Benchmarks", context.guiCustomization.GetToolbarStyle(BGRuntimeStyle.Button)))
                BGRuntimeDialog.Info($"Last frame: {LastFrame} mls." + Environment.NewLine +
                                     $"Last 10 frames (average): {LastTenFrames} mls." + Environment.NewLine +
                                     $"All ({FramesCount}) frames (average): {AllFrames} mls.");
        }

    }

}
