/*
 * Numbers the asset bundles explicitly: none is 0, lobby bundles run from 1 to 14 and slot bundles
 * from 15 to 18, so the numbers stay fixed if members are reordered.
 */
using LitJson;
using EvleRio;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan
{
    public enum BundleType
    {
        none = 0,
        lobby_lobby = 1,
        lobby_icons = 2,
        lobby_dailybonus = 3,
        lobby_rewards = 4,
        lobby_shop = 5,
        lobby_pigbank = 6,
        lobby_loading = 7,
        lobby_aloneloading2theme = 8,
        lobby_gamebase = 9,
        lobby_setting = 10,
        lobby_promotion = 11,
        lobby_inbox = 12,
        lobby_mothCard = 13,
        lobby_vip = 14,
        slots_base = 15,
        slots_basejackpot = 16,
        slots_baselightninglink = 17,
        slots_theme = 18,
    }

}
