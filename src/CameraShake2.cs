internal sealed class CameraShake2
{
    public static string BuildThumbnailName(string uniqueSlotId)
    {
        return Authentication.User.Instance().Username + "_" + uniqueSlotId;
    }
}
