/*
 * Drives the home page web view. WebViewSource builds the dashboard address from the inherited
 * application URL, session id and ids. CheckPermissions reports whether one device permission is
 * granted, and CheckCustomNavigation inspects each navigation of the web view. Navigation has
 * three outcomes: sign-out links move the Shell to its sign-out section and the logout page;
 * e-mail links and addresses outside the application URL and the payment addresses open in the
 * system browser; everything else loads in the web view.
 */
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;

namespace GMSMobile.ViewModels
{
    public class HomePageViewModel : BaseViewModel
    {
        private bool permissionsChecked = false;

        public HomePageViewModel()
        {
        }

        #region Auth

        public bool PermissionsChecked
        {
            get { return permissionsChecked; }
            set
            {
                permissionsChecked = value;
                SetProperty(ref permissionsChecked, value);
            }
        }

        #endregion Auth

        public String WebViewSource
        {
            get
            {
                long dashBoardOrgId = 0;
                // An organisation id that parses to a positive number selects the organisation
                // dashboard. An empty, unparsable or zero value, such as "0" from a reply without
                // OrganisationId, falls back to the individual dashboard.
                if (long.TryParse(DashBoardOrganisationId, out dashBoardOrgId) && dashBoardOrgId > 0)
                    return ApplicationUrl + "Dashboard/Organisation?CustomSessionId=" + CustomSessionId + "&organisationId=" + DashBoardOrganisationId;
                return ApplicationUrl + "Dashboard/Individual?Id=" + IndividualId + "&CustomSessionId=" + CustomSessionId + "&Layout=Online";
            }
        }

        /// <summary>
        /// Accepts "camera", "locationWhenInUse" or "storage"; any other type matches neither
        /// switch, keeps the status Unknown and returns false.
        /// </summary>
        public async Task<bool> CheckPermissions(string type)
        {
            PermissionStatus status = PermissionStatus.Unknown;
            switch (type)
            {
                case "camera":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<CameraPermission>();
                    break;

                case "locationWhenInUse":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<LocationWhenInUsePermission>();
                    break;

                case "storage":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<StoragePermission>();
                    break;
            }

            if (status != PermissionStatus.Granted) // Not granted, might still be an option
            {
                // The status returned by Utilities.Permissions.CheckPermissions for the same
                // permission replaces the first result.
                switch (type)
                {
                    case "camera":
                        status = await GMSMobile.Utilities.Permissions.CheckPermissions(new CameraPermission());
                        break;

                    case "locationWhenInUse":
                        status = await GMSMobile.Utilities.Permissions.CheckPermissions(new LocationWhenInUsePermission());
                        break;

                    case "storage":
                        status = await GMSMobile.Utilities.Permissions.CheckPermissions(new StoragePermission());
                        break;
                }
            }

            return (status == PermissionStatus.Granted);
        }

        /// <summary>
        /// Runs for each navigation of the web view; setting Cancel stops the web view from loading
        /// that URL.
        /// </summary>
        public void CheckCustomNavigation(WebNavigatingEventArgs evt)
        {
            var url = evt.Url;
            // Either sign-out marker is matched anywhere in the URL, ignoring case.
            if (url.IndexOf("..CALBETORMobileLogOut", StringComparison.InvariantCultureIgnoreCase) > -1
                || url.IndexOf("Account/LogOff", StringComparison.InvariantCultureIgnoreCase) > -1)
            {
                evt.Cancel = true;
                // Every section titled "sign out" becomes current in turn, so the last match stays
                // selected before the logout route is taken.
                foreach (ShellItem item in Shell.Current.Items)
                {
                    foreach (ShellSection section in item.Items)
                    {
                        if ((section?.Title ?? "").Equals("sign out", StringComparison.InvariantCultureIgnoreCase))
                        {
                            Shell.Current.CurrentItem = section;
                        }
                    }
                }
                // Not awaited, so the method returns before the route change finishes.
                Shell.Current.GoToAsync("//LogoutPage");
            }
            else if (url.IndexOf("email/home/show", StringComparison.InvariantCultureIgnoreCase) > -1)
            {
                CancelEventAndBrowse(evt, url);
            }
            else if (url.IndexOf(ApplicationUrl, StringComparison.InvariantCultureIgnoreCase) == -1
                && !PaymentUrls.Any(x => url.StartsWith(x, StringComparison.InvariantCultureIgnoreCase)))
            {
                CancelEventAndBrowse(evt, url);
            }
        }

        private static void CancelEventAndBrowse(WebNavigatingEventArgs evt, string url)
        {
            // Cancelling first keeps the page from loading in the web view as well as the browser.
            evt.Cancel = true;
            Browser.OpenAsync(url, BrowserLaunchMode.SystemPreferred); //Browser is a class of Xamarin.Essentials to use the default OS browser
        }
    }
}
