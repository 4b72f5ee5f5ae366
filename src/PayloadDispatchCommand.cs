/*
 * Command that passes the weapon-enable fields of a NetworkMessageBuilder payload to the injected
 * ModuleCooldownEngine. Inject must run before Execute.
 */
using Svelto.Command;
using Svelto.IoC;
internal sealed class PayloadDispatchCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    private NetworkMessageBuilder _message;
    private ModuleCooldownEngine _dispatcher;
    ICommand IInjectableCommand<object>.Inject(object data)
    {
        // A payload of any other type becomes null here; returning this lets callers chain
        // Execute.
        _message = data as NetworkMessageBuilder;
        return this;
    }
    void ICommand.Execute()
    {
        Dispatcher.SetWeaponEnabled(_message.isWeaponEnabled, _message.weaponPlayerId, _message.enabledModuleIndex, _message.enabledModuleCategory);
    }
    [Inject]
    internal ModuleCooldownEngine Dispatcher
    {
        private get
        {
            return _dispatcher;
        }
        set
        {
            _dispatcher = value;
        }
    }
}
