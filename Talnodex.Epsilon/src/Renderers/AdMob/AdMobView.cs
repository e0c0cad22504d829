/*
 * Placeholder view for an ad that exposes the ad unit id and size as bindable properties. Once the
 * ad has loaded, OnAdMobViewLoaded sizes the view to it and raises AdMobViewLoaded with the same
 * dimensions.
 */
using System;
using Xamarin.Forms;

namespace Talnodex.Epsilon.Renderers.AdMob
{
    public class AdMobView : ContentView
    {
        /// <summary>
        /// Both bindable properties default to two-way binding; AdUnitId starts null and AdSize
        /// starts as Banner.
        /// </summary>
        public static readonly BindableProperty AdUnitIdProperty = BindableProperty.Create(
            propertyName: nameof(AdUnitId),
            returnType: typeof(string),
            declaringType: typeof(AdMobView),
            defaultValue: default(string),
            defaultBindingMode: BindingMode.TwoWay);

        public string AdUnitId
        {
            get { return (string)GetValue(AdUnitIdProperty); }
            set { SetValue(AdUnitIdProperty, value); }
        }

        public static readonly BindableProperty AdSizeProperty = BindableProperty.Create(
           propertyName: nameof(AdSize),
           returnType: typeof(AdSizeEx),
           declaringType: typeof(AdMobView),
           defaultValue: AdSizeEx.Banner,
           defaultBindingMode: BindingMode.TwoWay);

        public AdSizeEx AdSize
        {
            get { return (AdSizeEx)GetValue(AdSizeProperty); }
            set { SetValue(AdSizeProperty, value); }
        }

        public event AdMobViewLoaded AdMobViewLoaded;

        public void OnAdMobViewLoaded(float width, float heigh)
        {
            // The size requests are set first, so layout reserves the ad's space before
            // subscribers hear of it; with no subscriber the event is skipped.
            WidthRequest = width;
            HeightRequest = heigh;

            AdMobViewLoaded?.Invoke(this, new AdMobViewLoadedEventArgs(width, heigh));
        }
    }

    public class AdMobViewLoadedEventArgs : EventArgs
    {
        public float Width { get; set; }

        public float Height { get; set; }

        public AdMobViewLoadedEventArgs(float width, float height)
        {
            Width = width;
            Height = height;
        }
    }
}
