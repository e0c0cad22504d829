/*
 * Pairs an OptionCommand with the title and icon shown for it.
 */
namespace Talnodex.Epsilon.Models
{
    public class OptionItem : BaseDataObject
    {
        public OptionCommand Command { get; set; }

        public string Title { get; set; }

        public string Icon { get; set; }
    }
}
