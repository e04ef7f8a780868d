/*
 * Adds a sliding-wild effect to PearlOfPolynesian free spins. Before a free spin, unless the
 * current free spin still has all its spins left, StartRotation copies every symbol ID 1 from the
 * previous result into movingWildList. OnStarted then moves each copy by one row spacing with a
 * named iTween. OnStoped stops those tweens and frame animations, destroys the copies and clears
 * the list. The list is shared state, so these three calls must run in that order for each spin.
 */
using System.Collections.Generic;
using TalviVan.pelicanstreasure;
using UnityEngine;

namespace TalviVan.pearlofpolynesian
{
    public class PearlOfPolynesianRotationUnit : ClassicRotationUnit
    {
        /// <summary>
        /// Vertical gap between the first two result images; StartRotation sets it and MoveWildDown
        /// uses it as the move amount.
        /// </summary>
        float distance;
        private List<ItemImage> movingWildList = new List<ItemImage>();
        public override void StartRotation(float startTime)
        {
            // When ResultItemImageList is null there is nothing to copy, so only the base rotation
            // runs.
            if (ThemeSession.Instance.IsFreeSpin () && ResultItemImageList != null)
            {
                FreeSpin curFreeSpin = ThemeSession.Instance._FreeSpinInfo.GetCurFreeSpin ();
                if (curFreeSpin != null && curFreeSpin.FreeSpinLeft == curFreeSpin.FreeSpinCount)//第一次freespin
                {
                }
                else
                {
                    distance = GetItemDistance ();
                    foreach (var itemImage in ResultItemImageList)
                    {
                        if(itemImage.Item.symbol.ItemID==1)
                        {
                            ItemImage temp=RotationController.Instance.CreateSymbol (itemImage);
                            movingWildList.Add(temp);
                        }
                    }
                }
            }
            base.StartRotation(startTime);
        }
        private float GetItemDistance()
        {
	        
            // Needs at least two result images. Example: image 0 at y 2.0 and image 1 at y 0.5
            // give -1.5, so each copy is moved by -1.5 on y.
            return ResultItemImageList[1].Image.transform.position.y - ResultItemImageList[0].Image.transform.position.y;
        }

        protected override void OnStarted()
        {
            base.OnStarted();
            foreach (var itemImage in movingWildList)
            {
                MoveWildDown(itemImage);   
            }

        }
        void MoveWildDown(ItemImage itemImage)
        {
	        // Every copy shares the tween name "wildAni", so OnStoped can stop them all with one
	        // StopByName call.
	        iTween.MoveBy(itemImage.Image.gameObject,iTween.Hash("name","wildAni","y",distance,"isLocal",true,"time",1f));
        }

        protected override bool IsSpecialItem(int itemId)
        {
            return base.IsSpecialItem(itemId);
        }

        protected override void OnStoped(SpinResult result)
        {
            base.OnStoped(result);
            TopViewPort destroyTopViewPort = GameObject.FindObjectOfType<TopViewPort>();
            foreach (var itemImage in movingWildList)
            {
                FrameAnimation frameAnimation=itemImage.Image.transform.GetComponent<FrameAnimation>();
                if (frameAnimation != null)
                {
                    frameAnimation.Stop();
                }
                Debug.LogWarning(itemImage.Image.gameObject);
                if (itemImage.Image.gameObject != null)
                {
                    Debug.LogWarning("停止itween");
                    try
                    {
                        // A failing StopByName is logged and swallowed, so the remaining copies
                        // are still destroyed and the list is still cleared.
                        iTween.StopByName("wildAni");
                    }
                    catch
                    {
                        Debug.Log("iTween Stop error!");
                    }
                }
                Debug.LogWarning(itemImage.Image.gameObject);
                Debug.LogWarning(itemImage.Image.transform.localPosition.y);
                if (itemImage.Image.transform.localPosition.y < ViewportHelper.GetViewPortBottomY())
                {
                    Debug.LogWarning("OnUpdateFixedItemList:" + itemImage.Image.transform.localPosition.y);
                    destroyTopViewPort.Destroy(itemImage);
                }
                RotationController.Instance.GetTopViewPort().Destroy(itemImage);
            }
            movingWildList.Clear();
        }
        

        protected override void Ani_SpecialItemsWhenVisible(List<Item> itemList)
        {
            base.Ani_SpecialItemsWhenVisible(itemList);
        }

        protected override void DoSomeThingWithResultSymbols(SpinResult spinResult, List<ItemImage> symbolList)
        {
            base.DoSomeThingWithResultSymbols(spinResult, symbolList);
        }
    }
}
