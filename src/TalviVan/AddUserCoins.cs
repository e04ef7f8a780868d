/*
 * Exposes the most recently awakened plain-number coin counter through a static Instance.
 */
using UnityEngine;

namespace TalviVan
{
    public class AddUserCoins : AddWinCoins
    {
        public static AddUserCoins Instance { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            Instance = this;
        }
    }
}
