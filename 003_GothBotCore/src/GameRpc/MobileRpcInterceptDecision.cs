/*
 * Rule helpers for response replacement: one detects methods whose declaring type is exactly
 * System.Object, and one builds a uniform failure log line.
 */
using System;

namespace GothBot.Core.GameRpc
{
    /// <summary>
    /// Pure rules used when deciding whether to replace a response with mobile JSON.
    /// </summary>
    public static class MobileRpcInterceptDecision
    {
        // True when declaringType is exactly System.Object (inherited from Object),
        // false for any derived type.
        public static bool IsObjectDeclaredMethod(Type declaringType)
        {
            return declaringType == typeof(object);
        }

        public static string FormatFailureLog(string methodName, string exceptionMessage)
        {
            // Produces text like "[MobileRPC] Name failed: message"; null arguments interpolate as
            // empty text.
            return $"[MobileRPC] {methodName} failed: {exceptionMessage}";
        }
    }
}
