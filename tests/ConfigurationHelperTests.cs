/*
 * Every test gets a fresh WebApplication whose in-memory configuration holds connection-string
 * templates and settings. Before that, the constructor removes every environment variable the
 * helper is probed with. Tests then set variables and assert which source ConfigurationHelper
 * returns: the environment when a variable is present and non-empty, otherwise configuration or a
 * default. xUnit creates a new instance for each test, so this reset runs before every one.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using VisionFramework.Core;
using Xunit;
using static VisionFramework.ConfigBase.ConfigurationHelper;

namespace VisionFramework.ConfigBase.Tests;

    // One class, so that no two tests change the process's environment at once.
    public class ConfigurationHelperTests
    {
        public ConfigurationHelperTests()
        {
            // Setting a variable to null deletes it, so values left by an earlier test or the host
            // shell cannot leak in.
            foreach (var key in "mysql pg NODE_ENV redis aliyun_url custom port VIPC_LOG_TCP project_name pod_id RealtimeTracker".Split(' '))
                Env(key, null);
            var builder = WebApplication.CreateBuilder();
            builder.Configuration.AddInMemoryCollection(new Dictionary<string, string?>
            {
                ["ConnectionStrings:mysql"] = "db={0};pool={1}",
                ["ConnectionStrings:pg"] = "pg={0}",
                ["Redis"] = "cfg-redis",
                ["aliyun_url"] = "cfg-aliyun",
                ["custom"] = "cfg-custom",
            });
            // Replacing App points the helper at this test's configuration.
            ServiceLocator.App = builder.Build();
        }

        static void Env(string key, string? value) => Environment.SetEnvironmentVariable(key, value);

        [Fact]
        public void ConnectionString_EnvironmentWinsAndLowercases_ConfigurationKeepsCasing()
        {
            // The configuration template keeps "Orders" as given, and the missing pool size fills
            // {1} with 0.
            Assert.Equal("db=Orders;pool=0", GetConnectionString("Orders"));
            Assert.Equal("pg=Orders", GetConnectionString("Orders", "pg"));
            Env("mysql", "env={0};pool={1}");
            Env("pg", "env-pg={0}");
            // With the environment template set, the name is lowercased to "orders" and the pool
            // fills {1} with 5.
            Assert.Equal("env=orders;pool=5", GetConnectionString("Orders", minimumPoolSize: "5"));
            Assert.Equal("env-pg=orders", GetConnectionString("Orders", "pg"));
        }

        [Fact]
        public void ConnectionString_Test_SuffixOnlyForDevelopmentFromEnvironment()
        {
            Env("NODE_ENV", "Development");
            // NODE_ENV is "Development" here, yet with no mysql variable the configuration
            // template is used and no _Test suffix appears.
            Assert.Equal("db=Orders;pool=0", GetConnectionString_Test("Orders"));
            Env("mysql", "env={0};pool={1}");
            // The environment template plus an exact "Development" yields "Orders_Test" and keeps
            // the name's casing.
            Assert.Equal("env=Orders_Test;pool=2", GetConnectionString_Test("Orders", minimumPoolSize: "2"));
            Env("NODE_ENV", "development");
            // Lowercase "development" does not count, so neither the suffix nor a default pool of
            // 2 applies.
            Assert.Equal("env=Orders;pool=0", GetConnectionString_Test("Orders"));
        }

        [Fact]
        public void Settings_EnvironmentWins_EmptyFallsThroughToConfiguration()
        {
            // Empty values count as unset and fall through to configuration.
            Env("redis", ""); Env("aliyun_url", ""); Env("custom", "");
            Assert.Equal(("cfg-redis", "cfg-aliyun", "cfg-custom"), (GetRedisString(), GetAliyunString(), GetEnvOrConfig("custom")));
            Env("redis", "r"); Env("aliyun_url", "a"); Env("custom", "c");
            Assert.Equal(("r", "a", "c"), (GetRedisString(), GetAliyunString(), GetEnvOrConfig("custom")));
        }

        [Fact]
        public void Port_DefaultsTo5003()
        {
            // With no port variable the fallback is the string "5003".
            Assert.Equal("5003", GetPort());
            Env("port", "8080");
            Assert.Equal("8080", GetPort());
        }

        [Fact]
        public void VipcLogTcpConfig_SplitsIpAndPort_OtherwiseEmpty()
        {
            Env("project_name", "shop");
            // The value splits at the colon into an address and an int port.
            Env("VIPC_LOG_TCP", "127.0.0.1:9000");
            GetVipcLogTcpConfig(out var ip, out var port, out var project);
            Assert.Equal(("127.0.0.1", 9000, "shop"), (ip, port, project));
            // A non-numeric port part yields 0.
            Env("VIPC_LOG_TCP", "127.0.0.1:none");
            GetVipcLogTcpConfig(out _, out port, out _);
            Assert.Equal(0, port);
            // Without a colon, every output is empty, including the project, even though
            // project_name is set.
            Env("VIPC_LOG_TCP", "127.0.0.1");
            GetVipcLogTcpConfig(out ip, out port, out project);
            Assert.Equal(("", 0, ""), (ip, port, project));
        }

        [Fact]
        public void NodeEnv_ComparedExactly()
        {
            Env("NODE_ENV", "Development");
            Assert.Equal(("Development", true, false), (GetEnv(), IsDevelopment(), IsCandidate()));
            Env("NODE_ENV", "Candidate");
            Assert.Equal((false, true), (IsDevelopment(), IsCandidate()));
            // The comparison is case-sensitive.
            Env("NODE_ENV", "development");
            Assert.False(IsDevelopment());
        }

        [Fact]
        public void PlainVariables_ReadByName()
        {
            // An unset variable reads as an empty string, not null.
            Assert.Equal("", GetProject());
            Env("pod_id", "pod-1"); Env("project_name", "shop"); Env("RealtimeTracker", "t");
            Assert.Equal(("pod-1", "pod-1", "shop", "t"), (Get("pod_id"), GetPodId(), GetProject(), GetRealtimeTracker()));
        }
    }
