using Loot;
using Svelto.IoC;
using UnityEngine;

internal sealed class OpenSalvageCrateDisplay : MonoBehaviour, IDependencyInjectable
{
    public GameObject cubeListPanel;
    public GameObject awardPanel;
    public GameObject buyPremiumButton;
    public GameObject cubeHintPopup;
    public GameObject cubeHintLockedOverlay;
    public UILabel crateTitleLabel;
    public UILabel crateInfoLabel;
    public UILabel numCratesRemainingLabel;
    public UILabel cubeHintNameLabel;
    public UILabel cubeHintRarityLabel;
    public UISprite crateIcon;
    public PlayMakerFSM stateMachine;

    private bool _isActive;
    private int _cubeHintIndex = -1;

    [Inject]
    internal SalvageCrateScreenController ScreenController { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        ScreenController.SetCrateDisplay(this);
    }

    public bool IsActive()
    {
        return _isActive;
    }

    public void Show()
    {
        gameObject.SetActive(true);
        _isActive = true;
    }

    public void HideScreen()
    {
        SetActive(cubeListPanel, false);
        SetActive(awardPanel, false);
        SetActive(cubeHintPopup, false);
        if (stateMachine != null)
        {
            stateMachine.enabled = false;
        }
        gameObject.SetActive(false);
        _isActive = false;
    }

    public void SetupScreenAndStateMachine()
    {
        Show();
        SetActive(cubeListPanel, false);
        SetActive(awardPanel, false);
        SetActive(cubeHintPopup, false);
        if (stateMachine != null)
        {
            stateMachine.enabled = true;
        }
    }

    public void ShowCubeListPanel()
    {
        SetActive(cubeListPanel, true);
    }

    public void HideCubeListPanel()
    {
        SetActive(cubeListPanel, false);
    }

    public void setDailyCrateInfo(CrateCategory crateType, CrateCategory category)
    {
        SetText(crateTitleLabel, LootCrate.GetCrateName(crateType));
        SetText(crateInfoLabel, LootCrate.GetCrateName(category));
    }

    public void setSinglePlayerCrateInfo(int missionId)
    {
        SetText(crateInfoLabel, missionId.ToString());
    }

    public void setRebateCrateInfo(string description)
    {
        SetText(crateInfoLabel, description);
    }

    public void ToggleAwardPanel(bool open, CrateSource source, CrateCategory crateType)
    {
        SetActive(awardPanel, open);
        if (open)
        {
            SetText(crateTitleLabel, LootCrate.GetCrateName(crateType));
            bool hasInfo = source == CrateSource.DailyLogin || source == CrateSource.Singleplayer || source == CrateSource.Rebate;
            if (crateInfoLabel != null)
            {
                crateInfoLabel.gameObject.SetActive(hasInfo);
            }
        }
    }

    public void SetNumCratesRemaining(int numCrates)
    {
        SetText(numCratesRemainingLabel, numCrates.ToString());
    }

    public void SetCurrentCrateIcon(CrateCategory crateType)
    {
        if (crateIcon != null)
        {
            crateIcon.spriteName = crateType.ToString();
        }
    }

    public void ToggleBuyPremiumButton(bool show)
    {
        SetActive(buyPremiumButton, show);
    }

    public void ToggleCubeHintPopupOn(bool on, int index, GameObject anchor, bool unlocked)
    {
        _cubeHintIndex = on ? index : -1;
        SetActive(cubeHintPopup, on);
        SetActive(cubeHintLockedOverlay, on && !unlocked);
        if (on && anchor != null && cubeHintPopup != null)
        {
            cubeHintPopup.transform.position = anchor.transform.position;
        }
    }

    public void SetCubeHintPopupInfo(CubeTypeData cube, CubeRarity rarity)
    {
        if (_cubeHintIndex < 0)
        {
            return;
        }
        SetText(cubeHintNameLabel, StringTable.Instance.GetString(cube.nameStrKey));
        SetText(cubeHintRarityLabel, rarity.ToString());
    }

    private static void SetActive(GameObject target, bool active)
    {
        if (target != null)
        {
            target.SetActive(active);
        }
    }

    private static void SetText(UILabel label, string text)
    {
        if (label != null)
        {
            label.text = text;
        }
    }
}
