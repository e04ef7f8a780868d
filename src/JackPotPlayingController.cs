/*
 * Base component for jackpot presentations. SetJackPotData stores the coins, type and spin result
 * for subclasses to read. Awake and ShowJackPotScene each load the theme's "jackpot" prefab into
 * jackpotobject. Close resets that jackpot type in JackPotUIController, destroys the jackPot
 * object, sets IsCompletesh so callers can tell it finished, and then removes this component.
 */
using UnityEngine;
using TalviVan;
using EvleRio;

public class JackPotPlayingController : MonoBehaviour
{
    protected GameObject jackPot;
    protected GameObject jackpotobject;
    protected long jackpotCoins { get; private set; }
    protected JackpotType jackpotType { get; private set; }
    protected SpinResult spinResult { get; private set; }
    public bool IsCompletesh { get; set; }
    public float jackPotMaxTimes { get; set; }
    public float jackPotMiniTimes { get; set; }
    public bool isShow;

    protected virtual void Awake()
    {
        jackpotobject = SlotsResourcesLoader.GetGameObject(ThemeManager.GetInstance().GetThemeResourcesName() + "/prefabs/jackpot");
    }

    protected virtual void Start()
    {
    }

    public void SetJackPotData(long _jackpotCoins, JackpotType _jackpotType, SpinResult _spinResult)
    {
        jackpotCoins = _jackpotCoins;
        jackpotType = _jackpotType;
        spinResult = _spinResult;
    }

    public virtual void PlayJackPotAn()
    {

    }

    public virtual void ShowJackPotScene()
    {
        Debug.Log("创建jackpot框");
        isShow = true;
        jackpotobject = SlotsResourcesLoader.GetGameObject(ThemeManager.GetInstance().GetThemeResourcesName() + "/prefabs/jackpot");
    }

    protected virtual void Close()
    {
        JackPotUIController.GetInstance().ResetJackpot(jackpotType);
        isShow = false;
        Destroy(jackPot);
        IsCompletesh = true;
        // Destroying the component last lets the state changes above take effect before it is
        // gone.
        Destroy(this);
    }

}
