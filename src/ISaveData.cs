internal interface ISaveData
{
}
