/*
 * Mutable serializable record of deployment facts: platform version, deployment and update URIs,
 * and whether the application is network deployed.
 */
using System;
using System.ComponentModel;

namespace Lorvalor.Platform.Configuration.Reporter
{
	[Serializable]
	[ImmutableObject(false)]
	public class DeploymentReport
	{
		#region Properties

		public Version PlatformVersion { get; set; }

		public Uri DeploymentUri { get; set; }
		public Uri DeploymentUpdateLocation { get; set; }

		public Boolean IsNetworkDeployed { get; set; }

		#endregion
	}
}
