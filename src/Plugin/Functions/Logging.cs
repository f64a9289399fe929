/*
 * Wraps one shared BepInEx log source, named from Plugin.modName, behind static methods that
 * forward each message at debug, info, warning or error level.
 */
using BepInEx.Logging;

namespace GlassPieces.Functions;

public static class Logging
{
    private static readonly ManualLogSource GPLogger = Logger.CreateLogSource(Plugin.modName);

    public static void LogDebug(string debug)
    {
        GPLogger.LogDebug(debug); 
    }

    public static void LogInfo(string info)
    {
        GPLogger.LogInfo(info);
    }

    public static void LogWarning(string warning)
    {
        GPLogger.LogWarning(warning);
    }

    public static void LogError(string error)
    {
        GPLogger.LogError(error);
    }
}
