/*
 * Car selection popup. On open it loads every car and shows a 3D preview. Left and Right step
 * through the cars, wrapping at both ends. UpdateCar refreshes the labels, the preview and the
 * action button. Buy checks coins, offers the video popup or a notice, confirms, purchases, then
 * selects. Select makes the car current, reloads the play car and closes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class CarPopup : Popup
    {
        public Text txtGun;
        public Text txtCost;

        List<MasterCar> allCar;
        int curIndex;

        public ObjectSwitcher buttonSwitcher;
        public GameObject left;
        public GameObject right;

        public override void OnShow(params object[] param)
        {
            allCar = CarService.Instance.GetAllCar();
            // Opens at the first car every time, whichever car is current.
            curIndex = 0;

            CarSelectController.Instance.Show();
            UpdateCar();
        }

        public override void OnHide()
        {
            base.OnHide();
            CarSelectController.Instance.Hide();
        }

        private void UpdateCar()
        {
            var car = allCar[curIndex];
            txtGun.text = string.Format("{0}", car.Gun);
            txtCost.text = Formatter.FormatNumber(car.Cost);

            CarSelectController.Instance.LoadCar(car.Id);

            // The button shows Play for the current car, Select for one already owned, and Buy
            // otherwise.
            if (CarService.Instance.IsCurrentCar(car.Id))
            {
                buttonSwitcher.Switch("Play");
            }
            else if (CarService.Instance.IsUnlock(car.Id))
            {
                buttonSwitcher.Switch("Select");
            }
            else
            {
                buttonSwitcher.Switch("Buy");
            }
        }

        public void Buy()
        {
            var car = allCar[curIndex];
            // Preview is hidden before any dialog appears; each cancel or failure path passes a
            // callback that shows it again.
            CarSelectController.Instance.Hide();

            if (UserDataService.Instance.GetUserInfo().Coin < car.Cost)
            {
                // With too few coins, the video popup is offered only when a video ad is ready;
                // otherwise a plain notice appears.
                if (AdManager.Instance.IsVideoAvailable())
                {
                    UIController.Instance.ShowPopup<NotEnoughCoinPopup>(CarSelectController.Instance.Show);
                }
                else
                {
                    UIController.Instance.Notify("Not Enough Coin", CarSelectController.Instance.Show);
                }
            }
            else
            {
                UIController.Instance.Confirm("Do you want to unlock this car?", () =>
                {
                    CarService.Instance.BuyCar(car, () =>
                    {
                        AudioManager.Instance.PlaySound(SoundDefine.ChangeCoin);
                        Select();
                    }, () =>
                    {
                        CarSelectController.Instance.Show();
                    });
                }, () =>
                {
                    CarSelectController.Instance.Show();
                });
            }
        }

        public void Left()
        {
            curIndex--;

            // Left from index 0 wraps to the last car.
            if (curIndex < 0)
            {
                curIndex = allCar.Count - 1;
            }

            UpdateCar();
        }

        public void Right()
        {
            // Modulo wrap: with 3 cars, index 2 goes to 0.
            curIndex = (curIndex + 1) % allCar.Count;

            UpdateCar();
        }

        public void Select()
        {
            var car = allCar[curIndex];
            // UpdateCar runs only in the completion callback. LoadCar and Close run right after
            // the call without waiting for it.
            CarService.Instance.SetCurrentCar(car.Id, () =>
            {
                UpdateCar();
            });

            CarControl.Instance.LoadCar();
            Close();
        }

        public void Play()
        {
            // Stage selection opens only after the popup has closed.
            Close(() =>
            {
                UIController.Instance.SwitchScreen<StageScreen>();
            });
        }
    }
}
