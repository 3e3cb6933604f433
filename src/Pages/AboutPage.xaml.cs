/*
 * Shows a map page that, each time it appears, replaces the map's pins with three fixed place pins
 * and moves the view to a fixed region around them, so returning to the page rebuilds the same
 * set.
 */
using System;
using Renbevel.Mobile.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Renbevel.Mobile.Pages
{
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            SetLocation();
        }

        private void SetLocation()
        {
            var lakeCharlesPin = new Pin()
            {
                Type = PinType.Place,
                Position = new Position(30.227506637573242, -93.16622161865234),
                Label = "Lake Charles",
                Address = "100 Example St., Lake Charles, LA 70601"
            };

            var alexandriaPin = new Pin()
            {
                Type = PinType.Place,
                Position = new Position(31.274747848510742, -92.44954681396484),
                Label = "Alexandria",
                Address = "200 Example St., Alexandria, LA 71301"
            };

            var leesvillePin = new Pin()
            {
                Type = PinType.Place,
                Position = new Position(31.127531051635742, -93.26814270019531),
                Label = "Leesville",
                Address = "300 Example St., Leesville, LA 71446"
            };

            // Clearing first stops pins from piling up, since this runs on every appearance.
            AboutMap.Pins.Clear();
            AboutMap.Pins.Add(lakeCharlesPin);
            AboutMap.Pins.Add(alexandriaPin);
            AboutMap.Pins.Add(leesvillePin);
            // Lake Charles sits about 0.65 degrees of latitude, roughly 45 miles, south of this
            // center, so it falls inside the 50-mile radius.
            AboutMap.MoveToRegion(
                MapSpan.FromCenterAndRadius
                (
                    new Position(30.877107620239258, -92.96221160888672),
                    Distance.FromMiles(50)
                ));
        }
    }
}
