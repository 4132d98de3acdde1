/*
 * Runs the popup that lets a player continue a level by spending a stored life saver, paying
 * coins, watching a reward video or skipping the level. Awake wires three of the buttons, Start
 * fills the price label and looks up the level, top panel, players and message objects, and Open
 * refreshes every button from freshly loaded player values before showing the popup. Each
 * successful continue turns on temporary god mode for the current player and force-closes the
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinueScreenController : AbstractPopupComponent
{
  public Button UseLifeSaverButton;
  public Button BuyExtraLifeButton;
  public Button SponsoredExtraLifeButton;
  public Button SkipButton;

  /// <summary>
  /// Цена покупки лайфсейвера за золото
  /// </summary>
  public int BuyExtraLifePrice = 1500;

  private LevelSceneController _level;
  private TopPanelComponent _topPanel;
  private PlayersManager _players;
  private PlayerMessage _message;

  void Awake()
  {
    BuyExtraLifeButton.onClick.AddListener(BuyExtraLife);
    SponsoredExtraLifeButton.onClick.AddListener(SponsoredExtraLife);
    UseLifeSaverButton.onClick.AddListener(UseExtraLife);
  }

  void Start()
  {
    // The label is written once here, so a price changed after Start is not shown.
    BuyExtraLifeButton.transform.Finds("BuyImage", "PriceText").GetComponent<Text>().text = BuyExtraLifePrice.ToString();

    _level = FindObjectOfType<LevelSceneController>();
    _topPanel = FindObjectOfType<TopPanelComponent>();
    _players = FindObjectOfType<PlayersManager>();
    _message = FindObjectOfType<PlayerMessage>();
  }

  public override void Open()
  {
    // Open can run before Unity calls Start; a missing level reference means the lookups have not
    // happened yet, and UpdateButtons needs them.
    if (!_level) Start();

    UpdateButtons();

    base.Open();
  }

  private void UpdateButtons()
  {
    // Reloading first makes the checks below read the latest coin and life saver counts.
    PlayerService.Instance.ReloadValues();

    //BuyExtraLifeButton
    if (IsAllowedToBuyExtraLife)
    {
      // BuyExtraLife itself does not compare coins to the price, so this interactable flag is what
      // gates the purchase.
      BuyExtraLifeButton.interactable = true;
      BuyExtraLifeButton.transform.Find("HeartIcon").SetOpacity(1);
      BuyExtraLifeButton.transform.Find("BuyImage").SetOpacity(1);
    }
    else
    {
      BuyExtraLifeButton.interactable = false;
      BuyExtraLifeButton.transform.Find("HeartIcon").SetOpacity(.5f);
      BuyExtraLifeButton.transform.Find("BuyImage").SetOpacity(.3f);
    }

    //UseLifeSaverButton
    UseLifeSaverButton.transform.Finds<Text>("Counter", "Text").text = PlayerService.Instance.LifeSavers.ToString();
    if (PlayerService.Instance.LifeSavers > 0)
    {
      UseLifeSaverButton.interactable = true;
      UseLifeSaverButton.transform.Find("WingIcon").SetOpacity(1);
      UseLifeSaverButton.transform.Find("Counter").SetOpacity(1);
    }
    else
    {
      UseLifeSaverButton.interactable = false;
      UseLifeSaverButton.transform.Find("WingIcon").SetOpacity(.5f);
      UseLifeSaverButton.transform.Find("Counter").SetOpacity(.5f);
    }

    // Skipping is offered only for a level not yet completed; otherwise the skip row is hidden and
    // the animated panel is set to 670 units tall.
    if (_level.CanBeSkippedCurrentLevel)
    {
      SkipButton.gameObject.Finds<Text>( "Text" ).text = _level.SkipPrice.ToString("#,##0");
      // The button stays visible but inactive when coins are short, e.g. 1,200 coins against a
      // price of 1,500.
      SkipButton.interactable = PlayerService.Instance.Coins >= _level.SkipPrice;
    }
    else
    {
      SkipButton.transform.parent.gameObject.SetActive( false );

      var rt = AnimateTarget.GetComponent<RectTransform>();
      rt.SetSizeWithCurrentAnchors( RectTransform.Axis.Vertical, 670 );
    }
  }

  private void BuyExtraLife()
  {
    PlayerService.Instance.Coins -= BuyExtraLifePrice;
    _topPanel.UpdateUI();

    // Two seconds of god mode here; the reward-video path gives five.
    _players.CurrentPlayer.GodModeOn(2f, true);
    Close(force: true);
  }

  private bool IsAllowedToBuyExtraLife
  {
    get { return PlayerService.Instance.Coins >= BuyExtraLifePrice; }
  }

  private void UseExtraLife()
  {
    PlayerService.Instance.LifeSavers--;

    _players.CurrentPlayer.GodModeOn(2f, true);

    _level.GetLogBuilder("resurrect_by_lifesaver").Send();

    Close(force: true);
  }

  private void SponsoredExtraLife()
  {
    // Without an ad controller in the scene, a short message is shown and no video is requested.
    if (!AdController.Instance)
    {
      _message.Show("No AD controller on scene", .5f);
      return;
    }

    // The loading indicator runs the request as its callback, and the completion handler hides it
    // again before acting on the result.
    SceneLoadingIndicator.Show( 
      () => AdController.Builder
      .SetOnFinish(OnSponsoredExtaraLifeCompleted)
      .ShowRewardVideo()
    ); 
  }

  private void OnSponsoredExtaraLifeCompleted(RequestResultEnum result)
  {
    SceneLoadingIndicator.Hide( () => 
    {
      switch(result)
      {
        case RequestResultEnum.Success:
          _players.CurrentPlayer.GodModeOn(5f, true);
          Close(force: true);

          _level.GetLogBuilder("resurrect_by_reward").Send();
          break;

        // A skipped video is only logged and the popup stays open.
        case RequestResultEnum.Skipped:
          _level.GetLogBuilder("resurrect_reward_skipped").Send();
          break;

        default:
          AlertScreenComponent.Show(LocalizationService.GetString("cant_show_reward_video"));
          Debug.LogWarning("Reward video was failed or canceled");
          break;
      }
    });
  }
}
