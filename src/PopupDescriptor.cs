internal interface PopupDescriptor : IEventHandler<string>
{
}
