// Stand-in for the engine's Object: the base of everything the engine holds by name.
namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }
}
