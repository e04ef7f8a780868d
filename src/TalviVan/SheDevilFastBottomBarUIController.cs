/*
 * Plays a one-second jackpot-change particle effect when a bet change crosses the jackpot bet
 * limit. That happens when the plus button lands exactly on the limit, or when the minus button
 * lands on the entry just below the limit in the bet list. The jackpot UI controller is found in
 * the scene once, cached, and then read for the limit.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


namespace TalviVan
{
    public class SheDevilFastBottomBarUIController : BottomBarUIController
    {
        private shedevil_fast.SheDevilFastJackpotUIController jackpotUIController;

        protected override void TotalBet_MinusOnClick()
        {
            base.TotalBet_MinusOnClick();
            // Must run before PlayOnTotalBetMinusClick, which reads
            // jackpotUIController.fastCashJackpotInfo and would dereference null if the cache were
            // still empty.
            SetJackpotUIController();
            PlayOnTotalBetMinusClick();
            
        }

        protected override void TotalBet_PlusOnClick()
        {
            base.TotalBet_PlusOnClick();            
            SetJackpotUIController();
            if (ThemeSession.Instance.TotalBets == jackpotUIController.fastCashJackpotInfo.GetBetLimit())
            {
                StartCoroutine(PlayJackpotChange());
            }

        }

        private void PlayOnTotalBetMinusClick()
        {
            int currentBetIndex = GetBetIndex(ThemeSession.Instance.TotalBets);
            int limitBetIndex = GetBetIndex(jackpotUIController.fastCashJackpotInfo.GetBetLimit());
            // Compares positions in the bet list, not amounts. With bets [100, 200, 500] and a
            // limit of 500 (index 2), lowering from 500 to 200 gives index 1 == 2 - 1, so the
            // effect plays. The -1 checks skip the effect when either bet is not in the list.
            if (currentBetIndex != -1 && limitBetIndex != -1 && currentBetIndex == (limitBetIndex - 1))
            {
                StartCoroutine(PlayJackpotChange());
            }
        }

        /// <summary>
        /// Linear search that returns the first index holding the exact bet. It returns -1 when the
        /// list is null or has no match.
        /// </summary>
        private int GetBetIndex(long bet)
        {
            if (ThemeSession.Instance.TotalBetsList == null)
            {
                return -1;
            }
            for (int i = 0; i < ThemeSession.Instance.TotalBetsList.Length; i++)
            {
                if (ThemeSession.Instance.TotalBetsList[i] == bet)
                {
                    return i;
                }
            }
            return -1;
        }

        private void SetJackpotUIController()
        {
            if (jackpotUIController == null)
            {
                jackpotUIController = UnityEngine.Object.FindObjectOfType<shedevil_fast.SheDevilFastJackpotUIController>();
            }
        }

        IEnumerator PlayJackpotChange()
        {
            // Looks the controller up in the scene again rather than using the cached field, and
            // parents the effect under it.
            Transform jackpot_parent = UnityEngine.Object.FindObjectOfType<shedevil_fast.SheDevilFastJackpotUIController>().transform;
            GameObject jackpot_change = GameObject.Instantiate(SlotsResourcesLoader.GetGameObject("slots__shedevil_fast__prefabs__fash_jackpotchange"), jackpot_parent);
            ParticleManager.SetParticle(jackpot_change, 0);
            // The effect lives for one second of scaled time and is then destroyed.
            yield return new WaitForSeconds(1);
            GameObject.DestroyImmediate(jackpot_change);
        }

    }
}
