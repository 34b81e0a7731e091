// Stand-in for the Unity engine: the UnityEngine.UI namespace only has to exist (the scripts import it and use none of it).
namespace UnityEngine.UI
{
	public sealed class Placeholder { }
}
