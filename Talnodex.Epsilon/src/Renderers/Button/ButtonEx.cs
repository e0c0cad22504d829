/*
 * Button subclass with no added members; only its distinct type separates it from Button.
 */
using Xamarin.Forms;
namespace Talnodex.Epsilon.Renderers.Button
{
  public class ButtonEx : global::Xamarin.Forms.Button
  {
    public ButtonEx() { }
  }
}
