using System.Windows.Forms;

namespace ProxyClickOnce {
   /// <summary>
   /// A tool strip that acts on the first click even when its form was inactive, by pairing each
   /// button-up with a button-down.
   /// </summary>
   public class ClickableToolStrip : ToolStrip {

      // mouse button down/up event codes
      private const uint WM_LBUTTONDOWN = 0x0201;
      private const uint WM_LBUTTONUP = 0x0202;

      // true = mouse button has been pushed, but not yet released
      private static bool down;

      // overriding the default button up/down processing to pass both
      protected override void WndProc(ref System.Windows.Forms.Message m) {

         // a button up without a preceding button down (e.g. when the form was not active)
         // first gets a synthesized button down, so the click is processed.
         if(m.Msg == WM_LBUTTONUP && down == false) {
            // The flag is static, so the down/up pairing is shared by every instance of this
            // strip.
            m.Msg = (int)WM_LBUTTONDOWN;
            base.WndProc(ref m);
            m.Msg = (int)WM_LBUTTONUP;
         }

         // mark mouse button as down
         if(m.Msg == WM_LBUTTONDOWN) {
            down = true;
         }

         // mark mouse button as up
         if(m.Msg == WM_LBUTTONUP) {
            down = false;
         }

         base.WndProc(ref m);
      }

   }
}
