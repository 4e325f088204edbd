// Stand-in for the Firebase SDK (Firebase, Firebase.RemoteConfig). Nothing is fetched: remote
// config serves the defaults that the game registers, and a fetch or an activation completes at
// once with nothing new.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        UnavailableOther
    }
}

namespace Firebase.RemoteConfig
{
    public class FirebaseRemoteConfig
    {
        private static readonly FirebaseRemoteConfig defaultInstance_ = new FirebaseRemoteConfig();

        private readonly object lock_ = new object();
        private readonly Dictionary<string, string> defaults_ = new Dictionary<string, string>();

        public static FirebaseRemoteConfig DefaultInstance
        {
            get { return defaultInstance_; }
        }

        // The defaults are in place when this returns.
        public Task SetDefaultsAsync(IDictionary<string, object> defaults)
        {
            lock (lock_)
            {
                defaults_.Clear();
                foreach (KeyValuePair<string, object> pair in defaults)
                {
                    defaults_[pair.Key] = ToConfigString(pair.Value);
                }
            }
            return Task.CompletedTask;
        }

        // No server is asked; there is never anything new.
        public Task FetchAsync(TimeSpan cacheExpiration)
        {
            return Task.CompletedTask;
        }

        // Nothing was fetched, so nothing is activated.
        public Task<bool> ActivateAsync()
        {
            return Task.FromResult(false);
        }

        // The registered default for the key; a key without one reads as empty.
        public ConfigValue GetValue(string key)
        {
            lock (lock_)
            {
                string value;
                return new ConfigValue(defaults_.TryGetValue(key, out value) ? value : "");
            }
        }

        private static string ToConfigString(object value)
        {
            if (value is bool)
            {
                return (bool)value ? "true" : "false";
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
        }
    }

    public struct ConfigValue
    {
        private readonly string value_;

        internal ConfigValue(string value)
        {
            value_ = value;
        }

        // An empty or non-numeric value reads as 0.
        public double DoubleValue
        {
            get
            {
                double result;
                return double.TryParse(value_, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0.0;
            }
        }
    }
}
