/*
 * Runs the jewel store screen by chaining requests on a queued in-app purchase dialog. Product
 * info comes first, then ticket info, and only then is the UI list filled. A confirmed selection
 * becomes a purchase, then a consume, then a jewel credit and a user save; each step starts only
 * from the previous step's response callback. The dialog is advanced from the UI's Updated event,
 * and one shared loader dialog covers each pending step. Products and their pack configs sit in
 * two lists that share one index.
 */
using System;
using System.Collections.Generic;
using elsavex.View;
using TikiTerror.UI;
using TikiTerror.Config;
using TikiTerror.Reward;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.Core.Environment;
using elsavex.Core.Services;
using TikiTerror.Store;
using Sce.PlayStation.Core.Services;
using TikiTerror.Tracking;
using TikiTerror.UI.Control;

namespace TikiTerror.View
{
    public class BuyJewelsView : BaseView
    {
        /// <summary>
        /// Number of product-info requests made automatically before the store error dialog is
        /// shown.
        /// </summary>
        const uint MAX_PRODUCT_INIT_ATTEMPTS = 3;
        BaseView returnView;
        TikiTerror.User.UserVO userData;
        InAppPurchaseDialogQueued dialog;
        /// <summary>
        /// Requests made since the last success or manual retry; initProducts increments it before
        /// each request.
        /// </summary>
        uint productInitAttempts;
        /// <summary>
        /// Built in the same order as dialog.Instance.ProductList, so one index selects both a
        /// product and its pack config.
        /// </summary>
        List<JewelPackConfigVO> jewelPackVals;
        GenericLoaderDialog loaderUI;
        AsyncSaveUserController saveController;

        public new BuyJewelsUIScene UI
        {
            get { return (BuyJewelsUIScene)base.UI; }
        }

        public BuyJewelsView(BaseView returnView)
            : base(new TikiTerror.SpriteScene.GameOverSpriteScene(), new BuyJewelsUIScene())
        {
            // This constructor builds its own sprite scene and clears preserveSpriteScene; the
            // other constructor takes the caller's scene and sets it.
            preserveSpriteScene = false;
            this.returnView = returnView;
            init();
        }

        public BuyJewelsView(BaseView returnView, Sce.PlayStation.HighLevel.GameEngine2D.Scene scene)
            : base(scene, new BuyJewelsUIScene())
        {
            preserveSpriteScene = true;

            this.returnView = returnView;
            init();
        }

        private void init()
        {
            productInitAttempts = 0;
            userData = TikiTerror.Config.AppManager.User;
            dialog = new InAppPurchaseDialogQueued();
            // The product request starts here, and its response reaches onProductInfoResponse
            // through NotifyWhenResponse.
            initProducts();

            UI.OnBack += HandleUIOnBack;
            UI.Updated += HandleUIUpdated;
            UI.OnJewelPackSelected += HandleUIOnJewelPackSelected;
            UI.OnClaimPreviousPurchases += HandleUIOnClaimPreviousPurchases;
            UI.dialogAnim.OnPlayOutComplete += HandleUIdialogAnimOnPlayOutComplete;
            // Starts the display at the stored jewel count.
            UI.JewelDisplay.SetValue(userData.Inventory.Jewels, true);

            // Logs the store-open event only once the view has finished playing in.
            OnPlayInComplete +=
            (object sender, EventArgs e) =>
            {
                TrackingManager.TrackEvent(TrackingEventVO.CreateJewelStoreOpenEvent());
            };
            OnPlayOutComplete += HandleOnPlayOutComplete;

            saveController = new AsyncSaveUserController(false);
        }

        protected override void doPlayIn()
        {
            UI.dialogAnim.PlayIn();
            base.doPlayIn();
        }

        private void HandleUIdialogAnimOnPlayOutComplete(object sender, EventArgs e)
        {
            // Unsubscribes first so this runs only once, then switches to the return view and
            // plays this view out.
            UI.dialogAnim.OnPlayOutComplete -= HandleUIdialogAnimOnPlayOutComplete;

            goBack();
            PlayOut();
        }

