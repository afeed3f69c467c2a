/*
 * Each command-line argument is treated as a database name and passed to both connection-string
 * helpers. The calls after the loop take no input and print regardless of arguments.
 * ServiceLocator.App has to be assigned before the first helper call, because the helpers read
 * configuration through it.
 */
#:sdk Microsoft.NET.Sdk.Web
#:project ../src/VisionFramework.ConfigBase.csproj

// Plays the service: builds its WebApplication (no server is started), hands it to
// ServiceLocator.App, and prints what each ConfigurationHelper call returns.
using VisionFramework.ConfigBase;
using VisionFramework.Core;

// Building without running gives the helpers a configuration that is loaded from the usual
// sources, with no listener opened.
ServiceLocator.App = WebApplication.CreateBuilder().Build();

// With no arguments the loop is skipped, and only the argument-free calls print.
foreach (var dbName in args)
{
    Console.WriteLine($"GetConnectionString({dbName}): {ConfigurationHelper.GetConnectionString(dbName)}");
    Console.WriteLine($"GetConnectionString_Test({dbName}): {ConfigurationHelper.GetConnectionString_Test(dbName)}");
}
Console.WriteLine($"GetRedisString: {ConfigurationHelper.GetRedisString()}");
Console.WriteLine($"GetAliyunString: {ConfigurationHelper.GetAliyunString()}");
Console.WriteLine($"GetPort: {ConfigurationHelper.GetPort()}");
// The three values come back through out parameters, so they are declared inline here.
ConfigurationHelper.GetVipcLogTcpConfig(out var ip, out var port, out var projectName);
Console.WriteLine($"GetVipcLogTcpConfig: ip {ip}, port {port}, project {projectName}");
Console.WriteLine($"GetEnv: {ConfigurationHelper.GetEnv()}, IsDevelopment: {ConfigurationHelper.IsDevelopment()}, IsCandidate: {ConfigurationHelper.IsCandidate()}");
Console.WriteLine($"GetPodId: {ConfigurationHelper.GetPodId()}");
Console.WriteLine($"GetProject: {ConfigurationHelper.GetProject()}");
Console.WriteLine($"GetRealtimeTracker: {ConfigurationHelper.GetRealtimeTracker()}");
