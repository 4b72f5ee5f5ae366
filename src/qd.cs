using Svelto.Command;
using Svelto.IoC;

internal sealed class qd : ICommand
{
    [Inject]
    internal EditingInputHandler PurchaseDialogs { private get; set; }

    public void Execute()
    {
        PurchaseDialogs.ShowPurchaseDialog("PremiumDialog");
    }
}
