using Microsoft.AspNetCore.Builder;

namespace VisionFramework.Core;

    public static class ServiceLocator
    {
        // Set by the service that builds its WebApplication; ConfigurationHelper reads App.Configuration.
        public static WebApplication App { get; set; } = null!;
    }
