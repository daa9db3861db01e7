// Replacement of the game's web back end and the avatar model host (skeleton).
public class WebServer
{
    public static void Main(string[] args)
    {
    }
}
