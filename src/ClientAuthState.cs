using Unity.Entities;
using Unity.Collections;

/// <summary>
/// Tracks the client
/// authentication state
/// </summary>
public struct ClientAuthState : IComponentData
{
    /// <summary>
    /// Username and Password each fit at most 61 UTF-8 bytes.
    /// </summary>
    public FixedString64Bytes Username;
    public FixedString64Bytes Password;
    
    public FixedString64Bytes Salt;
    public FixedString64Bytes Nonce;
    
    public byte Status;
    public float LastAttemptTime;
}
