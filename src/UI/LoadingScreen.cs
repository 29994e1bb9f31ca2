/*
 * Screen shown during startup; its OnShow does nothing.
 */
namespace UI
{
    public class LoadingScreen : Screen
    {
        public override void OnShow(params object[] param)
        {
        }
    }
}
