/*
 * Exposes the Social component as a GUI screen. Opening shows it and notifies the show listeners,
 * hiding hides it, and activity follows Social.IsActive.
 */
using UnityEngine;

internal sealed class SocialScreen : GuiScreenBase, Svelto.ES.Legacy.IComponent {
    public Social Social;

    /// <summary>
    /// Starting with an empty delegate lets GetOpenResult invoke the event without a null check.
    /// </summary>
    event System.Action showListeners = delegate { };

    /// <summary>
    /// Synchronized locks on this instance, so adding and removing listeners happen one at a time.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddShowListener(System.Action listener) {
		showListeners += listener;
	}

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveShowListener(System.Action listener) {
		showListeners -= listener;
	}

    public GuiScreens GetScreenType() { return GuiScreens.Social; }
    public TopBarStyle GetTopBarStyle() { return TopBarStyle.FullScreenInterface; }
    public ShortCutMode GetShortCutMode() { return ShortCutMode.OnlyGUINoSwitching; }
    public bool HasBackground() { return true; }
    public bool RequiresCursorUnlock() { return false; }
    public void EnableBackground(bool enable) {
    }

    public ScreenOpenResult GetOpenResult() {
        Social.Show();
        showListeners();
        return default(ScreenOpenResult);
    }

    public bool Hide() {
        Social.Hide();
        return true;
    }

    public bool IsActive() {
        return Social != null && Social.IsActive();
    }
}
