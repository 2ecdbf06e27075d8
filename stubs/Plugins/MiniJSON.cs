// Stand-in for the MiniJSON library: the game only imports its namespace and calls none of it.
namespace MiniJSON
{
	public static class Json { }
}
