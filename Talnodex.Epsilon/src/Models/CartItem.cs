/*
 * Cart row model whose icon and color are derived from its purchase status.
 */
using Xamarin.Forms;

namespace Talnodex.Epsilon.Models
{
    public class CartItem : BaseDataObject
    {
        public string ProductId { get; set; }

        public string Name { get; set; }

        public string Icon { get; set; }

        public PurchaseStatus Status { get; set; }

        public string StatusIcon
        {
            get
            {
                // Every status other than Locked counts as owned and gives the check icon here and
                // the primary color below; Locked gives the lock icon and a red hex color.
                if (Status != PurchaseStatus.Locked)
                {
                    return "ic_check_black_24dp";
                }
                return "ic_lock_outline_black_24dp";
            }
        }

        public Color StatusColor
        {
            get
            {
                if (Status != PurchaseStatus.Locked)
                {
                    return ColorEx.Primary;
                }
                return Color.FromHex("D32F2F");
            }
        }
    }
}