        private void HandleUIOnBack(object sender, EventArgs e)
        {
            // Back only starts the dialog animation's play-out; the navigation itself waits for
            // HandleUIdialogAnimOnPlayOutComplete.
            UI.dialogAnim.PlayOut();
        }

        private void initProducts()
        {
            setLoaderVisibility(true);
            // Example: the first call makes the count 1; failures retry at counts 1 and 2, and
            // after the third failure the check 3 < 3 fails, so the error dialog appears.
            productInitAttempts++;

            dialog.GetProductInfo(null);
            dialog.NotifyWhenResponse(onProductInfoResponse);
        }

        private void HandleUIUpdated(object sender, UpdateEventArgs e)
        {
            // Advances the queued dialog each UI update so that pending requests progress and
            // their response callbacks run.
            dialog.Update();
        }

        private void onProductInfoResponse()
        {
            // On success the count is reset, a pack config is looked up for each product label,
            // and ticket info is fetched with the loader still showing.
            if (dialog.Instance.Result == CommonDialogResult.Ok)
            {
                productInitAttempts = 0;
                jewelPackVals = new List<JewelPackConfigVO>();

                foreach (InAppPurchaseProduct product in dialog.Instance.ProductList)
                {
                    jewelPackVals.Add(JewelConfigLookup.GetJewelPackConfig(product.Label));
                }

                UI.InitJewelPackList(dialog.Instance.ProductList, jewelPackVals);
                getTicketInfo();
                return;
            }
            else if (dialog.Instance.Result == CommonDialogResult.UserCanceled)
            {
                // A cancelled request leaves the store without retrying.
                goBack();
                return;
            }

            if (productInitAttempts < MAX_PRODUCT_INIT_ATTEMPTS)
            {
                initProducts();
                return;
            }

            // Retrying from the error dialog resets the count, which allows another three
            // automatic attempts; choosing Ok leaves the store instead.
            showStoreErrorDialog(() =>
            {
                productInitAttempts = 0;
                initProducts();
            });
        }

        private void getTicketInfo()
        {
            setLoaderVisibility(true);

            dialog.GetTicketInfo();
            dialog.NotifyWhenResponse(onTicketInfoResponse);
        }

        private void onTicketInfoResponse()
        {
            // The loader is hidden only on success; on failure, the error dialog's retry calls
            // getTicketInfo again.
            if (dialog.Instance.Result != CommonDialogResult.Ok)
            {
                showStoreErrorDialog(getTicketInfo);
                return;
            }

            setLoaderVisibility(false);
        }

        private void HandleUIOnJewelPackSelected(object sender, JewelPackSelectedEventArgs e)
        {
            // The selected index addresses both parallel lists.
            showJewelPurchaseConfirmDialog(dialog.Instance.ProductList[e.SelectedIndex], jewelPackVals[e.SelectedIndex]);
        }

        private void purchaseJewelPack(InAppPurchaseProduct product, JewelPackConfigVO jewelPack)
        {
            setLoaderVisibility(true);
            
            dialog.Purchase(product.Label);
            // The lambda captures the product and pack so that the response handler knows what was
            // bought.
            dialog.NotifyWhenResponse(()=>
            {
                onPurchaseResponse(product, jewelPack);
            });
        }

        private void onPurchaseResponse(InAppPurchaseProduct product, JewelPackConfigVO jewelPack)
        {
            // On failure, ticket info is refreshed after the error dialog closes, and the loader
            // stays until that refresh succeeds.
            if (dialog.Instance.Result != CommonDialogResult.Ok)
            {
                showPurchaseErrorDialog(getTicketInfo);
                return;
            }

            TrackingManager.TrackEvent(TrackingEventVO.CreateJewelStorePurchaseEvent(product.Label, product.Name));

            // The purchase is tracked first; the consume that follows is what leads to jewels
            // being credited.
            dialog.Consume(product.Label);
            dialog.NotifyWhenResponse(() => 
            {
                onProductConsumeResponse(product, jewelPack);
            });
                
            
        }
        
