internal interface IProfileResult
{
}
