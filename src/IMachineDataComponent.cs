internal interface IMachineDataComponent
{
}
