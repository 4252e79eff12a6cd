/*
 * Masks a secret string for display by starring its leading half.
 */
namespace Proxy.Mono.Utility.PrxCom
{
    public class Misc
    {
        public static string HideSecret( string Secret )
        {
            char [] stars = Secret.ToCharArray();

            // Integer halving rounds down: "abcde" gives "**cde".
            for ( int starIndex = 0; starIndex < stars.Length / 2; starIndex++ )
            {
                stars[ starIndex ] = '*';
            }

            return new string( stars );
        }
    }
}
