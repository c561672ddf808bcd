// Stands in for the SimpleJSON library: CrosspromoItem only says `using SimpleJSON;` and calls
// nothing of it, so the namespace holds just this marker.
namespace SimpleJSON
{
	internal static class Marker { }
}
