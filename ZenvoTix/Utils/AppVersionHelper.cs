/*
 * Reports the application version: the ClickOnce publish version when the app was
 * network-deployed, and otherwise the executing assembly's version.
 */
using System;
using System.Deployment.Application;
using System.Reflection;

namespace ZenvoTix.Utils
{
    internal static class AppVersionHelper
    {
        internal static string GetPcSoftwareVersion()
        {

            return (GetPublishVersion() ?? Assembly.GetExecutingAssembly().GetName().Version).ToString();
        }

        private static Version GetPublishVersion()
        {
            try
            {
                return PublishVersion();
            }
            catch (Exception)
            {
                // Any failure while reading deployment information falls back to the assembly
                // version.
                return null;
            }

            // Kept apart so that a runtime without System.Deployment (Mono) fails inside the try above.
            static Version PublishVersion()
            {
                // CurrentDeployment throws when the app is not network-deployed, so this check has
                // to come first.
                if (!ApplicationDeployment.IsNetworkDeployed)
                {
                    return null;
                }

                return ApplicationDeployment.CurrentDeployment.CurrentVersion;
            }
        }
    }
}
