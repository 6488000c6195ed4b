/*
 * Holds a language id and display name, as filled in by scanForLanguages.
 */
namespace CommonTypes
{
    public class SKLang
    {
        public string id = "";
        public string name = "";
    }
}
