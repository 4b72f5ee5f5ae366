internal interface IQuestLog
{
}
