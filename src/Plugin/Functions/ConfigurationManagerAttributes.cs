/*
 * Holds an optional hint for showing a range setting as percent.
 */
using JetBrains.Annotations;

namespace GlassPieces.Functions;

public class ConfigurationManagerAttributes
{
    [UsedImplicitly] public bool? ShowRangeAsPercent;
}
