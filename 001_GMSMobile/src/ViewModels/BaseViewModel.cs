/*
 * Base class for view models. SetProperty raises PropertyChanged, and the read-only properties
 * give the authentication service, the endpoint and stored session values. Each getter calls
 * DependencyService, ClientConfiguration or Preferences again on every read, so nothing is cached
 * here.
 */
using GMSMobile.Common;
using GMSMobile.Services.Abstract;
using GMSMobile.Utilities;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace GMSMobile.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public IAuthenticationService AuthenticationService => DependencyService.Get<IAuthenticationService>();

        public string ApplicationUrl => ClientConfiguration.GetEndPoint();

        public string CustomSessionId => Preferences.CustomSessionIdGet();

        public string IndividualId => Preferences.IndividualIdGet();

        public string DashBoardOrganisationId => Preferences.DashboardOrganisationGet();

        /// <summary>
        /// Payment pages the dashboard may open inside the web view.
        /// </summary>
        public List<string> PaymentUrls { get; } = new List<string>
        {
            "https://www.paypal.com/",
            "https://checkout.stripe.com/"
        };

        public void OnSizeAllocated(double width, double height)
        {
            DependencyService.Get<IStatusBarHandler>().RedrawStatusBar();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "")
        {
            // Returns false and raises nothing when the new value equals the stored one under the
            // default comparer, so bindings are not refreshed when nothing changed.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            // Raised only after the store, so handlers that read the property see the new value.
            // propertyName defaults to the name of the calling property.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }
}
