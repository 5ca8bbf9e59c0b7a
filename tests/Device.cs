using System;
using System.IO;
using System.Threading;

namespace SdkTests
{
    // The folder DEVICE_STUB_DIR through which the tests play the device's part.
    static class Device
    {
        public static readonly string Dir = Path.Combine(Path.GetTempPath(), "device-stub-" + Guid.NewGuid().ToString("N"));

        static Device()
        {
            Directory.CreateDirectory(Dir);
            Environment.SetEnvironmentVariable("DEVICE_STUB_DIR", Dir);
        }

        // Empties the folder; every test class starts from a device that has been told nothing.
        public static void Reset()
        {
            foreach (string file in Directory.GetFiles(Dir))
                File.Delete(file);
            foreach (string folder in Directory.GetDirectories(Dir))
                Directory.Delete(folder, true);
        }

        // What the device senses appears at once, never half written.
        public static void Put(string name, string content)
        {
            string temp = Path.Combine(Dir, name + ".tmp");
            File.WriteAllText(temp, content);
            File.Delete(Path.Combine(Dir, name));
            File.Move(temp, Path.Combine(Dir, name));
        }

        public static string Get(string name)
        {
            string path = Path.Combine(Dir, name);
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }

        // The value of key in a key=value file that the device wrote.
        public static string Value(string name, string key)
        {
            foreach (string line in Get(name).Split('\n'))
                if (line.StartsWith(key + "="))
                    return line.Substring(key.Length + 1);
            return null;
        }

        // Waits up to five seconds for a condition that another thread makes true.
        public static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 250 && !condition(); i++)
                Thread.Sleep(20);
            return condition();
        }
    }
}