        private void onProductConsumeResponse(InAppPurchaseProduct product, JewelPackConfigVO jewelPack)
        {
            if (dialog.Instance.Result != CommonDialogResult.Ok)
            {
                showConsumeErrorDialog(getTicketInfo);
                return;
            }

            // Jewels are credited before the save starts, and the loader stays up until
            // onSaveUserComplete runs.
            showJewelPurchaseCompleteDialog(product, jewelPack, AssetMappingLookup.GetJewelPackDescriptorById(jewelPack.ID));
            applyJewelPack(product);
            saveController.Save(onSaveUserComplete);
        }

        private void onSaveUserComplete()
        {
            Console.WriteLine("Purchase Complete");
            setLoaderVisibility(false);
            UI.JewelDisplay.SetValue(userData.Inventory.Jewels, false);
        }
        
        private void HandleUIOnClaimPreviousPurchases(object sender, EventArgs e)
        {
            bool foundPurchasedItems = false;
            setLoaderVisibility(true);
            
            foreach(InAppPurchaseProduct product in dialog.Instance.ProductList)
            {
                // Only products with a valid ticket and at least one consumable ticket count as
                // purchases to restore.
                if(product.IsTicketValid && product.ConsumableTicketCount >= 1)
                {
                    foundPurchasedItems = true;
                    
                    // Queues one consume per ticket, each with its own callback; a count of 3
                    // credits the pack three times if every consume succeeds.
                    for(int i = 0; i < product.ConsumableTicketCount; i++)
                    {
                        dialog.Consume(product.Label);
                        dialog.NotifyWhenResponse(() => 
                        {
                            onPurchaseReclaimProductConsumeComplete(product);
                        });
                    }
                }
            }
            
            if(foundPurchasedItems)
            {
                // This completion callback is registered after every consume request has been
                // queued.
                dialog.NotifyWhenResponse(onPurchaseReclaimComplete);
            }
            else
            {
                // With nothing to restore, the loader is hidden and a notice is shown instead.
                setLoaderVisibility(false);
                showNoPurchasesToRestoreDialog();
            }
        }
        
        private void onPurchaseReclaimProductConsumeComplete(InAppPurchaseProduct product)
        {
            if(dialog.Instance.Result != CommonDialogResult.Ok)
            {
                // A failed consume is only logged, and no jewels are credited for that ticket.
                Console.WriteLine("Product Reclaim Failed");
                return;
            }

            applyJewelPack(product);
        }
        
        private void onPurchaseReclaimComplete()
        {
            if(dialog.Instance.Result != CommonDialogResult.Ok)
            {
                showConsumeErrorDialog(getTicketInfo);
                return;
            }
            showPurchasesRestoredDialog();
            saveController.Save(onSaveUserComplete);
        }

        private void applyJewelPack(InAppPurchaseProduct product)
        {
            // Finds the config by the product's position in ProductList, which depends on
            // jewelPackVals having been built in that same order.
            JewelPackConfigVO jewelPack = jewelPackVals[dialog.Instance.ProductList.IndexOf(product.Label)];

            // Only the in-memory inventory and the display change here; callers start the save.
            userData.Inventory.Jewels += jewelPack.ActualJewelValue;
            UI.JewelDisplay.SetValue(userData.Inventory.Jewels, false);
        }

        private void showJewelPurchaseConfirmDialog(InAppPurchaseProduct product, JewelPackConfigVO jewelPack)
        {
            JewelConfirmDialog uiDialog = new JewelConfirmDialog(product, jewelPack);
            // The purchase goes ahead only when the dialog is confirmed, and the dialog is
            // disposed either way.
            uiDialog.Hidden += (object sender, DialogEventArgs e) =>
            {
                if (uiDialog.Result == DialogResult.Ok)
                {
                    purchaseJewelPack(product, jewelPack);
                }
                uiDialog.Dispose();
            };
            uiDialog.Show();
        }

        private void showJewelPurchaseCompleteDialog(InAppPurchaseProduct product, JewelPackConfigVO jewelPack, JewelPackDescriptorVO packDescriptor)
        {
            JewelPurchaseCompleteDialog uiDialog = new JewelPurchaseCompleteDialog(product, jewelPack, packDescriptor);
            uiDialog.Hidden += (object sender, DialogEventArgs e) =>
            {
                uiDialog.Dispose();
            };
            uiDialog.Show();
        }

