/*
 * Joins host and method name into a plain HTTP RPC URL without escaping either part.
 */
namespace GothBot.Core.GameRpc
{
    public static class MobileRpcUrlBuilder
    {
        public static string BuildUrl(string worldHost, string methodName)
        {
            return "http://" + worldHost + "/KingdomsRPC/rpc.aspx?method=" + methodName;
        }
    }
}
