namespace Calrovo.Client.Core.Config;

/// <summary>How a feature is valued.</summary>
public enum FeatureKind
{
    /// <summary>`on`/`off`.</summary>
    Bool,

    /// <summary>A whole number.</summary>
    Int,

    /// <summary>Free text.</summary>
    String,
}
