/*
 * Names the two deployment slots; Production is 0, so it is the default value.
 */
namespace Bratera.Service.Common
{
	public enum DeploymentSlot
	{
		Production,
		Staging
	}
}
