/*
 * Holds the in-app purchase catalogue as three parallel lists, where position i gives a product
 * ID, the coin amount it grants and its price; Init fills eleven entries. The class is reached
 * through a lazily created single instance. The Get properties copy the lists into typed arrays,
 * the GetPos methods read one position, and FindPosition maps an ID back to its position.
 * FindShowPrice instead reads the store-reported price from lProductList. It and both PurchaseOre
 * overloads return early unless bInitialized is set.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GameClient
{
    class PurchasedManager
    {
        public bool bInitialized = false;
        public bool bHook;
        //제품 목록
        public List<StoreKitProduct> lProductList;
        //가격 단위
        public string sUnit = "¥";

        /// <summary>
        /// The lists are index-aligned: iapIDs[i], iapAmounts[i] and iapPrice[i] describe the same
        /// product. Amounts and prices are stored as boxed ints.
        /// </summary>
        ArrayList iapIDs = new ArrayList();
        ArrayList iapAmounts = new ArrayList();
        ArrayList iapPrice = new ArrayList();

        public PurchasedManager() { }

        static PurchasedManager me = null;
        public static PurchasedManager instance
        {
            get
            {
                if (me == null)
                {
                    me = new PurchasedManager();
                }
                return me;
            }
        }

        public void Init()
        {
            if (bInitialized)
            {
                return;
            }
         
            // Position 0 grants 15 coins for a price of 12. The prices rise up to position 6,
            // which grants 1296 coins for 648.
            iapIDs.Add("com.elnora.androidassaultcorps.coins1");
            iapAmounts.Add(15);
            iapPrice.Add(12);

            iapIDs.Add("com.elnora.androidassaultcorps.coins2");
            iapAmounts.Add(40);
            iapPrice.Add(30);

            iapIDs.Add("com.elnora.androidassaultcorps.coins3");
            iapAmounts.Add(95);
            iapPrice.Add(68);

            iapIDs.Add("com.elnora.androidassaultcorps.coins4");
            iapAmounts.Add(192);
            iapPrice.Add(128);

            iapIDs.Add("com.elnora.androidassaultcorps.coins5");
            iapAmounts.Add(316);
            iapPrice.Add(198);

            iapIDs.Add("com.elnora.androidassaultcorps.coins6");
            iapAmounts.Add(590);
            iapPrice.Add(328);

            iapIDs.Add("com.elnora.androidassaultcorps.coins7");
            iapAmounts.Add(1296);
            iapPrice.Add(648);

            //추가 패킷
            iapIDs.Add("com.elnora.androidassaultcorps.coins8");
            // Positions 7 to 10 reuse earlier prices with different amounts; for example, position
            // 7 grants 8 coins for 12, where position 0 grants 15.
            iapAmounts.Add(8);
            iapPrice.Add(12);

            iapIDs.Add("com.elnora.androidassaultcorps.coins9");
            iapAmounts.Add(24);
            iapPrice.Add(30);

            iapIDs.Add("com.elnora.androidassaultcorps.coins10");
            iapAmounts.Add(120);
            iapPrice.Add(128);

            iapIDs.Add("com.elnora.androidassaultcorps.coins11");
            iapAmounts.Add(350);
            iapPrice.Add(328);

        }


        public void installHook()
        {
            if (!bHook)
            {
                bHook = true;
            }
        }

        public void removeHook()
        {
        }

        //iAP 지불할 수 있는 보석 번들 가격 제품을 검색
        public string FindShowPrice(string iapID)
        {
            if (bInitialized == false)
            {
                return null;
            }

            // Matches by exact string equality and returns the first matching product's price
            // text. The result is null when the list is unset or no product matches.
            if (lProductList != null)
            {
                foreach (StoreKitProduct kit in lProductList)
                {
                    if (iapID == kit.productIdentifier)
                    {
                        return kit.price;
                    }
                }
            }
            return null;
        }

        public bool PurchaseOre(string iapID)
        {
            if (bInitialized == false)
            {
                return false;
            }
            return false;
        }

        public bool PurchaseOre(int _idx)
        {
            if (bInitialized == false)
            {
                return false;
            }
            return false;
        }

        public string[] GetIapIDs
        {
            get
            {
                string[] temp = new string[iapIDs.Count];
                for (int i = 0; i < iapIDs.Count; ++i)
                {
                    temp[i] = (string)iapIDs[i];
                }

                return temp;
            }
        }

        public int[] GetIapAmounts
        {
            get
            {
                int[] temp = new int[iapAmounts.Count];
                for (int i = 0; i < iapAmounts.Count; ++i)
                {
                    // Unboxing requires each stored amount to be an int, which is what Init and
                    // Put both store.
                    temp[i] = (int)iapAmounts[i];
                }

                return temp;
            }
        }

        public float[] GetIapPrice
        {
            get
            {
                float[] temp = new float[iapPrice.Count];
                for (int i = 0; i < iapPrice.Count; ++i)
                {
                    // Concatenating with an empty string turns the boxed int into text, which
                    // float.Parse reads back; for example, 12 becomes "12" and then 12f.
                    temp[i] = float.Parse(string.Empty + iapPrice[i]);
                }

                return temp;
            }
        }


        //@추가 IAP basket
        public void Put(string iapID, int iapAmount)
        {
            iapIDs.Add(iapID);
            iapAmounts.Add(iapAmount);
        }

        public int FindPosition(string iapID)
        {
            // Returns -1 for an unknown ID, and passing that to a GetPos method throws
            // ArgumentOutOfRangeException.
            return iapIDs.IndexOf(iapID);
        }

        public string GetPosIapID(int position)
        {
            return (string)iapIDs[position];
        }

        public int GetPosIapAmount(int position)
        {
            return (int)iapAmounts[position];
        }

        public float GetPosIapPrice(int position)
        {
            return float.Parse(string.Empty + iapPrice[position]);
        }
    }
}
