// Stand-in for Telerik's RadSideDrawer: a drawer over the main content. Both contents are its
// children, so they inherit its BindingContext.
using Xamarin.Forms;

namespace Telerik.XamarinForms.Primitives
{
    public enum SideDrawerLocation
    {
        Top
    }

    public enum SideDrawerTransitionType
    {
        Reveal
    }

    public class RadSideDrawer : Grid
    {
        View _mainContent;
        View _drawerContent;

        public View MainContent
        {
            get { return _mainContent; }
            set { Replace(_mainContent, _mainContent = value); }
        }

        public View DrawerContent
        {
            get { return _drawerContent; }
            set { Replace(_drawerContent, _drawerContent = value); }
        }

        public SideDrawerLocation DrawerLocation { get; set; }

        public SideDrawerTransitionType DrawerTransitionType { get; set; }

        public bool IsOpen { get; set; }

        public double DrawerLength { get; set; }

        void Replace(View oldView, View newView)
        {
            if (oldView != null) Children.Remove(oldView);
            if (newView != null) Children.Add(newView);
        }
    }
}
