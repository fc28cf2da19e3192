/*
 * Holds a URL history that starts as an empty array, not null.
 */
namespace BelneVel.Browser
{
    public class BrowserConfig
    {
        public string[] UrlHistory = new string[0];
    }
}
