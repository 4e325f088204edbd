// Stand-in for the engine's UnityEngine.Video module: the intro video player. There is no
// screen, so no picture is decoded and nothing plays; the game only starts and pauses it.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public void Play()
        {
        }

        public void Pause()
        {
        }
    }
}
