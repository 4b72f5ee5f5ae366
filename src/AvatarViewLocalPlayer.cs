using UnityEngine;

internal sealed class AvatarViewLocalPlayer : MonoBehaviour
{
    public UITexture Texture;
}
