// Plain stand-in for LocalizationManager: the mod ships no translations and the game's Localization is
// not rebuilt here, so there is nothing to load.
namespace LocalizationManager
{
    public static class Localizer
    {
        /// <summary>
        /// Loads nothing here, unlike the library, which reads and registers translations.
        /// </summary>
        public static void Load()
        {
        }
    }
}
