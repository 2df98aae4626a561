/*
 * Fills a popup's view model with sample vehicle groups and logs tapped items. The constructor
 * sets a fresh VehicleInfoViewModel as binding context, then appends seven index-named groups and
 * six emoticon groups to its Vehicles list.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BriviRel.Core.ViewModels;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailVehiclePopup
    {
        /// <summary>
        /// Reads the binding context on each access; the cast yields null if it is not a
        /// VehicleInfoViewModel.
        /// </summary>
        private VehicleInfoViewModel viewModel => this.BindingContext as VehicleInfoViewModel;

        public DetailVehiclePopup()
        {
            InitializeComponent();
            // Must precede the loops, since every Add below goes through viewModel.
            this.BindingContext = new VehicleInfoViewModel();

            for (var i = 0; i < 7; i++)
            {
                var group = new VehicleCollection()
                {
                    Name = $"Group {i}",
                };

                // Group i gets i*20 entries, so Group 0 is empty and Group 6 holds 120.
                for (var j = 0; j < i * 20; j++)
                {
                    var person = new Vehicle()
                    {
                        IconText = "Driver" + j,
                        IconMobile = "Driver" + j + " Sample",
                    };

                    group.Add(person);
                }

                viewModel.Vehicles.Add(group);
            }


            // Starting at 1 leaves no empty group: Name 1 gets 20 entries, Name 6 gets 120.
            for (var i = 1; i < 7; i++)
            {
                var vehicles = new VehicleCollection();
                for (var j = 0; j < i * 20; j++)
                {
                    var emoticon = EmoticonsRandom.Emoticon();
                    var person = new Vehicle()
                    {
                        IconText = emoticon,
                        IconMobile = "Emoticon\n" + emoticon,
                    };

                    vehicles.Add(person);
                }

                vehicles.Name = $"Name {i}";
                viewModel.Vehicles.Add(vehicles);
            }
        }


        void ItemTapped(object sender, ItemTappedEventArgs e)
        {
            Console.WriteLine("tapped: " + e.Item.ToString());
        }
    }
}
