/// <summary>
/// Command that keeps the pu value given to Inject and, on Execute, reports its machineDamagePacket
/// through the injected TransitionService's ReportMachineDestroyed, so both Inject and Service must
/// be set before Execute runs.
/// </summary>
internal sealed class ActionCommand : Svelto.Command.IInjectableCommand<pu>, Svelto.Command.ICommand {
    private pu dependency;
    private TransitionService service;

    public ActionCommand() {
    }

    [Svelto.IoC.Inject]
    public TransitionService Service {
        private get {
            return service;
        }
        set {
            service = value;
        }
    }

    public Svelto.Command.ICommand Inject(pu value) {
        dependency = value;
        return this;
    }

    public void Execute() {
        Service.ReportMachineDestroyed(dependency.machineDamagePacket);
    }
}
