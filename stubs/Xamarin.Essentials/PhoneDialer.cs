// Stand-in for Xamarin.Essentials.PhoneDialer (the served package throws off a phone): no dialer
// here, so the number to call is printed to standard error.
using System;

namespace Xamarin.Essentials
{
    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
            {
                throw new ArgumentNullException(nameof(number));
            }
            Console.Error.WriteLine("PhoneDialer.Open: " + number);
        }
    }
}
