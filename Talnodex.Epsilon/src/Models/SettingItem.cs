/*
 * Adds no members and carries only the base Id, timestamps and extra-object dictionary.
 */
using MvvmHelpers;
using Xamarin.Forms;

namespace Talnodex.Epsilon.Models
{
    public class SettingItem : BaseDataObject
    {
    }
}
