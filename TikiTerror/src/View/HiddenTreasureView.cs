/*
 * A screen drawn over ViewManager.BlankScene that returns to the view it was opened from. Back
 * switches to prevView at once, with no dialog animation to wait for.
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
    public class HiddenTreasureView : BaseView
    {
        private BaseView prevView;

        public new HiddenTreasureUIScene UI
        {
            get { return (HiddenTreasureUIScene)base.UI; }
        }

        public HiddenTreasureView(BaseView prevView) 
            : base(ViewManager.BlankScene, new HiddenTreasureUIScene())
        {
            this.prevView = prevView;
            this.UI.OnBack += HandleUIOnBack;
        }

        private void HandleUIOnBack(object sender, EventArgs e)
        {
            // The stored previous view is passed to SetView as it is; no new view is built.
            ViewManager.SetView(prevView);
        }

        protected override void disposeManaged()
        {
            // Clears the prevView reference before base disposal.
            prevView = null;
            base.disposeManaged();
        }
    }
}
