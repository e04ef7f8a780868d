/*
 * Plays a burst of coins that fly to the coin counter and credits the coins to the user. A static
 * FlyCoins call creates a new GameObject holding this component. Its Start finds the fly panel and
 * target, loads the coin prefab and 14 frame sprites, plays a sound and starts two coroutines.
 * CreateCoins spawns coinsCount coins spread over time, each following a three-point path for
 * FLYTIME seconds. AddCoins credits the coins after FLYTIME and sets isCoinsAdded, which
 * CreateCoins waits for before it destroys the host object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TalviVan;

public class ProductCoins : MonoBehaviour
{
    private GameObject Coin;
    private Transform flyPanel;

    /// <summary>
    /// Preset start points picked by positionIndex 0 to 2; CheckPos replaces their z with the fly
    /// panel's z.
    /// </summary>
    private List<Vector3> startPos = new List<Vector3>() { new Vector3(0, -300, 0),
    new Vector3(0,-146.7f,0), new Vector3(333,217,0)};
    /// <summary>
    /// When true, the caller's _startPos is used and positionIndex is ignored.
    /// </summary>
    private bool hasStartPos = false;

    private Vector3 _startPos;
    private int positionIndex;
    private Vector3 endPos;
    private int coinsCount;
    private float time;
    /// <summary>
    /// Fixed flight length of every coin and the delay before crediting, independent of the time
    /// argument.
    /// </summary>
    private const float FLYTIME = 1.5f;

    long coins;
    float timer_step;
    float timer_total;
    List<Sprite> sprite_list;
    private bool isCoinsAdded = false;

    /// <summary>
    /// 调用该方法即可产生相应的金币动画
    /// </summary>
    public static void FlyCoins(Vector3 startPos, int coinsCount, float time, long add_coins)
    {
        // On this overload _startPos is used as given, because CheckPos only adjusts the preset
        // list.
        GameObject gameObject = new GameObject();
        ProductCoins flyCoins = gameObject.AddComponent<ProductCoins>();
        flyCoins.coinsCount = coinsCount;
        flyCoins.hasStartPos = true;
        flyCoins._startPos = startPos;
        flyCoins.positionIndex = 0;
        flyCoins.time = time;
        flyCoins.coins = add_coins;
    }

    public static void FlyCoins(int positionIndex, int coinsCount, float time, long add_coins)
    {
        // An index outside 0..2 throws before any object is created.
        if (positionIndex > 2 || positionIndex < 0)
            throw new System.Exception("FlyCoins Invalid Positions");
        GameObject gameObject = new GameObject();
        ProductCoins flyCoins = gameObject.AddComponent<ProductCoins>();
        flyCoins.coinsCount = coinsCount;
        flyCoins.hasStartPos = false;
        flyCoins.positionIndex = positionIndex;
        flyCoins.time = time;
        flyCoins.coins = add_coins;
    }

    IEnumerator AddCoins()
    {
        // Measured from Start, so the coins are credited about when the first coin lands.
        yield return new WaitForSeconds(FLYTIME);
        AddUserCoins.Instance.AddCoins(coins, 3f, 0f);
        // Releases the final wait in CreateCoins.
        isCoinsAdded = true;
    }

    void Start()
    {
        // Needs an object named RootCanvas that contains a TopView child.
        GameObject go = GameObject.Find("RootCanvas");
        flyPanel = TranformHelper.FindTransformWithName(go.transform, "TopView");
        endPos = TranformHelper.FindTransformWithName(AddUserCoins.Instance.transform.parent, "coin").position;
        // Must run after flyPanel is resolved, because it reads the panel's z.
        CheckPos(startPos);
        Coin = LobbyResourcesLoader.GameBase.GetGameObject("basegame__coins__fab_coins_animation");
        sprite_list = new List<Sprite>();
        // Indices 1 to 14 load 14 frames, goldcoin_1 through goldcoin_14.
        for (var i = 1; i < 15; i++)
        {
            sprite_list.Add(LobbyResourcesLoader.GameBase.GetSprite("basegame__coins__coins__goldcoin_" + i));
        }
        BaseSoundPlayer.Instance.PlayBuySucceed();
        StartCoroutine(CreateCoins());
        StartCoroutine(AddCoins());
    }

    void CheckPos(List<Vector3> computePos)
    {
        for (var i = 0; i < computePos.Count; i++)
        {
            Vector3 current = computePos[i];
            computePos[i] = new Vector3(current.x, current.y, flyPanel.transform.position.z);
        }
    }

    IEnumerator CreateCoins()
    {
        // Spawn interval; for example time 1.5 with 10 coins spawns one every 0.15 seconds. With
        // zero coins the loop is skipped and the object only waits for the credit.
        float step = time / coinsCount;
        for (int i = 0; i < coinsCount; i++)
        {
            GameObject Coin_Gameobject;
            Vector3[] pat;
            if (hasStartPos == true)
            {
                Coin_Gameobject = Instantiate(Coin, _startPos, Quaternion.identity, flyPanel.transform);
                // Path bends 150 to 200 units above the start, then comes in from 150 to 200 units
                // below the target.
                var pos1 = Coin_Gameobject.transform.position + new Vector3(Random.Range(-60f, 60f), Random.Range(150f, 200f), 0);
                var pos2 = endPos + new Vector3(Random.Range(-60f, 60f), Random.Range(-150f, -200f), 0);
                pat = new Vector3[] { pos1, pos2, endPos };
            }
            else
            {
                Coin_Gameobject = Instantiate(Coin, startPos[positionIndex], Quaternion.identity, flyPanel.transform);
                Vector3 pos1;
                Vector3 pos2;
                switch (positionIndex)
                {
                    // Index 1 uses a shorter arc of 100 to 150 units. Index 2 starts by moving
                    // right and uses a 50 to 100 unit arc. Index 0 falls to default, which matches
                    // the explicit-position path.
                    case 1:
                        pos1 = Coin_Gameobject.transform.position + new Vector3(Random.Range(-60f, 60f), Random.Range(100f, 150f), 0);
                        pos2 = endPos + new Vector3(Random.Range(-60f, 60f), Random.Range(-100f, -150f), 0);
                        break;
                    case 2:
                        pos1 = Coin_Gameobject.transform.position + new Vector3(Random.Range(30f, 70f), Random.Range(50f, 100f), 0);
                        pos2 = endPos + new Vector3(Random.Range(-60f, 60f), Random.Range(-50f, -100f), 0);
                        break;
                    default:
                        pos1 = Coin_Gameobject.transform.position + new Vector3(Random.Range(-60f, 60f), Random.Range(150f, 200f), 0);
                        pos2 = endPos + new Vector3(Random.Range(-60f, 60f), Random.Range(-150f, -200f), 0);
                        break;
                }
                pat = new Vector3[] { pos1, pos2, endPos };
            }

            // A random tilt makes the coins look different from each other.
            Coin_Gameobject.transform.localRotation = Quaternion.Euler(0, 0, Random.Range(-360f, 360f));
            var coins_ani = Coin_Gameobject.AddComponent<FrameAnimation>();
            coins_ani.InitAnimationList(GetRandomSpriteList());
            coins_ani.isOriginScale = false;
            coins_ani.Play(0.3f, 0, 50);
            CoinsMoveCtrl Move_Coin = Coin_Gameobject.gameObject.AddComponent<CoinsMoveCtrl>();
            Move_Coin.Move(pat, FLYTIME);
            // The last coin spawns at (coinsCount - 1) * step seconds.
            yield return new WaitForSeconds(step);
        }

        yield return new WaitUntil(() => isCoinsAdded);
        // Coins are parented to flyPanel, not to this object, so destroying it leaves coins that
        // are still in flight.
        Destroy(gameObject);
    }

    /// <summary>
    /// Rotates the frame list to a random start so each coin's animation is out of phase; for
    /// example from = 5 gives frames 5..13 followed by 0..4.
    /// </summary>
    List<Sprite> GetRandomSpriteList()
    {
        int from = Random.Range(0, sprite_list.Count);
        var newList = new List<Sprite>();
        for (var i = from; i < sprite_list.Count; i++)
        {
            newList.Add(sprite_list[i]);
        }
        for (var j = 0; j < from; j++)
        {
            newList.Add(sprite_list[j]);
        }
        return newList;
    }

}
