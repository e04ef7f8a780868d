/*
 * Maps each slot-machine role defined by SlotsClasses to this theme's concrete type. This lets the
 * framework create the theme-specific free and normal UI logic, reel unit and its helper, spin
 * result, free-spin trigger, jackpot bar and jackpot play controllers, and animation chain. Each
 * override only returns a Type, and nothing is created here.
 */
using System;
using UnityEngine;

namespace TalviVan.zhaocaijinbao
{
    public class ZhaoCaiJinBaoSlotsClasses : SlotsClasses
    {
        public ZhaoCaiJinBaoSlotsClasses() : base() { }

        public override Type GetFreeUILogicController()
        {
            return typeof(ZhaocaijinbaoFreeUILogicController);
        }

        public override Type GetNormalUILogicController()
        {
            return typeof(ZhaocaijinbaoNormalUILogicController);
        }

        public override Type GetClassicRotationUnit()
        {
            return typeof(ZhaocaijinbaoRotationUnit);
        }

        public override Type GetRotationUnitHelper()
        {
            return typeof(ZhaocaijinbaoRotationUnitHelper);
        }

        public override Type GetSpinResult()
        {
            return typeof(ZhaocaijinbaoSpinResult);
        }

        public override Type GetTriggerFreeSpin()
        {
            return typeof(ZhaocaijinbaoTriggerFreeSpin);
        }

        public override Type GetJackpotUIController()
        {
            return typeof(ZhaocaijinbaoJackPotUIController);
        }

        public override Type GetJackpotPlayingController()
        {
            return typeof(ZhaocaijinbaoJackpotPlayingController);
        }

        public override Type GetAnimationChain()
        {
            return typeof(ZhaocaijinbaoAnimationChain);
        }
    }
}
