/*
 * Builds and decorates the symbols of one reel column. Bonus symbols, item id 2, get a coin label,
 * and the result symbols have those labels replaced by the spin's bonus features, either a jackpot
 * image or a total-bet amount. The same column also controls which symbols play their appear
 * animation and which landing sound plays. Both skip bonuses the play bar already holds during a
 * respin, so held bonuses don't animate or sound again. The object names and label text set here
 * are read back later by the respin settlement.
 */
using System.Collections.Generic;
using PritaTra;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.gloriousliberty
{
    public class GloriousLibertyRotationUnit : ClassicRotationUnit
    {
        /// <summary>
        /// Item id of the bonus symbol. It is compared with symbol ids throughout this class.
        /// </summary>
        protected int bonus = 2;

        public GloriousLibertyRotationUnit() : base()
        {
        }

        protected override void DoSomeThingWithResultSymbols(SpinResult spinResult, List<ItemImage> symbolList)
        {
            // Feature labels are put on the result symbols before the base handling runs on them.
            CreateFeatureBonus((GloriousLibertySpinResult)spinResult, symbolList);
            base.DoSomeThingWithResultSymbols(spinResult, symbolList);
        }
        
        protected override List<ItemImage> CreateSymbolGroup(GameObject panel, List<Item> itemList)
        {
            // ReservedSize is assigned before the base call builds the group.
            ReservedSize = 100;
            List<ItemImage> itemImageList =  base.CreateSymbolGroup(panel, itemList);
            foreach (var image in itemImageList)
            {
                CreateSymbolUp(image.Image,image.Item.symbol.ItemID);
            }
            return itemImageList;
        }
        

        /// <summary>
        /// Gives a bonus symbol a placeholder total-bet label, 42 units above its centre.
        /// Random.Range with int arguments excludes the maximum, so the amount is 1 or 2 times the
        /// total bet: a bet of 5000 gives 5000 or 10000, shown through FormatDigit. Symbols with
        /// any other id are left alone.
        /// </summary>
        protected virtual void CreateSymbolUp(Image image,int item_id)
        {
            if (item_id != bonus)
            {
                return;
            }

            var tf = image.transform;
            if (item_id == bonus)
            {
                long TotalBet = ThemeSession.Instance.TotalBets * Random.Range(1, 3);
                CreateText("bonus_TOTALBET_", tf, new Vector3(0, 42f, 0), TotalBet.ToString());
                return;
            }
        }
        
        /// <summary>
        /// Only features whose position.Column equals this unit's column are applied, and
        /// position.Row is used as the index into this column's symbol list. Nothing happens when
        /// the result reports a bonus count of zero.
        /// </summary>
        private void CreateFeatureBonus(GloriousLibertySpinResult spinResult, List<ItemImage> symbolList)
        {
            if (spinResult.Bonus_Count == 0)
            {
                return;
            }

            var bonus_features = spinResult.Bonus_Feature;
            foreach (var feature in bonus_features)
            {
                var col = feature.position.Row;
                var row = feature.position.Column;
                var type = feature.type;
                var coins = feature.coins;
                
                if (row != current_column)
                {
                    continue;
                }

                CreateBuonus_Up(symbolList, col, type, coins);
            }
        }

        /// <summary>
        /// Removes every Text under the symbol, including the placeholder label, before adding the
        /// feature's own display. For a JACKPOT feature the coins string is a jackpot name: it is
        /// lower-cased to find the sprite and kept as it is in the image name, which the settlement
        /// parses for the jackpot type. For a TOTAL_BET feature the string must be a whole number,
        /// because GetBet parses it with long.Parse.
        /// </summary>
        private void CreateBuonus_Up(List<ItemImage> symbolList, int row, string featureType, string featureStr)
        {
            string jackpot_path = EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/base/jackpot_";
            Text[] gg = symbolList[row].Image.GetComponentsInChildren<Text>();
            foreach (Text g in gg)
            {
                Destroy(g.gameObject);
            }

            if (featureType == "JACKPOT")
            {
                CreateImage("bonus_JACKPOT_"+ featureStr, symbolList[row].Image.transform, new Vector3(0f,0f,0f),jackpot_path+ featureStr.ToLower());
            }
            else if (featureType == "TOTAL_BET")
            {
                CreateText("bonus_TOTALBET_" + featureStr, symbolList[row].Image.transform, new Vector3(0, 0f, 0), featureStr);
            }
            else
            {
                Debug.LogError("featureType Not Define");
            }

        }

        protected override List<ItemImage> CreateRandomSymbolGroup(GameObject panel)
        {
            // In free spins the column at index 4 is built by CreatSymbolGroupFullColum with the
            // bonus id instead of at random.
            if (ThemeSession.Instance.IsFreeSpin() && current_column == 4)
            {
                return CreatSymbolGroupFullColum(panel, 2);
            }
            return base.CreateRandomSymbolGroup(panel);
        }

        private Image CreateImage(string name,Transform tf, Vector3 pos,string spritePath)
        {
            var image = Instantiate<Image>(SlotsPrefabs.image, tf);
            image.GetComponent<RectTransform>().localPosition = pos;
            image.name = name;
            image.sprite = SlotsResourcesLoader.GetSprite(spritePath);
            image.overrideSprite = SlotsResourcesLoader.GetSprite(spritePath);
            image.SetNativeSize();
            return image;
        }

        /// <summary>
        /// Uses the theme's bonus text prefab and writes the abbreviated amount into it. The
        /// settlement's AddBonusCoins parses this abbreviated text back into coins.
        /// </summary>
        private Text CreateText(string name,Transform tf,Vector3 pos,string featureStr)
        {
            GameObject prefab = SlotsResourcesLoader.GetGameObject(EvleRio.ThemeManager.GetInstance().GetThemeResourcesName()+"__prefabs__bonustext");
            GameObject go = Object.Instantiate<GameObject>(prefab, tf);
            Text TextBet = go.GetComponent<Text>();
            TextBet.name = name;
            TextBet.text = GetBet(featureStr);
            TextBet.color = Color.white;
            return TextBet;
        }

        protected override void PlayAppearAnimation()
        {
            // Fixed columns play no appear animation.
            if (ThemeSession.Instance.FixedRotationGroups.Contains(current_column))
            {
                return;
            }

            List<ItemImage> BonusList = new List<ItemImage>();
            BonusList.AddRange(((GloriousLibertyPlayBarUIController)PlayBarUIController.Instance).BonusList);
            List<ItemImage> itemImageList = GetItemImageList();
            foreach (ItemImage itemImage in itemImageList)
            {
                // A scatter, id 0, only animates when the helper returns a scatter sound for this
                // column.
                if (itemImage.Item.symbol.ItemID == 0 && string.IsNullOrEmpty(helper.GetScatterSound(_SpinResult, GetColumn())))
                {
                    continue;
                }
                if (itemImage.Item.symbol.Appear_Animation != null)
                {
                    // Bonuses already held on the play bar keep their current look and don't
                    // replay the appear animation.
                    if(ContainsPos(GetFixedBonusPos(BonusList),new Position(itemImage.Column,itemImage.Row)))
                    {
                        continue;
                    }
                    ISymbolAnimation symbolAnimation = SymbolAnimationBuilder.BuildSymbolApperAnimation(itemImage);
                    symbolAnimation.Play(0.5f,0F,1);
                }
            }
        }  

        /// <summary>
        /// Matches by Column and Row values, not by object identity.
        /// </summary>
        private bool ContainsPos(List<Position> listPos,Position pos)
        {
            bool flag = false;
            
            foreach (var item in listPos)
            {
                if(item.Column == pos.Column && item.Row == pos.Row)
                {
                    flag = true;
                    break;
                }
            }
            return flag;
        }

        private List<Position> GetFixedBonusPos(List<ItemImage> BonusList)
        {
            List<Position> listpos = new List<Position>();
            foreach (var item in BonusList)
            {
                listpos.Add(new Position(item.Column,item.Row));
            }
            return listpos;
        }

        private string GetBet(string featureStr)
        {
            long bet = long.Parse(featureStr);
            return Painter.FormatDigit(bet);
        }
        /// <summary>
        /// A sound from the base class always wins, because of the ?? operator. Otherwise
        /// "bonus_land" plays when a bonus lands in this column, but during a respin only if at
        /// least one of those bonuses is not already held on the play bar.
        /// </summary>
        protected override string GetLandSound(SpinResult spinResult)
        {
            var sound = base.GetLandSound(spinResult);
            if (spinResult.IsHaveItemInColumn(current_column, bonus))
            {
                if (ThemeSession.Instance.IsInRespin())
                {
                    var fixedPos = ItemImageToPosition(GloriousLibertyPlayBarUIController.Instance.BonusList);
                    var bonusPos = FindItemPositionsInCol(spinResult, 2);
                    foreach (var item in bonusPos)
                    {
                        if (!fixedPos.Contains(item))
                        {
                            sound = sound ?? "bonus_land";
                        }
                    }
                }
                else
                {
                    sound = sound ?? "bonus_land";
                }
            }
            return sound;
        }

        private List<Position> ItemImageToPosition(List<ItemImage> itemImages)
        {
            List<Position> listPos = new List<Position>();
            foreach (ItemImage item in itemImages)
            {
                listPos.Add(new Position(item.Column,item.Row));
            }
            return listPos;
        }

        /// <summary>
        /// Keeps only the positions of the given item id that lie in this unit's column.
        /// </summary>
        private List<Position> FindItemPositionsInCol(SpinResult spinResult ,int bonusid)
        {
            List<Position> listpos = new List<Position>();
            List<Position> Previouspos = spinResult.FindItemPositions(bonusid);
            foreach (var item in Previouspos)
            {
                if(item.Column == current_column)
                {
                    listpos.Add(item);
                }
            }
            return listpos;
        }
    }
}
