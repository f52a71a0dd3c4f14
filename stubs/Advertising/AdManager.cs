// Plain stand-in for the game's ad service (Pelvivio.Advertising), which is not rebuilt here: no
// ad network is asked. CreateAd gives a Preload advert, StartLoading makes it Ready, Show makes it
// Showing.
namespace Pelvivio.Advertising
{
    public enum EStatus
    {
        Preload,
        Loading,
        Ready,
        Showing,
        Dismissed,
        Failure,
    }

    public enum EAdEntryPoint
    {
        StartScreen,
    }

    public class Advert
    {
        public EStatus Status = EStatus.Preload;

        public void StartLoading()
        {
            Status = EStatus.Ready;
        }

        public void Show()
        {
            Status = EStatus.Showing;
        }
    }

    public class AdManager
    {
        public static readonly AdManager instance = new AdManager();

        public Advert CreateAd( EAdEntryPoint entry_point )
        {
            return new Advert();
        }
    }
}
