using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Agilent.MVC.TransAxle.Instrumentation.TraceHandling;
using Xunit;

namespace Tests
{
    /// <summary>
    /// CustomTraceListener named in the &lt;listeners&gt; of a config file. The listener is made in
    /// a new AppDomain that reads that config. Its file-name constructor sets the process's current
    /// directory from the entry assembly (there is none in such a domain, so it stays as it is);
    /// the test restores it all the same.
    /// </summary>
    [Collection("Serial")]
    public class TraceHandlingTests : IDisposable
    {
        private readonly string m_dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "trace-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        [Fact]
        public void EachTraceLineGetsThreadTimeAndCallingMethod()
        {
            string log = Path.Combine(m_dir, "trace.log");
            string config = Path.Combine(m_dir, "app.config");
            File.WriteAllText(config,
                "<configuration><system.diagnostics><trace autoflush=\"true\"><listeners><clear/>" +
                "<add name=\"custom\" type=\"" + typeof(CustomTraceListener).FullName + ", " + typeof(CustomTraceListener).Assembly.GetName().Name + "\"" +
                " initializeData=\"" + log + "\"/></listeners></trace></system.diagnostics></configuration>");

            string currentDirectory = Environment.CurrentDirectory;
            string[] lines = null;
            int threadId = 0;
            DateTime before = DateTime.Now.AddSeconds(-1);
            try
            {
                ConfigDomain.Run<TraceCaller>(config, caller =>
                {
                    threadId = caller.WriteTwoLines("first line", "second line");
                    using (StreamReader reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    {
                        lines = reader.ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                    }
                });
            }
            finally
            {
                Environment.CurrentDirectory = currentDirectory;
            }

            Assert.Equal(2, lines.Length);
            string[] fields = lines[1].Split(new[] { " | " }, StringSplitOptions.None);
            Assert.Equal(threadId.ToString(), fields[0]);
            DateTime time = DateTime.Parse(fields[1]);
            Assert.InRange(time, before, DateTime.Now.AddSeconds(1));
            Assert.Equal("Tests.TraceCaller.WriteTwoLines( String first, String second )", fields[2]);
            Assert.Equal("second line", fields[3]);
            Assert.EndsWith(" | first line", lines[0]);
        }

        [Fact]
        public void ALogThatCannotBeCopiedAtFinalizationIsKeptWithoutAnError()
        {
            string log = Path.Combine(m_dir, "locked.log");
            File.WriteAllText(log, "kept line");
            CustomTraceListener listener = new CustomTraceListener(new MemoryStream());
            GC.SuppressFinalize(listener);
            // The name a file-name constructor records; it records none where there is no entry
            // assembly, as in the test runner's domain.
            typeof(CustomTraceListener).GetField("traceFileName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(listener, log);

            using (new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                typeof(CustomTraceListener).GetMethod("Finalize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(listener, null);
            }

            Assert.Equal("kept line", File.ReadAllText(log));
        }
    }

    /// <summary>Writes trace lines inside a ConfigDomain.</summary>
    public class TraceCaller : MarshalByRefObject
    {
        /// <summary>Writes two trace lines and returns the id of the thread that wrote them.</summary>
        public int WriteTwoLines(string first, string second)
        {
            Trace.WriteLine(first);
            Trace.WriteLine(second);
            return AppDomain.GetCurrentThreadId();
        }
    }
}
