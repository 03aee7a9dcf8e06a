// A plain stand-in for Unity's UI (namespace UnityEngine.UI): not Unity, only what the game's scripts call.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour { }

    /// <summary>What a click calls is the host's wiring, as the Inspector's is in Unity.</summary>
    public class Button : Behaviour { }
}
