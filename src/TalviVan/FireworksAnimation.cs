/*
 * Spawns firework frame animations on this UI object for a jackpot win. PlayFireworks picks one of
 * four spawn tables by jackpot type and starts a coroutine per entry; each waits its delay, places
 * a copy of SlotsPrefabs.image at the entry's offset plus random jitter, builds a frame animation
 * from the entry's name, plays it for the minimum playing time and destroys the copy. The tables
 * share positions, delays and scales and differ only in which colored animation each entry uses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan
{
    public class FireworksAnimation : MonoBehaviour
    {
        /// <summary>
        /// Play length handed to every firework animation, one second each.
        /// </summary>
        private float MIN_PLAYING_TIME = 1.0f;
        private float MAX_PLAYING_TIME = 1.0f;
        /// <summary>
        /// Grand mixes yellow, green and purple; five bursts start 0.5 s apart, the first and
        /// largest at scale 3 below the center.
        /// </summary>
        private List<FireworkData> GetGrandFireworkData()
        {
            return new List<FireworkData>
            {
                new FireworkData(0,-400,"yellow_fireworks",0f,3f),
                new FireworkData(-400,200,"green_fireworks",0.5f,1.5f),
                new FireworkData(200 ,250 ,"purple_fireworks",1f,1.2f),
                new FireworkData(-200,180,"purple_fireworks",1.5f,1.65f),
                new FireworkData(-80 ,150 ,"green_fireworks",2f,1.75f)
            };
        }

        /// <summary>
        /// Major follows one yellow burst with four purple ones.
        /// </summary>
        private List<FireworkData> GetMajorFireworkData()
        {
            return new List<FireworkData>
            {
                new FireworkData(0,-400,"yellow_fireworks",0f,3f),
                new FireworkData(-400,200,"purple_fireworks",0.5f,1.5f),
                new FireworkData(200 ,250 ,"purple_fireworks",1f,1.2f),
                new FireworkData(-200 ,180 , "purple_fireworks", 1.5f, 1.65f),
                new FireworkData(-80,150,"purple_fireworks",2f,1.75f)
            };

        }

        /// <summary>
        /// Minor uses yellow for every burst.
        /// </summary>
        private List<FireworkData> GetMinorFireworkData()
        {
            return new List<FireworkData>
            {
                new FireworkData(0,-400,"yellow_fireworks",0f,3f),
                new FireworkData(-400,200,"yellow_fireworks",0.5f,1.5f),
                new FireworkData(200 ,250 ,"yellow_fireworks",1f,1.2f),
                new FireworkData(-200,180,"yellow_fireworks",1.5f,1.65f),
                new FireworkData(-80 ,150 ,"yellow_fireworks",2f,1.75f)
            };
        }

        /// <summary>
        /// Mini follows one yellow burst with four green ones; the integer delay 2 converts to 2f.
        /// </summary>
        private List<FireworkData> GetMiniFireworkData()
        {
            return new List<FireworkData>
            {
                new FireworkData(0,-400,"yellow_fireworks",0f,3f),
                new FireworkData(-400,200,"green_fireworks",0.5f,1.5f),
                new FireworkData(200 ,250 ,"green_fireworks",1f,1.2f),
                new FireworkData(-200,180,"green_fireworks",1.5f,1.65f),
                new FireworkData(-80 ,150 ,"green_fireworks", 2, 1.75f)
            };
        }

        public void PlayFireworks(JackpotType jackpotType)
        {
            // Left empty for any other jackpot type, in which case no firework plays.
            List<FireworkData> fireworkDataList = new List<FireworkData>();
            if (jackpotType == JackpotType.GRAND)
            {
                fireworkDataList = GetGrandFireworkData();
            }
            else if (jackpotType == JackpotType.MAJOR)
            {
                fireworkDataList = GetMajorFireworkData();
            }
            else if (jackpotType == JackpotType.MINI)
            {
                fireworkDataList = GetMiniFireworkData();
            }
            else if (jackpotType == JackpotType.MINOR)
            {
                fireworkDataList = GetMinorFireworkData();
            }
            foreach (FireworkData fireworkData in fireworkDataList)
            {
                // Coroutines run in parallel; Random.Range(int,int) excludes the max, so x shifts
                // by 10 to 19 and y by 10 to 49, e.g. the last entry (-80, 150) lands between
                // (-70, 160) and (-61, 199).
                StartCoroutine(Play(fireworkData.name, fireworkData.delay, fireworkData.x + Random.Range(10, 20), fireworkData.y + Random.Range(10, 50), fireworkData.scale));
            }
        }

        public IEnumerator Play(string fireName, float delay, float x, float y, float scale)
        {
            yield return new WaitForSeconds(delay);
            Image firework = Instantiate(SlotsPrefabs.image, transform);
            firework.transform.localPosition = new Vector3(x, y, 0);
            firework.transform.localScale = new Vector3(scale, scale, 1);
            // First sibling draws beneath later children of this transform.
            firework.transform.SetAsFirstSibling();
            // Returns null when fireName is not a loaded animation.
            FrameAnimation fireworkAnimation = SymbolAnimationBuilder.BuildFrameAnimation(firework, fireName);
            yield return StartCoroutine(fireworkAnimation.PlayAndWait(GetMinimumPlayingTime(), 0, 1));
            Destroy(firework.gameObject);
        }

        protected float GetMinimumPlayingTime()
        {
            return MIN_PLAYING_TIME;
        }

        protected float GetMaximumPlayingTime()
        {
            return MAX_PLAYING_TIME;
        }
    }

    /// <summary>
    /// Immutable spawn entry for one firework: local position, animation name, start delay and
    /// scale.
    /// </summary>
    public class FireworkData
    {
        float _x;
        float _y;
        string _name;
        float _delay;
        float _scale;

        public float x { get { return _x; }}
        public float y { get { return _y; } }
        public string name { get { return _name; } }
        public float delay { get { return _delay; } }
        public float scale { get { return _scale; } }


        public FireworkData(float x, float y, string name,float delay,float scale)
        {
            this._x = x;
            this._y = y;
            this._name = name;
            this._delay = delay;
            this._scale = scale;
        }

    }
}
