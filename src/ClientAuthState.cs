/*
 * Holds one client's login progress as an ECS component, with its status drawn from the byte codes
 * declared in AuthStatus.
 */
using Unity.Entities;
using Unity.Collections;

public static class AuthStatus
{
    public const byte NotStarted = 0;
    public const byte Requesting = 1;
    public const byte Authenticated = 2;
    public const byte Unauthenticated = 3;
}

/// <summary>
/// Tracks the client
/// authentication state
/// </summary>
public struct ClientAuthState : IComponentData
{
    public FixedString64Bytes Username;
    public FixedString64Bytes Password;
    
    public FixedString64Bytes Salt;
    public FixedString64Bytes Nonce;
    
    /// <summary>
    /// Holds one AuthStatus code, and a zero-initialized component reads as NotStarted.
    /// </summary>
    public byte Status;
    public float LastAttemptTime;
}
