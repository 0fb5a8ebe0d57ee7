// Stand-in for the Unity engine's UI namespace: the game names it in a using directive and uses nothing in it.
// A namespace reaches other assemblies only through a type declared in it, hence the one internal marker.
namespace UnityEngine.UI
{
	internal static class Namespace
	{
	}
}
