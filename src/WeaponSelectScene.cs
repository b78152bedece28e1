/*
 * Runs a pre-game screen where the player picks up to three bonuses from six buttons, each with a
 * fixed coin cost. The constructor builds every widget, registers the tap handlers, and then
 * refills the three slots from the saved settings without charging for them. A tap on a bonus
 * button goes through CycleWeapon into AddBonusToList. That call fills the first free slot, or,
 * when the bonus is already chosen, hands off to UndoBonus, which clears the slot and refunds the
 * cost. The coin balance lives in a local field while the player edits the choice, and reaches
 * Globals.gameSettings only when Play is tapped, which also reorders the slots and saves.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Audio;

namespace Underline
{
    public class WeaponSelectScene : Scene
    {
        /// <summary>
        /// Set by SetWidgetLayout and read by onShowing and onShown, which take no action in either
        /// branch.
        /// </summary>
        private LayoutOrientation _currentLayoutOrientation;

        //Start Layout
        private ImageBox Bgd;

        /// <summary>
        /// Commits the choice and leaves the scene; its handler is attached last in the
        /// constructor, after the saved choice has been restored.
        /// </summary>
        private Button PlayBtn;

        /// <summary>
        /// Three slots, index 0 to 2, matching bonus1Image/bonus1Header through
        /// bonus3Image/bonus3Header; kNone marks an empty slot. A bonus type sits in at most one
        /// slot, because AddBonusToList removes a repeat instead of adding it a second time.
        /// </summary>
        private BonusType[] bonusTypesChosen;

        /// <summary>
        /// Slot buttons show the large image of the chosen bonus. When a slot is filled, its Name
        /// is set to the bonus type name so that UndoBonus can parse it back when the slot is
        /// tapped.
        /// </summary>
        private Button bonus1Image;
        private Button bonus2Image;
        private Button bonus3Image;

        /// <summary>
        /// Slot headers show the "choose" image while empty and the bonus title image once filled;
        /// the current image is disposed before each replacement, so it must never be null.
        /// </summary>
        private ImageBox bonus1Header;
        private ImageBox bonus2Header;
        private ImageBox bonus3Header;

        /// <summary>
        /// The six bonus buttons; each Name holds a BonusType name, which CycleWeapon parses to
        /// tell which bonus was tapped.
        /// </summary>
        private Button vowelBlastBtn;
        private Button shuffleBtn;
        private Button headStartBtn;
        private Button freezeBtn;
        private Button anythingGoesBtn;
        private Button lineClearBtn;

        /// <summary>
        /// Cost labels under each bonus button. Their text repeats the costs that AddBonusToList,
        /// CycleWeapon and UndoBonus hard-code, so a price change has to be made in all four
        /// places.
        /// </summary>
        private Label vowelBlastCost;
        private Label shuffleCost;
        private Label headStartCost;
        private Label freezeCost;
        private Label anythingGoesCost;
        private Label lineClearCost;

        /// <summary>
        /// Starts as a general hint and is overwritten with the description of the most recently
        /// added bonus.
        /// </summary>
        private Label infoText;

        /// <summary>
        /// Shows the working balance; CycleWeapon, UndoBonus and UpdateCoinsTotal rewrite it after
        /// each change.
        /// </summary>
        private Label coinsTotal;
        private Button buyCoinsBtn;

        /// <summary>
        /// Working balance for this scene. It starts at the stored total, drops when a bonus is
        /// bought, rises when one is removed, and is written back to
        /// Globals.gameSettings.CoinsTotal only in HandlePlayBtnButtonAction.
        /// </summary>
        private int currentCoinsBalance;

        /// <summary>
        /// Each bonus has three looks, all built in InitButtonLayouts: a normal look, a "Chosen"
        /// look used on its selection button while it occupies a slot, and a "Large" look used on
        /// the slot button.
        /// </summary>
        public CustomButtonImageSettings vowelBlastSettings;
        public CustomButtonImageSettings vowelBlastChosenSettings;
        public CustomButtonImageSettings freezeSettings;
        public CustomButtonImageSettings freezeChosenSettings;
        public CustomButtonImageSettings shuffleSettings;
        public CustomButtonImageSettings shuffleChosenSettings;
        public CustomButtonImageSettings headStartSettings;
        public CustomButtonImageSettings headStartChosenSettings;
        public CustomButtonImageSettings anythingGoesSettings;
        public CustomButtonImageSettings anythingGoesChosenSettings;
        public CustomButtonImageSettings lineClearSettings;
        public CustomButtonImageSettings lineClearChosenSettings;

        public CustomButtonImageSettings vowelBlastLarge;
        public CustomButtonImageSettings freezeLarge;
        public CustomButtonImageSettings shuffleLarge;
        public CustomButtonImageSettings headStartLarge;
        public CustomButtonImageSettings anythingGoesLarge;
        public CustomButtonImageSettings lineClearLarge;

        /// <summary>
        /// One player for the click sound, shared by every handler that gives tap feedback; its
        /// volume is read once from the settings at construction.
        /// </summary>
        SoundPlayer sound;

        private void InitializeWidget()
        {
            // The parameterless overload passes Horizontal, which selects the 960 by 544 landscape
            // design size.
            InitializeWidget(LayoutOrientation.Horizontal);
        }

        /// <summary>
        /// Sets the design size, then runs UpdateLanguage, which has an empty body.
        /// </summary>
        private void InitializeWidget(LayoutOrientation orientation)
        {
            this.SetWidgetLayout(orientation);
            this.UpdateLanguage();
        }

        // This function is for changing the layout between Portrait and Landscape
        //
        public void SetWidgetLayout(LayoutOrientation orientation)
        {
            // Vertical swaps the two design dimensions. Every other value, Horizontal included,
            // gets the 960 by 544 landscape size that the fixed coordinates in InitLayout are
            // written against.
            switch (orientation)
            {
                case LayoutOrientation.Vertical:
                    {
                        this.DesignWidth = 544.0f;
                        this.DesignHeight = 960.0f;
                    }
                    break;
                default:
                    {
                        this.DesignWidth = 960.0f;
                        this.DesignHeight = 544.0f;
                    }
                    break;
            }
            _currentLayoutOrientation = orientation;
        }

        public void UpdateLanguage()
        {
        }

        private void onShowing(object sender, EventArgs e)
        {
            switch (this._currentLayoutOrientation)
            {
                case LayoutOrientation.Vertical:
                    {
                        // no need to do anything
                    }
                    break;
                default:
                    {
                        // no need to do anything
                    }
                    break;
            }
        }

        private void onShown(object sender, EventArgs e)
        {
            switch (this._currentLayoutOrientation)
            {
                case LayoutOrientation.Vertical:
                    {
                        // no need to do anything
                    }
                    break;
                default:
                    {
                        // no need to do anything
                    }
                    break;
            }
        }

        /// <summary>
        /// start actual logic
        /// </summary>
        /// 
        public WeaponSelectScene()
        {
            // Design size is set before any widget is created or positioned.
            InitializeWidget();

            // The sound asset is loaded once here; only its player is kept in a field.
            Sound clickSound = new Sound("/Application/assets/Sounds/button-click.wav");
            sound = clickSound.CreatePlayer();
            sound.Volume = Globals.gameSettings.SfxVolume;

            // An int copy of the stored balance; every edit in this scene changes this copy, not
            // the settings.
            currentCoinsBalance = Globals.gameSettings.CoinsTotal;

            // All three slots start empty; the restore loop below may fill them.
            bonusTypesChosen = new BonusType[] { BonusType.kNone, BonusType.kNone, BonusType.kNone };

            // Widgets are only constructed here. InitLayout then configures them and adds them to
            // the root widget, so calling InitLayout before these lines would touch null fields.
            this.Bgd = new global::Sce.PlayStation.HighLevel.UI.ImageBox();
            this.Bgd.Name = "Bgd";
            this.PlayBtn = new global::Sce.PlayStation.HighLevel.UI.Button();
            this.PlayBtn.Name = "PlayBtn";

            this.bonus1Image = new global::Sce.PlayStation.HighLevel.UI.Button();
            this.bonus2Image = new global::Sce.PlayStation.HighLevel.UI.Button();
            this.bonus3Image = new global::Sce.PlayStation.HighLevel.UI.Button();

            this.bonus1Header = new global::Sce.PlayStation.HighLevel.UI.ImageBox();
            this.bonus2Header = new global::Sce.PlayStation.HighLevel.UI.ImageBox();
            this.bonus3Header = new global::Sce.PlayStation.HighLevel.UI.ImageBox();

            this.vowelBlastBtn = new global::Sce.PlayStation.HighLevel.UI.Button();
            this.shuffleBtn = new global::Sce.PlayStation.HighLevel.UI.Button();
            this.headStartBtn = new global::Sce.PlayStation.HighLevel.UI.Button();
            this.freezeBtn = new global::Sce.PlayStation.HighLevel.UI.Button();
            this.anythingGoesBtn = new global::Sce.PlayStation.HighLevel.UI.Button();
            this.lineClearBtn = new global::Sce.PlayStation.HighLevel.UI.Button();

            this.vowelBlastCost = new global::Sce.PlayStation.HighLevel.UI.Label();
            this.shuffleCost = new global::Sce.PlayStation.HighLevel.UI.Label();
            this.headStartCost = new global::Sce.PlayStation.HighLevel.UI.Label();
            this.freezeCost = new global::Sce.PlayStation.HighLevel.UI.Label();
            this.anythingGoesCost = new global::Sce.PlayStation.HighLevel.UI.Label();
            this.lineClearCost = new global::Sce.PlayStation.HighLevel.UI.Label();

            this.infoText = new global::Sce.PlayStation.HighLevel.UI.Label();

            this.coinsTotal = new global::Sce.PlayStation.HighLevel.UI.Label();

            // InitButtonLayouts must run before InitLayout, because InitLayout assigns the normal
            // and Large settings objects to buttons; in the other order those buttons would get
            // null custom images.
            InitButtonLayouts();
            InitLayout();

            // All six bonus buttons share one handler, which tells them apart by Name.
            vowelBlastBtn.ButtonAction += CycleWeapon;
            shuffleBtn.ButtonAction += CycleWeapon;
            headStartBtn.ButtonAction += CycleWeapon;
            freezeBtn.ButtonAction += CycleWeapon;
            anythingGoesBtn.ButtonAction += CycleWeapon;
            lineClearBtn.ButtonAction += CycleWeapon;

            // The slot buttons share UndoBonus, which reads the bonus type from the slot button's
            // Name.
            bonus1Image.ButtonAction += UndoBonus;
            bonus2Image.ButtonAction += UndoBonus;
            bonus3Image.ButtonAction += UndoBonus;

            // Restores the saved choice and requires BonusTypes to have at least three entries.
            // Passing paid as true skips the coin check, and nothing is deducted here because only
            // CycleWeapon deducts. Saved entries go into the first free slot in order, so saved
            // [kNone, kFreeze, kShuffle] shows as [kFreeze, kShuffle, kNone]. This runs after
            // InitLayout because AddBonusToList disposes the header images set there.
            for (int i = 0; i < 3; i++)
            {
                if (Globals.gameSettings.BonusTypes[i] != BonusType.kNone)
                {
                    if (AddBonusToList(Globals.gameSettings.BonusTypes[i], true))
                    {
                        // The bonus button switches to its chosen look only when the slot was
                        // filled. A repeated saved entry makes AddBonusToList remove the earlier
                        // copy and return false.
                        switch (Globals.gameSettings.BonusTypes[i])
                        {
                            case BonusType.kVowelBlast:
                                vowelBlastBtn.CustomImage = vowelBlastChosenSettings;
                                break;
                            case BonusType.kShuffle:
                                shuffleBtn.CustomImage = shuffleChosenSettings;
                                break;
                            case BonusType.kHeadStart:
                                headStartBtn.CustomImage = headStartChosenSettings;
                                break;
                            case BonusType.kFreeze:
                                freezeBtn.CustomImage = freezeChosenSettings;
                                break;
                            case BonusType.kAnythingGoes:
                                anythingGoesBtn.CustomImage = anythingGoesChosenSettings;
                                break;
                            case BonusType.kLineClear:
                                lineClearBtn.CustomImage = lineClearChosenSettings;
                                break;
                        }
                    }
                }
                else
                {
                    bonusTypesChosen[i] = BonusType.kNone;
                }
            }

            PlayBtn.ButtonAction += this.HandlePlayBtnButtonAction;
        }

        public void InitButtonLayouts()
        {
            // Each chosen variant differs from its normal one only in the normal image; the
            // pressed image is shared. Zero nine-patch margins scale each image as a single piece.
            // Every asset is loaded once here, and the same settings objects are reassigned on
            // each tap rather than rebuilt.
            vowelBlastSettings = new CustomButtonImageSettings
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-vowelblast.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-vowelblast-on.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };

            vowelBlastChosenSettings = new CustomButtonImageSettings
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-vowelblast-orange.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-vowelblast-on.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };

            shuffleSettings = new CustomButtonImageSettings
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-shuffle.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-shuffle-on.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };

            shuffleChosenSettings = new CustomButtonImageSettings
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-shuffle-orange.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-shuffle-on.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };

            headStartSettings = new CustomButtonImageSettings
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-headstart.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-headstart-on.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };

            headStartChosenSettings = new CustomButtonImageSettings
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-headstart-orange.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-headstart-on.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };

            freezeSettings = new CustomButtonImageSettings
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-freeze.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-freeze-on.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };

            freezeChosenSettings = new CustomButtonImageSettings
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-freeze-orange.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-freeze-on.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };

            anythingGoesSettings = new CustomButtonImageSettings
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-anythinggoes.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-anythinggoes-on.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };

            anythingGoesChosenSettings = new CustomButtonImageSettings
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-anythinggoes-orange.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-anythinggoes-on.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };

            lineClearSettings = new CustomButtonImageSettings
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-lineclear.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-lineclear-on.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };

            lineClearChosenSettings = new CustomButtonImageSettings
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-lineclear-orange.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-lineclear-on.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };

            // The Large variants use one image for both normal and pressed, so a slot button shows
            // no change while pressed.
            vowelBlastLarge = new CustomButtonImageSettings
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-vowelblast-large.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-vowelblast-large.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };

            shuffleLarge = new CustomButtonImageSettings
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-shuffle-large.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-shuffle-large.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };

            headStartLarge = new CustomButtonImageSettings
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-headstart-large.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-headstart-large.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };

            freezeLarge = new CustomButtonImageSettings
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-freeze-large.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-freeze-large.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };

            anythingGoesLarge = new CustomButtonImageSettings
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-anythinggoes-large.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-anythinggoes-large.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };

            lineClearLarge = new CustomButtonImageSettings
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-lineclear-large.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-lineclear-large.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };
        }

        public void InitLayout()
        {
            // Same font file at two sizes: 30 for the costs and coin count, 32 for the info line.
            UIFont otherFont = new UIFont("/Application/assets/OpenSans-Regular.ttf", 30, FontStyle.Regular);
            UIFont infoFont = new UIFont("/Application/assets/OpenSans-Regular.ttf", 32, FontStyle.Regular);
            // 
            // Bgd 
            // 
            this.Bgd.Image = new ImageAsset("/Application/assets/UI/WeaponSelection/bg-weapons.png");
            // Covers the full 960 by 544 landscape design area.
            this.Bgd.SetPosition(0.0f, 0.0f);
            this.Bgd.SetSize(960.0f, 544.0f);
            this.Bgd.Anchors = Anchors.None;
            this.Bgd.Visible = true;

            // Slot buttons start hidden and disabled. AddBonusToList shows and enables one when it
            // fills it, and UndoBonus hides it again. The vowel-blast image assigned here is only
            // a starting value, replaced on fill.
            bonus1Image.IconImage = null;
            bonus1Image.Style = ButtonStyle.Custom;
            bonus1Image.CustomImage = vowelBlastLarge;
            bonus1Image.PivotType = PivotType.MiddleCenter;
            // Slot x positions 202, 377 and 555 are shared with the headers below, which sit at y
            // 480 under these buttons at y 393; moving a slot means moving its header too.
            bonus1Image.SetPosition(202.0f, 393.0f);
            bonus1Image.SetSize(91.0f, 91.0f);
            bonus1Image.Anchors = Anchors.None;
            bonus1Image.Visible = false;
            bonus1Image.Enabled = false;

            bonus2Image.IconImage = null;
            bonus2Image.Style = ButtonStyle.Custom;
            bonus2Image.CustomImage = vowelBlastLarge;
            bonus2Image.PivotType = PivotType.MiddleCenter;
            bonus2Image.SetPosition(377.0f, 393.0f);
            bonus2Image.SetSize(91.0f, 91.0f);
            bonus2Image.Anchors = Anchors.None;
            bonus2Image.Visible = false;
            bonus2Image.Enabled = false;

            bonus3Image.IconImage = null;
            bonus3Image.Style = ButtonStyle.Custom;
            bonus3Image.CustomImage = vowelBlastLarge;
            bonus3Image.PivotType = PivotType.MiddleCenter;
            bonus3Image.Anchors = Anchors.None;
            bonus3Image.SetPosition(555.0f, 393.0f);
            bonus3Image.SetSize(91.0f, 91.0f);
            bonus3Image.Visible = false;
            bonus3Image.Enabled = false;

            // Each header starts with the "choose" image, the same one UndoBonus restores on
            // removal.
            bonus1Header.Image = new ImageAsset("/Application/assets/UI/WeaponSelection/text-weapons-choose.png");
            bonus1Header.PivotType = PivotType.MiddleCenter;
            bonus1Header.SetPosition(202.0f, 480.0f);
            bonus1Header.SetSize(179.0f, 28.0f);
            bonus1Header.Anchors = Anchors.None;
            bonus1Header.Visible = true;

            bonus2Header.Image = new ImageAsset("/Application/assets/UI/WeaponSelection/text-weapons-choose.png");
            bonus2Header.PivotType = PivotType.MiddleCenter;
            bonus2Header.SetPosition(377.0f, 480.0f);
            bonus2Header.SetSize(179.0f, 28.0f);
            bonus2Header.Anchors = Anchors.None;
            bonus2Header.Visible = true;

            bonus3Header.Image = new ImageAsset("/Application/assets/UI/WeaponSelection/text-weapons-choose.png");
            bonus3Header.PivotType = PivotType.MiddleCenter;
            bonus3Header.SetPosition(555.0f, 480.0f);
            bonus3Header.SetSize(179.0f, 28.0f);
            bonus3Header.Anchors = Anchors.None;
            bonus3Header.Visible = true;

            // The Name comes from BonusType.ToString so that CycleWeapon's Enum.Parse maps a tap
            // back to the type; a hand-written name here that is not an enum member name would
            // make the parse throw.
            vowelBlastBtn.Name = BonusType.kVowelBlast.ToString();
            vowelBlastBtn.IconImage = null;
            vowelBlastBtn.Style = ButtonStyle.Custom;
            vowelBlastBtn.CustomImage = vowelBlastSettings;
            vowelBlastBtn.PivotType = PivotType.MiddleCenter;
            // Bonus buttons sit in one row at y 217, from x 151 to 612. Each cost label uses the
            // same x at y 280, so moving a button means moving its label as well.
            vowelBlastBtn.SetPosition(151.0f, 217.0f);
            vowelBlastBtn.SetSize(83.0f, 83.0f);
            vowelBlastBtn.Anchors = Anchors.None;
            vowelBlastBtn.Visible = true;

            shuffleBtn.Name = BonusType.kShuffle.ToString();
            shuffleBtn.IconImage = null;
            shuffleBtn.Style = ButtonStyle.Custom;
            shuffleBtn.CustomImage = shuffleSettings;
            shuffleBtn.PivotType = PivotType.MiddleCenter;
            shuffleBtn.SetPosition(244.0f, 217.0f);
            shuffleBtn.SetSize(83.0f, 83.0f);
            shuffleBtn.Anchors = Anchors.None;
            shuffleBtn.Visible = true;

            headStartBtn.Name = BonusType.kHeadStart.ToString();
            headStartBtn.IconImage = null;
            headStartBtn.Style = ButtonStyle.Custom;
            headStartBtn.CustomImage = headStartSettings;
            headStartBtn.PivotType = PivotType.MiddleCenter;
            headStartBtn.SetPosition(336.0f, 217.0f);
            headStartBtn.SetSize(83.0f, 83.0f);
            headStartBtn.Anchors = Anchors.None;
            headStartBtn.Visible = true;

            freezeBtn.Name = BonusType.kFreeze.ToString();
            freezeBtn.IconImage = null;
            freezeBtn.Style = ButtonStyle.Custom;
            freezeBtn.CustomImage = freezeSettings;
            freezeBtn.PivotType = PivotType.MiddleCenter;
            freezeBtn.SetPosition(428.0f, 217.0f);
            freezeBtn.SetSize(83.0f, 83.0f);
            freezeBtn.Anchors = Anchors.None;
            freezeBtn.Visible = true;

            anythingGoesBtn.Name = BonusType.kAnythingGoes.ToString();
            anythingGoesBtn.IconImage = null;
            anythingGoesBtn.Style = ButtonStyle.Custom;
            anythingGoesBtn.CustomImage = anythingGoesSettings;
            anythingGoesBtn.PivotType = PivotType.MiddleCenter;
            anythingGoesBtn.SetPosition(520.0f, 217.0f);
            anythingGoesBtn.SetSize(83.0f, 83.0f);
            anythingGoesBtn.Anchors = Anchors.None;
            anythingGoesBtn.Visible = true;

            lineClearBtn.Name = BonusType.kLineClear.ToString();
            lineClearBtn.IconImage = null;
            lineClearBtn.Style = ButtonStyle.Custom;
            lineClearBtn.CustomImage = lineClearSettings;
            lineClearBtn.PivotType = PivotType.MiddleCenter;
            lineClearBtn.SetPosition(612.0f, 217.0f);
            lineClearBtn.SetSize(83.0f, 83.0f);
            lineClearBtn.Anchors = Anchors.None;
            lineClearBtn.Visible = true;

            // Default hint. AddBonusToList overwrites it with the description of each bonus it
            // adds, and nothing in this file sets it back after a removal.
            this.infoText.SetPosition(265.0f, 120.0f);
            this.infoText.PivotType = PivotType.MiddleCenter;
            this.infoText.LineBreak = LineBreak.Word;
            this.infoText.LineGap = 0.5f;
            this.infoText.SetSize(500.0f, 80.0f);
            this.infoText.Anchors = Anchors.None;
            this.infoText.Font = infoFont;
            this.infoText.TextColor = new UIColor(0.5f, 0.5f, 0.5f, 1.0f);
            this.infoText.HorizontalAlignment = HorizontalAlignment.Center;
            this.infoText.Text = "Choose up to 3 weapons to help in game";

            this.vowelBlastCost.PivotType = PivotType.MiddleCenter;
            this.vowelBlastCost.SetPosition(151.0f, 280.0f);
            this.vowelBlastCost.SetSize(80.0f, 60.0f);
            this.vowelBlastCost.Anchors = Anchors.None;
            this.vowelBlastCost.Font = otherFont;
            this.vowelBlastCost.HorizontalAlignment = HorizontalAlignment.Center;
            // Costs are vowel blast 3000, shuffle 4000, head start 5000, freeze 6000, anything
            // goes 5500 and line clear 4500. These literals must match the ones in AddBonusToList,
            // CycleWeapon and UndoBonus. The labels use black text with a white shadow offset one
            // unit to the left.
            this.vowelBlastCost.Text = 3000.ToString();
            this.vowelBlastCost.TextColor = new UIColor(0.0f, 0.0f, 0.0f, 1.0f);
            this.vowelBlastCost.TextShadow = new TextShadowSettings()
            {
                Color = new UIColor(1.0f, 1.0f, 1.0f, 1.0f),
                HorizontalOffset = -1.0f
            };

            this.shuffleCost.PivotType = PivotType.MiddleCenter;
            this.shuffleCost.SetPosition(244.0f, 280.0f);
            this.shuffleCost.SetSize(80.0f, 60.0f);
            this.shuffleCost.Anchors = Anchors.None;
            this.shuffleCost.Font = otherFont;
            this.shuffleCost.HorizontalAlignment = HorizontalAlignment.Center;
            this.shuffleCost.Text = 4000.ToString();
            this.shuffleCost.TextColor = new UIColor(0.0f, 0.0f, 0.0f, 1.0f);
            this.shuffleCost.TextShadow = new TextShadowSettings()
            {
                Color = new UIColor(1.0f, 1.0f, 1.0f, 1.0f),
                HorizontalOffset = -1.0f
            };

            this.headStartCost.PivotType = PivotType.MiddleCenter;
            this.headStartCost.SetPosition(336.0f, 280.0f);
            this.headStartCost.SetSize(80.0f, 60.0f);
            this.headStartCost.Anchors = Anchors.None;
            this.headStartCost.Font = otherFont;
            this.headStartCost.HorizontalAlignment = HorizontalAlignment.Center;
            this.headStartCost.Text = 5000.ToString();
            this.headStartCost.TextColor = new UIColor(0.0f, 0.0f, 0.0f, 1.0f);
            this.headStartCost.TextShadow = new TextShadowSettings()
            {
                Color = new UIColor(1.0f, 1.0f, 1.0f, 1.0f),
                HorizontalOffset = -1.0f
            };

            this.freezeCost.PivotType = PivotType.MiddleCenter;
            this.freezeCost.SetPosition(428.0f, 280.0f);
            this.freezeCost.SetSize(80.0f, 60.0f);
            this.freezeCost.Anchors = Anchors.None;
            this.freezeCost.Font = otherFont;
            this.freezeCost.HorizontalAlignment = HorizontalAlignment.Center;
            this.freezeCost.Text = 6000.ToString();
            this.freezeCost.TextColor = new UIColor(0.0f, 0.0f, 0.0f, 1.0f);
            this.freezeCost.TextShadow = new TextShadowSettings()
            {
                Color = new UIColor(1.0f, 1.0f, 1.0f, 1.0f),
                HorizontalOffset = -1.0f
            };

            this.anythingGoesCost.PivotType = PivotType.MiddleCenter;
            this.anythingGoesCost.SetPosition(520.0f, 280.0f);
            this.anythingGoesCost.SetSize(80.0f, 60.0f);
            this.anythingGoesCost.Anchors = Anchors.None;
            this.anythingGoesCost.Font = otherFont;
            this.anythingGoesCost.HorizontalAlignment = HorizontalAlignment.Center;
            this.anythingGoesCost.Text = 5500.ToString();
            this.anythingGoesCost.TextColor = new UIColor(0.0f, 0.0f, 0.0f, 1.0f);
            this.anythingGoesCost.TextShadow = new TextShadowSettings()
            {
                Color = new UIColor(1.0f, 1.0f, 1.0f, 1.0f),
                HorizontalOffset = -1.0f
            };

            this.lineClearCost.PivotType = PivotType.MiddleCenter;
            this.lineClearCost.SetPosition(612.0f, 280.0f);
            this.lineClearCost.SetSize(80.0f, 60.0f);
            this.lineClearCost.Anchors = Anchors.None;
            this.lineClearCost.Font = otherFont;
            this.lineClearCost.HorizontalAlignment = HorizontalAlignment.Center;
            this.lineClearCost.Text = 4500.ToString();
            this.lineClearCost.TextColor = new UIColor(0.0f, 0.0f, 0.0f, 1.0f);
            this.lineClearCost.TextShadow = new TextShadowSettings()
            {
                Color = new UIColor(1.0f, 1.0f, 1.0f, 1.0f),
                HorizontalOffset = -1.0f
            };

            this.coinsTotal.PivotType = PivotType.MiddleCenter;
            this.coinsTotal.SetPosition(780.0f, 67.0f);
            this.coinsTotal.SetSize(200.0f, 60.0f);
            this.coinsTotal.Anchors = Anchors.None;
            this.coinsTotal.Font = otherFont;
            this.coinsTotal.HorizontalAlignment = HorizontalAlignment.Left;
            // Reads the stored total directly; at this point it equals currentCoinsBalance.
            // CycleWeapon and UndoBonus later replace it with the working balance.
            this.coinsTotal.Text = Globals.gameSettings.CoinsTotal.ToString();

            // 
            // PlayBtn 
            // 
            this.PlayBtn.IconImage = null;
            this.PlayBtn.Style = ButtonStyle.Custom;
            // Play's settings are built inline because its look never changes.
            this.PlayBtn.CustomImage = new CustomButtonImageSettings
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-weapons-play-off.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-weapons-play-on.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),

            };
            this.PlayBtn.PivotType = PivotType.MiddleCenter;
            this.PlayBtn.SetPosition(793.0f, 400.0f);
            this.PlayBtn.SetSize(238.0f, 237.0f);
            this.PlayBtn.Anchors = Anchors.None;
            this.PlayBtn.Visible = true;

            // Unlike the other widgets, the buy-coins button is created in this method rather than
            // in the constructor.
            buyCoinsBtn = new Button();
            this.buyCoinsBtn.Name = "BuyCoinsBtn";
            this.buyCoinsBtn.IconImage = null;
            this.buyCoinsBtn.Style = ButtonStyle.Custom;
            this.buyCoinsBtn.CustomImage = new CustomButtonImageSettings
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-weapons-iap-off.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-weapons-iap-on.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };
            this.buyCoinsBtn.PivotType = PivotType.MiddleCenter;
            this.buyCoinsBtn.SetPosition(791.0f, 69.0f);
            this.buyCoinsBtn.SetSize(43.0f, 36.0f);
            this.buyCoinsBtn.Anchors = Anchors.None;
            this.buyCoinsBtn.Visible = true;

            // AddChildLast appends each widget after the ones already added, so the background
            // added first ends up behind everything else.
            this.RootWidget.AddChildLast(this.Bgd);
            this.RootWidget.AddChildLast(this.PlayBtn);

            this.RootWidget.AddChildLast(this.bonus1Image);
            this.RootWidget.AddChildLast(this.bonus2Image);
            this.RootWidget.AddChildLast(this.bonus3Image);

            this.RootWidget.AddChildLast(this.bonus1Header);
            this.RootWidget.AddChildLast(this.bonus2Header);
            this.RootWidget.AddChildLast(this.bonus3Header);

            this.RootWidget.AddChildLast(this.vowelBlastBtn);
            this.RootWidget.AddChildLast(this.vowelBlastCost);
            this.RootWidget.AddChildLast(this.shuffleBtn);
            this.RootWidget.AddChildLast(this.shuffleCost);
            this.RootWidget.AddChildLast(this.lineClearBtn);
            this.RootWidget.AddChildLast(this.lineClearCost);

            this.RootWidget.AddChildLast(this.freezeBtn);
            this.RootWidget.AddChildLast(this.freezeCost);
            this.RootWidget.AddChildLast(this.anythingGoesBtn);
            this.RootWidget.AddChildLast(this.anythingGoesCost);

            this.RootWidget.AddChildLast(this.headStartBtn);
            this.RootWidget.AddChildLast(this.headStartCost);

            this.RootWidget.AddChildLast(this.infoText);

            this.RootWidget.AddChildLast(this.coinsTotal);
            this.RootWidget.AddChildLast(this.buyCoinsBtn);

            // The handler is attached here because the button is created in this method.
            buyCoinsBtn.ButtonAction += HandleBuyCoinsBtnButtonAction;

            // Resize UI ** required for phone as default is HD **
            // ** Only need this line in custom scenes **
            foreach (Widget child in RootWidget.Children)
            {
                // Runs once over the children present at this point; a widget added to the root
                // later would not be resized by this loop.
                Utilities.ResizeUI(child);
            }
        }

        public void DisplayIAPInfo()
        {
            // Shows the coin explanation only while FirstPlay is set, then clears the flag so that
            // later calls show nothing. In this file the cleared flag is saved only when
            // HandlePlayBtnButtonAction calls Save.
            if (Globals.gameSettings.FirstPlay)
            {
                InfoPopup infoScreen = new InfoPopup("Coins can be used to buy weapons to use in game to help you beat your highscores.\n\nThey are earned by playing long words or can be bought via the '+' button in the top right corner.", false, null);
                // Uses the same slide-in and tilt-drop effects as the buy-coins popup.
                infoScreen.ShowEffect = new SlideInEffect(infoScreen, 400.0f, FourWayDirection.Down, SlideInEffectInterpolator.Elastic);
                infoScreen.HideEffect = new TiltDropEffect();
                infoScreen.Show();

                Globals.gameSettings.FirstPlay = false;
            }
        }

        /// <summary>
        /// Both the working balance and the label take the stored total, replacing whatever
        /// deductions or refunds this scene had applied to currentCoinsBalance.
        /// </summary>
        public void UpdateCoinsTotal()
        {
            currentCoinsBalance = Globals.gameSettings.CoinsTotal;
            coinsTotal.Text = Globals.gameSettings.CoinsTotal.ToString();
        }

        /// <summary>
        /// Plays the click and opens the coin purchase popup; this handler does not change the
        /// balance itself.
        /// </summary>
        void HandleBuyCoinsBtnButtonAction(object sender, TouchEventArgs e)
        {
            sound.Play();
            IAPPopup screen = new IAPPopup(IAPType.Coins);
            screen.ShowEffect = new SlideInEffect(screen, 400.0f, FourWayDirection.Down, SlideInEffectInterpolator.Elastic);
            screen.HideEffect = new TiltDropEffect();
            screen.Show();
        }

        /// <summary>
        /// Returns true only when the bonus was placed in a slot. It returns false in three cases:
        /// the bonus is already in a slot (which removes it through UndoBonus and refunds its
        /// cost), all three slots are full, or paid is false and the balance cannot cover the cost.
        /// It never deducts coins; CycleWeapon does that after a true result.
        /// </summary>
        public bool AddBonusToList(BonusType bonusToAdd, bool paid = false)
        {
            // The duplicate check comes before the free-slot search, so tapping a chosen bonus
            // removes it even when all three slots are full.
            for (int i = 0; i < 3; i++)
            {
                if (bonusTypesChosen[i] == bonusToAdd)
                {
                    // Passes the slot button, whose Name was set to this bonus when the slot was
                    // filled, so UndoBonus parses back the same type. Passing null for the event
                    // arguments works because UndoBonus does not read them.
                    if (i == 0)
                    {
                        UndoBonus(bonus1Image, null);
                    }
                    else if (i == 1)
                    {
                        UndoBonus(bonus2Image, null);
                    }
                    else if (i == 2)
                    {
                        UndoBonus(bonus3Image, null);
                    }

                    return false;
                }
            }

            int bonusPos = -1;
            // Takes the first empty slot from the left, so a gap left by a removal is filled
            // before any later slot.
            for (int i = 0; i < 3; i++)
            {
                if (bonusTypesChosen[i] == BonusType.kNone)
                {
                    bonusPos = i;
                    break;
                }
            }

            // With all three slots full nothing changes, and the cost checks below never run.
            if (bonusPos == -1)
            {
                return false;
            }

            Button bonusButton = null;
            ImageBox bonusHeader = null;

            if (bonusPos == 0)
            {
                bonusButton = bonus1Image;
                bonusHeader = bonus1Header;
            }
            else if (bonusPos == 1)
            {
                bonusButton = bonus2Image;
                bonusHeader = bonus2Header;
            }
            else if (bonusPos == 2)
            {
                bonusButton = bonus3Image;
                bonusHeader = bonus3Header;
            }

            if (bonusButton.IconImage != null)
            {
                bonusButton.IconImage.Dispose();
            }

            switch (bonusToAdd)
            {
                case BonusType.kVowelBlast:
                    // Affordability test: with 2500 coins, 2500 - 3000 = -500, so the call returns
                    // false before anything on screen changes. An exact balance is allowed,
                    // because 3000 - 3000 = 0 passes.
                    if (!paid && currentCoinsBalance - 3000 < 0)
                    {
                        return false;
                    }

                    bonusButton.CustomImage = vowelBlastLarge;

                    // The header's current image is disposed before the title image replaces it;
                    // UndoBonus later restores the empty-slot image the same way.
                    bonusHeader.Image.Dispose();
                    bonusHeader.Image = new ImageAsset("/Application/assets/UI/WeaponSelection/text-weapons-vowelblast.png");

                    // The info line now describes the bonus just added.
                    infoText.Text = "LAUNCH A BLAST OF NEW LETTERS ON TO THE GRID";

                    break;
                case BonusType.kShuffle:
                    if (!paid && currentCoinsBalance - 4000 < 0)
                    {
                        return false;
                    }

                    bonusButton.CustomImage = shuffleLarge;


                    bonusHeader.Image.Dispose();
                    bonusHeader.Image = new ImageAsset("/Application/assets/UI/WeaponSelection/text-weapons-shuffle.png");

                    infoText.Text = "SHUFFLE ALL THE LETTERS ON THE GRID";

                    break;
                case BonusType.kHeadStart:
                    if (!paid && currentCoinsBalance - 5000 < 0)
                    {
                        return false;
                    }

                    bonusButton.CustomImage = headStartLarge;


                    bonusHeader.Image.Dispose();
                    bonusHeader.Image = new ImageAsset("/Application/assets/UI/WeaponSelection/text-weapons-headstart.png");

                    infoText.Text = "START WITH A RANDOM MULTIPLIER TILE";

                    break;
                case BonusType.kFreeze:
                    if (!paid && currentCoinsBalance - 6000 < 0)
                    {
                        return false;
                    }

                    bonusButton.CustomImage = freezeLarge;

                    bonusHeader.Image.Dispose();
                    bonusHeader.Image = new ImageAsset("/Application/assets/UI/WeaponSelection/text-weapons-freeze.png");

                    infoText.Text = "FREEZE THE TILES FOR 30 SECONDS OR UNTIL THE GRID IS CLEARED";

                    break;
                case BonusType.kAnythingGoes:
                    if (!paid && currentCoinsBalance - 5500 < 0)
                    {
                        return false;
                    }

                    bonusButton.CustomImage = anythingGoesLarge;

                    bonusHeader.Image.Dispose();
                    bonusHeader.Image = new ImageAsset("/Application/assets/UI/WeaponSelection/text-weapons-anythinggoes.png");

                    infoText.Text = "USE LETTERS FROM ANYWHERE ON THE GRID TO CREATE A WORD";

                    break;
                case BonusType.kLineClear:
                    if (!paid && currentCoinsBalance - 4500 < 0)
                    {
                        return false;
                    }

                    bonusButton.CustomImage = lineClearLarge;

                    bonusHeader.Image.Dispose();
                    bonusHeader.Image = new ImageAsset("/Application/assets/UI/WeaponSelection/text-weapons-lineclear.png");

                    infoText.Text = "CLEAR THE BOTTOM LINE OF THE GRID";

                    break;
            }

            // The slot is recorded only after every check has passed, so a false return from a
            // cost check leaves the slot empty and hidden.
            bonusTypesChosen[bonusPos] = bonusToAdd;
            bonusButton.Visible = true;
            bonusButton.Enabled = true;
            // The slot button now carries the bonus type name that UndoBonus parses on a slot tap.
            bonusButton.Name = bonusToAdd.ToString();

            return true;
        }

        /// <summary>
        /// Handler for all six bonus buttons. It parses the tapped button's Name, ignoring case,
        /// into a BonusType and tries to add it. On success it switches that button to its chosen
        /// look and deducts the cost. It rewrites the coin label on every tap, which also shows any
        /// refund made when AddBonusToList removed a repeated bonus.
        /// </summary>
        public void CycleWeapon(object sender, TouchEventArgs eventArgs)
        {
            sound.Play();
            Button btn = (Button)sender;
            BonusType bonusToAdd = (BonusType)Enum.Parse(typeof(BonusType), btn.Name, true);

            if (AddBonusToList(bonusToAdd))
            {
                switch (bonusToAdd)
                {
                    case BonusType.kVowelBlast:
                        vowelBlastBtn.CustomImage = vowelBlastChosenSettings;
                        // AddBonusToList has already rejected an unaffordable bonus in this unpaid
                        // call, so this guard passes here. With 7000 coins, tapping freeze passes
                        // both checks and leaves 1000. Tapping shuffle next fails, since 1000 -
                        // 4000 < 0, and nothing changes. Tapping freeze again refunds 6000 through
                        // UndoBonus, giving 7000.
                        if (currentCoinsBalance - 3000 >= 0)
                        {
                            currentCoinsBalance -= 3000;
                        }
                        break;
                    case BonusType.kShuffle:
                        shuffleBtn.CustomImage = shuffleChosenSettings;
                        if (currentCoinsBalance - 4000 >= 0)
                        {
                            currentCoinsBalance -= 4000;
                        }
                        break;
                    case BonusType.kHeadStart:
                        headStartBtn.CustomImage = headStartChosenSettings;
                        if (currentCoinsBalance - 5000 >= 0)
                        {
                            currentCoinsBalance -= 5000;
                        }
                        break;
                    case BonusType.kFreeze:
                        freezeBtn.CustomImage = freezeChosenSettings;
                        if (currentCoinsBalance - 6000 >= 0)
                        {
                            currentCoinsBalance -= 6000;
                        }
                        break;
                    case BonusType.kAnythingGoes:
                        anythingGoesBtn.CustomImage = anythingGoesChosenSettings;
                        if (currentCoinsBalance - 5500 >= 0)
                        {
                            currentCoinsBalance -= 5500;
                        }
                        break;
                    case BonusType.kLineClear:
                        lineClearBtn.CustomImage = lineClearChosenSettings;
                        if (currentCoinsBalance - 4500 >= 0)
                        {
                            currentCoinsBalance -= 4500;
                        }
                        break;
                }
            }

            coinsTotal.Text = currentCoinsBalance.ToString();
        }

        /// <summary>
        /// Removes a bonus from its slot and refunds its cost. It runs for slot-button taps and
        /// from AddBonusToList when a chosen bonus is tapped again; only the sender's Name is read.
        /// This Enum.Parse is case-sensitive, which matches because slot names come from
        /// BonusType.ToString.
        /// </summary>
        public void UndoBonus(object sender, TouchEventArgs eventArgs)
        {
            Button btn = (Button)sender;
            BonusType bonusToRemove = (BonusType)Enum.Parse(typeof(BonusType), btn.Name);

            // Clears the first slot holding the type, which is the only one because a type
            // occupies at most one slot. The other slots keep their positions, leaving a gap that
            // AddBonusToList fills next and that HandlePlayBtnButtonAction closes on Play.
            for (int i = 0; i < 3; i++)
            {
                if (bonusTypesChosen[i] == bonusToRemove)
                {
                    bonusTypesChosen[i] = BonusType.kNone;

                    Button bonusButton = null;
                    ImageBox bonusHeader = null;
                    switch (i)
                    {
                        case 0:
                            bonusButton = bonus1Image;
                            bonusHeader = bonus1Header;
                            break;
                        case 1:
                            bonusButton = bonus2Image;
                            bonusHeader = bonus2Header;
                            break;
                        case 2:
                            bonusButton = bonus3Image;
                            bonusHeader = bonus3Header;
                            break;
                    }

                    // The header goes back to the choose prompt, disposing the title image first.
                    bonusHeader.Image.Dispose();
                    bonusHeader.Image = new ImageAsset("/Application/assets/UI/WeaponSelection/text-weapons-choose.png");

                    // Hidden and disabled again, the same state InitLayout gives an empty slot.
                    bonusButton.Enabled = false;
                    bonusButton.Visible = false;

                    break;
                }
            }

            // The selection button returns to its normal look and the cost is added back. This
            // switch runs once per call, whether or not the loop found a slot. A bonus restored
            // from saved settings is refunded the same way: with 1000 stored coins and freeze
            // restored, removing it shows 7000.
            switch (bonusToRemove)
            {
                case BonusType.kVowelBlast:
                    vowelBlastBtn.CustomImage = vowelBlastSettings;
                    currentCoinsBalance += 3000;
                    break;
                case BonusType.kShuffle:
                    shuffleBtn.CustomImage = shuffleSettings;
                    currentCoinsBalance += 4000;
                    break;
                case BonusType.kHeadStart:
                    headStartBtn.CustomImage = headStartSettings;
                    currentCoinsBalance += 5000;
                    break;
                case BonusType.kFreeze:
                    freezeBtn.CustomImage = freezeSettings;
                    currentCoinsBalance += 6000;
                    break;
                case BonusType.kAnythingGoes:
                    anythingGoesBtn.CustomImage = anythingGoesSettings;
                    currentCoinsBalance += 5500;
                    break;
                case BonusType.kLineClear:
                    lineClearBtn.CustomImage = lineClearSettings;
                    currentCoinsBalance += 4500;
                    break;
            }

            // Shows the new working balance; the stored total stays unchanged until Play.
            coinsTotal.Text = currentCoinsBalance.ToString();
        }

        /// <summary>
        /// Commits the choice: compacts and reorders the slots, writes the bonus list and working
        /// balance to the settings, saves them, and then switches to the loading scene with a
        /// cross-fade.
        /// </summary>
        public void HandlePlayBtnButtonAction(object sender, TouchEventArgs e)
        {
            sound.Play();
            // The loading scene is built first but shown only after the settings have been saved.
            Loading screen = new Loading();
            CrossFadeTransition cft = new CrossFadeTransition(200.0f, CrossFadeTransitionInterpolator.EaseOutQuad);
            // Keeps the next scene behind this one during the cross-fade.
            cft.NextSceneFront = false;

            // Pairwise pass over the slots: an empty slot takes the next filled one, and a head
            // start slot swaps with any later filled slot. Filled slots therefore move to the
            // front, with head start after the other chosen bonuses. Trace for [kNone, kHeadStart,
            // kFreeze]: i=0, j=1 gives [kHeadStart, kNone, kFreeze]; i=0, j=2 swaps to [kFreeze,
            // kNone, kHeadStart]; i=1, j=2 gives [kFreeze, kHeadStart, kNone].
            for (int i = 0; i < 3; i++)
            {
                for (int j = i + 1; j < 3; j++)
                {
                    if (bonusTypesChosen[i] == BonusType.kNone && bonusTypesChosen[j] != BonusType.kNone)
                    {
                        bonusTypesChosen[i] = bonusTypesChosen[j];
                        bonusTypesChosen[j] = BonusType.kNone;
                    }
                    else if (bonusTypesChosen[i] == BonusType.kHeadStart && bonusTypesChosen[j] != BonusType.kNone)
                    {
                        bonusTypesChosen[i] = bonusTypesChosen[j];
                        bonusTypesChosen[j] = BonusType.kHeadStart;
                    }
                }
            }

            // The settings now hold this same array object, so the order set above is what gets
            // saved.
            Globals.gameSettings.BonusTypes = bonusTypesChosen;
            // Deductions and refunds made in this scene reach the stored total only at this point.
            Globals.gameSettings.CoinsTotal = currentCoinsBalance;
            Globals.gameSettings.Save();

            // The scene switch happens after Save, so the saved settings already hold the new
            // bonus list and balance.
            UISystem.SetScene(screen, cft);
        }

    }
}
