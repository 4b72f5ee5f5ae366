/*
 * Keeps the object given to Inject as a ks, which is null for other types. On Execute it passes
 * six of that object's fields, with null as the third argument.
 */
using Svelto.Command;

internal sealed class SubmitResultCommand : cav, IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    private ks resultData;

    public ICommand Inject(object data)
    {
        resultData = data as ks;
        return this;
    }

    public void Execute()
    {
        __n80891c21b88987644d6d1013(resultData.ghc, resultData.ghd, null, resultData.ghe, resultData.ghf, resultData.ghg, resultData.ghh);
    }
}
