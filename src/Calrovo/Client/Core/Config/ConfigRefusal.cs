namespace Calrovo.Client.Core.Config;

/// <summary>A reason the bundle must be refused.</summary>
public enum ConfigRefusal
{
    /// <summary>A schema this build does not speak.</summary>
    WrongVersion,

    /// <summary>A key that is not recognised.</summary>
    UnknownKey,

    /// <summary>The signature does not verify.</summary>
    BadSignature,

    /// <summary>Signed, but for another audience.</summary>
    WrongAudience,

    /// <summary>Past its validity.</summary>
    Expired,
}
