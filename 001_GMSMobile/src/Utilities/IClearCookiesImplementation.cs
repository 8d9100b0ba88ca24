/*
 * Declares a single parameterless Clear operation for platform code to implement.
 */
namespace GMSMobile.Utilities
{
    public interface IClearCookiesImplementation
    {
        void Clear();
    }
}
