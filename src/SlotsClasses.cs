/*
 * Resolves the class that tells a theme which concrete types to use for its controllers, reels,
 * results and animation players. BuildSlotsClass finds a SlotsClasses subclass by a naming
 * convention based on the theme's playing name. It creates that subclass once per type, keeps it
 * in a static cache and returns it only while its IsReady check passes. The virtual getters return
 * the shared default types; a subclass overrides only the ones it changes, and callers instantiate
 * the returned Type themselves or through CreateInstance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TalviVan;

public partial class SlotsClasses
{
    /// <summary>
    /// Holds one instance per resolved type for the life of the program, shared by every caller.
    /// </summary>
    private static Dictionary<Type, SlotsClasses> _keyValuePairs = new Dictionary<Type, SlotsClasses>();

    public static SlotsClasses GetDefault()
    {
        // The theme comes from ThemeConfigPool's current config, so the result follows whichever
        // theme is current. The result is null when the class is missing or not ready.
        return BuildSlotsClass(ThemeConfigPool.GetCurrentConfig().PlayingName);
    }

    public static SlotsClasses BuildSlotsClass(string playingName)
    {
        // Types are looked up by convention: namespace segment is the lower-cased playing name,
        // class is the name as given plus "SlotsClasses". For "Dragon" this is
        // "TalviVan.dragon.DragonSlotsClasses".
        string name = string.Format("TalviVan.{0}.{1}SlotsClasses", playingName.ToLower(), playingName);
		// Without an assembly-qualified name, Type.GetType searches only the calling assembly and
		// the core library, and it returns null when nothing matches.
		Type type = Type.GetType(name);
		if (type == null)
		{
			Debug.LogWarning("SlotsClasses Not Found: " + name);
			return null;
		}

        SlotsClasses inst = null;
        _keyValuePairs.TryGetValue(type, out inst);

        if (inst == null)
        {
            // The type needs a public parameterless constructor; if it is not a SlotsClasses, the
            // cast throws before anything is cached.
            inst = (SlotsClasses)Activator.CreateInstance(type);
            _keyValuePairs.Add(type, inst);
        }
        // A cached instance that is not ready stays in the cache and makes this method return
        // null. Later calls check IsReady again on that same instance instead of creating a new
        // one.
        if (inst != null && inst.IsReady())
        {
            return inst;
        }
        return null;
    }

    /// <summary>
    /// A subclass can override this to hold back its instance until it is usable; the base is
    /// always ready.
    /// </summary>
    protected virtual bool IsReady()
    {
        return true;
    }

    /**
     * 创建一个类
     */
    public static System.Object CreateInstance(Type type, System.Object[] parameters)
    {
        // Activator picks the constructor whose parameters match the given argument values.
        return Activator.CreateInstance(type, parameters);
    }

    public virtual Type GetAnimationChain()
    {
        return typeof(AnimationChain);
    }

    public virtual Type GetThemeController()
    {
        return typeof(ThemeController);
    }

    public virtual Type GetNormalUILogicController()
    {
        return typeof(NormalUILogicController);
    }

    public virtual Type GetPlayBarUIController()
    {
        return typeof(PlayBarUIController);
    }

    public virtual Type GetBottomBarUIController()
    {
        return typeof(BottomBarUIController);
    }

    public virtual Type GetFreeUILogicController()
    {
        return typeof(FreeUILogicController);
    }

    public virtual Type GetSpinResult()
    {
        return typeof(SpinResult);
    }

    public virtual Type GetJackpotWin()
    {
        return typeof(JackpotWin);
    }

    public virtual Type GetSpinResultList()
    {
        return typeof(SpinResultList);
    }

    public virtual Type GetGridRotationController()
    {
        return typeof(GridRotationController);
    }
    public virtual Type GetClassicRotationController()
    {
        return typeof(ClassicRotationController);
    }

    public virtual Type GetRotationUnit()
    {
        return typeof(RotationUnit);
    }
    public virtual Type GetClassicRotationUnit()
    {
        return typeof(ClassicRotationUnit);
    }
    public virtual Type GetGridRotationUnit()
    {
        return typeof(GridRotationUnit);
    }

    /// <summary>
    /// Creates a fresh helper on every call; the type comes from GetRotationUnitHelper, which a
    /// subclass or the other part of this class supplies.
    /// </summary>
    /// <summary>
    /// The reels' speed-up and scatter rules; AdjacentScatterRotationUnitHelper is the default rule.
    /// </summary>
    public virtual Type GetRotationUnitHelper()
    {
        return typeof(AdjacentScatterRotationUnitHelper);
    }

    /// <summary>
    /// The cast requires the type to implement IRotationUnitHelper, and the type needs a
    /// parameterless constructor.
    /// </summary>
    public virtual IRotationUnitHelper GetRotationUnitHelperInst()
    {
        return (IRotationUnitHelper)Activator.CreateInstance(GetRotationUnitHelper());
    }

    public virtual Type GetRotationGroup()
    {
        return typeof(RotationGroup);
    }
    public virtual Type GetTriggerFreeSpin()
    {
        return typeof(TriggerFreeSpin);
    }

    public virtual Type GetPlayingScene()
    {
        return typeof(PlayingScene);
    }

    public virtual Type GetFreeSpinWinView()
    {
        return typeof(FreeSpinWinView);
    }

    public virtual Type GetJackpotUIController()
    {
        return typeof(JackPotUIController);
    }

    public virtual Type GetFreeSpinHitPlayer()
    {
        return typeof(FreeSpinHitPlayer);
    }

    public virtual Type GetSpecialFeaturePlayer()
    {
        // The special-feature and special-hit-line getters default to NullAnimationPlayer unless a
        // subclass supplies another type.
        return typeof(NullAnimationPlayer);
    }
    public virtual Type GetFastcashFeaturePlayer()
    {
        return typeof(FastcastWinPlayer);
    }

    public virtual Type GetThemeJackpotPlayer()
    {
        return typeof(ThemeJackpotPlayer);
    }

    public virtual Type GetSpecialHitLineItemsPlayer()
    {
        return typeof(NullAnimationPlayer);
    }

    public virtual Type GetLineAnimationPlayer()
    {
        return typeof(LineAnimationPlayer);
    }

    public virtual Type GetAllLineAnimationPlayer()
    {
        return typeof(AllLineAnimationPlayer);
    }

    public virtual Type GetRespinHitPlayer()
    {
        return typeof(RespinHitPlayer);
    }

    public virtual Type GetRespinChangePlayer()
    {
        return typeof(RespinChangePlayer);
    }

    public virtual Type GetRespinSettlementPlayer()
    {
        return typeof(RespinSettlementPlayer);
    }

    public virtual Type GetSmallWinAnimationPlayer()
    {
        return typeof(SmallWinAnimationPlayer);
    }

    public virtual Type GetBigWinAnimationPlayer()
    {
        return typeof(BigWinAnimationPlayer);
    }

    public virtual Type GetMegaWinAnimationPlayer()
    {
        return typeof(MegaWinAnimationPlayer);
    }

    public virtual Type GetHugeWinAnimationPlayer()
    {
        return typeof(HugeWinAnimationPlayer);
    }

    public virtual Type GetJackpotPlayingController()
    {
        return typeof(JackPotPlayingController);
    }

    public virtual Type GetFreeSpinPanelPlayer()
    {
        return typeof(FreeSpinPanelPlayer);
    }

    public virtual Type GetFreeStatementFreeSpin()
    {
        return typeof(StatementFreeSpinFadeIn);
    }

    public virtual bool HasReverseHitLines()
    {
        return false;
    }

    public virtual bool IsAllLine()
    {
        return false;
    }

    public virtual IJackpotInfo BuildJackpotInfo(LitJson.JsonData jsonData)
    {
        // The base builds no jackpot info and returns null, so callers must handle a theme that
        // has no override here.
        return null;
    }

    public virtual ISlotsLines GetSlotsLines(LitJson.JsonData jsonData)
    {
        // ThemeConfig.GetSlotsLines calls this once and caches the result; an empty JSON array
        // puts SlotsLines into its computed all-line mode.
        return new SlotsLines(jsonData);
    }

    public virtual Type GetRetriggerFreeSpin()
    {
        return typeof(RetriggerFreeSpin);
    }
}
