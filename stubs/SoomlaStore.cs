// Stand-in for the store plugin, which is not to be had here: only the flag that the menu resets.
namespace Soomla.Store
{
	public class SoomlaStore
	{
		public static bool Initialized;
	}
}
