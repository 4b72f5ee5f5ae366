using System.Collections.Generic;
using Svelto.Command;
using UnityEngine;

internal class AtlasUpdateCommand : ICommand
{
    protected Texture2D withAvatarsGO;
    protected Dictionary<string, Rect> multiplayerAvatarsGO;

    public AtlasUpdateCommand SetAtlas(Texture2D atlas, Dictionary<string, Rect> rects)
    {
        withAvatarsGO = atlas;
        multiplayerAvatarsGO = rects;
        return this;
    }

    public virtual void Execute()
    {
        withAvatarsGO.Apply();
    }
}
