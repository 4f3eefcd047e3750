// A stand-in for the game's login web server and game server, not the real ones: their settings,
// read from settings.txt (key=value lines, # comments) and overridden by key=value arguments.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    public class Settings
    {
        private Dictionary<string, string> mValues = new Dictionary<string, string>();

        public static Settings Load(string file, string[] args)
        {
            var settings = new Settings();
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    settings.Set(line);
                }
            }
            foreach (string arg in args)
            {
                settings.Set(arg);
            }
            return settings;
        }

        public void Set(string line)
        {
            int eq = line.IndexOf('=');
            if (line.TrimStart().StartsWith("#") || eq <= 0)
            {
                return;
            }
            mValues[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
        }

        public string this[string key]
        {
            get
            {
                string value;
                mValues.TryGetValue(key, out value);
                return value ?? string.Empty;
            }
        }

        public int Int(string key)
        {
            return int.Parse(this[key]);
        }
    }
}
