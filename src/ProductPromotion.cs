using System.Collections.Generic;
using EvleRio;
using UnityEngine;

/// <summary>
/// The promotions the lobby and the themes offer: those of get_promotion_list whose art ships in the app.
/// </summary>
public class ProductPromotion
{
    private static readonly ProductPromotion Instance = new ProductPromotion();

    private readonly List<Promotion> products = new List<Promotion>();

    /// <summary>
    /// The promotion shown last, which a purchase counts against.
    /// </summary>
    public Promotion currentPromotion { get; private set; }

    public static ProductPromotion GetInstance()
    {
        return Instance;
    }

    public void InitProduct()
    {
        products.Clear();
        foreach (Promotion promotion in PromotionData.GetInstance().promotion_List)
        {
            if (promotion.IsResourceReady())
            {
                products.Add(promotion);
            }
            else
            {
                Debug.LogWarning("Promotion art not in the app: " + promotion.GetAssetPath());
            }
        }
    }

    /// <summary>
    /// Shows the first promotion whose show rules match the scene ("first_enter_lobby",
    /// "back_to_lobby", "enter_theme", "spin_end").
    /// </summary>
    public void CheckPromotion(string scene)
    {
        foreach (Promotion promotion in products)
        {
            if (promotion.IsAvailable(scene))
            {
                currentPromotion = promotion;
                promotion.SetLastOpen();
                PromotionCtrl.Open(promotion);
                return;
            }
        }
    }
}
