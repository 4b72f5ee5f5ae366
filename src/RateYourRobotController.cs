using System;
using Mothership;
using Mothership.Garage.Thumbnail;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

sealed class RateYourRobotController
{
    [Inject]
    internal GarageSlotPresenter GarageStateSource { private get; set; }

    [Inject]
    internal IServiceRequestFactory RequestFactory { private get; set; }

    [Inject]
    internal LoadingIconPresenter LoadingIcon { private get; set; }

    [Inject]
    internal ThumbnailLoader ThumbnailSource { private get; set; }

    public void BindPopup(RateYourRobotPopup popup)
    {
        _popup = popup;
        _popup.OnRatingConfirmedEvent += (firstRating, secondRating) =>
        {
            CubeCounts ratingData = new CubeCounts();
            ratingData.XCount = Convert.ToInt32(GarageStateSource.GetCurrentSlotId());
            ratingData.YCount = firstRating;
            ratingData.ZCount = secondRating;

            LoadingIcon.NotifyLoading(StringResolver.ResolveString(1518544937));

            RatingRequest request = RequestFactory.Create<RatingRequest, CubeCounts>(ratingData);
            request.SetAnswer(new ServiceAnswer(OnRatingSent, OnRatingFailed));
            request.Execute();
        };
    }

    public bool IsPopupVisible()
    {
        return _popup.gameObject.activeSelf;
    }

    public void ShowPopup()
    {
        if (GarageStateSource.CanCurrentSlotBeRated())
        {
            string thumbnailName = CameraShake2.BuildThumbnailName(GarageStateSource.GetCurrentUniqueSlotId().ToString());
            ThumbnailSource.RequestThumbnail(thumbnailName, (Texture2D texture) => _popup.ShowThumbnail(texture), ThumbnailType.Garage);
            _popup.Show(GarageStateSource.GetCurrentSlotName());
        }
    }

    private void OnRatingSent()
    {
        FinishRating();
    }

    private void OnRatingFailed(ServiceBehaviour behaviour)
    {
        FinishRating();
    }

    private void FinishRating()
    {
        GarageStateSource.SetCurrentSlotRatable(false);
        LoadingIcon.NotifyLoadingDone();
    }

    private RateYourRobotPopup _popup;
}
