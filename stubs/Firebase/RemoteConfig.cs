/*
 * Stand-in for Firebase (FirebaseApp) and Firebase Remote Config: a small working replacement whose
 * "server" is a JSON file of key to value, remote_config.json beside the build, or the file that
 * the environment setting REMOTE_CONFIG_FILE names. A missing or unreadable file makes the fetch
 * fail with reason Error, so the app keeps its defaults.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public static class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus { Success, Failure, Pending }
    public enum FetchFailureReason { Error, Throttled }

    public struct ConfigInfo
    {
        public LastFetchStatus LastFetchStatus { get; internal set; }
        public FetchFailureReason LastFetchFailureReason { get; internal set; }
        public DateTime FetchTime { get; internal set; }
        public DateTime ThrottledEndTime { get; internal set; }
    }

    public struct ConfigValue
    {
        private readonly string m_value;
        internal ConfigValue(string value) { m_value = value ?? string.Empty; }

        public string StringValue { get { return m_value ?? string.Empty; } }
        public long LongValue { get { return (long)DoubleValue; } }
        public double DoubleValue
        {
            get { return double.TryParse(StringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0; }
        }
        public bool BooleanValue
        {
            get { return StringValue.Equals("true", StringComparison.OrdinalIgnoreCase) || StringValue == "1"; }
        }
        public override string ToString() { return StringValue; }
    }

    public static class FirebaseRemoteConfig
    {
        static Dictionary<string, string> s_defaults = new Dictionary<string, string>();
        static Dictionary<string, string> s_fetched = new Dictionary<string, string>();
        static Dictionary<string, string> s_active = new Dictionary<string, string>();

        public static ConfigInfo Info { get; private set; }

        internal static void Reset()
        {
            s_defaults.Clear(); s_fetched.Clear(); s_active.Clear();
            Info = new ConfigInfo();
        }

        public static void SetDefaults(IDictionary<string, object> defaults)
        {
            s_defaults = defaults.ToDictionary(p => p.Key, p => Convert.ToString(p.Value, CultureInfo.InvariantCulture));
        }

        public static ConfigValue GetValue(string key)
        {
            if (s_active.TryGetValue(key, out var value) || s_defaults.TryGetValue(key, out value)) return new ConfigValue(value);
            return new ConfigValue(string.Empty);
        }

        public static IEnumerable<string> Keys { get { return s_defaults.Keys.Concat(s_active.Keys).Distinct().ToList(); } }

        public static IEnumerable<string> GetKeysByPrefix(string prefix)
        {
            return Keys.Where(k => k.StartsWith(prefix, StringComparison.Ordinal)).ToList();
        }

        /// <summary>Reads the server file into the fetched set; it becomes active on ActivateFetched.</summary>
        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            var file = Environment.GetEnvironmentVariable("REMOTE_CONFIG_FILE");
            if (string.IsNullOrEmpty(file)) file = Path.Combine(AppContext.BaseDirectory, "remote_config.json");
            try
            {
                using (var doc = JsonDocument.Parse(File.ReadAllText(file)))
                    s_fetched = doc.RootElement.EnumerateObject().ToDictionary(p => p.Name,
                        p => p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText());
                Info = new ConfigInfo { LastFetchStatus = LastFetchStatus.Success, FetchTime = DateTime.Now };
                return Task.CompletedTask;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is JsonException || e is InvalidOperationException)
            {
                Info = new ConfigInfo { LastFetchStatus = LastFetchStatus.Failure, LastFetchFailureReason = FetchFailureReason.Error, FetchTime = DateTime.Now };
                return Task.FromException(e);
            }
        }

        public static bool ActivateFetched()
        {
            s_active = new Dictionary<string, string>(s_fetched);
            return true;
        }
    }
}
