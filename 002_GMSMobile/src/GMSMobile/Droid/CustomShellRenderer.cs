/*
 * Registers an Android Shell renderer whose only change is that each shell item gets a
 * CustomShellItemRenderer, so reselecting a tab reloads the web view.
 */
using GMSMobile.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Shell), typeof(CustomShellRenderer))]
namespace GMSMobile.Droid
{
    class CustomShellRenderer : Xamarin.Forms.Platform.Android.ShellRenderer
    {
        public CustomShellRenderer(Android.Content.Context context) : base(context)
        {
        }
        protected override IShellItemRenderer CreateShellItemRenderer(ShellItem shellItem)
        {
            return new CustomShellItemRenderer(this);
        }
    }
}
