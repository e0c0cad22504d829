/*
 * Delegate signature for the AdMob view's loaded event, carrying its event arguments.
 */
namespace Talnodex.Epsilon.Renderers.AdMob
{
    public delegate void AdMobViewLoaded(object sender, AdMobViewLoadedEventArgs args);
}
