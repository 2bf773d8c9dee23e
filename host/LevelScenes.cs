// The game scenes where a level is flown, and the aircraft prefabs.
namespace Host
{
    public static partial class Scenes
    {
        static void RegisterLevels(Options options)
        {
        }
    }
}
