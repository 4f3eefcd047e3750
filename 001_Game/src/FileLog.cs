using System;
using System.IO;
using System.Text;

namespace Game
{
    /// <summary>
    /// Writes each message as a line with its time and level to the file at path (none when path is
    /// null), and to the console when console is set. With errorOutAssert, errors also go to the
    /// standard error stream. Not thread-safe: use ToThreadSafe for that.
    /// </summary>
    public class FileLog : ILog
    {
        private StreamWriter mWriter;

        public bool console = true;
        public bool errorOutAssert = false;

        public eLogFlushLevel flushLevel { get; set; }

        /// <param name="append">Keep what the file holds and write after it; otherwise start it anew.</param>
        public FileLog(string path, bool append)
        {
            flushLevel = eLogFlushLevel.eLog;
            if (path != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                mWriter = new StreamWriter(path, append, new UTF8Encoding(false));
            }
        }

        public void Log(string format, params object[] objs)
        {
            Write(eLogFlushLevel.eLog, "LOG", format, objs);
        }

        public void LogDebug(string format, params object[] objs)
        {
            Write(eLogFlushLevel.eDebug, "DEBUG", format, objs);
        }

        public void LogWarning(string format, params object[] objs)
        {
            Write(eLogFlushLevel.eWarning, "WARNING", format, objs);
        }

        public void LogError(string format, params object[] objs)
        {
            Write(eLogFlushLevel.eError, "ERROR", format, objs);
        }

        public ILog ToThreadSafe()
        {
            return new ThreadSafeLog(this);
        }

        public void Close()
        {
            if (mWriter != null)
            {
                mWriter.Close();
                mWriter = null;
            }
        }

        private void Write(eLogFlushLevel level, string levelName, string format, object[] objs)
        {
            if (level > flushLevel)
                return;
            string text = (objs != null && objs.Length > 0) ? string.Format(format, objs) : format;
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}", DateTime.Now, levelName, text);
            if (mWriter != null)
            {
                mWriter.WriteLine(line);
                mWriter.Flush();
            }
            if (console)
                Console.WriteLine(line);
            if (errorOutAssert && level == eLogFlushLevel.eError)
                Console.Error.WriteLine(line);
        }
    }
}
