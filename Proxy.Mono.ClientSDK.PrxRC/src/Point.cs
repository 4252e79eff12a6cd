/*
 * Mutable integer X/Y pair that OutboundManager's mouse methods take as the pointer position to
 * send.
 */
namespace Proxy.Mono.ClientSDK.PrxRC
{
   public struct Point 
   {
      int x;
      int y;
      public Point(int X, int Y)
      {
         x = X;
         y = Y;
      }
      public int X
      {
         get { return x; }
         set { x = value; }
      }
      public int Y
      {
         get { return y; }
         set { y = value; }
      }
   }
}
