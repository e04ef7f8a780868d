/*
 * A playable behaviour whose graph start and stop, play, pause and frame callbacks are all
 * overridden with empty bodies, so nothing happens on any of them.
 */
using UnityEngine;
using UnityEngine.Playables;

public class NewPlayableBehaviour : PlayableBehaviour
{
    public override void OnGraphStart(Playable playable)
    {

    }

    public override void OnGraphStop(Playable playable)
    {

    }

    public override void OnBehaviourPlay(Playable playable, FrameData info)
    {
        
    }

    public override void OnBehaviourPause(Playable playable, FrameData info)
    {
        
    } 


    public override void PrepareFrame(Playable playable, FrameData info)
    {
       
    }
}
