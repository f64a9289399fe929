// Replacement for the LocalizationManager library: loads the calling plug-in's English translation file
// (the embedded translations/English.yml, "key: text") into the game's Localization.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using YamlDotNet.Serialization;

namespace LocalizationManager;

public static class Localizer
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Load()
    {
        Assembly plugin = Assembly.GetCallingAssembly();
        string resource = plugin.GetManifestResourceNames().Single(name => name.EndsWith("translations.English.yml"));
        using StreamReader reader = new(plugin.GetManifestResourceStream(resource));
        foreach (KeyValuePair<string, string> word in new DeserializerBuilder().Build().Deserialize<Dictionary<string, string>>(reader))
        {
            Localization.instance.AddWord(word.Key, word.Value);
        }
    }
}
