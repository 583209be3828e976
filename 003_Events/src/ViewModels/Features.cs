/*
 * Names the optional features and asks the resolved component manager whether a given one is
 * enabled.
 */
namespace Events.ViewModels {
	using Cirrious.CrossCore;
	using Events.Components;

	public static class Features {
		public const string Networking = "Networking";
		public const string Questions = "Questions";

		public static bool IsEnabled(string feature) {
			return Mvx.Resolve<IComponentManager>().IsFeatureEnabled(feature);
		}
	}
}
