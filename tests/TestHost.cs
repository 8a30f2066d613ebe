using System;
using System.Reflection;

namespace JalsaVel.Tests
{
    /// <summary>
    /// Under Mono, the test host's AppDomain has a base folder without the trailing separator that
    /// .NET Framework and a program started by mono give, and the library appends names to it.
    /// </summary>
    static class TestHost
    {
        public static void RestoreBaseDirectorySeparator()
        {
            var property = typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance);
            var setup = (AppDomainSetup)property.GetValue(AppDomain.CurrentDomain);
            if (!setup.ApplicationBase.EndsWith("/"))
                setup.ApplicationBase += "/";
        }
    }
}
