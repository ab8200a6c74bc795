/*
 * Handles one non-consumable full-edition purchase through Unity IAP and keeps productStatus, the
 * unlocked flag, in step with the store and a local record. The constructor reads the local record
 * first, then registers the product for Google Play and starts store initialization. Once
 * OnInitialized stores the controller, the receipts of every known product are checked. A receipt
 * that validates, is a Google Play receipt for this product and is in the purchased state sets
 * productStatus, rewrites the local record and posts the purchase event. Listeners on
 * onProductStatusChange hear only actual changes.
 */
using System;

using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.Purchasing.Extension;

namespace Brisatec.IAP
{
    public class IAPManager : UnityEngine.Purchasing.IStoreListener
    {
        public bool productStatus
        {
            get
            {
                return m_ProductStatus;
            }

            // The setter notifies listeners only when the value differs, so validating the same
            // receipt again does not fire the event twice.
            private set
            {
                if (m_ProductStatus == value)
                {
                    return;
                }
                m_ProductStatus = value;

                if (onProductStatusChange != null)
                {
                    onProductStatusChange.Invoke(m_ProductStatus);
                }
            }
        }

        public Action<bool> onProductStatusChange;

        private bool m_ProductStatus;
        private const string PRODUCT_ID = "brisatec.android.fulledition";

        private IStoreController m_Controller;

        /// <summary>
        /// True once OnInitialized has stored a controller. Purchase refuses to start before that.
        /// </summary>
        public bool HasInitialized
        {
            get
            {
                return m_Controller != null;
            }
        }

        public IAPManager()
        {
            // The local check runs before initialization starts, so productStatus shows the last
            // saved state while the store answers later.
            ReceiptCheckOffline();

            var catalog = new IDs();
            catalog.Add(PRODUCT_ID, new string[] { "GooglePlay" });
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            builder.AddProduct(PRODUCT_ID, ProductType.NonConsumable, catalog);
            UnityPurchasing.Initialize(this, builder);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            this.m_Controller = controller;

            ReceiptCheckOnline();
        }

        // ReceiptValidate from Local, defualt value is (false)
        private void ReceiptCheckOffline()
        {
            // Returns false when no local record exists, so a fresh install starts locked until a
            // receipt check unlocks it.
            productStatus = SettingsValidationManager.Validate();
        }

        
        public void ReceiptCheckOnline()
        {
            // Checks every product the controller knows. The try wraps the whole loop, so a
            // receipt the validator rejects ends this pass and the products after it are not
            // checked.
            var products = m_Controller.products.all;
            CrossPlatformValidator validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

            try
            {
                foreach (var product in products)
                {
                    // On Google Play, result has a single product ID.
                    // On Apple stores, receipts contain multiple products.
                    IPurchaseReceipt[] result = validator.Validate(product.receipt);

                    foreach (IPurchaseReceipt productReceipt in result)
                    {
                        // The cast yields null for receipts that are not Google Play receipts, and
                        // CheckGooglePlayProduct returns at once on null.
                        CheckGooglePlayProduct(productReceipt as GooglePlayReceipt);
                    }
                }
            }
            catch (IAPSecurityException)
            {
                Debug.Log("Invalid receipt, not unlocking content");
            }
        }

        // Error messages
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("Billing failed to initialize!");
             
            // Reasons not listed here produce only the general message above.
            switch (error)
            {
                case InitializationFailureReason.AppNotKnown:
                    Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                    break;

                case InitializationFailureReason.PurchasingUnavailable:
                    Debug.Log("Billing disabled!");
                    break;

                case InitializationFailureReason.NoProductsAvailable:
                    Debug.Log("No products available for purchase!");
                    break;
            }
        }

        /// <summary>
        /// Returns Complete whether or not the receipt validates, so the store treats the
        /// transaction as finished. An invalid receipt just leaves productStatus as it was.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            //Receipt Validation
            CrossPlatformValidator validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
            try
            {
                // On Google Play, result has a single product ID.
                // On Apple stores, receipts contain multiple products.
                IPurchaseReceipt[] result = validator.Validate(e.purchasedProduct.receipt);
                foreach (IPurchaseReceipt productReceipt in result)
                {
                    CheckGooglePlayProduct(productReceipt as GooglePlayReceipt);
                }
            }
            catch (IAPSecurityException)
            {
                Debug.Log("Invalid receipt, not unlocking content");
            }

            return PurchaseProcessingResult.Complete;
        }

        private void CheckGooglePlayProduct(GooglePlayReceipt google)
        {
            if(google == null)
            {
                return;
            }
            Debug.Log(google.transactionID);
            Debug.Log(google.purchaseState);

			// Only this product id in the purchased state unlocks. Other ids or states change
			// nothing.
			if (google.productID == PRODUCT_ID && google.purchaseState == GooglePurchaseState.Purchased)
			{
                productStatus = true;
                // Writes the local record that ReceiptCheckOffline reads on the next launch.
                SettingsValidationManager.Encode();

                Prime31.MessageKit.MessageKit.post(BRISATEC_EVENT.IAP_PURCHASED);
			}
        }

        public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
        {
            // A failed purchase clears the flag even if an earlier check had set it, and listeners
            // are told of that change.
            productStatus = false;

            Debug.Log("TODO :: OnPurchaseFailed Message");
        }

        public void Purchase()
        {
            Purchase(PRODUCT_ID);
        }

        public void Purchase(string productID)
        {
            if (!HasInitialized)
            {
                Debug.Log("Unity IAP has not initialized. Check your internet connection.");
                return;
            }

            // Receipts are checked first so an already-owned product is not bought again. If the
            // check unlocks it, no purchase starts.
            ReceiptCheckOnline();
            if (productStatus)
            {
                return;
            }

            m_Controller.InitiatePurchase(productID);
        }
    }
}
