/*
 * Runs ffmpeg.exe from the application's base directory on a background task to convert one source
 * file into a destination file, then raises FinishEvent when that task ends. Start builds a quoted
 * argument string and launches the task. The worker reads ffmpeg's stderr line by line, parses the
 * total duration and the current "time=" progress into local TimeSpans, and waits up to one minute
 * for the process to exit.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Globalization;
using System.Threading.Tasks;

namespace Privovex.Video
{
    public class VideoConvertHelp
    {
        private string srcFile;

        private string destFile;

        public delegate void Finish();

        public event Finish FinishEvent;

        public VideoConvertHelp(string srcFile, string destFile)
        {
            this.srcFile = srcFile;
            this.destFile = destFile;
        }

        public void Start()
        {
            //查看详细参数:    
            //ffmpeg.exe   -h  
            string param = " -q:v 6 -c:v copy -c:a aac -strict experimental -vcodec libx264";

            // -y lets ffmpeg overwrite an existing destination without prompting, and both paths
            // are quoted so spaces survive, e.g. -y -i "a b.avi" ... "out.mp4".
            string options = string.Format(CultureInfo.InvariantCulture, "-y -i \"{0}\" {1} \"{2}\"", srcFile, param, destFile);
            // The task is created cold so the continuation can be attached before Start runs it.
            Task t = new Task(() => ffmpeg(options));
            // The continuation runs however the task ends, including when it faults, so
            // subscribers are called on a thread-pool thread even after a failed conversion.
            t.ContinueWith(t1 =>
            { if (FinishEvent != null) FinishEvent(); });    //任务完成后执行此任务
            t.Start();
        }

        private void ffmpeg(string options)
        {
            IFormatProvider iFormatProvider = CultureInfo.InvariantCulture;
            ProcessStartInfo cmdStartInfo = new ProcessStartInfo
            {
                FileName = AppDomain.CurrentDomain.BaseDirectory + "ffmpeg.exe",
                Arguments = options,
                CreateNoWindow = true,

                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };

            using (Process process = new Process())
            {
                process.StartInfo = cmdStartInfo;
                process.Start();

                // ffmpeg writes its banner and progress to stderr, so that stream is the one read
                // here.
                StreamReader errorReader = process.StandardError;

                StreamWriter inputWriter = process.StandardInput;

                string durationKey = "Duration: ";
                TimeSpan duration = TimeSpan.Zero;

                string timeKey = "time=";
                string bitrateKey = "bitrate=";
                TimeSpan time = TimeSpan.Zero;

                while (!errorReader.EndOfStream)
                {
                    string line = errorReader.ReadLine();
                    if (line.Contains(durationKey))
                    {
                        // For "  Duration: 00:01:30.50, start: 0.0", the text between the key and
                        // the next comma is "00:01:30.50".
                        int start = line.IndexOf(durationKey, StringComparison.CurrentCulture) + durationKey.Length;
                        int end = line.IndexOf(',', start);
                        string d = line.Substring(start, end - start);

                        // An unknown duration skips only this line; stderr is read to its end.
                        bool success = TimeSpan.TryParse(d, iFormatProvider, out duration);
                        if (duration.Ticks == 0 || !success)
                        {
                            continue;
                        }
                    }

                    // This is not an else branch, so a line that held a duration is also checked
                    // for "time=".
                    if (line.Contains(timeKey))
                    {
                        int start = line.IndexOf(timeKey, StringComparison.CurrentCulture) + timeKey.Length;
                        // For "frame=50 time=00:00:02.00 bitrate= 512.0kbits/s", the substring is
                        // "00:00:02.00 " and TryParse accepts the trailing space.
                        int end = line.IndexOf(bitrateKey, StringComparison.CurrentCulture);
                        string d = line.Substring(start, end - start);

                        bool success = TimeSpan.TryParse(d, iFormatProvider, out time);
                        if (!success)
                        {
                            continue;
                        }
                    }

                }

                // Waits at most 60000 ms after stderr has reached its end.
                process.WaitForExit(1000 * 60);  //等待一分钟
            }
        }

    }
}