        private void setLoaderVisibility(bool visible)
        {
            // Hiding stops the show effect before hiding, and the Hidden handler disposes and
            // clears loaderUI so a later show creates a new loader.
            if (!visible)
            {
                if (loaderUI != null)
                {
                    loaderUI.ShowEffect.Stop();
                    loaderUI.Hide();
                }
            }
            else if (loaderUI == null)
            {
                // At most one loader exists at a time; a show request made while one is up does
                // nothing.
                loaderUI = new GenericLoaderDialog();
                loaderUI.Hidden += (object sender, DialogEventArgs e) =>
                {
                    Common.DisposeAndNullify<GenericLoaderDialog>(ref loaderUI);
                };
                loaderUI.Show();
            }

        }

        private void showStoreErrorDialog(Action retryAction)
        {
            Console.WriteLine("StoreError");
            NoInternetDialog uiDialog = new NoInternetDialog();
            uiDialog.SetErrorPopup(NoInternetDialog.ErrorID.NoInternetConnectionError);
            uiDialog.Hidden += (object sender, DialogEventArgs e) =>
            {
                uiDialog.Dispose();
                // Ok leaves the store; any other result runs the retry action.
                if (e.Result == DialogResult.Ok)
                {
                    goBack();
                }
                else
                {
                    retryAction();
                }

            };
            uiDialog.Show();
        }

        private void showConsumeErrorDialog(Action onComplete)
        {
            NoInternetDialog uiDialog = new NoInternetDialog();
            uiDialog.SetErrorPopup(NoInternetDialog.ErrorID.PurchaseFailedValidationError);
            uiDialog.Hidden += (object sender, DialogEventArgs e) =>
            {
                // A null callback just closes the dialog.
                if(onComplete != null)
                {
                    onComplete();
                }
                uiDialog.Dispose();
                
            };
            uiDialog.Show();
        }

        private void showPurchaseErrorDialog(Action onComplete)
        {
            NoInternetDialog uiDialog = new NoInternetDialog();
            uiDialog.SetErrorPopup(NoInternetDialog.ErrorID.PurchaseFailedConnectionError);
            uiDialog.Hidden += (object sender, DialogEventArgs e) =>
            {
                if(onComplete != null)
                {
                    onComplete();
                }
                uiDialog.Dispose();
            };
            uiDialog.Show();
        }

        private void showNoPurchasesToRestoreDialog()
        {
            NoInternetDialog uiDialog = new NoInternetDialog();
            uiDialog.SetErrorPopup(NoInternetDialog.ErrorID.NoPurchasesToRestore);
            uiDialog.Hidden += (object sender, DialogEventArgs e) =>
            {
                uiDialog.Dispose();
            };
            uiDialog.Show();
        }
        
        private void showPurchasesRestoredDialog()
        {
            NoInternetDialog uiDialog = new NoInternetDialog();
            uiDialog.SetErrorPopup(NoInternetDialog.ErrorID.PurchasesRestored);
            uiDialog.Hidden += (object sender, DialogEventArgs e) =>
            {
                uiDialog.Dispose();
            };
            uiDialog.Show();
        }

        private void goBack()
        {
            ViewManager.SetView(returnView);
        }
        
        private void HandleOnPlayOutComplete(object sender, EventArgs e)
        {
            // Makes sure no loader remains once the view has played out.
            setLoaderVisibility(false);
        }

        protected override void disposeManaged()
        {
            // Detaches the UI handlers and drops the return view before the base cleanup.
            UI.OnBack -= HandleUIOnBack;
            UI.Updated -= HandleUIUpdated;
            UI.OnJewelPackSelected -= HandleUIOnJewelPackSelected;
            returnView = null;
            base.disposeManaged();
        }

        protected override void disposeUnManaged()
        {
            // Disposes the owned save controller, loader and purchase dialog; each field is passed
            // by ref so it can be cleared.
            Common.DisposeAndNullify<AsyncSaveUserController>(ref saveController);
            Common.DisposeAndNullify<GenericLoaderDialog>(ref loaderUI);
            Common.DisposeAndNullify<InAppPurchaseDialogQueued>(ref dialog);
            
            base.disposeUnManaged();
        }
    }
}
