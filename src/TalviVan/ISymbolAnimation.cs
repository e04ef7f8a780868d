/*
 * Interface for playing and stopping a symbol animation, with a second Play overload that takes
 * total time, delay and loop count.
 */
namespace TalviVan
{
    public interface ISymbolAnimation
    {
        void Play(float totalTime, float delayTime, int loops);
        void Play();
        void Stop();
    }
}
