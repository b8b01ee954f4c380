using System;

public sealed class SessionInfo {
    [NonSerialized] internal string Payload;
}
