/*
 * Flashes the crosshair hit indicator when the crosshair view reports a hit, using the shield
 * sprites or the default ones. The object starts hidden. Each flash is a HOTween sequence that
 * fades the damage panel up and back down, then hides the object again. Hits that arrive during a
 * flash restart it.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Svelto.IoC;
using UnityEngine;

public class HUDCrosshairCubeHit : MonoBehaviour
{
    public UIPanel _damagePanel;

    public GameObject defaultHitCrosshairSpritesParent;
    public GameObject shieldsHitCrosshairSpritesParent;
   
    Sequence activeTween;

    [Inject]
    internal CrosshairView controller
    {
        private get;
        set;
    }

    private void Start()
    {
        // Subscribes before hiding itself, so hits are still received while the object is
        // inactive; the handler turns it back on.
        controller.OnCrosshairMessage(HandleOnCubeHit);
        gameObject.SetActive(false);
    }

    private void HandleOnCubeHit(bool isEnemyShieldActiveAndTargeted)
    {
        // A null tween means no flash is playing. The sprite set is chosen only here, so a
        // restarted flash keeps the sprites of the first hit.
        if (activeTween == null)
        {
            gameObject.SetActive(true);

            if (isEnemyShieldActiveAndTargeted)
            {
                shieldsHitCrosshairSpritesParent.SetActive(true);
                defaultHitCrosshairSpritesParent.SetActive(false);
            }
            else
            {
                shieldsHitCrosshairSpritesParent.SetActive(false);
                defaultHitCrosshairSpritesParent.SetActive(true);
            }

            //fresh start
            activeTween = new Sequence(new SequenceParms().OnComplete(() => { gameObject.SetActive(false); activeTween = null; }));

            float goalAlpha = 1f;

            TweenParms fadeOutSpeed = new TweenParms().Prop("alpha", goalAlpha).Ease(EaseType.EaseInSine);
            // 0.06 s up to full alpha, then 0.3 s down to zero: a 0.36 s flash.
            activeTween.Append(HOTween.To(_damagePanel, 0.06f, fadeOutSpeed));

            goalAlpha = 0f;
            TweenParms fadeInSpeed = new TweenParms().Prop("alpha", goalAlpha).Ease(EaseType.EaseOutSine);
            activeTween.Append(HOTween.To(_damagePanel, 0.3f, fadeInSpeed));

            activeTween.Play();
        }
        else
        {
            activeTween.Restart();
        }
    }

    /// <summary>
    /// Unsubscribes, and kills a running sequence so its completion callback can't run on a
    /// destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        controller.UnregisterOnCrosshairMessage(HandleOnCubeHit);
        if (activeTween != null)
        {
            activeTween.Kill();
        }
    }
}
