/*
 * Lets the player buy coin packs: __Purchase starts a store purchase, then a coroutine polls the
 * purchaser every 0.1 seconds until its result leaves PENDING. Only a PASS result plays sounds,
 * shows a popup and adds coinsPerItem[itemID] coins; a failure does nothing here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Store : MonoBehaviour {
   public void Start()
   {
   }
   public void LoadScene(string sceneName)
   {
       SceneManager.LoadScene(sceneName,LoadSceneMode.Single);
   }
   public void __Purchase(int itemID)
   {
       // BuyConsumable sets the result to PENDING before buying, so the poll cannot see an earlier
       // purchase's result.
       Constant.GetPurchaser().BuyConsumable(itemID);
       StartCoroutine(_Purchase(itemID));
   }
   private IEnumerator _Purchase(int itemID)
   {
       while(Constant.GetPurchaser().GetResultCode() == Purchaser.PENDING)
       {
            yield return new WaitForSeconds(0.1f);
       }
       
       if(Constant.GetPurchaser().GetResultCode() == Purchaser.PASS)
       {
           
           Constant.PlaySound(113,1);
           GameObject popupObject = (GameObject)Instantiate(Constant.GetObject("Prefabs/UI/Popups/PurchasedPopup"));
           Popup popup = popupObject.GetComponent<Popup>();
                popup.SetHeading(Constant.coinsPerItem[itemID]+" Coins Purchased!");
                popup.SetFeaturedImage(Constant.GetSprite(Constant.shopableIcons[itemID]));
                Utility.ShowPopup(popup);
            Constant.AddMoney(Constant.coinsPerItem[itemID]);
            Constant.PlaySound(114,1);
       }
   }
}
