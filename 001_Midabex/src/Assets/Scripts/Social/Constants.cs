/*
 * Holds the store-page and website addresses that the social posting components attach to their
 * posts.
 */
namespace Assets.Scripts.Social
{
    public class Constants
    {
        public static readonly string APP_STORE_URL = "https://play.google.com/store/apps/details?id=com.garverixgames.carlosreyemperador";
        public static readonly string APP_WEBSITE = "http://juegocarlos.example";
    }
}
