using System;

namespace Pridania.Miriro.Common.Extensions
{
    public static class ApplicationDeploymentExtensions
    {
        // ClickOnce (System.Deployment.Application.ApplicationDeployment) is reached by reflection:
        // Mono's System.Deployment has no such type, and there the add-in counts as not network deployed.
        private static readonly Type ApplicationDeploymentType = Type.GetType(
            "System.Deployment.Application.ApplicationDeployment, System.Deployment, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");

        /// <summary>
        /// Prüft ob das Add-In über ClickOnce installiert wurde
        /// </summary>
        public static bool IsNetworkDeployed()
        {
            return ApplicationDeploymentType != null
                   && (bool)ApplicationDeploymentType.GetProperty("IsNetworkDeployed").GetValue(null);
        }

        /// <summary>
        /// Die installierte ClickOnce-Version; nur gültig, wenn <see cref="IsNetworkDeployed"/> true ist
        /// </summary>
        public static Version CurrentDeploymentVersion()
        {
            var currentDeployment = ApplicationDeploymentType.GetProperty("CurrentDeployment").GetValue(null);
            return (Version)currentDeployment.GetType().GetProperty("CurrentVersion").GetValue(currentDeployment);
        }
    }
}
