using System;
using System.IO;
using Microsoft.Win32;

namespace Tests
{
    /// <summary>
    /// The described test host shared by every test class that gathers facts: a registry folder
    /// (MONO_REGISTRY_PATH, read by Mono at the first registry use in the process, so every such class calls
    /// Init before touching the registry) and a folder of WMI host description files (WMI_HOST_FILE, read by
    /// the System.Management stand-in). Both are set once for the whole test process.
    /// </summary>
    public static class HostFixture
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "testhost-" + Guid.NewGuid().ToString("N"));

        static HostFixture()
        {
            Directory.CreateDirectory(Path.Combine(Root, "wmi"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("WMI_HOST_FILE", Path.Combine(Root, "wmi"));
        }

        /// <summary>Sets the environment up (runs the static constructor).</summary>
        public static void Init() { }

        /// <summary>Writes a host description file (one per test class, own host names) atomically.</summary>
        public static void WriteHosts(string fileName, string hostsXml)
        {
            string path = Path.Combine(Root, "wmi", fileName);
            if (File.Exists(path) && File.ReadAllText(path) == hostsXml) return;
            File.WriteAllText(path + ".tmp", hostsXml);
            if (File.Exists(path)) File.Delete(path);
            File.Move(path + ".tmp", path);
        }

        /// <summary>Seeds a registry value, e.g. (@"HKEY_LOCAL_MACHINE\SOFTWARE\X", "Version", "1.0").</summary>
        public static void SetRegistryValue(string keyPath, string name, object value, RegistryValueKind kind = RegistryValueKind.String)
        {
            Registry.SetValue(keyPath, name, value, kind);
        }
    }
}
