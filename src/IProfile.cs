internal interface IProfile
{
}
