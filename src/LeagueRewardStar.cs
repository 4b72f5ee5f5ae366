/*
 * Plays one of four named clips on a league reward star's child Animation and reports clip
 * lengths, so callers can wait for each step to finish. Initialise must run before any other
 * method, because it caches the Animation that the lookups and Play calls use. Showing is tied to
 * the GameObject's own active flag: playing activates it, Hide deactivates it and IsShown reads
 * it.
 */
using UnityEngine;

public sealed class LeagueRewardStar : MonoBehaviour
{
    private Animation _animation;

    /// <summary>
    /// All four clip names start out as the same resolved string; each field can be set per star to
    /// use a different clip.
    /// </summary>
    public string starEnterAnimation = global::StringResolver.ResolveString(1518594193 /* StarAwardedSpin */);
    public string starAwardedAnimation = global::StringResolver.ResolveString(1518594193 /* StarAwardedSpin */);
    public string starLostAnimation = global::StringResolver.ResolveString(1518594193 /* StarAwardedSpin */);
    public string starExitAnimation = global::StringResolver.ResolveString(1518594193 /* StarAwardedSpin */);


    public enum StarAnimationType
    {
        AppearNormal,
        Awarded,
        Lost,
        Exit
    }

    public void Initialise()
    {
        _animation = GetComponentInChildren<Animation>();
    }

    public float GetStarAnimationWaitTime(StarAnimationType animationType)
    {
        switch (animationType)
        {
            case StarAnimationType.AppearNormal:
                return _animation[starEnterAnimation].length;
            case StarAnimationType.Awarded:
                return _animation[starAwardedAnimation].length;
            case StarAnimationType.Lost:
                return _animation[starLostAnimation].length;
            case StarAnimationType.Exit:
                return _animation[starExitAnimation].length;
            default:
                // Returns 0 only for an undefined enum value, such as an out-of-range int cast to
                // StarAnimationType.
                return 0.0f;
        }
    }

    public void PlayStarAnimation(StarAnimationType animationType)
    {
        // The star is activated first because Unity does not play animations on an inactive
        // object.
        gameObject.SetActive(true);
        switch (animationType)
        {
            case StarAnimationType.AppearNormal:
                _animation.Play(starEnterAnimation);
                break;
            case StarAnimationType.Awarded:
                _animation.Play(starAwardedAnimation);
                break;
            case StarAnimationType.Lost:
                _animation.Play(starLostAnimation);
                break;
            case StarAnimationType.Exit:
                _animation.Play(starExitAnimation);
                break;
            default:
                break;
        }
    }

    public bool IsShown()
    {
        // activeSelf ignores parents, so this can be true while a parent keeps the star hidden.
        return gameObject.activeSelf;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
