/*
 * Checks a card play request and passes it to an action interface, which reports the outcome later
 * through a callback carrying the instance id, a success flag and a message.
 */
using System;

namespace GothBot.Core.Cards;

public sealed record ProfileCardPlayRequest
{
    public int InstanceId { get; init; }

    public int TypeId { get; init; }

    public int VillageId { get; init; } = -1;
}

public sealed record ProfileCardPlayResult
{
    public int InstanceId { get; init; }

    public bool Success { get; init; }

    public string Message { get; init; } = string.Empty;
}

public static class ProfileCardPlayShell
{
    public static bool Run(
        ProfileCardPlayRequest request,
        IProfileCardPlayActions actions,
        Action<ProfileCardPlayResult> callback)
    {
        // Zero or negative ids reject the request without calling the actions, and the default
        // VillageId of -1 is not checked here.
        if (request.InstanceId <= 0 || request.TypeId <= 0)
            return false;

        actions.Play(request, callback);
        // True means only that the play was handed off; whether it succeeded arrives through the
        // callback.
        return true;
    }
}
