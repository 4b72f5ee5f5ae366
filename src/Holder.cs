internal interface Holder
{
}
