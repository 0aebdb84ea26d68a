// Stand-in for the billing service: InGamePurchase.Purchaser, the game's in-app purchase component
// (the Unity IAP "Purchaser" pattern) on "IAP". This is a plain stand-in that answers unpaid: no store is
// reachable, so a Buy call never completes, credits nothing and never raises PurchaserEvent, and no
// local store price is known.
using UnityEngine;

namespace InGamePurchase
{
    public delegate void PurchaserEventHandler(int coins);

    public class Purchaser : MonoBehaviour
    {
        // StorePopup.enablePurchaseCoinsFeedbacks(int) listens; raised only by a completed purchase, which never happens here
        public static event PurchaserEventHandler PurchaserEvent;

        public static string productIDSmallItem = "eggventure.coins.small";
        public static string productIDMediumItem = "eggventure.coins.medium";
        public static string productIDLargeItem = "eggventure.coins.large";
        public static string productIDExtraLargeItem = "eggventure.coins.extralarge";
        public static string productIDRemoveAds = "eggventure.removeads";

        // coins per pack (StorePopup shows them and tells the packs apart by them, so they differ)
        public int smallGoldAmount = 100;
        public int mediumGoldAmount = 300;
        public int largeGoldAmount = 700;
        public int extraLargeGoldAmount = 1500;

        // bonus event gift boxes per pack
        public int smallGoldBonusGiftBoxes = 0;
        public int mediumGoldBonusGiftBoxes = 1;
        public int largeGoldBonusGiftBoxes = 3;
        public int extraLargeGoldBonusGiftBoxes = 6;

        public void BuySmallItem()
        {
            notCompleted(productIDSmallItem);
        }

        public void BuyMediumItem()
        {
            notCompleted(productIDMediumItem);
        }

        public void BuyLargeItem()
        {
            notCompleted(productIDLargeItem);
        }

        public void BuyExtraLargeItem()
        {
            notCompleted(productIDExtraLargeItem);
        }

        public void BuyRemoveAds()
        {
            notCompleted(productIDRemoveAds);
        }

        // no store is reachable, so no localized price is known
        public string getLocalPriceByProductId(string productId)
        {
            return string.Empty;
        }

        private void notCompleted(string productId)
        {
            Debug.Log("Purchaser: purchase of " + productId + " was not completed (no store available)");
        }
    }
}
