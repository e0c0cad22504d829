/*
 * Event arguments carrying a checked state that is fixed at construction and can only be read.
 */
using System;

namespace Talnodex.Epsilon.Renderers.View
{
  public class CheckedChangeEventArgs : EventArgs
  {
    public CheckedChangeEventArgs (bool isChecked)
    {
      IsChecked = isChecked;
    }
    public bool IsChecked { get; }
  }
}
