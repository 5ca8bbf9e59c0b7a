/*
 * Declares a sound class whose Play method takes no file and does nothing.
 */
namespace Pelbevik.TELVINIA
{
    public class Sound
    {
        public  void Play()
        {
        }     
    }
}
