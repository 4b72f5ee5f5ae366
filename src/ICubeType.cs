internal interface ICubeType
{
}
