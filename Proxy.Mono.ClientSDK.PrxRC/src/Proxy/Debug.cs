/*
 * Holds one shared Logger, tagged PrxRC, used through Debug.Log.
 */
namespace Proxy
{
	internal static class Debug
	{
		public static Mono.Utility.SymeVio.Logger Log =  new Mono.Utility.SymeVio.Logger( "PrxRC" );
	}
}
