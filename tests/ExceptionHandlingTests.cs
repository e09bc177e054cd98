/*
 * Checks that ExceptionHandler.Publish writes to the log file and format named in an
 * exceptionManagement config section. Each test writes app.config into its own temp folder, then
 * ConfigDomain.Run creates an AppDomain that uses that file as its configuration. Run makes a
 * Publisher inside that domain and calls it through a remoting proxy, so the handler runs where
 * the test's config is read. The domain is unloaded afterwards, whatever the call did.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling;
using Xunit;

namespace Tests
{
    /// <summary>
    /// ExceptionHandler reads the exceptionManagement section of its AppDomain's config file. Each
    /// test runs it in a new AppDomain whose config file names a log and an error file in a temp
    /// folder, so no test shares the cached section or leaves a log behind.
    /// </summary>
    public class ExceptionHandlingTests : IDisposable
    {
        /// <summary>
        /// Created in the field initializer, so the folder exists before any test writes its
        /// config, log or error file into it.
        /// </summary>
        private readonly string m_dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "exh-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        /// <summary>Writes an app config with the exceptionManagement section.</summary>
        private string WriteConfig(string format, string logFile, string errorFile)
        {
            string config = Path.Combine(m_dir, "app.config");
            // The section type is named by full type name and assembly simple name, so the new
            // domain can load the handler from the test folder. exceptionfile id 2 ties the error
            // file to section 2 of PublishCustomError.
            File.WriteAllText(config,
                "<configuration><configSections><section name=\"exceptionManagement\" type=\"" +
                typeof(ConfigurationSectionHandler).FullName + ", " + typeof(ConfigurationSectionHandler).Assembly.GetName().Name + "\"/></configSections>" +
                "<exceptionManagement mode=\"on\"><publish format=\"" + format + "\">" + logFile + "</publish>" +
                "<exceptionfile id=\"2\">" + errorFile + "</exceptionfile></exceptionManagement></configuration>");
            return config;
        }

        [Fact]
        public void PublishAppendsEachExceptionToTheXmlLogTheConfigNames()
        {
            string log = Path.Combine(m_dir, "exceptions.xml");
            // This test publishes no custom error, so the error file named here is never created.
            ConfigDomain.Run<Publisher>(WriteConfig("xml", log, "none.xml"), p =>
            {
                p.PublishException("first failure");
                p.PublishException("second failure");
            });

            XmlDocument document = new XmlDocument();
            document.Load(log);
            XmlNodeList exceptions = document.SelectNodes("/root/exception_details/exceptions/exception");
            // Each Publish adds one exception element under /root/exception_details/exceptions, in
            // call order, with the message and the exception's full type name.
            Assert.Equal(new[] { "first failure", "second failure" }, exceptions.Cast<XmlNode>().Select(n => n["Message"].InnerText));
            Assert.Equal(typeof(InvalidOperationException).FullName, exceptions[0]["Type"].InnerText);
        }

        [Fact]
        public void PublishSectionIdLogsThatErrorOfTheCustomErrorFileToTheTextLog()
        {
            string log = Path.Combine(m_dir, "exceptions.log");
            string errors = Path.Combine(m_dir, "errors.xml");
            File.WriteAllText(errors,
                "<errors><error><id>7</id><name>Report drive full</name><details>No space left for the report</details><resolution>Free some space</resolution></error>" +
                "<error><id>8</id><name>Login failed</name><details>Wrong password</details></error></errors>");

            // 2 matches the exceptionfile id and 7 the error id. Only that error is logged, as
            // tab-separated "Name : value" lines, and error 8 is left out.
            ConfigDomain.Run<Publisher>(WriteConfig("text", log, errors), p => p.PublishCustomError(2, 7));

            string text = File.ReadAllText(log);
            Assert.Contains("\tName\t:\tReport drive full", text);
            Assert.Contains("\tDetails\t:\tNo space left for the report", text);
            Assert.DoesNotContain("Login failed", text);
        }
    }

    /// <summary>Calls ExceptionHandler inside a ConfigDomain.</summary>
    public class Publisher : MarshalByRefObject
    {
        public void PublishException(string message)
        {
            try
            {
                // Thrown and caught rather than just constructed, so Publish receives an exception
                // that has really been thrown.
                throw new InvalidOperationException(message);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Publish(ex);
            }
        }

        public void PublishCustomError(int section, int id)
        {
            ExceptionHandler.Publish(section, id);
        }
    }

    /// <summary>A new AppDomain of the test assembly's folder that reads the given config file.</summary>
    internal static class ConfigDomain
    {
        /// <summary>
        /// T must derive from MarshalByRefObject so CreateInstanceAndUnwrap returns a proxy, and
        /// every call on it runs inside the new domain.
        /// </summary>
        public static void Run<T>(string configFile, Action<T> action) where T : MarshalByRefObject
        {
            AppDomainSetup setup = new AppDomainSetup();
            // The base folder is the test assembly's own, so the new domain can load the test
            // assembly and the exception-handling assembly.
            setup.ApplicationBase = Path.GetDirectoryName(typeof(ConfigDomain).Assembly.Location);
            setup.ConfigurationFile = configFile;
            AppDomain domain = AppDomain.CreateDomain(Path.GetFileName(configFile), null, setup);
            try
            {
                action((T)domain.CreateInstanceAndUnwrap(typeof(T).Assembly.FullName, typeof(T).FullName));
            }
            finally
            {
                // Unloaded in finally, so a failing action does not leave the domain alive.
                AppDomain.Unload(domain);
            }
        }
    }
}
