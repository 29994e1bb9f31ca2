/*
 * Developer test panel: on Start it hides its item container and builds one button per test action
 * from a prefab. Each button runs its action and then toggles the container, which closes the
 * panel. The actions simulate a stage-5 win and a return home, grant 1000 coins, or show the
 * not-enough-coin popup.
 */
using System;
using UnityEngine;
using UI;
using UnityEngine.UI;

public class TestPanelElement : UI.Element
{
    public TestButton ItemPrefab;
    public GameObject Items;

    private void Start()
    {
        Items.SetActive(false);
        OnAddItems();
    }

    public void OnOff()
    {
        Items.SetActive(!Items.activeSelf);
    }

    private void AddItem(string text, Action action)
    {
        var item = Instantiate(ItemPrefab);
        // The copy is placed under the container and then activated, so it shows even if the
        // prefab is saved inactive.
        item.transform.SetParent(Items.transform);
        item.Text.text = text;
        item.OnClickAction = () =>
        {
            action();
            OnOff();
        };
        item.gameObject.SetActive(true);
    }

    private void OnAddItems()
    {
        AddItem("Win Stage 5", () =>
        {
            var winData = new EndGameData()
            {
                IsWin = true,
                StageId = 5,
            };

            GameEvent.Instance.Notify("EndGame", winData);
            GoHome();
        });
        AddItem("Add 1000 Coin", () =>
        {
            Service<UserDataService>.Instance.IncreaseCoin(1000);
        });
        AddItem("Not enough coin", () =>
        {
            UIController.Instance.ShowPopup<NotEnoughCoinPopup>();
        });
    }

    private void GoHome()
    {
        UIController.Instance.FadeOutFadeIn(() =>
        {
            UIController.Instance.SwitchScreenImmediate<HomeScreen>();
            GameController.Instance.LoadScene("Play", () => CarControl.Instance.LoadCar());
        });
    }
}
