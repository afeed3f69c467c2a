/*
 * Reads deployment settings, preferring process environment variables and falling back to the app
 * configuration reached through ServiceLocator.App for connection strings, Redis, aliyun_url and
 * generic keys. Connection strings are format templates filled with the database name as {0} and
 * the minimum pool size as {1}. Environment checks compare NODE_ENV against fixed names, and
 * GetConnectionString_Test uses IsDevelopment to choose a suffixed database name.
 */
using VisionFramework.Tools.Utility;

using VisionFramework.Core;

namespace VisionFramework.ConfigBase;

    public class ConfigurationHelper
    {
        public static string? Get(string key)
        {
            return Environment.GetEnvironmentVariable(key);
        }
        
        public static string? GetPodId()
        {
            return Get("pod_id");
        }
        
        /// <summary>
        /// The key names both the environment variable and the ConnectionStrings entry, and an
        /// empty variable counts as unset. For example, dbName "Orders" with an env template
        /// "Database={0};MinPoolSize={1}" gives "Database=orders;MinPoolSize=0", while the
        /// configuration path keeps the name's case.
        /// </summary>
        public static string GetConnectionString(string dbName, string key = "mysql",string minimumPoolSize="0")
        {
            var str = Environment.GetEnvironmentVariable(key);
            if (string.IsNullOrEmpty(str))
            {
                return string.Format(ServiceLocator.App.Configuration.GetSection("ConnectionStrings")[key]!, dbName, minimumPoolSize);
            }
            else
            {
                dbName = dbName.ToLower();
                return string.Format(str, dbName, minimumPoolSize);
            }
        }

        public static string GetConnectionString_Test(string dbName, string key = "mysql",string minimumPoolSize="0")
        {
            var str = Environment.GetEnvironmentVariable(key);
            if (string.IsNullOrEmpty(str))
            {
                return string.Format(ServiceLocator.App.Configuration.GetSection("ConnectionStrings")[key]!, dbName,minimumPoolSize);
            }
            else
            {
                // The suffix is added only on the environment-variable path and only when NODE_ENV
                // is exactly "Development", so "Orders" becomes "Orders_Test".
                if (IsDevelopment())
                {
                    dbName = dbName + "_Test";
                }

                return string.Format(str, dbName,minimumPoolSize);
            }
        }

        public static string?  GetRedisString()
        {
            string str = Environment.GetEnvironmentVariable("redis");
            if (string.IsNullOrEmpty(str))
            {
                // If neither the variable nor the "Redis" key is set, the method returns null.
                str =  ServiceLocator.App.Configuration["Redis"];
                Console.WriteLine();
            }

            return str;
        }

        public static string GetAliyunString()
        {
            string str = Environment.GetEnvironmentVariable("aliyun_url");
            if (string.IsNullOrEmpty(str))
            {
                str =  ServiceLocator.App.Configuration["aliyun_url"];
            }

            return str;
        }

        public static string GetPort()
        {
            var str = Environment.GetEnvironmentVariable("port");

            // An unset or empty variable gives the default port "5003".
            if (string.IsNullOrEmpty(str))
                str= "5003";
            
            return str;
        }
        
        public static void GetVipcLogTcpConfig(out string ip, out int port, out string projectName)
        {
            string str = Environment.GetEnvironmentVariable("VIPC_LOG_TCP");
            // The value must look like "host:port"; without a colon, ip and projectName are empty
            // and port is 0.
            if (string.IsNullOrEmpty(str) || !str.Contains(":"))
            {
                ip = string.Empty;
                port = 0;
                projectName = string.Empty;
            }
            else
            {
                var configs = str.Split(":");
                ip = configs[0];
                port = configs[1].ToInt();
                // Unlike GetProject, this can leave projectName null when project_name is unset.
                projectName = Environment.GetEnvironmentVariable("project_name");
            }
        }

        public static bool IsDevelopment()
        {
            // The string comparison is ordinal and case-sensitive, so "development" does not
            // match.
            return GetEnv() == "Development";
        }
        
        public static bool IsCandidate()
        {
            return GetEnv() == "Candidate";
        }

        public static string? GetEnv()
        {
            return Environment.GetEnvironmentVariable("NODE_ENV");
        }

        public static string GetProject()
        {
            return Environment.GetEnvironmentVariable("project_name") ?? string.Empty;
        }

        public static string? GetRealtimeTracker()
        {
            return Environment.GetEnvironmentVariable("RealtimeTracker");
        }
        
        public static string GetEnvOrConfig(string key)
        {
            var str = Environment.GetEnvironmentVariable(key);
            // Unlike Get, an empty variable falls back to the configuration value for the same
            // key.
            return string.IsNullOrEmpty(str) ? ServiceLocator.App.Configuration[key]! : str;
        }

    }
