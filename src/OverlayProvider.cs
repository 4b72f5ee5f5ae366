/*
 * Builds the overlay mediator. When Steam can be used and its overlay is enabled it creates an
 * aed; otherwise the factory builds a new GameObject carrying XsollaUWebKitGUI, which is wrapped
 * in a WebAuthView.
 */
using Mothership;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

internal sealed class OverlayProvider
{
    [Inject]
    internal IMonoBehaviourFactory MonoBehaviourFactory
    {
        private get;

        set;
    }

    [Inject]
    internal IGameObjectFactory GameObjectFactory
    {
        private get;

        set;
    }

    [Inject]
    internal IContainer Container
    {
        private get;

        set;
    }

    public IXsollaScreenMediator CreateOverlay()
    {
        IXsollaScreenMediator xsollaBrowser;

        if (SteamSessionHub.GetSteamRetrieval().CanSteamBeUsed() && Steamworks.SteamUtils.IsOverlayEnabled())
        {
            xsollaBrowser = new aed();
        }
        else
        {

            var monoWrapper = MonoBehaviourFactory.Build(() => { return new GameObject(StringResolver.ResolveString(1518547931)).AddComponent<XsollaUWebKitGUI>(); });

            xsollaBrowser = new WebAuthView(monoWrapper);
        }
        
        // Both branches are injected through the container before returning, so callers get a
        // mediator whose injected members are set.
        Container.Inject(xsollaBrowser);
        
        return xsollaBrowser;
    }
}
