using System;
using Svelto.IoC;
using UnityEngine;

internal sealed class RateYourRobotPopup : MonoBehaviour, IDependencyInjectable
{
    public UILabel robotNameLabel;
    public UITexture thumbnail;

    public event Action<int, int> OnRatingConfirmedEvent = delegate { };

    [Inject]
    internal RateYourRobotController Controller { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        Controller.BindPopup(this);
    }

    public void Show(string robotName)
    {
        if (robotNameLabel != null)
        {
            robotNameLabel.text = robotName;
        }
        gameObject.SetActive(true);
    }

    public void ShowThumbnail(Texture2D texture)
    {
        if (thumbnail != null)
        {
            thumbnail.mainTexture = texture;
        }
    }

    public void ConfirmRating(int firstRating, int secondRating)
    {
        gameObject.SetActive(false);
        OnRatingConfirmedEvent(firstRating, secondRating);
    }
}
