/*
 * Holds PASSWORD_LEN, 17, a shared compile-time password length constant.
 */
namespace Proxy.Mono.Common.Host {

	public class PhConst
	{
		public const int PASSWORD_LEN  = 17;

	    public PhConst ()
		{
		}
	}
}
