/*
 * Keeps the Fabric audio language matching Localization.language. It is applied once after
 * injection, then again on every onLocalize until framework destruction unsubscribes.
 */
using Fabric;

internal sealed class LanguageSync : IDependencyInjectable, Svelto.Context.IWaitForFrameworkDestruction {
	public LanguageSync() : base() {}

	public void OnDependenciesInjected() {
        ApplyLanguage();
        Localization.onLocalize += ApplyLanguage;
    }

	public void OnFrameworkDestroyed() {
        Localization.onLocalize -= ApplyLanguage;
    }

    void ApplyLanguage() {
        FabricManager.Instance.SetLanguageByName(Localization.language);
    }
}
