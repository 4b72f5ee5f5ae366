// Stand-in for the library's RPC namespace: the code names it but uses nothing from it.
namespace RPC
{
    internal static class RpcPlaceholder
    {
    }
}
