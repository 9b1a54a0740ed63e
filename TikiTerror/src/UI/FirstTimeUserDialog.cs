/*
 * Builds a dialog with two labels and Retry and Continue buttons. Its text tells a user that
 * Retry, after connecting to the internet, reloads previous items, while Continue starts a new
 * user. The constructor creates and styles the widgets, lays them out in landscape, sets the
 * English text, and only then wires the button handlers. Pressing Retry sets Result to Cancel and
 * pressing Continue sets it to Ok, and both then hide the dialog. The caller tells which button
 * was pressed by reading Result. SetWidgetLayout can be called again to switch between the 960×544
 * landscape and 544×960 portrait layouts.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.UI;

namespace TikiTerror.UI
{
    public class FirstTimeUserDialog : Dialog
    {
        /// <summary>
        /// Starts in Horizontal, which SetWidgetLayout handles in its default branch.
        /// </summary>
        private void InitializeWidget ()
        {
            this.InitializeWidget(LayoutOrientation.Horizontal);
        }

        /// <summary>
        /// The widgets must exist before SetWidgetLayout positions them, and before UpdateLanguage
        /// and addBtnListeners touch them. All text is opaque black at size 25. Only Label_1 is
        /// centered. Label_2 breaks lines by character, so the long message wraps inside its box.
        /// </summary>
        private void InitializeWidget (LayoutOrientation orientation)
        {
            Label_1 = new global::Sce.PlayStation.HighLevel.UI.Label();
            this.Label_1.Name = "Label_1";
            this.Label_2 = new global::Sce.PlayStation.HighLevel.UI.Label();
            this.Label_2.Name = "Label_2";
            this.retryBtn = new global::Sce.PlayStation.HighLevel.UI.Button();
            this.retryBtn.Name = "retryBtn";
            this.continueBtn = new global::Sce.PlayStation.HighLevel.UI.Button();
            this.continueBtn.Name = "continueBtn";
            this.AddChildLast(this.Label_1);
            this.AddChildLast(this.Label_2);
            this.AddChildLast(this.retryBtn);
            this.AddChildLast(this.continueBtn);
            // BunjeeJumpEffect plays when the dialog is shown, and TiltDropEffect when it is
            // hidden.
            this.ShowEffect = new global::Sce.PlayStation.HighLevel.UI.BunjeeJumpEffect();
            this.HideEffect = new global::Sce.PlayStation.HighLevel.UI.TiltDropEffect();
            Label_1.TextColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
            Label_1.Font = new global::Sce.PlayStation.HighLevel.UI.UIFont(new global::Sce.PlayStation.Core.Imaging.FontAlias(), 25, new global::Sce.PlayStation.Core.Imaging.FontStyle());
            Label_1.LineBreak = global::Sce.PlayStation.HighLevel.UI.LineBreak.Character;
            Label_1.HorizontalAlignment = global::Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
            Label_2.TextColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
            Label_2.Font = new global::Sce.PlayStation.HighLevel.UI.UIFont(new global::Sce.PlayStation.Core.Imaging.FontAlias(), 25, new global::Sce.PlayStation.Core.Imaging.FontStyle());
            Label_2.LineBreak = global::Sce.PlayStation.HighLevel.UI.LineBreak.Character;
            retryBtn.TextColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
            retryBtn.TextFont = new global::Sce.PlayStation.HighLevel.UI.UIFont(new global::Sce.PlayStation.Core.Imaging.FontAlias(), 25, new global::Sce.PlayStation.Core.Imaging.FontStyle());
            continueBtn.TextColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
            continueBtn.TextFont = new global::Sce.PlayStation.HighLevel.UI.UIFont(new global::Sce.PlayStation.Core.Imaging.FontAlias(), 25, new global::Sce.PlayStation.Core.Imaging.FontStyle());
            SetWidgetLayout(orientation);

            UpdateLanguage ();
        }

        /// <summary>
        /// Vertical gets the portrait 544×960 layout, and every other orientation falls through to
        /// the landscape layout. All positions are absolute with Anchors.None. The chosen
        /// orientation is stored for onShowing and onShown.
        /// </summary>
        public void SetWidgetLayout (LayoutOrientation orientation)
        {
            switch (orientation)
            {
            case LayoutOrientation.Vertical:
                this.SetPosition(0.000000f, 0.000000f);
                this.SetSize(544.000000f, 960.000000f);
                this.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                Label_1.SetPosition(324.000000f, 75.000000f);
                Label_1.SetSize(214.000000f, 36.000000f);
                Label_1.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                Label_1.Visible = true;
                Label_2.SetPosition(289.000000f, 137.000000f);
                Label_2.SetSize(214.000000f, 36.000000f);
                Label_2.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                Label_2.Visible = true;
                retryBtn.SetPosition(56.000000f, 415.000000f);
                retryBtn.SetSize(214.000000f, 56.000000f);
                retryBtn.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                retryBtn.Visible = true;
                continueBtn.SetPosition(494.000000f, 428.000000f);
                continueBtn.SetSize(214.000000f, 56.000000f);
                continueBtn.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                continueBtn.Visible = true;
                break;
            
            default:
                this.SetPosition(0.000000f, 0.000000f);
                // Landscape buttons each span 214 wide, Retry from 138 to 352 and Continue from
                // 504 to 718, with the 836×260 message box above them.
                this.SetSize(960.000000f, 544.000000f);
                this.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                Label_1.SetPosition(329.000000f, 44.000000f);
                Label_1.SetSize(309.000000f, 36.000000f);
                Label_1.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                Label_1.Visible = true;
                Label_2.SetPosition(66.000000f, 111.000000f);
                Label_2.SetSize(836.000000f, 260.000000f);
                Label_2.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                Label_2.Visible = true;
                retryBtn.SetPosition(138.000000f, 438.000000f);
                retryBtn.SetSize(214.000000f, 56.000000f);
                retryBtn.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                retryBtn.Visible = true;
                continueBtn.SetPosition(504.000000f, 436.000000f);
                continueBtn.SetSize(214.000000f, 56.000000f);
                continueBtn.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                continueBtn.Visible = true;
                break;
            
            }
            _currentLayoutOrientation = orientation;
        }

        /// <summary>
        /// Assigns fixed English strings. It runs at the end of InitializeWidget, so the texts are
        /// set before the first show, and calling it again restores them.
        /// </summary>
        public void UpdateLanguage()
        {
            Label_1.Text = "Welcome New User!";
            // The embedded \n breaks separate the two numbered choices, and character line
            // breaking wraps each one inside the label width.
            Label_2.Text = "If you're a returning user you have two choices.\n1. Connect your devices to the internet and tap retry to load your previous items\n\n2. Click continue to start a new user. WARNING: All previous items and jewels will be lost!";
            retryBtn.Text = "Retry";
            continueBtn.Text = "Continue";
        }
        private void onShowing(object sender, EventArgs e)
        {
            switch (_currentLayoutOrientation)
            {
                case LayoutOrientation.Vertical:
                    break;
                default:
                    break;
            }
        }

        private void onShown(object sender, EventArgs e)
        {
            switch (_currentLayoutOrientation)
            {
                case LayoutOrientation.Vertical:

                    break;
                default:

                    break;
            }
        }
            
        private global::Sce.PlayStation.HighLevel.UI.Label Label_1;
        private global::Sce.PlayStation.HighLevel.UI.Label Label_2;
        private global::Sce.PlayStation.HighLevel.UI.Button retryBtn;
        private global::Sce.PlayStation.HighLevel.UI.Button continueBtn;

        /// <summary>
        /// Listeners are attached after InitializeWidget, because the buttons are null until then.
        /// </summary>
        public FirstTimeUserDialog ()
        {
            InitializeWidget();
            addBtnListeners ();
        }

        void addBtnListeners ()
        {
            retryBtn.ButtonAction += HandleRetryBtnButtonAction;
            continueBtn.ButtonAction += HandleContinueBtnButtonAction;
        }

        /// <summary>
        /// Detaches the same two handlers that addBtnListeners attaches.
        /// </summary>
        void removeBtnListeners ()
        {
            retryBtn.ButtonAction -= HandleRetryBtnButtonAction;
            continueBtn.ButtonAction -= HandleContinueBtnButtonAction;
        }

        /// <summary>
        /// Retry maps to DialogResult.Cancel and Continue to DialogResult.Ok, so callers must read
        /// Cancel as retry.
        /// </summary>
        void HandleRetryBtnButtonAction (object sender, TouchEventArgs e)
        {
            Result = DialogResult.Cancel;
            Hide ();
        }

        void HandleContinueBtnButtonAction (object sender, TouchEventArgs e)
        {
            Result = DialogResult.Ok;
            Hide ();
        }

        /// <summary>
        /// The last orientation passed to SetWidgetLayout, read by onShowing and onShown.
        /// </summary>
        private LayoutOrientation _currentLayoutOrientation;
    }
}
