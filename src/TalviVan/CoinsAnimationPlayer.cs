/*
 * Spawns short coin frame animations on this UI object for a jackpot win. PlayCoins picks a spawn
 * table by jackpot type and starts one coroutine per entry; each waits its delay, places a copy of
 * SlotsPrefabs.image at the entry's offset plus a small random jitter, plays the jackpot_coins
 * animation for the minimum playing time, then destroys the copy. All four tables hold the same
 * three entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan
{
    public class CoinsAnimationPlayer : MonoBehaviour
    {
        /// <summary>
        /// Used as the play length passed to every coin animation.
        /// </summary>
        private float MIN_PLAYING_TIME = 3.0f;
        private float MAX_PLAYING_TIME = 3.0f;
        /// <summary>
        /// Each entry is x, y, animation name, start delay in seconds and uniform scale; the
        /// entries start 0.5 s apart.
        /// </summary>
        private List<CoinsData> GetGrandCoinsData()
        {
            return new List<CoinsData>
            {
                new CoinsData(0,-400,"jackpot_coins",0f,3f),
                new CoinsData(-400,200,"jackpot_coins",0.5f,1.5f),
                new CoinsData(200 ,250 ,"jackpot_coins",1f,1.65f)
            };
        }

        private List<CoinsData> GetMajorCoinsData()
        {
            return new List<CoinsData>
            {
                new CoinsData(0,-400,"jackpot_coins",0f,3f),
                new CoinsData(-400,200,"jackpot_coins",0.5f,1.5f),
                new CoinsData(200 ,250 ,"jackpot_coins",1f,1.65f)
            };
        }

        private List<CoinsData> GetMinorCoinsData()
        {
            return new List<CoinsData>
            {
                new CoinsData(0,-400,"jackpot_coins",0f,3f),
                new CoinsData(-400,200,"jackpot_coins",0.5f,1.5f),
                new CoinsData(200 ,250 ,"jackpot_coins",1f,1.65f)
            };
        }

        private List<CoinsData> GetMiniCoinsData()
        {
            return new List<CoinsData>
            {
                new CoinsData(0,-400,"jackpot_coins",0f,3f),
                new CoinsData(-400,200,"jackpot_coins",0.5f,1.5f),
                new CoinsData(200 ,250 ,"jackpot_coins",1f,1.65f)
            };
        }

        public void PlayCoins(JackpotType jackpotType)
        {
            // A jackpot type outside the four handled leaves this list empty, so nothing spawns.
            List<CoinsData> coinsDataList = new List<CoinsData>();
            if (jackpotType == JackpotType.GRAND)
            {
                coinsDataList = GetGrandCoinsData();
            }
            else if (jackpotType == JackpotType.MAJOR)
            {
                coinsDataList = GetMajorCoinsData();
            }
            else if (jackpotType == JackpotType.MINI)
            {
                coinsDataList = GetMiniCoinsData();
            }
            else if (jackpotType == JackpotType.MINOR)
            {
                coinsDataList = GetMinorCoinsData();
            }
            foreach (CoinsData coinsData in coinsDataList)
            {
                // Integer Random.Range excludes its upper bound, so x gains 10 to 19 and y 10 to
                // 49; the first entry (0, -400) lands between (10, -390) and (19, -351).
                StartCoroutine(Play(coinsData.name, coinsData.delay, coinsData.x + Random.Range(10, 20), coinsData.y + Random.Range(10, 50), coinsData.scale));
            }
        }

        public IEnumerator Play(string coinsName, float delay, float x, float y, float scale)
        {
            // Scaled-time wait, so a lowered Time.timeScale delays the spawn.
            yield return new WaitForSeconds(delay);
            Image coinsImage = Instantiate(SlotsPrefabs.image, transform);
            coinsImage.transform.localPosition = new Vector3(x, y, 0);
            coinsImage.transform.localScale = new Vector3(scale, scale, 1);
            // Moves the copy first among its siblings so later UI children draw over it.
            coinsImage.transform.SetAsFirstSibling();
            // If coinsName is not a loaded animation, BuildFrameAnimation returns null and the
            // PlayAndWait call below throws.
            FrameAnimation coinsAnimation = SymbolAnimationBuilder.BuildFrameAnimation(coinsImage, coinsName);
            yield return StartCoroutine(coinsAnimation.PlayAndWait(GetMinimumPlayingTime(), 0, 1));
            // Each coroutine removes only its own copy once the animation wait finishes.
            Destroy(coinsImage.gameObject);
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
    /// Read-only spawn entry: values are set once in the constructor and exposed through lowercase
    /// getters.
    /// </summary>
    public class CoinsData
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


        public CoinsData(float x, float y, string name,float delay,float scale)
        {
            this._x = x;
            this._y = y;
            this._name = name;
            this._delay = delay;
            this._scale = scale;
        }

    }
}
