internal sealed class Balance
{
    public uint softCurrency;
}
