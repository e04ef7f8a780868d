/*
 * Carries one store offer as an immutable value: all five properties are set once by the
 * constructor and can't be changed afterwards, and the price stays as the text it was given rather
 * than a number.
 */
using UnityEngine;
namespace EvleRio
{
    public class Goods
    {
        public string Id { get; private set; }
        public int ItemId{get;private set;}
        public string Price { get; private set; }
        public string Tag { get; private set; }
        public int Coins { get; private set; }
        public Goods(string id, int itemId, string price, string tag, int coins)
        {
            this.Id = id;
            this.ItemId = itemId;
            this.Price = price;
            this.Tag = tag;
            this.Coins = coins;
        }
    }
}
