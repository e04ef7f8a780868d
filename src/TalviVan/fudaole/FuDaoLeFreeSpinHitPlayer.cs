/*
 * Builds the symbol animations for hit images, after SetBottonText runs. During free spins only
 * images in column 4 get "wild_add". Otherwise every image gets "scatterAnimation". Each animation
 * is played with the same arguments and added to symbolPlayerList.
 */
namespace TalviVan.fudaole
{
    public class FuDaoLeFreeSpinHitPlayer : FreeSpinHitPlayer
    {
        protected override void PlayAnimation()
        {
            SetBottonText();
            if (ThemeSession.Instance.IsFreeSpin())
            {
                foreach (ItemImage itemImage in GetAnimationImagesAnyPostions())
                {
                    if (itemImage.Column == 4)
                    {
                        ISymbolAnimation symbolAnimation = SymbolAnimationBuilder.BuildSymbolAnimation(itemImage.Image, "wild_add");
                        symbolAnimation.Play(2.0f, 0.0f, 2);
                        symbolPlayerList.Add(symbolAnimation);
                    }
                }
            }else
            {
                foreach (ItemImage itemImage in GetAnimationImagesAnyPostions())
                {                    
                    ISymbolAnimation symbolAnimation = SymbolAnimationBuilder.BuildSymbolAnimation(itemImage.Image, "scatterAnimation");
                    symbolAnimation.Play(2.0f, 0.0f,2);
                    symbolPlayerList.Add(symbolAnimation);                    
                }
            }
        }
    }
}
