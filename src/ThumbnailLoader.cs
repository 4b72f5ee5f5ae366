/*
 * Fetches item thumbnail textures through service requests built by the injected
 * IServiceRequestFactory. RequestThumbnail sends a thumbnail request whose ServiceBehaviour
 * callback leads on to LoadTexture for the same item. LoadTexture requests the texture, saves it
 * as a Shop thumbnail through SaveThumbnailCommand, and then passes it to the caller's callback.
 * The caller's callback is also given to the thumbnail answer itself, so it can be reached from
 * either request.
 */
using System;
using Mothership.Garage.Thumbnail;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

sealed class ThumbnailLoader
{
    [Inject]
    internal MessageEvents AssetCache
    {
        private get
        {
            return _asset_cache;
        }

        set
        {
            _asset_cache = value;
        }
    }

    [Inject]
    internal IServiceRequestFactory RequestFactory
    {
        private get
        {
            return _request_factory;
        }

        set
        {
            _request_factory = value;
        }
    }

    public void RequestThumbnail(string item_id, Action<Texture2D> cb, ThumbnailType thumbnail_type)
    {
        ThumbnailRequest screenshot_service = new ThumbnailRequest();
        screenshot_service.itemId = item_id;
        screenshot_service.thumbnailType = thumbnail_type;
        ThumbnailServiceRequest request = RequestFactory.Create<ThumbnailServiceRequest, ThumbnailRequest>(screenshot_service);
        // The answer takes cb as its texture callback plus a second callback that receives a
        // ServiceBehaviour. The closure captures item_id and cb so that this second path can carry
        // on with a texture load for the same item.
        request.SetAnswer(new ServiceAnswer<Texture2D>(cb, delegate(ServiceBehaviour data_string)
            {
                onScreenShotServiceAnswer(item_id, cb, data_string);
            }));
        request.Execute();
    }

    public void LoadTexture(string item_id, Action<Texture2D> cb)
    {
        TextureServiceRequest request = RequestFactory.Create<TextureServiceRequest, string>(item_id);
        request.SetAnswer(new ServiceAnswer<Texture2D>(delegate(Texture2D data)
            {
                // The thumbnail type saved here is always Shop, whatever type an earlier
                // RequestThumbnail call asked for.
                onBuildGarageScreenShotServiceAnswer(item_id, cb, data, ThumbnailType.Shop);
            }));
        request.Execute();
    }

    void onScreenShotServiceAnswer(string item_id, Action<Texture2D> cb, ServiceBehaviour data)
    {
        // The ServiceBehaviour argument is not used. Only the item id and the callback carry
        // forward into the texture load.
        LoadTexture(item_id, cb);
    }

    void onBuildGarageScreenShotServiceAnswer(string item_id, Action<Texture2D> cb, Texture2D data, ThumbnailType thumbnail_type)
    {
        SaveThumbnailData thumbnail = new SaveThumbnailData();
        thumbnail.itemId = item_id;
        thumbnail.texture = data;
        thumbnail.thumbnailType = thumbnail_type;
        SaveThumbnailCommand thumbnail_request = RequestFactory.Create<SaveThumbnailCommand, SaveThumbnailData>(thumbnail);
        // The save command is executed before cb receives the texture, so the save is issued ahead
        // of any work the caller does with it.
        thumbnail_request.Execute();

        cb.Invoke(data);
    }

    MessageEvents _asset_cache;
    IServiceRequestFactory _request_factory;
}
