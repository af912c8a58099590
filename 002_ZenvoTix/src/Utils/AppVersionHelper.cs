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
                // Not installed through ClickOnce, so there is no publish version.
                if (!ApplicationDeployment.IsNetworkDeployed)
                {
                    return null;
                }

                return ApplicationDeployment.CurrentDeployment.CurrentVersion;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
